/// <summary>
/// The game's memory that lives across scenes: the logged-in user, the car loaded from its id, and
/// the race settings.
/// </summary>
public class MemoryJS
{
	// VehicleNoPhysics builds the garage car from the first two characters before any login sets
	// them, so the body id starts as a two-digit id.
	public static string BodyID = "01";
	public static string VehicleID = string.Empty;
	public static string VehicleIDOld = string.Empty;
	public static string CompetitorVehicleID = string.Empty;
	public static string TreeType = string.Empty;
	public static string UserHandle = string.Empty;
	public static int Cash;
	public static int RoundTotal;
	public static int RoundWins;
	public static int MPH;
	public static int WinStreak;
	public static int GearCount;
	// The four engine speeds are in hundreds of RPM.
	public static int StallRPM;
	public static int LaunchRPM;
	public static int LimitRPM;
	public static int ShiftRPM;
	public static int DynoHorsepower;
	public static int WheelsIndex;
	public static int HoodIndex;
	public static int ChassisIndex;
	public static int LetteringIndex;
	public static int CrateEngine;
	public static int Block;
	public static int Valvetrain;
	public static int CylHeads;
	public static int Ignition;
	public static int Induction;
	public static int Exhaust;
	public static int Nitrous;
	public static float ET;
	public static float DialSetting;
	public static float Gear1;
	public static float Gear2;
	public static float Gear3;
	public static float Gear4;
	public static float Gear5;
	public static float Gear6;
	public static float RearGear;
	public static float ColorRed;
	public static float ColorGreen;
	public static float ColorBlue;
	public static float ColorRedL;
	public static float ColorGreenL;
	public static float ColorBlueL;
	public static float YOffset;
	public static float YScale;
	public static bool GameOnline;
	public static bool LockedCar;
	public static bool RaceFinished;
	public static bool PaintPaid;
	public static bool Wing;
	public static bool WheelieBars;
	public static bool Chute;
	public static bool TransBought;
}
