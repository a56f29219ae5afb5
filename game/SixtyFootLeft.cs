/*
 * Sets the static BeamTripped when a Stage-tagged collider exits this trigger; it is never cleared
 * here.
 */
using UnityEngine;

public class SixtyFootLeft : MonoBehaviour {
	public static bool BeamTripped;
	
	void OnTriggerStay (Collider other){
		
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Stage")
			BeamTripped = true;
	}
}
