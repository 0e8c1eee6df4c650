/*
 * Moves an attack effect toward its TARGET block each physics step, then fires the arrival trigger
 * once. Start fixes the destination at the target's position at that moment and copies the
 * target's x scale onto the particle.
 */
using UnityEngine;

public class RPFellowAttack : MonoBehaviour
{
    public Animator   ANIMATOR;
    public RPBlock    TARGET;
    public GameObject fxParticle;

    private Vector3   m_vDst = Vector3.zero;
    private float fDistance;
    private float fMovement;
    private float m_fxParticle = 1f;

    /// <summary>
    /// Reads the values from the latest FixedUpdate, so it is false before the first step.
    /// </summary>
    public bool isEndMoving
    {
        get { return fDistance < fMovement; }
    }

    void Start()
    {
        m_vDst = TARGET.transform.position;
        m_fxParticle = TARGET.transform.localScale.x;
        fxParticle.transform.localScale = new Vector3(m_fxParticle, m_fxParticle, m_fxParticle);
    }

    void FixedUpdate()
    {
        Vector3 vCur = transform.position;
        Vector3 vDist = m_vDst - vCur;
        // Both values are rounded to hundredths, and the speed is one unit per second. With a 0.02
        // s step, the effect moves 0.02 per step and counts as arrived once less than 0.02
        // remains.
        fDistance = Mathf.Round(vDist.magnitude * 100.0f) / 100.0f;
        fMovement = Mathf.Round(1.0f * Time.deltaTime * 100.0f) / 100.0f;
        vCur += vDist.normalized * fMovement;
        transform.position = vCur;

        if(isEndMoving)
        {
            ANIMATOR.SetTrigger("AttackFx_Arrived");
            // Disabling stops FixedUpdate, so the trigger fires only once.
            enabled = false;
        }
    }

}
