/*
 * Draws rope lines from eight joint transforms to a rope tip every frame and plays frame ranges of
 * one animation clip as static Vehicle state changes. Start adds the LineRenderer that Update
 * fetches and looks up the bones by child path. Two flags let Out and Fall each start once, and
 * the x sign picks left or right flags.
 */
using UnityEngine;

public class Chute : MonoBehaviour {
	public Transform orginBone;
	public Transform orginBone1;
	public Transform orginBone2;
	public Transform orginBone3;
	public Transform orginBone4;
	public Transform someBone1;
	public Transform someBone2;
	public Transform someBone3;
	public Transform someBone4;
	public Transform someBone5;
	public Transform someBone6;
	public Transform someBone7;
	public Transform someBone8;

	/// <summary>
	/// Shared by both sides, so only one Out play happens per instance.
	/// </summary>
	bool chuteOut = false;
	bool chuteFall = false;

	void Start () {
		LineRenderer ropeline = gameObject.AddComponent<LineRenderer>();
		ropeline.material.color = new Color(0.3f, 0.3f, 0.3f, 1);
		ropeline.SetWidth(0.02f, 0.02f);
		// Eight joint-to-tip pairs give 16 points, plus the rope root at index 16.
		ropeline.SetVertexCount(17);

		// Paths overwrite any transforms assigned in the inspector; a missing child yields null.
		orginBone = transform.Find("Rope");
		orginBone1 = transform.Find("Rope/Rope1");
		orginBone2 = transform.Find("Rope/Rope1/Rope2");
		orginBone3 = transform.Find("Rope/Rope1/Rope2/Rope3");
		orginBone4 = transform.Find("Rope/Rope1/Rope2/Rope3/Rope4");

		someBone1 = transform.Find("Chute/Joint1/Joint1-1");
		someBone2 = transform.Find("Chute/Joint1/Joint1-2");
		someBone3 = transform.Find("Chute/Joint2/Joint2-1");
		someBone4 = transform.Find("Chute/Joint2/Joint2-2");
		someBone5 = transform.Find("Chute/Joint3/Joint3-1");
		someBone6 = transform.Find("Chute/Joint3/Joint3-2");
		someBone7 = transform.Find("Chute/Joint4/Joint4-1");
		someBone8 = transform.Find("Chute/Joint4/Joint4-2");

		// Frame ranges cut from the default clip, e.g. Out covers frames 30 to 90.
		animation.AddClip(animation.clip, "In", 1, 0);
		animation.AddClip(animation.clip, "Deploy", 0, 30);
		animation.AddClip(animation.clip, "Out", 30, 90);
		animation.AddClip(animation.clip, "Fall", 90, 120);
		animation.Play("In");
		animation.wrapMode = WrapMode.Once;
	}
	
	void Update (){
		
		LineRenderer ropeline = GetComponent(typeof(LineRenderer)) as LineRenderer;
		// Skips the rope update when the first joint is missing or destroyed.
		if(someBone1) {
			ropeline.SetPosition(0, someBone1.position);
			ropeline.SetPosition(1, orginBone4.position);
			ropeline.SetPosition(2, someBone2.position);
			ropeline.SetPosition(3, orginBone4.position);
			ropeline.SetPosition(4, someBone3.position);
			ropeline.SetPosition(5, orginBone4.position);
			ropeline.SetPosition(6, someBone4.position);
			ropeline.SetPosition(7, orginBone4.position);
			ropeline.SetPosition(8, someBone5.position);
			ropeline.SetPosition(9, orginBone4.position);
			ropeline.SetPosition(10, someBone6.position);
			ropeline.SetPosition(11, orginBone4.position);
			ropeline.SetPosition(12, someBone7.position);
			ropeline.SetPosition(13, orginBone4.position);
			ropeline.SetPosition(14, someBone8.position);
			ropeline.SetPosition(15, orginBone4.position);
			ropeline.SetPosition(16, orginBone.position);
		}

		// Objects right of x = 0 follow the left flag; the else branch runs only once Out has
		// started, since otherwise these same conditions would start Out.
		if (Vehicle.ChuteOutLeft && !chuteOut && transform.position.x > 0) {
			animation.Play("Out");
			animation.wrapMode = WrapMode.PingPong;
			chuteOut = true;
		}
		else if(Vehicle.speed < 150 && !chuteFall) {
			if (Vehicle.ChuteOutLeft) {
				if (transform.position.x > 0) {
					animation.Play("Fall");
					animation.wrapMode = WrapMode.Once;
					chuteFall = true;
				}
			}
		}
		if (Vehicle.ChuteOutRight && !chuteOut && transform.position.x < 0) {
			animation.Play("Out");
			animation.wrapMode = WrapMode.PingPong;
			chuteOut = true;
		}
		else if(Vehicle.speed < 150 && !chuteFall) {
			if (Vehicle.ChuteOutRight) {
				if (transform.position.x < 0) {
					animation.Play("Fall");
					animation.wrapMode = WrapMode.Once;
					chuteFall = true;
				}
			}
		}
	}
}
