/*
 * Animation event handlers for a block break: one destroys the effect's parent, the other sends
 * the parent flying to the knight via GetInItem.
 */
using UnityEngine;

public class RPBlockBreak : MonoBehaviour
{
    private void OnDeleteFx()
    {
        Destroy(transform.parent.gameObject);
    }
    void GetItemCheck()
    {
        gameObject.transform.parent.gameObject.AddComponent<GetInItem>();
    }
}
