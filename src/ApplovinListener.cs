/*
 * Receives named event strings as messages on this object and ignores them.
 */
using UnityEngine;

public class ApplovinListener : MonoBehaviour {
	void onAppLovinEventReceived(string Event) {
	}
}
