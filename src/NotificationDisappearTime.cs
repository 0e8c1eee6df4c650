/*
 * Destroys goUI once when EndPoint runs, then clears it so later calls do nothing.
 */
using UnityEngine;

public class NotificationDisappearTime : MonoBehaviour {

    public GameObject goUI;

	void EndPoint () {
        
        if(null != goUI) {
            Destroy(goUI);
            goUI = null;
        }
    }
}
