/*
 * Copies this object's x scale to all three axes of the assigned particle once at start, so the
 * particle follows its host's size.
 */
using UnityEngine;

public class ParticleResizing : MonoBehaviour
{
    private float m_fxParticle = 1f;
    public GameObject fxParticle;

    void Start()
    {
        m_fxParticle = transform.localScale.x;
        fxParticle.transform.localScale = new Vector3(m_fxParticle, m_fxParticle, m_fxParticle);
    }
}
