/*
 * Writes the damage as a bold negative number, e.g. nDamage 3 shows -3 in NGUI bold markup.
 */
using UnityEngine;

public class RPDamageCount : MonoBehaviour
{
    public int       nDamage;
    public UILabel   damageCount;

    void Start()
    {
        damageCount.text = string.Format("[b]-{0}[/b]", nDamage.ToString());
    }
}
