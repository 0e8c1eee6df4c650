/*
 * Destroying this object also destroys its parent object, which removes the whole message popup.
 */
using UnityEngine;

public class RPSceneIntroFBMessage : MonoBehaviour
{
  public void OnDestroy()
  {
    Destroy(transform.parent.gameObject);
  }
}
