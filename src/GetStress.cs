/*
 * Copies the three inspector-assigned objects into static fields in Awake, so other code can reach
 * them without a reference to this component.
 */
using UnityEngine;

public class GetStress : MonoBehaviour {

    public GameObject Stress1;
    public GameObject Stress2;
    public GameObject Stress3;

    public static GameObject StressPoint1;
    public static GameObject StressPoint2;
    public static GameObject StressPoint3;

	// Use this for initialization
	void Awake () {
        StressPoint1 = Stress1;
        StressPoint2 = Stress2;
        StressPoint3 = Stress3;
	}
	
}
