/*
 * Component that only carries a public string id on its GameObject.
 */
using UnityEngine;

public class GPoolResID : MonoBehaviour
{
    public string id;
}
