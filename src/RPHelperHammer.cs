/*
 * Registers this hammer in EndOfEffect's static slots, so the next Finish_Fx destroys it.
 */
using UnityEngine;

public class RPHelperHammer : MonoBehaviour
{
    private void Start()
    {
        EndOfEffect.g_eType = EndOfEffect.E_TYPE.FxHammer;
        EndOfEffect.g_fxHammer = this;
    }
}
