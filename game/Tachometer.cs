/*
 * Draws a tachometer dial, a shift light and a rotating needle with Unity's immediate-mode GUI.
 * Start places the dial from the screen size, and each OnGUI call turns the static EngineRs into a
 * needle angle and lights the shift lamp above MemoryJS.ShiftRPM times 100.
 */
using UnityEngine;

[System.Serializable]

public class Tachometer : MonoBehaviour {

	public GUISkin gSkin;
	
	private float rotAngle;
	public float TachNeedleX;
	public float TachNeedleY;
	private Vector2 pivotPoint;
	public float TachometerX;
	public float TachometerY;
	public static float EngineRs = 0;
	
	public float scale;

	void Start () {
		TachometerX = Screen.width - 240 - 420;
		TachometerY = Screen.height - 375 - 255;
		
		TachNeedleX = TachometerX + 144 + 45.5f;
		TachNeedleY = TachometerY - 52.5f;
	}

	void OnGUI () {

		GUI.depth=3;
		
		if (gSkin)
			GUI.skin = gSkin;
		else
			Debug.Log ("StartMenuGUI: GUI Skin object missing!");

		// Below 1500, EngineRs drifts by a random integer from -50 to 49 on each GUI call.
		if(EngineRs < 1500) EngineRs += Random.Range(-50, 50);
				
		// 8000 maps to 220 degrees, so 4000 gives 110.
		rotAngle = EngineRs * 220 / 8000; //maxRPM RevounterSkale
		
		//Center GUICircle on Pivot point of GUIButton
			GUI.Label (new Rect (TachometerX + 64, TachometerY + 120 + 64, 128, 128), "", "Tachometer");
			if(EngineRs > (MemoryJS.ShiftRPM*100))
			{
				GUI.Label (new Rect (130, 22, 45, 45), "", "ShiftLightOn");
			}
			else
			{
				GUI.Label (new Rect (130, 22, 45, 45), "", "ShiftLightOff");
			}
						
			pivotPoint = new Vector2 (TachometerX + 89 + 39, TachometerY + 22 + 227);
			// Only the Needle drawn after this is rotated, and zero sits at -28 degrees.
			GUIUtility.RotateAroundPivot (rotAngle - 28, pivotPoint);
			
			GUI.Label (new Rect (TachometerX + 39 + 44, TachometerY + 227 + 11, 64, 32), "", "Needle");
	}
	
	
	

}
