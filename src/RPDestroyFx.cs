/*
 * Animation event handler that destroys this effect's parent when the clip calls it.
 */
using UnityEngine;

public class RPDestroyFx : MonoBehaviour
{
    private void EndOfEffect()
    {
        Destroy(transform.parent.gameObject);
    }
}
