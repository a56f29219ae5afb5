/*
 * Drives the login and registration screen and loads the player's online account into the shared
 * MemoryJS state. While SplashOn is set, OnGUI draws the name and password fields and starts
 * either getUserData or addUserData. Each coroutine sends a GET request whose query string carries
 * an MD5 hash, then reports its outcome through MessageNote, which OnGUI shows. A successful login
 * hides the splash and starts getScores, which parses the comma-separated reply into MemoryJS and
 * rebuilds the car with BuildCar. A new account posts its starting record through postScore.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public partial class GarageScript:MonoBehaviour
{
	public GUISkin gSkin;
	private string GameVersion = "1.26";
	public Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Appended to the hashed text in postWinStreak, postScore and addUserData, but not in the
	/// login hash.
	/// </summary>
	public string secretKey = "YOUR_SECRET_KEY";
	public string getUserDataUrl = "http://game-server.example/Game2D/getUserData.php?";
	public string addUserDataUrl = "http://game-server.example/Game2D/addUserData.php?";
	public string checkUsernameUrl = "http://game-server.example/Game2D/checkUsername.php?";
	public string checkEmailUrl = "http://game-server.example/Game2D/checkEmail.php?";
	public string winStreakUrl = "http://game-server.example/Game2D/winStreak.php?";
	public string addScoreUrl = "http://game-server.example/Game2D/addscore.php?";
	public string getScoreUrl = "http://game-server.example/Game2D/getscore.php?";
	public string highscoreUrl = "http://game-server.example/Game2D/display.php";
	public string publishToWallUrl = "http://game-server.example/facebook/Game2D/publishtowall.php";
	private string UserEmail = string.Empty;
	private string SecurityCode = string.Empty;
	/// <summary>
	/// Status text written by the account coroutines and drawn by OnGUI above the name field.
	/// </summary>
	private string MessageNote = string.Empty;
	/// <summary>
	/// Switches OnGUI between the Login/Register buttons and the e-mail form; successful login or
	/// account creation clears it.
	/// </summary>
	public static bool Registration;
	public static bool RegisteredVersion;
	public static bool PaidVersion;
	/// <summary>
	/// Only enforced when Create Account is clicked; too short a name makes the click do nothing.
	/// </summary>
	private int MinNameLength = 4;
	private int MaxNameLength = 10;
	private string RegistrationCode = string.Empty;
	public static bool SplashOn = true;
	public static string GameScreen = "Garage";
	public static string GameSubScreen = "MyCar";
	public static float RaceTime;
	public static bool RegistrationOn;
	public static bool PublishDiscount = true;
	public static bool ShowGarage;
	public GameObject Base;
	private GameObject Body;
	private GameObject Hood;
	private GameObject Wing;
	private int DigitIndex;
	private float DelaySetting = 9.9f;
	private bool InfoBox;
	private string InfoBoxTitle = string.Empty;
	private string InfoBoxMessage = string.Empty;
	private bool OptionGhost;
	private bool OptionMetallic;
	public static float TimeCount;
	public static bool FacebookGame;
	public static bool KongregateGame;
	private int ItemPrice;
	private string FacebookMessage = string.Empty;
	private string FacebookDescription = string.Empty;
	private string FacebookThumb = string.Empty;

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
		// Read once here, so a DialSetting that getScores loads later does not reach DelaySetting.
		DelaySetting = MemoryJS.DialSetting;
		DigitIndex = 0;
		KongregateGame = false;
		FacebookGame = false;
		PublishDiscount = false;
	}

	public virtual void OnDestroy()
	{
	}

	/// <summary>
	/// The login screen, shown while SplashOn; the account coroutines report into MessageNote.
	/// </summary>
	public virtual void OnGUI()
	{
		if (!SplashOn) return;
		GUI.Label(new Rect(Screen.width / 2 - 150, 200, 300, 30), MessageNote);
		GUI.Label(new Rect(Screen.width / 2 - 150, 240, 100, 25), "Name");
		// The TextField caps input at MaxNameLength characters, so the upper-length test under
		// Create Account always passes.
		MemoryJS.UserHandle = GUI.TextField(new Rect(Screen.width / 2 - 50, 240, 200, 25), MemoryJS.UserHandle, MaxNameLength);
		GUI.Label(new Rect(Screen.width / 2 - 150, 270, 100, 25), "Password");
		SecurityCode = GUI.PasswordField(new Rect(Screen.width / 2 - 50, 270, 200, 25), SecurityCode, '*');
		if (!Registration)
		{
			// Each click starts a separate coroutine, so repeated clicks send parallel login
			// requests.
			if (GUI.Button(new Rect(Screen.width / 2 - 50, 310, 95, 30), "Login"))
				StartCoroutine(getUserData(MemoryJS.UserHandle, SecurityCode));
			if (GUI.Button(new Rect(Screen.width / 2 + 55, 310, 95, 30), "Register"))
				Registration = true;
		}
		else
		{
			GUI.Label(new Rect(Screen.width / 2 - 150, 300, 100, 25), "E-mail");
			UserEmail = GUI.TextField(new Rect(Screen.width / 2 - 50, 300, 200, 25), UserEmail);
			// The button is drawn first; && then short-circuits, so the name and e-mail checks run
			// only on a click and a failed check gives no message.
			if (GUI.Button(new Rect(Screen.width / 2 - 50, 340, 200, 30), "Create Account")
			    && MemoryJS.UserHandle.Length >= MinNameLength && MemoryJS.UserHandle.Length <= MaxNameLength
			    && VerifyEmailAddress(UserEmail))
				StartCoroutine(addUserData(MemoryJS.UserHandle, UserEmail, SecurityCode));
		}
	}

	/// <summary>
	/// Sends the three fields as a POST form; the final log line runs whether or not the request
	/// failed.
	/// </summary>
	public virtual IEnumerator PublishToWall()
	{
		WWWForm form = new WWWForm();
		string url = publishToWallUrl;
		form.AddField("description", FacebookDescription);
		form.AddField("msg", FacebookMessage);
		form.AddField("imgthumb", FacebookThumb);
		WWW www = new WWW(url, form);
		yield return www;
		if (www.error != null) Debug.Log(www.error);
		Debug.Log("FaceBook Publish");
		yield break;
	}

	public virtual IEnumerator postWinStreak(object name, object streak)
	{
		// The leading "" forces string concatenation of the object arguments, so a null name adds
		// nothing to the hashed text.
		var hash = Md5.Md5Sum("" + name + streak + secretKey);
		string winStreak_url = winStreakUrl + "name="
		                       + WWW.EscapeURL(name as string) + "&streak=" + streak + "&hash=" + hash;
		Debug.Log(winStreak_url);
		WWW hs_post = new WWW(winStreak_url);
		yield return hs_post;
		if (!string.IsNullOrEmpty(hs_post.error))
			print("There was an error posting the win streak: " + hs_post.error);
		yield break;
	}

	public virtual IEnumerator postScore(object name, object RoundTotal, object RoundWins, object Cash,
		object VehicleID, object ET, object MPH)
	{
		// The hash covers name, RoundTotal, RoundWins, Cash and MPH in that order; VehicleID and
		// ET are sent but not hashed.
		var hash = Md5.Md5Sum("" + name + RoundTotal + RoundWins + Cash + MPH + secretKey);
		string highscore_url = addScoreUrl + "name="
		                       + WWW.EscapeURL(name as string) + "&rounds=" + RoundTotal + "&roundswon="
		                       + RoundWins + "&Cash=" + Cash + "&VehicleID=" + VehicleID + "&ET=" + ET + "&MPH=" + MPH + "&hash=" + hash;
		WWW hs_post = new WWW(highscore_url);
		yield return hs_post;
		if (!string.IsNullOrEmpty(hs_post.error))
			print("There was an error posting the high score: " + hs_post.error);
		yield break;
	}

	public virtual IEnumerator getScores(object name)
	{
		string getScore_url = getScoreUrl + "name=" + WWW.EscapeURL(name as string);
		WWW hs_get = new WWW(getScore_url);
		yield return hs_get;
		if (!string.IsNullOrEmpty(hs_get.error))
		{
			print("There was an error getting the scores: " + hs_get.error);
			yield break;
		}
		// The reply must hold at least seven fields: rounds, wins, vehicle record, cash, ET, MPH,
		// registration code; fewer fields throw and end the coroutine.
		var RawData = hs_get.text.Split(',');
		MemoryJS.RoundTotal = int.Parse(RawData[0]);
		MemoryJS.RoundWins = int.Parse(RawData[1]);
		MemoryJS.VehicleID = RawData[2];
		MemoryJS.Cash = int.Parse(RawData[3]);
		MemoryJS.ET = float.Parse(RawData[4]);
		MemoryJS.MPH = int.Parse(RawData[5]);
		RegistrationCode = RawData[6];
		// PaidVersion is only ever set here, never cleared; RegisteredVersion is set whatever the
		// code is.
		if (RegistrationCode != "0000000000000000") PaidVersion = true;
		RegisteredVersion = true;
		// The vehicle record is fixed-width and at least 80 characters long; a leading "00" skips
		// decoding and BuildCar, leaving MemoryJS car fields as they were.
		if (RawData[2].Substring(0, 2) != "00")
		{
			MemoryJS.BodyID = RawData[2].Substring(0, 2);
			// Three-digit fields are hundredths: "075" parses to 75 and becomes 0.75.
			MemoryJS.ColorRed = int.Parse(RawData[2].Substring(2, 3)) / 100.0f;
			MemoryJS.ColorGreen = int.Parse(RawData[2].Substring(5, 3)) / 100.0f;
			MemoryJS.ColorBlue = int.Parse(RawData[2].Substring(8, 3)) / 100.0f;
			MemoryJS.ColorRedL = int.Parse(RawData[2].Substring(11, 3)) / 100.0f;
			MemoryJS.ColorGreenL = int.Parse(RawData[2].Substring(14, 3)) / 100.0f;
			MemoryJS.ColorBlueL = int.Parse(RawData[2].Substring(17, 3)) / 100.0f;
			MemoryJS.LetteringIndex = int.Parse(RawData[2].Substring(20, 1));
			MemoryJS.YOffset = int.Parse(RawData[2].Substring(21, 3)) / 100.0f;
			MemoryJS.YScale = int.Parse(RawData[2].Substring(24, 3)) / 100.0f;
			// Single-character flags only ever set true on "1", so a flag already true from
			// earlier in the session is not cleared by a "0".
			if (RawData[2].Substring(27, 1) == "1") MemoryJS.PaintPaid = true;
			if (RawData[2].Substring(28, 1) == "1") MemoryJS.Wing = true;
			if (RawData[2].Substring(29, 1) == "1") MemoryJS.WheelieBars = true;
			MemoryJS.ChassisIndex = int.Parse(RawData[2].Substring(30, 1));
			MemoryJS.WheelsIndex = int.Parse(RawData[2].Substring(31, 1));
			if (RawData[2].Substring(32, 1) == "1") MemoryJS.Chute = true;
			MemoryJS.HoodIndex = int.Parse(RawData[2].Substring(33, 1));
			if (RawData[2].Substring(34, 1) == "1") MemoryJS.TransBought = true;
			MemoryJS.GearCount = int.Parse(RawData[2].Substring(35, 1));
			// Gear ratios use the same scaling: "354" gives 3.54.
			MemoryJS.Gear1 = int.Parse(RawData[2].Substring(36, 3)) / 100.0f;
			MemoryJS.Gear2 = int.Parse(RawData[2].Substring(39, 3)) / 100.0f;
			MemoryJS.Gear3 = int.Parse(RawData[2].Substring(42, 3)) / 100.0f;
			MemoryJS.Gear4 = int.Parse(RawData[2].Substring(45, 3)) / 100.0f;
			MemoryJS.Gear5 = int.Parse(RawData[2].Substring(48, 3)) / 100.0f;
			MemoryJS.Gear6 = int.Parse(RawData[2].Substring(51, 3)) / 100.0f;
			MemoryJS.RearGear = int.Parse(RawData[2].Substring(54, 3)) / 100.0f;
			// Two-digit RPM fields are stored as the parsed integer without scaling.
			MemoryJS.StallRPM = int.Parse(RawData[2].Substring(57, 2));
			MemoryJS.LaunchRPM = int.Parse(RawData[2].Substring(59, 2));
			MemoryJS.LimitRPM = int.Parse(RawData[2].Substring(61, 2));
			MemoryJS.ShiftRPM = int.Parse(RawData[2].Substring(63, 2));
			MemoryJS.CrateEngine = int.Parse(RawData[2].Substring(65, 1));
			MemoryJS.Block = int.Parse(RawData[2].Substring(66, 1));
			MemoryJS.Valvetrain = int.Parse(RawData[2].Substring(67, 1));
			MemoryJS.CylHeads = int.Parse(RawData[2].Substring(68, 1));
			MemoryJS.Ignition = int.Parse(RawData[2].Substring(69, 1));
			MemoryJS.Induction = int.Parse(RawData[2].Substring(70, 1));
			MemoryJS.Exhaust = int.Parse(RawData[2].Substring(71, 1));
			MemoryJS.Nitrous = int.Parse(RawData[2].Substring(72, 1));
			MemoryJS.DynoHorsepower = int.Parse(RawData[2].Substring(73, 3));
			// Four digits in hundredths: "0995" gives 9.95.
			MemoryJS.DialSetting = int.Parse(RawData[2].Substring(76, 4)) / 100.0f;
			// Called last because BuildCar reads BodyID, HoodIndex and Wing, all set above.
			BuildCar();
		}

		yield break;
	}

	public virtual IEnumerator getUserData(object name, object password)
	{
		MessageNote = "Loading User Data";
		// Login succeeds only when the reply equals the MD5 of this hash followed by "true".
		var hash = Md5.Md5Sum("" + name + password);
		string getUserData_url = getUserDataUrl + "name=" + WWW.EscapeURL(name as string) + "&hash=" + hash;
		WWW hs_get = new WWW(getUserData_url);
		yield return hs_get;
		var data = hs_get.text;
		var resultsHash = Md5.Md5Sum(hash + "true");
		if (!string.IsNullOrEmpty(hs_get.error))
		{
			MessageNote = "Connection Error";
		}
		else if (data == resultsHash)
		{
			MessageNote = "You have been successfully logged in.";
			// The success message stays visible for two seconds before the splash is hidden.
			yield return new WaitForSeconds(2);
			SplashOn = false;
			Registration = false;
			// getScores runs on its own, so GameOnline and RegisteredVersion are set before the
			// score reply arrives.
			StartCoroutine(getScores(name));
			MemoryJS.GameOnline = true;
			RegisteredVersion = true;
		}
		else if (data == "activateFalse")
		{
			MessageNote = "You have not activated your account.";
		}
		else if (data == "nameFalse")
		{
			// Any other reply leaves "Loading User Data" showing.
			MessageNote = "You have specified an incorrect Username/Password.";
		}

		yield break;
	}

	public virtual IEnumerator addUserData(object name, object email, object password)
	{
		// Three requests run in sequence: username check, e-mail check, then account creation,
		// each waiting on the previous reply.
		string checkUsername_url = checkUsernameUrl + "name=" + WWW.EscapeURL(name as string);
		WWW hs_get = new WWW(checkUsername_url);
		MessageNote = "Wait";
		yield return hs_get;
		if (!string.IsNullOrEmpty(hs_get.error))
		{
			MessageNote = "Connection Error";
		}
		else if (hs_get.text == "true")
		{
			MessageNote = "The username you entered is already in use.";
		}
		else if (hs_get.text == "false")
		{
			// The creation hash uses only the name and secretKey.
			var hash = Md5.Md5Sum(name + secretKey);
			var checkEmail_url = checkEmailUrl + "email=" + WWW.EscapeURL("" + email);
			hs_get = new WWW(checkEmail_url);
			yield return hs_get;
			if (!string.IsNullOrEmpty(hs_get.error))
			{
				MessageNote = "Connection Error";
			}
			else if (hs_get.text == "false" || hs_get.text == "true")
			{
				MessageNote = "Wait...";
				var addUserData_url = addUserDataUrl + "name=" + WWW.EscapeURL(name as string) + "&password="
				                      + WWW.EscapeURL("" + password) + "&email=" + WWW.EscapeURL("" + email) + "&hash=" + hash;
				WWW hs_add = new WWW(addUserData_url);
				yield return hs_add;
				if (!string.IsNullOrEmpty(hs_add.error))
				{
					MessageNote = "Connection Error";
				}
				else if (hs_add.text == "true")
				{
					MessageNote = "New account successfully created.";
					yield return new WaitForSeconds(2);
					SplashOn = false;
					Registration = false;
					RegisteredVersion = true;
					MemoryJS.UserHandle = name as string;
					// A new account starts with 5000 cash; the other posted values are whatever
					// MemoryJS holds at that point.
					MemoryJS.Cash = 5000;
					StartCoroutine(postScore(MemoryJS.UserHandle, MemoryJS.RoundTotal, MemoryJS.RoundWins,
						MemoryJS.Cash, MemoryJS.VehicleID, MemoryJS.ET, MemoryJS.MPH));
					MemoryJS.GameOnline = true;
				}
				else if (hs_add.text == "emailFalse")
				{
					MessageNote = "Message delivery failed.";
				}
			}
		}

		yield break;
	}

	/// <summary>
	/// Shows the car loaded into MemoryJS on Base, in place of the one built before.
	/// </summary>
	public virtual void BuildCar()
	{
		// The previous parts are removed first so repeated calls don't stack copies under Base;
		// Unity completes Destroy at the end of the frame.
		Destroy(Body);
		Destroy(Hood);
		Destroy(Wing);
		// Prefab names are built from the first two characters of BodyID: BodyID "12" with
		// HoodIndex 3 loads "12Body" and "12Hood3".
		Body = Instantiate(Resources.Load(MemoryJS.BodyID.Substring(0, 2) + "Body"), Base.transform.position, Base.transform.rotation) as GameObject;
		Body.transform.parent = Base.transform;
		Hood = Instantiate(Resources.Load(MemoryJS.BodyID.Substring(0, 2) + "Hood" + MemoryJS.HoodIndex), Base.transform.position, Base.transform.rotation) as GameObject;
		Hood.transform.parent = Base.transform;
		// With no wing, the Wing field keeps the reference that was just destroyed.
		if (MemoryJS.Wing)
		{
			Wing = Instantiate(Resources.Load(MemoryJS.BodyID.Substring(0, 2) + "Wing"), Base.transform.position, Base.transform.rotation) as GameObject;
			Wing.transform.parent = Base.transform;
		}
	}

	public virtual bool VerifyEmailAddress(string address)
	{
		string[] addressParts = address.Split('@');
		bool valid;
		if (addressParts.Length == 2)
		{
			string[] domainParts = addressParts[1].Split('.');
			if (domainParts.Length >= 2)
				valid = domainParts[domainParts.Length - 1].Length != 0;
			else
				valid = false;
		}
		else
		{
			valid = false;
		}

		return valid;
	}
}
