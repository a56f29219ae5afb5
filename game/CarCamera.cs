/*
 * Positions and aims the attached camera at a target vehicle every frame, using the numbered view
 * held in CameraView. Update advances the view on the C key and counts time for the hint that
 * OnGUI draws. FixedUpdate smooths the target's horizontal velocity while view 1 is active.
 * LateUpdate then places and turns the camera for the current view. The views share the scratch
 * vectors camDir, cameraPos and newTargetPosition across frames, so some views build on whatever
 * an earlier frame or view left in them. Views 1, 2 and 7 to 10 read a rigidbody from the target
 * and expect one to be present.
 */
using UnityEngine;

public class CarCamera : MonoBehaviour
{
	private int CameraView = 1;// Initial Camera Mode
	
	/// <summary>
	/// Subtracted from Camera_Offset.z to set the horizontal offset length in views 3, 4, 5, 11 and
	/// 12. Nothing in this class writes it, so it stays 0 and the length is 25.3.
	/// </summary>
	private float MouseZoomIn;
	
	public float height = 1f; // Height of vehicle pivot above surface
	public float positionDamping = 3f; // How fast the car body updates its position (use lower values for a more floaty feel).
	public float velocityDamping = 3f; // How fast the car updates its velocity (use lower values for a more floaty feel).
	public float distance = 4f; // How far from the vehicle to place the camera.
	public LayerMask ignoreLayers = -1; // Layers to ignore when raycasting

	private RaycastHit hit = new RaycastHit();// Stores information returned by raycasting.
	/// <summary>
	/// Holds the smoothed velocity from the previous physics step, so each FixedUpdate in view 1
	/// eases on from where the last one stopped.
	/// </summary>
	private Vector3 prevVelocity = Vector3.zero;
	private LayerMask raycastLayers = -1; // Layers that will be affected by camera raycasting.
	/// <summary>
	/// Flat smoothed velocity written by FixedUpdate. View 2 rescales it to unit length in place.
	/// </summary>
	private Vector3 currentVelocity = Vector3.zero;
	
	// ************ Camera Settings ************
	Vector3 Camera_Target = new Vector3 (0.0f, 0.5f, 0.0f);
	/// <summary>
	/// Its z gives the orbit distance and its y the height added to cameraPos in views 3, 4, 5, 11
	/// and 12.
	/// </summary>
	Vector3 Camera_Offset = new Vector3 (0.0f, 3.75f, 25.3f);
	/// <summary>
	/// Persists between frames and views. View 1 rebuilds it each frame, while views 3, 4, 11 and
	/// 12 only flatten and rescale the direction already stored in it.
	/// </summary>
	Vector3 camDir = Vector3.zero;
	Vector3 cameraPos = Vector3.zero;
	Vector3 newTargetPosition = Vector3.zero;
	
	private float FOV = 10.0f;
	
	// ************** Private - Public Variables ***************
	public string Controlled = "No";
	public string UserHandle = "";
	public string CompetitorHandle = "";
	public Transform target;// TARGET OBJECT - The vehicle we attach the camera to.
	public bool ThrottleInput_Out;
	public bool ReverseInput_Out;
	public bool BrakeInput_Out;
	public int Velocity_Out;
	
	public bool ThrottleInputServer;
	public bool ReverseInputServer;
	public bool BrakeInputServer;
	
	public bool ThrottleInputClient;
	public bool ReverseInputClient;
	public bool BrakeInputClient;
	
	public Quaternion RotationServer = Quaternion.identity;
	public Quaternion RotationClient = Quaternion.identity;
	
	public float PositionServer;
	public int VelocityServer;
	
	public float PositionClient;
	public int VelocityClient;
	
	public bool ThrottleInput;
	public bool ReverseInput;
	public bool BrakeInput;
	
	public bool IsTheServer;// Is this object the server
	
	public string RaceRoom = "";
	public string RaceRoomOld = "";
	public string GameRoom = "";
	public string RoomName = "";
	
	public string InRace = "No";
	public bool ShowRace;
	public bool ChangeRooms;
	public bool LeaveRoom;
	public bool JoinRoom;
	
	public float DialLeft = 9.9f;
	public float DialRight = 9.9f;
	public float DialSettingHost = 0.0f;
	public float DialSettingHostLast = 0.0f;
	public float DialSettingClient = 0.0f;
	public float DialSettingClientLast = 0.0f;
	public string LaneChoice = "Left";
	
	public string VehicleID = "";
	public string CompetitorVehicleID = "";
	
	public bool BlownEngineServer = false;
	public bool BlownEngineClient = false;
	public bool BlownEngineServerLast = false;
	public bool BlownEngineClientLast = false;
	
	public int GearClient = 1;
	public int GearServer = 1;	
	public int GearClientLast = 0;
	public int GearServerLast = 0;	
	
	public bool ChuteServer = false;
	public bool ChuteClient = false;
	public bool ChuteServerLast = false;
	public bool ChuteClientLast = false;	
	
	public string TreeIndex = "000000";
	public string TreeIndexLast = "000000";
	public string TreeIndexIn = "000000";
	
	public double NetworkTime;
	
	public float StageCountStartLeftServer = 0;
	public float StageCountStartLeftServerLast = 0;
	
	public float StageCountStartRightServer = 0;
	public float StageCountStartRightServerLast = 0;

	public float StageCountLeftServer = 0;
	public float StageCountLeftServerLast = 0;
	
	public float StageCountRightServer = 0;
	public float StageCountRightServerLast = 0;

	public float ReactionLeft = 0.0f;
	public float ReactionRight = 0.0f;
	
	public float ReactionLeftLast = 0.0f;
	public float ReactionRightLast = 0.0f;
	
	public float TreeDelay = 0.0f;
	public float TreeDelayLast = 0.0f;
	
	public float StageCountDown = 0.0f;
	public float StageCountDownLast = 0.0f;
	
	public float SixtyFootLeftTime = 0.0f;
	public float SixtyFootRightTime = 0.0f;
	
	public float SixtyFootLeftTimeLast = 0.0f;
	public float SixtyFootRightTimeLast = 0.0f;
	
	public float ETLeftEight = 0.0f;
	public float ETRightEight = 0.0f;
	
	public float ETLeftEightLast = 0.0f;
	public float ETRightEightLast = 0.0f;
	
	public float MPHLeftEight = 0.0f;
	public float MPHRightEight = 0.0f;
	
	public float MPHLeftEightLast = 0.0f;
	public float MPHRightEightLast = 0.0f;
	
	public float ETLeft = 0.0f;
	public float ETRight = 0.0f;
	
	public float ETLeftLast = 0.0f;
	public float ETRightLast = 0.0f;
	
	public float MPHLeft = 0.0f;
	public float MPHRight = 0.0f;
	
	public float MPHLeftLast = 0.0f;
	public float MPHRightLast = 0.0f;
	
	public string RedLightSide = "";
	
	public bool SendPlayerName = false;
	
	public bool SendDataOK = false;
	
	public bool TreePingCheck = false;
	public float TreePingCheckTime = 0.0f;
	public bool RedLightSend = false;
	
	public bool PlayingOnline = false;
	public bool LoggingOff = true;
	public float MessageTimer = 0.0f;
	
	public float Position_In;
	public bool Throttle_In;
	public bool Brake_In;
	public bool Reverse_In;
	public float Velocity_In;
	public float Time_In;
	public float Time_Out;
	
	public float Position_Out;
	public float Position_Difference;
	
	public int WinStreak;

	/// <summary>
	/// Builds the raycast mask as the bitwise inverse of ignoreLayers. With the default of -1,
	/// where all bits are set, the mask comes out as 0.
	/// </summary>
	void Start ()
	{
		FOV = 20.0f;
		raycastLayers = ~ignoreLayers;// we want to hit everything the cast the ignoreLayers.
	}

	
	void Update ()
	{	
		if(Input.GetKeyDown(KeyCode.C))
		{
			CameraView = CameraView + 1;// Camera Mode - cycles 1 - 4
		}
		// Wraps the count, so pressing C while in view 4 returns the camera to view 1.
		if(CameraView > 4)
		{
			CameraView = 1;
		}
		// Only grows here, so OnGUI shows its label only while the accumulated time is under five
		// seconds.
		MessageTimer = MessageTimer + Time.deltaTime;
	}

	/// <summary>
	/// In view 1, each physics step closes velocityDamping * Time.deltaTime of the gap toward the
	/// root rigidbody's velocity. At a 0.02 s step that is 3 * 0.02 = 0.06 of the gap, and the
	/// vertical part is then dropped.
	/// </summary>
	void FixedUpdate ()
	{
		if(CameraView == 1)
		{
			if (target)// Important to check if there is a target!
			{
				currentVelocity = Vector3.Lerp (prevVelocity, target.root.rigidbody.velocity, velocityDamping * Time.deltaTime);
				currentVelocity.y = 0;
				prevVelocity = currentVelocity;
			}
		}
	}
	
	/// <summary>
	/// Runs after every Update in the frame, so the camera uses the car's position for this frame.
	/// </summary>
	void LateUpdate ()
	{	
		if(!target)
		{
	        return;
		}
		
		// Once the target falls to -10 or lower, no view runs and the camera keeps its last pose.
		if(target.position.y > -10)
		{
			if(CameraView == 1)
			{
				newTargetPosition = target.position;
				// Shifts the look point along z according to speed. At vz = 0 the shift is -8, at
				// vz = -100 it is 10 - 8 = 2, and at vz = 100 it is -18, the clamp floor.
				newTargetPosition.z += Mathf.Clamp(-target.rigidbody.velocity.z/10f-8f, -18, 30);
				camDir = new Vector3(-30,17,25);
				// Scales the fixed offset (-30,17,25) by sqrt(|vz|/10), clamped to 1.75 to 3. At
				// rest the scale is 1.75, giving (-52.5, 29.75, 43.75). At |vz| = 40 it is 2, and
				// from |vz| = 90 upward it is 3.
				camDir *= Mathf.Clamp(Mathf.Sqrt(Mathf.Abs(target.rigidbody.velocity.z)/10f),1.75f,3f);
				cameraPos =  camDir + newTargetPosition;
				
				transform.position = cameraPos;
				transform.LookAt(newTargetPosition);
				
				// Zoom In and Out
				if (Input.GetKey(KeyCode.I) && FOV > 14)
				{
					FOV -= 0.1f;	
				}
				if (Input.GetKey(KeyCode.O) && FOV < 50)
				{
					FOV += 0.1f;	
				}
				camera.fieldOfView = Mathf.Clamp (FOV, 14.0f, 50.0f);
				
			}
			else if(CameraView == 2)
			{	
				Vector3 targetVelocity = target.root.rigidbody.velocity;
				// Maps speed onto 0 to 1 for the FOV blend. At a speed of 35 the factor is 0.5,
				// giving an FOV of 63.5, and from a speed of 70 upward the FOV is 72.
				float speedFactor = Mathf.Clamp01(targetVelocity.magnitude/70.0f);
				
				camera.fieldOfView = Mathf.Lerp(55, 72, speedFactor);// Dynamic FOV.
				
				currentVelocity = currentVelocity.normalized;
				
				Vector3 targetPos = target.position + Vector3.up * height;
				// Subtracting (0,0,-11) puts the camera 11 units toward +z from the raised pivot.
				// The next line lifts it 2 units above that pivot.
				Vector3 cameraPos = targetPos - new Vector3(0,0,-11);
				cameraPos.y = targetPos.y + 2.0f;
				
				transform.position = cameraPos;
				transform.LookAt(targetPos);
			}
			else if(CameraView == 3)
			{	
				// Flattening, normalizing and scaling by 25.3 turns the stored camDir into a
				// fixed-length horizontal offset.
				camDir.y = 0;
				camDir.Normalize();
				camDir *= Camera_Offset.z-MouseZoomIn;
				
				newTargetPosition = target.position + Camera_Target;
				cameraPos =  camDir + newTargetPosition;
				cameraPos.y +=  Camera_Offset.y;
				
				// Picks one of three fixed posts by the target's z. Below -1800 the camera uses
				// the farthest post, and below -500 the middle one, so at z = -700 it sits at (34,
				// 10.8, -1000). Otherwise it uses the post at -170. It then turns to face the
				// target plus Camera_Target.
				if (target.position.z < -1800)
				{
					transform.position  = new Vector3 (0, 8.8f, -2200);
				}
				else if (target.position.z < -500)
				{
					transform.position  = new Vector3 (34.00f, 10.8f, -1000.00f);
				}
				else 
				{
					transform.position  = new Vector3 (34.00f, 10.8f, -170.00f);
				}
				transform.LookAt(newTargetPosition);
			}
			else if(CameraView == 4)
			{	
				// Uses the same z bands as view 3, but its posts sit on x = 0 at a height of 8.
				camDir.y = 0;
				camDir.Normalize();
				camDir *= Camera_Offset.z-MouseZoomIn;
				
				newTargetPosition = target.position + Camera_Target;
				cameraPos =  camDir + newTargetPosition;
				cameraPos.y +=  Camera_Offset.y;
				
				if (target.position.z < -1800)
				{
					transform.position  = new Vector3 (0, 8, -2200);
				}
				else if (target.position.z < -500)
				{
					transform.position  = new Vector3 (0, 8, -1000.00f);
				}
				else 
				{
					transform.position  = new Vector3 (0, 8, -170.00f);
				}
				transform.LookAt(newTargetPosition);
			}
			else if(CameraView == 5)
			{
				newTargetPosition = target.position + Camera_Target;
				// Negating the look point gives a horizontal direction from the target toward the
				// world origin. This branch then turns the camera without moving it.
				camDir = -newTargetPosition;
				camDir.y = 0;
				camDir.Normalize();
				camDir *= Camera_Offset.z-MouseZoomIn;
				cameraPos =  camDir + newTargetPosition;
				cameraPos.y +=  Camera_Offset.y;	
				
				transform.LookAt(newTargetPosition);
			}
			else if(CameraView == 6)
			{	
				// Aims 2 units above the car and 4.2 units toward -z from it.
				newTargetPosition = target.position;
				newTargetPosition.y += 2;
				newTargetPosition.z -= 4.2f;
				transform.LookAt(newTargetPosition);
				
				Vector3 entityPos = target.position;
				Vector3 vectorDiff = transform.position - entityPos;
				float distance = vectorDiff.magnitude;
				// The camera holds still until the car is more than 50 units away. It then jumps
				// to camside units sideways, 2 up and 10 toward -z from the car.
				if (distance > 50)
				{
					
					int num = Mathf.FloorToInt(Random.Range(0,1) * 2) + 1;
						
					float camside;
					if(num == 1)
					{
						camside = 4;
					}
					else
					{
						camside = -4;	
					}
					
					cameraPos = target.position;
					cameraPos.x += camside;
					cameraPos.y += 2;
					cameraPos.z += -10;
					transform.position = cameraPos;
				}
			}
			else if(CameraView == 7)
			{	
				newTargetPosition = target.position;
				newTargetPosition.y += 2;
				newTargetPosition.z -= 4.2f;
				transform.LookAt(newTargetPosition);
				
				Vector3 entityPos7 = target.position;
				Vector3 vectorDiff7 = transform.position - entityPos7;
				float distance7 = vectorDiff7.magnitude;
				if (50f < distance7)
				{
					// Places the camera 40 units ahead along the direction of travel, then offset
					// by (2,12,2). At zero velocity the normalized vector is zero, so the spot is
					// just the car plus that offset.
					cameraPos = target.position + 40 * target.root.rigidbody.velocity.normalized;
					cameraPos.x += 2;
					cameraPos.y += 12;
					cameraPos.z += 2;
					
					Vector3 direction = cameraPos - newTargetPosition;
					// Casts from the look point toward the planned spot for up to 7 units. A hit
					// within that range pulls the camera in to the hit point.
					if (Physics.Raycast (newTargetPosition, direction, out hit, 7f, (int)raycastLayers))
					{
						cameraPos = hit.point; 
					}
					
					transform.position = cameraPos;
				}
			}
			else if(CameraView == 8)
			{	
				newTargetPosition = target.position;
				newTargetPosition.y += 2;
				newTargetPosition.z -= 4.2f;
				transform.LookAt(newTargetPosition);
				
				Vector3 entityPos8 = target.position;
				Vector3 vectorDiff8 = transform.position - entityPos8;
				float distance8 = vectorDiff8.magnitude;
				// Because magnitude times normalized equals the velocity, the jump distance scales
				// with speed. At a speed of 30 the camera jumps once the car is more than 40 units
				// away, landing 30 units ahead plus (2,12,2).
				if (target.root.rigidbody.velocity.magnitude + 10f < distance8)
				{
					cameraPos = target.position + target.root.rigidbody.velocity.magnitude * target.root.rigidbody.velocity.normalized;
					cameraPos.x += 2;
					cameraPos.y += 12;
					cameraPos.z += 2;
					
					Vector3 direction = cameraPos - newTargetPosition;
					if (Physics.Raycast (newTargetPosition, direction, out hit, 7f, (int)raycastLayers))
					{
						cameraPos = hit.point; 
					}
					
					transform.position = cameraPos;
				}
			}
			else if(CameraView == 9)
			{	
				newTargetPosition = target.position;
				newTargetPosition.y += 3;
				newTargetPosition.z -= 4.2f;
				transform.LookAt(newTargetPosition);
				
				Vector3 entityPos9 = target.position;
				Vector3 vectorDiff9 = transform.position - entityPos9;
				float distance9 = vectorDiff9.magnitude;
				// Uses the same speed-based jump as view 8, with a look point 3 units up and an
				// offset of (8,1,2).
				if (target.root.rigidbody.velocity.magnitude + 10f < distance9)
				{
					cameraPos = target.position + target.root.rigidbody.velocity.magnitude * target.root.rigidbody.velocity.normalized;
					cameraPos.x += 8;
					cameraPos.y += 1;
					cameraPos.z += 2;
					
					Vector3 direction = cameraPos - newTargetPosition;
					if (Physics.Raycast (newTargetPosition, direction, out hit, 7f, (int)raycastLayers))
					{
						cameraPos = hit.point; 
					}
					
					transform.position = cameraPos;
				}
			}
			else if(CameraView == 10)
			{
				// Aims at the camera's current position plus 100 times the velocity, nudged by
				// (0,1,-8.2). LookAt runs before the move, so the aim uses last frame's camera
				// position.
				newTargetPosition = transform.position + 100 * target.root.rigidbody.velocity.magnitude * target.root.rigidbody.velocity.normalized;
				newTargetPosition.y += 1;
				newTargetPosition.z -= 8.2f;
				transform.LookAt(newTargetPosition);
				
				cameraPos = target.position;
				cameraPos.x += 0.2f;
				cameraPos.y += 1.35f;
				transform.position = cameraPos;
			}
			else if(CameraView == 11)
			{	
				camDir.y = 0;
				camDir.Normalize();
				camDir *= Camera_Offset.z-MouseZoomIn;
				
				newTargetPosition = target.position + Camera_Target;
				cameraPos =  camDir + newTargetPosition;
				cameraPos.y +=  Camera_Offset.y;
				
				// Fixed post: the camera only turns to follow the car.
				transform.position  = new Vector3 (34.00f, 10.8f, -170.00f);
				transform.LookAt(newTargetPosition);
			}
			else if(CameraView == 12)
			{	
				camDir.y = 0;
				camDir.Normalize();
				camDir *= Camera_Offset.z-MouseZoomIn;
				
				newTargetPosition = target.position + Camera_Target;
				cameraPos =  camDir + newTargetPosition;
				cameraPos.y +=  Camera_Offset.y;
				
				// Fixed low post at a height of 3, turning to follow the car.
				transform.position  = new Vector3 (0.00f, 3, -170.00f);
				transform.LookAt(newTargetPosition);
			}
		}
	}
	
	void OnGUI()
	{
		if(MessageTimer < 5.0f)
		{
			GUI.Label(new Rect(200, 22, 250, 20), "Camera View:  " + CameraView.ToString() + "  - Key C to Change");
		}
	}
	
	private void SetTarget(Transform t)// Assigns the target.
	{
		// A null target makes LateUpdate return at once and FixedUpdate skip its smoothing.
		target = t;
	}
}
