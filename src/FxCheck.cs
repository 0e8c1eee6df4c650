/*
 * Restarts the sprite animation from its first frame on every enable, so a reused effect never
 * resumes mid-play.
 */
using UnityEngine;

public class FxCheck : MonoBehaviour
{
    public UISpriteAnimation m_uiSprAniFx;

    private void OnEnable()
    {
        m_uiSprAniFx.ResetToBeginning();
    }
}
