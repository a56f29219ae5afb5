/*
 * Orbits a camera around one of two targets with the mouse in LateUpdate: a left drag rotates it,
 * but only while the pointer is past x = 152; a right drag changes the orbit distance; a middle
 * drag pans an offset. Distance, pan offset, the previous mouse position and the target choice are
 * static, so every instance shares them. Each frame's drag delta is taken against the position
 * stored at the end of the previous LateUpdate.
 */
using System;
using UnityEngine;

[Serializable]
public partial class MouseOrbit : MonoBehaviour
{
	public Transform target;
	public Transform target2;
	private float xSpeed;
	private float ySpeed;
	/// <summary>
	/// Never assigned, so it stays 0 and pitch is clamped to 0..80.
	/// </summary>
	private int yMinLimit;
	private int yMaxLimit;
	private float minDistance;
	private float maxDistance;
	private float zoomSpeed;
	private float defaultDistance;
	private float lastDistance;
	private float distanceDamping;
	private float x;
	private float y;
	private Vector3 position;
	private static Vector3 MouseMod;
	private static float distance;
	private static int MousePositionX;
	private static int MousePositionY;
	private static int targetSelect;
	public MouseOrbit()
	{
		this.xSpeed = 250f;
		this.ySpeed = 120f;
		this.yMaxLimit = 80;
		this.minDistance = 5f;
		this.maxDistance = 20f;
		this.zoomSpeed = 10f;
		this.defaultDistance = 5f;
		this.lastDistance = this.defaultDistance;
		this.distanceDamping = 2f;
	}
	static MouseOrbit()
	{
		MouseOrbit.MouseMod = Vector3.zero;
		MouseOrbit.distance = 8.5f;
	}
	public virtual void Start()
	{
		Vector3 angles = this.transform.eulerAngles;
		this.x = angles.y;
		this.y = angles.x;
		if (this.rigidbody)
		{
			this.rigidbody.freezeRotation = true;
		}
		// The first LateUpdate recomputes rotation and position from x and y, replacing this pose.
		this.transform.position = new Vector3(-8.7f, 3.1f, -0.2f);
		this.transform.rotation = Quaternion.Euler(11.7f, 93, 0);
		MouseOrbit.MouseMod = new Vector3(-0.8f, -1.1f, 0f);
		this.x = 36.75f;
		this.y = 14.5f;
	}
	public virtual void LateUpdate()
	{
		if (Input.GetMouseButton(0) && Input.mousePosition.x > 152f)
		{
			// With an axis value of 1, yaw grows by 250 × 0.02 = 5 degrees.
			this.x += Input.GetAxis("Mouse X") * this.xSpeed * 0.02f;
			this.y -= Input.GetAxis("Mouse Y") * this.ySpeed * 0.02f;
			this.y = MouseOrbit.ClampAngle(this.y, this.yMinLimit, this.yMaxLimit);
		}
		else
		{
			if (Input.GetMouseButton(1))
			{
				// Dragging right or up lowers the distance, so the view zooms in, between
				// minDistance and maxDistance.
				MouseOrbit.distance += 0.05f * (MouseOrbit.MousePositionX - Input.mousePosition.x) + 0.005f * (MouseOrbit.MousePositionY - Input.mousePosition.y);
				MouseOrbit.distance = Mathf.Clamp(MouseOrbit.distance, this.minDistance, this.maxDistance);
			}
			else
			{
				if (Input.GetMouseButton(2))
				{
					// The offset is rotated with the camera, so panning moves it in view space.
					MouseOrbit.MouseMod.x = MouseOrbit.MouseMod.x + 0.005f * (MouseOrbit.MousePositionX - Input.mousePosition.x);
					MouseOrbit.MouseMod.y = MouseOrbit.MouseMod.y + 0.005f * (MouseOrbit.MousePositionY - Input.mousePosition.y);
				}
			}
		}
		Quaternion quaternion = Quaternion.Euler(this.y, this.x, 0);
		if (MouseOrbit.targetSelect == 0)
		{
			// With no pan and distance 8.5, the camera sits 8.5 units behind the target and 0.6
			// above it, in camera space.
			this.position = quaternion * new Vector3(MouseOrbit.MouseMod.x, 0.6f + MouseOrbit.MouseMod.y, -MouseOrbit.distance) + this.target.position;
		}
		else
		{
			this.position = quaternion * new Vector3(MouseOrbit.MouseMod.x, 0.6f + MouseOrbit.MouseMod.y, -MouseOrbit.distance) + this.target2.position;
		}
		this.transform.rotation = quaternion;
		this.transform.position = this.position;
		// These values are truncated to ints for the next frame's delta.
		MouseOrbit.MousePositionX = (int)Input.mousePosition.x;
		MouseOrbit.MousePositionY = (int)Input.mousePosition.y;
	}
	/// <summary>
	/// The angle is wrapped once, then clamped. For example, -370 becomes -10, which is clamped to
	/// 0.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f)
		{
			angle += 360f;
		}
		if (angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}
	public virtual void Main()
	{
	}
}
