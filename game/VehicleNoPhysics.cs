/// <summary>
/// Builds a car's visible parts from Resources prefabs picked by the shared MemoryJS settings. Each
/// frame, it places four loose wheel models where the WheelColliders say the wheels are. Start
/// parents the body, hood and any optional parts to this object so they follow it. The wheels stay
/// unparented, so Update sets their world position and rotation every frame and OnDestroy destroys
/// them. Update reads this object's rigidbody velocity, so one must be attached.
/// </summary>
[System.Serializable]
public class VehicleNoPhysics : UnityEngine.MonoBehaviour
{
	public UnityEngine.WheelCollider colliderFrontLeft;
	public UnityEngine.WheelCollider colliderFrontRight;
	public UnityEngine.WheelCollider colliderRearLeft;
	public UnityEngine.WheelCollider colliderRearRight;
	/// <summary>
	/// Wheel models created in Start in world space with no parent; destroying this object does not
	/// remove them, which is why OnDestroy does.
	/// </summary>
	private UnityEngine.GameObject wheelfrontleft;
	private UnityEngine.GameObject wheelfrontright;
	private UnityEngine.GameObject wheelrearleft;
	private UnityEngine.GameObject wheelrearright;
	private bool wheelfrontleftground;
	private bool wheelfrontrightground;
	private bool wheelrearleftground;
	private bool wheelrearrightground;
	/// <summary>
	/// World-space centres of each collider, recomputed every frame as the start points for the
	/// ground raycasts.
	/// </summary>
	private UnityEngine.Vector3 ColliderCenterPointFrontLeft;
	private UnityEngine.Vector3 ColliderCenterPointFrontRight;
	private UnityEngine.Vector3 ColliderCenterPointRearLeft;
	private UnityEngine.Vector3 ColliderCenterPointRearRight;
	/// <summary>
	/// Accumulated roll angle in degrees for each wheel model; grows without bound while the wheel
	/// turns.
	/// </summary>
	private float RotationValueFrontLeft;
	private float RotationValueFrontRight;
	private float RotationValueRearLeft;
	private float RotationValueRearRight;
	/// <summary>
	/// One raycast result shared by all four wheel casts in Update; each cast overwrites it before
	/// it is read.
	/// </summary>
	private UnityEngine.RaycastHit hit;
	public virtual void OnDestroy()
	{
		UnityEngine.Object.Destroy(wheelfrontleft);
		UnityEngine.Object.Destroy(wheelfrontright);
		UnityEngine.Object.Destroy(wheelrearleft);
		UnityEngine.Object.Destroy(wheelrearright);
	}
	public virtual void Awake()
	{
	}
	public virtual void Start()
	{
		// Front wheels share the "WheelF" prefab and rear wheels the "WheelR" prefab for the
		// chosen index; identity rotation is fine because Update overwrites the pose.
		wheelfrontleft = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Wheels/WheelF" + MemoryJS.WheelsIndex), transform.position, UnityEngine.Quaternion.identity)
		;
		wheelfrontright = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Wheels/WheelF" + MemoryJS.WheelsIndex), transform.position, UnityEngine.Quaternion.identity)
		;
		wheelrearleft = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Wheels/WheelR" + MemoryJS.WheelsIndex), transform.position, UnityEngine.Quaternion.identity)
		;
		wheelrearright = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Wheels/WheelR" + MemoryJS.WheelsIndex), transform.position, UnityEngine.Quaternion.identity)
		;
		UnityEngine.GameObject body, hood;
		// The prefab prefix is the first two characters of BodyID, so BodyID must be at least two
		// characters or Substring throws.
		body = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(MemoryJS.BodyID.Substring(0, 2) + "Body"), transform.position, transform.rotation) as UnityEngine.GameObject
		;
		body.transform.parent = transform;
		hood = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(MemoryJS.BodyID.Substring(0, 2) + "Hood" + MemoryJS.HoodIndex), transform.position, transform.rotation) as UnityEngine.GameObject
		;
		hood.transform.parent = transform;
		// Wing, chute and wheelie bars are each added only when their MemoryJS flag is set, using
		// the same two-character prefix.
		if (MemoryJS.Wing)
		{
			UnityEngine.GameObject wing;
			wing = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(MemoryJS.BodyID.Substring(0, 2) + "Wing"), transform.position, transform.rotation) as UnityEngine.GameObject;
			wing.transform.parent = transform;
		}
		if (MemoryJS.Chute)
		{
			UnityEngine.GameObject chute;
			chute = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(MemoryJS.BodyID.Substring(0, 2) + "ChuteStatic"), transform.position, transform.rotation) as UnityEngine.GameObject
			;
			chute.transform.parent = transform;
		}
		if (MemoryJS.WheelieBars)
		{
			UnityEngine.GameObject wheelieBars;
			wheelieBars = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(MemoryJS.BodyID.Substring(0, 2) + "WheelieBars"), transform.position, transform.rotation) as UnityEngine.GameObject
			;
			wheelieBars.transform.parent = transform;
		}
	}
	public virtual void Update()
	{
		// Steering comes from the quaternion's y component, not an angle: y = 0.1 gives -20; the
		// right wheel copies the left.
		colliderFrontLeft.steerAngle = (0 - transform.rotation.y) * 200;
		colliderFrontRight.steerAngle = colliderFrontLeft.steerAngle;
		ColliderCenterPointFrontLeft = colliderFrontLeft.transform.TransformPoint(colliderFrontLeft.center);
		ColliderCenterPointFrontRight = colliderFrontRight.transform.TransformPoint(colliderFrontRight.center);
		ColliderCenterPointRearLeft = colliderRearLeft.transform.TransformPoint(colliderRearLeft.center);
		ColliderCenterPointRearRight = colliderRearRight.transform.TransformPoint(colliderRearRight.center);
		// One rpm is 6 degrees per second (360/60), so 100 rpm over a 0.02 s frame adds 12 degrees
		// of roll.
		RotationValueFrontLeft += colliderFrontLeft.rpm * 6 * UnityEngine.Time.deltaTime;
		RotationValueFrontRight += colliderFrontRight.rpm * 6 * UnityEngine.Time.deltaTime;
		// Casts down from the collider centre as far as full suspension plus radius. On a hit, the
		// wheel centre sits one radius above the hit point. Otherwise it hangs at full suspension
		// travel below the centre.
		if (UnityEngine.Physics.Raycast(ColliderCenterPointFrontLeft, -colliderFrontLeft.transform.up, out hit, colliderFrontLeft.suspensionDistance + colliderFrontLeft.radius))
			wheelfrontleft.transform.position = hit.point + colliderFrontLeft.transform.up * colliderFrontLeft.radius;
		else
			wheelfrontleft.transform.position = ColliderCenterPointFrontLeft - colliderFrontLeft.transform.up * colliderFrontLeft.suspensionDistance
		;
		// The drawn steer shrinks with speed: 20 degrees at 200 units/s becomes 20/(1+1) = 10. The
		// 180 on z turns the left-side model to face outward, while right wheels use 0.
		wheelfrontleft.transform.rotation = colliderFrontLeft.transform.rotation * UnityEngine.Quaternion.Euler(RotationValueFrontLeft, colliderFrontLeft.steerAngle / (1 + (rigidbody.velocity.magnitude / 200)), 180)
		;
		if (UnityEngine.Physics.Raycast(ColliderCenterPointFrontRight, -colliderFrontRight.transform.up, out hit, colliderFrontRight.suspensionDistance + colliderFrontRight.radius))
			wheelfrontright.transform.position = hit.point + colliderFrontRight.transform.up * colliderFrontRight.radius;
		else
			wheelfrontright.transform.position = ColliderCenterPointFrontRight - colliderFrontRight.transform.up * colliderFrontRight.suspensionDistance
		;
		wheelfrontright.transform.rotation = colliderFrontRight.transform.rotation * UnityEngine.Quaternion.Euler(RotationValueFrontRight, colliderFrontRight.steerAngle / (1 + (rigidbody.velocity.magnitude / 200)), 0)
		;
		// Rear wheels get their roll the same way, but Update never sets their steerAngle, so
		// their yaw term is whatever the colliders hold.
		RotationValueRearLeft += colliderRearLeft.rpm * 6 * UnityEngine.Time.deltaTime;
		RotationValueRearRight += colliderRearRight.rpm * 6 * UnityEngine.Time.deltaTime;
		if (UnityEngine.Physics.Raycast(ColliderCenterPointRearLeft, -colliderRearLeft.transform.up, out hit, colliderRearLeft.suspensionDistance + colliderRearLeft.radius))
			wheelrearleft.transform.position = hit.point + colliderRearLeft.transform.up * colliderRearLeft.radius;
		else
			wheelrearleft.transform.position = ColliderCenterPointRearLeft - colliderRearLeft.transform.up * colliderRearLeft.suspensionDistance
		;
		wheelrearleft.transform.rotation = colliderRearLeft.transform.rotation * UnityEngine.Quaternion.Euler(RotationValueRearLeft, colliderRearLeft.steerAngle / (1 + (rigidbody.velocity.magnitude / 200)), 180)
		;
		if (UnityEngine.Physics.Raycast(ColliderCenterPointRearRight, -colliderRearRight.transform.up, out hit, colliderRearRight.suspensionDistance + colliderRearRight.radius))
			wheelrearright.transform.position = hit.point + colliderRearRight.transform.up * colliderRearRight.radius;
		else
			wheelrearright.transform.position = ColliderCenterPointRearRight - colliderRearRight.transform.up * colliderRearRight.suspensionDistance
		;
		wheelrearright.transform.rotation = colliderRearRight.transform.rotation * UnityEngine.Quaternion.Euler(RotationValueRearRight, colliderRearRight.steerAngle / (1 + (rigidbody.velocity.magnitude / 200)), 0)
		;
	}
	/// <summary>
	/// Empty; all wheel placement runs in Update, so the models move at frame rate, not at the
	/// physics step.
	/// </summary>
	public virtual void FixedUpdate()
	{
	}
	public virtual void OnGUI()
	{
	}
	public virtual void Main()
	{
	}
}
