using UnityEngine;

public class PreStageLeft : MonoBehaviour {
	/// <summary>
	/// True while a Stage-tagged collider stays in the beam; cleared when it leaves.
	/// </summary>
	public static bool BeamTripped;
	
	void OnTriggerStay (Collider other){
		if(other.gameObject.tag == "Stage")
			BeamTripped = true;
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Stage")
			BeamTripped = false;
	}
}
