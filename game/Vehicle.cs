/*
 * Drives one drag-race car under Unity physics, and two of these components run at once, one for
 * each lane. The sign of the car's x position picks the lane: positive x is the left lane and
 * negative x the right. Each frame, Update combines the lane choice, the server flag and that side
 * to decide whether this instance is the car this player drives or the opponent's car. The
 * player's car reads the keyboard and publishes its state on the main camera's CarCamera
 * component. The opponent's car copies its inputs, gear, velocity and position back from that
 * component. FixedUpdate then turns gear, tire temperature and input into throttle, engine RPM,
 * engine audio and forces on the rigidbody, and static flags let the two instances and TreeControl
 * see each other's chute, speed and staging.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]

public partial class Vehicle : MonoBehaviour
{
public GUISkin gSkin2;
private float TimeCount;
private float LerpTime;
private bool TransferControl = false;
/// <summary>
/// Set only by the Update branches that run the player's own car, so OnGUI draws the tire
/// temperature slider only for that car.
/// </summary>
private bool ShowTireTemp = false;
/// <summary>
/// Latches true after the engine has spent more than two seconds above EngineRPMLimit. The
/// opponent's car instead copies it from CarCamera.
/// </summary>
private bool BlownEngine = false;
/// <summary>
/// Seconds spent above the RPM limit. Nothing in this class lowers it, so separate spells over the
/// limit add up toward the two-second threshold.
/// </summary>
private float BlownEngineCount;
/// <summary>
/// Drive demand for the current physics step, rebuilt in FixedUpdate. It is positive for forward
/// drive and negative for reverse or braking. It can exceed 1, because it scales with DynoHPMax and
/// adds ShiftKick.
/// </summary>
private float throttle ;
/// <summary>
/// Ratio of the gear in use, chosen in FixedUpdate from Gear. It multiplies both the wheel-derived
/// RPM and the drive force.
/// </summary>
private float GearRatio ;
public  AudioClip Idle ;
public  AudioClip ConverterRamp ;
public  AudioClip ConverterOn ;
public  AudioClip Accelerate ;
public  AudioClip Decelerate ;
public  AudioClip Burnout ;
public  AudioClip Chirp ;
public  AudioClip Wind ;
public  AudioClip GearChange ;
public  AudioClip Explode ;
/// <summary>
/// Toggled by SpaceInputDown only while the car is nearly stopped. While it is set with throttle
/// on, Update plays the burnout sound instead of the normal engine mix.
/// </summary>
private bool LineLock = false;
private bool TransBrakeOn = false;
/// <summary>
/// Compared against 1 when the space key is released: the transbrake timer restarts only if this
/// count is above 1.
/// </summary>
private float TransBrakeCount = 0;
private float TransBrakeDelayCount;
private float TransBrakeDelayOffCount;
/// <summary>
/// Seconds TransBrakeStart may run before Update releases both LineLock and TransBrakeOn. Start
/// lowers it to 1.02.
/// </summary>
private float TransBrakeDelaySet = 2;
private float TransBrakeStart = 0;
/// <summary>
/// Starts at 130, which is the left end of the OnGUI slider. It rises while the car burns out and
/// cools at 4 per second toward 130 with the throttle off. In FixedUpdate it sets available power,
/// which peaks at exactly 220.
/// </summary>
private float TireTemp = 130 ;
public bool AutoTrans = true;
private float AudioIdleFade;
private float AudioConverterOnFade;
private float AudioAccelerateFade;
private float AudioDecelerateFade;
private float AudioBurnoutFade;
private float BurnoutFade;
/// <summary>
/// Shared fade level for the idle and converter sounds during a burnout. It drops by one per second
/// of burnout and snaps back to 1 once the burnout branch is left.
/// </summary>
private float AudioFade;
/// <summary>
/// Whether the current throttle is positive. FixedUpdate compares it with throttleOnOld to start
/// the converter ramp on a press and the deceleration sound on a release.
/// </summary>
private bool throttleOn = false;
private bool throttleOnOld = false;
private AudioSource AudioIdle ;
private AudioSource AudioConverterRamp ;
private AudioSource AudioConverterOn ;
private AudioSource AudioAccelerate ;
private AudioSource AudioDecelerate ;
private AudioSource AudioBurnout ;
private AudioSource AudioChirp ;
private AudioSource AudioWind ;
private AudioSource AudioGearChange ;
private AudioSource AudioExplode ;
private bool GearShift = true ;
/// <summary>
/// Highest gear an upshift may reach. Gears above 6 have no ratio in FixedUpdate, so GearRatio
/// would keep its previous value there.
/// </summary>
private int GearCount = 3 ;
/// <summary>
/// Horsepower figure that scales throttle through DynoHPMax / 1250 and scales drive force through
/// DynoHPMax / 1000.
/// </summary>
private int DynoHPMax = 800 ;
private Light ShiftLight ;
/// <summary>
/// Engine speed shown on the tachometer and used for audio pitch. FixedUpdate sets it from the
/// stall speed, the wheel speed or the launch setting, or lets it decay.
/// </summary>
private float EngineRPM ;
/// <summary>
/// Engine speed implied by wheel speed, gear ratio and rear gear. It is always non-negative because
/// FixedUpdate takes its absolute value.
/// </summary>
private float EngineRPMTire ;
private float EngineRPMLimit ;
/// <summary>
/// Tachometer reading shown during a burnout, with up to 300 RPM of random dip.
/// </summary>
private float EngineRPMBurnout ;
/// <summary>
/// Converter stall speed. With throttle on, the engine is held at least this high until the wheels
/// turn fast enough to exceed it.
/// </summary>
private float StallRPM ;
/// <summary>
/// Rear gear divided by 2.35 in every Update branch. For example, 4.56 becomes about 1.94.
/// </summary>
private float RearGear = 4.56f;
/// <summary>
/// Extra throttle added just after an upshift. It is set to 1 on the shift, halved each physics
/// step while the throttle is held, and cleared when the throttle is released.
/// </summary>
private float ShiftKick = 0;
private float Gear1 = 1 ;
private float Gear2 = 1 ;
private float Gear3 = 1 ;
private float Gear4 = 1 ;
private float Gear5 = 1 ;
private float Gear6 = 1 ;
/// <summary>
/// Current gear. A value of -1 marks rolling backward and uses the first-gear ratio, and 1 up to
/// GearCount are forward gears.
/// </summary>
private int Gear = 1 ;
private float EngineRPMShift ;
/// <summary>
/// RPM climb rate toward the stall speed. FixedUpdate adds half of it per second, so Start's 40000
/// gives 20000 RPM per second.
/// </summary>
private float Ramp = 10 ;
public WheelCollider colliderFrontLeft ;
public  WheelCollider colliderFrontRight ;
public WheelCollider colliderRearLeft  ;
public  WheelCollider colliderRearRight  ;
private GameObject wheelfrontleft ;
private GameObject wheelfrontright ;
private GameObject wheelrearleft ;
private GameObject wheelrearright ;
/// <summary>
/// Only the rear-left flag is ever set true, by FixedUpdate's ground raycast, and FixedUpdate
/// clears all four at the end of every step.
/// </summary>
private bool wheelfrontleftground ;
private bool wheelfrontrightground ;
private bool wheelrearleftground ;
private bool wheelrearrightground  ;
/// <summary>
/// World-space centres of the wheel colliders, recomputed each frame as the start points for the
/// wheel placement raycasts.
/// </summary>
private Vector3 ColliderCenterPointFrontLeft ;
private Vector3 ColliderCenterPointFrontRight ;
private Vector3 ColliderCenterPointRearLeft ;
private Vector3 ColliderCenterPointRearRight  ;
/// <summary>
/// Accumulated wheel spin in degrees. Each frame adds rpm * 6 * deltaTime, because 360 degrees / 60
/// seconds turns rpm into degrees per second. For example, 100 rpm adds 600 degrees per second.
/// </summary>
private float RotationValueFrontLeft  ;
private float RotationValueFrontRight  ;
private float RotationValueRearLeft  ;
private float RotationValueRearRight  ;
/// <summary>
/// One hit record reused by every raycast in Update and FixedUpdate, so it holds only the latest
/// cast's result.
/// </summary>
private RaycastHit hit  ;
private GameObject TireSmoke ;
private GameObject FireBall ;
/// <summary>
/// Seconds spent rolling backward. The first second gives no push, and after that a reverse push
/// applies while the speed stays under 30.
/// </summary>
private float reverseTime = 0  ;
private bool ThrottleInput ;
private bool ReverseInput ;
private bool BrakeInput ;
private bool ChuteInput ;
private bool SpaceInput ;
private bool SpaceInputDown ;
private bool SpaceInputUp  ;
private bool ShiftUp ;
private bool ShiftDown  ;
private bool ThrottleInput_In ;
private bool BrakeInput_In ;
private bool SpaceInput_In ;
private bool SpaceInputDown_In ;
private bool SpaceInputUp_In ;
private bool ShiftUp_In ;
private bool ShiftDown_In  ;
/// <summary>
/// Static so that both Vehicle instances see the same chute state. A flag set for one lane stays
/// set, and FixedUpdate applies drag only to the car on that lane's side.
/// </summary>
public static bool ChuteOutLeft ;
public static bool ChuteOutRight  ;
/// <summary>
/// Speed of whichever instance ran Update last, while speedLeft and speedRight hold each lane
/// separately.
/// </summary>
public static float speed  ;
public static float speedLeft ;
public static float speedRight  ;
public static bool Inputs ;
private GameObject Body;
private GameObject Hood;
private GameObject Chute;
private GameObject Wing;
private GameObject WheelieBars;
private GameObject BodyCompetitor;
private GameObject HoodCompetitor;
private GameObject ChuteCompetitor;
private GameObject WingCompetitor  ;
private GameObject WheelieBarsCompetitor  ;
/// <summary>
/// Scales brake force by 1 + BrakePump / 5. The drive branch in FixedUpdate resets it to 0.
/// </summary>
private int BrakePump ;
/// <summary>
/// Integer RPM handed to Tachometer.EngineRs in FixedUpdate. During a burnout, Update sets it too.
/// </summary>
private int TachometerRPMTemp  ;
/// <summary>
/// Guard so that BuildCar or BuildCompetitorCar attaches body parts only once. If the competitor ID
/// starts with "00", it stays false and the build is retried every frame.
/// </summary>
private bool CarBuilt ;
private GameObject CollisionTopLeft  ;
private GameObject CollisionTopRight ;
private bool RaceHasStarted ;
/// <summary>
/// True while this car is staged and both throttle and brake are held. It pins engine speed to the
/// launch setting and skips every ground force in FixedUpdate, so the car holds still.
/// </summary>
private bool OnLaunchRPM;
private float ThrottleDelay;
private float BrakeDelay;
private float ReverseDelay;
/// <summary>
/// Seconds since CarCamera.Time_Out, refreshed only while Time_Out is positive.
/// </summary>
private float SignalDelay;
/// <summary>
/// Ensures TreeControl.ShowSlip is raised at most once per car.
/// </summary>
private bool SlipShown ;
/// <summary>
/// Text OnGUI shows under the car once it is unlocked. It is cleared after the car passes the
/// near-start threshold and in testing.
/// </summary>
private string Opponent = string.Empty;
public static bool LeftFull;
public static bool RightFull;
/// <summary>
/// Progress through three one-time position corrections on the client's view of the host's car: 0
/// before z -100, then 1, 2 and finally 3 after z -1200.
/// </summary>
private int CorrectionPosition;
private int VelocityLast;
private float TimeLast;
private float AccelerationLast;
private float TimeChange;
    /// <summary>
    /// Runs before Start: it clears shared chute and tree flags, locks the car until an opponent is
    /// present, and builds one AudioSource for each clip.
    /// </summary>
    public virtual void Awake()
    {
        Vehicle.ChuteOutLeft = false;
        Vehicle.ChuteOutRight = false;
        TreeControl.TreePreStageRight = false;
        TreeControl.TreeStageRight = false;
        TreeControl.TreePreStageLeft = false;
        TreeControl.TreeStageLeft = false;
        // Kept true until an Update branch unlocks it. While it is set, OnGUI shows the waiting
        // message and keyboard input is not read.
        MemoryJS.LockedCar = true;
        // Every source starts silent, and the volume and Play calls in Update and FixedUpdate
        // bring them in. Clips are copied here, so they must be assigned before Awake runs. Fixed
        // velocity mode matches audio motion to physics-step movement.
        AudioIdle = ((AudioSource)gameObject.AddComponent(typeof(AudioSource)));
        AudioIdle.loop = true;
        AudioIdle.clip = Idle;
        AudioIdle.volume = 0;
        AudioIdle.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        AudioIdle.rolloffMode = AudioRolloffMode.Linear;
        AudioConverterRamp = ((AudioSource)gameObject.AddComponent(typeof(AudioSource)));
        AudioConverterRamp.loop = false;
        AudioConverterRamp.clip = ConverterRamp;
        AudioConverterRamp.volume = 0;
        AudioConverterRamp.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        AudioConverterRamp.rolloffMode = AudioRolloffMode.Linear;
        AudioConverterOn = ((AudioSource)gameObject.AddComponent(typeof(AudioSource)));
        AudioConverterOn.loop = true;
        AudioConverterOn.clip = ConverterOn;
        AudioConverterOn.volume = 0;
        AudioConverterOn.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        AudioConverterOn.rolloffMode = AudioRolloffMode.Linear;
        AudioAccelerate = ((AudioSource)gameObject.AddComponent(typeof(AudioSource)));
        AudioAccelerate.loop = true;
        AudioAccelerate.clip = Accelerate;
        AudioAccelerate.volume = 0;
        AudioAccelerate.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        AudioAccelerate.rolloffMode = AudioRolloffMode.Linear;
        AudioDecelerate = ((AudioSource)gameObject.AddComponent(typeof(AudioSource)));
        AudioDecelerate.loop = false;
        AudioDecelerate.clip = Decelerate;
        AudioDecelerate.volume = 0;
        AudioDecelerate.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        AudioDecelerate.rolloffMode = AudioRolloffMode.Linear;
        AudioBurnout = ((AudioSource)gameObject.AddComponent(typeof(AudioSource)));
        AudioBurnout.loop = false;
        AudioBurnout.clip = Burnout;
        AudioBurnout.volume = 0;
        AudioBurnout.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        AudioBurnout.rolloffMode = AudioRolloffMode.Linear;
        AudioChirp = ((AudioSource)gameObject.AddComponent(typeof(AudioSource)));
        AudioChirp.loop = false;
        AudioChirp.clip = Chirp;
        AudioChirp.volume = 0;
        AudioChirp.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        AudioChirp.rolloffMode = AudioRolloffMode.Linear;
        AudioWind = ((AudioSource)gameObject.AddComponent(typeof(AudioSource)));
        AudioWind.loop = true;
        AudioWind.clip = Wind;
        AudioWind.volume = 0;
        AudioWind.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        AudioWind.rolloffMode = AudioRolloffMode.Linear;
        AudioGearChange = ((AudioSource)gameObject.AddComponent(typeof(AudioSource)));
        AudioGearChange.loop = false;
        AudioGearChange.clip = GearChange;
        AudioGearChange.volume = 0;
        AudioGearChange.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        AudioGearChange.rolloffMode = AudioRolloffMode.Linear;
        AudioExplode = ((AudioSource)gameObject.AddComponent(typeof(AudioSource)));
        AudioExplode.loop = false;
        AudioExplode.clip = Explode;
        AudioExplode.volume = 0;
        AudioExplode.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        AudioExplode.rolloffMode = AudioRolloffMode.Linear;
    }

    /// <summary>
    /// The wheel meshes are created without a parent in Start, so destroying the car would not
    /// remove them. They are destroyed here by hand.
    /// </summary>
    public virtual void OnDestroy()
    {
        UnityEngine.Object.Destroy(wheelfrontleft);
        UnityEngine.Object.Destroy(wheelfrontright);
        UnityEngine.Object.Destroy(wheelrearleft);
        UnityEngine.Object.Destroy(wheelrearright);
    }

    /// <summary>
    /// Sets default gearing and RPM points, spawns the four wheel meshes, places the roof colliders
    /// and resets tree staging. Update then overwrites most of the tuning every frame with the
    /// branch's own values.
    /// </summary>
    public virtual void Start()
    {
        Vehicle.ChuteOutLeft = false;
        Vehicle.ChuteOutRight = false;
        // Transbrake release time in seconds, compared with TransBrakeStart in Update.
        TransBrakeDelaySet = 1.02f;
        Gear1 = 2.52f;
        Gear2 = 1.52f;
        Gear3 = 1f;
        Gear4 = 1f;
        Gear5 = 1f;
        Gear6 = 1f;
        RearGear = 4.56f;
        // Defaults in RPM: stall 3500, automatic shift point 7500, burnout reading 5000 and limit
        // 8500.
        StallRPM = 3500;
        EngineRPMShift = 7500;
        EngineRPMBurnout = 5000;
        EngineRPMLimit = 8500;
        AutoTrans = true ;
        // With this rate, FixedUpdate climbs 20000 RPM per second, so the engine reaches a 3500
        // stall in under 0.2 s.
        Ramp = 40000;
        Gear = 1;
        // The prefab path appends MemoryJS.WheelsIndex, so an index of 2 loads "Wheels/WheelF2".
        // The front and rear meshes use separate prefabs. All four start at the car's position and
        // are moved to the colliders every Update.
        wheelfrontleft = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Wheels/WheelF" + MemoryJS.WheelsIndex), transform.position, Quaternion.identity));
        wheelfrontright = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Wheels/WheelF" + MemoryJS.WheelsIndex), transform.position, Quaternion.identity));
        wheelrearleft = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Wheels/WheelR" + MemoryJS.WheelsIndex), transform.position, Quaternion.identity));
        wheelrearright = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Wheels/WheelR" + MemoryJS.WheelsIndex), transform.position, Quaternion.identity));
        // Found by name, so a scene without these objects throws here. Only the second assignment,
        // height 3.5, remains once Start returns.
        CollisionTopLeft = GameObject.Find("CollisionTopLeft");
        Vector3 topLeftPosition = CollisionTopLeft.transform.position;
        topLeftPosition.y = 10;
        CollisionTopLeft.transform.position = topLeftPosition;
        topLeftPosition = CollisionTopLeft.transform.position;
        topLeftPosition.y = 3.5f;
        CollisionTopLeft.transform.position = topLeftPosition;
        CollisionTopRight = GameObject.Find("CollisionTopRight");
        Vector3 topRightPosition = CollisionTopRight.transform.position;
        topRightPosition.y = 10;
        CollisionTopRight.transform.position = topRightPosition;
        topRightPosition = CollisionTopRight.transform.position;
        topRightPosition.y = 3.5f;
        CollisionTopRight.transform.position = topRightPosition;
        MemoryJS.LockedCar = true;
        TreeControl.TreePreStageRight = false;
        TreeControl.TreeStageRight = false;
        TreeControl.TreePreStageLeft = false;
        TreeControl.TreeStageLeft = false;
        // Asks TreeControl to clear its race statistics for the new run.
        TreeControl.ResetStats = true;
    }

    /// <summary>
    /// Each frame, this picks one of four roles, then runs shared code for the chute, engine
    /// failure, wheel visuals, tire heat, engine audio and gear changes. The roles come from the
    /// lane choice, the server flag and the car's x side. Each lane choice has two local branches
    /// and two mirror branches, and the branches differ mainly in which lane's tree flags and
    /// CarCamera fields they use.
    /// </summary>
    public virtual void Update()
    {
        // Testing unlocks the car every frame, whatever the network state.
        if ((MemoryJS.TreeType == "Testing"))
        {
            MemoryJS.LockedCar = false;
        }
        // A car at exactly x = 0 sets neither flag, and it also matches none of the role branches
        // below.
        if (!(transform.position.x <= 0))
        {
            Vehicle.LeftFull = true;
        }
        else 
        {
            if (!(transform.position.x >= 0))
            {
                Vehicle.RightFull = true;
            }
        }
        // Each CarCamera access calls GetComponent again, so every field read or write is its own
        // lookup.
        if ((((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).LaneChoice == "Left"))
        {
            // This host's own car on the left lane. It reads the keyboard and publishes gear,
            // chute, engine failure, position and dial in the CarCamera server fields.
            if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && !(transform.position.x <= 0))
            {
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).target = transform;
                ShowTireTemp = true;
                // Gear ratios are refreshed from MemoryJS every frame, so changes there take
                // effect immediately.
                Gear1 = MemoryJS.Gear1;
                Gear2 = MemoryJS.Gear2;
                Gear3 = MemoryJS.Gear3;
                Gear4 = MemoryJS.Gear4;
                Gear5 = MemoryJS.Gear5;
                Gear6 = MemoryJS.Gear6;
                AutoTrans = false;
                // A zero or negative Time_Out leaves SignalDelay at its last value.
                if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Time_Out <= 0))
                {
                    SignalDelay = (Time.time - ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Time_Out);
                }
                // While the car is locked, no keys are read, so the inputs keep whatever values
                // they had when the lock began.
                if (!MemoryJS.LockedCar)
                {
                    if (!(ThrottleDelay <= SignalDelay) && Input.GetKey(KeyCode.UpArrow))
                    {
                        ThrottleInput = true;
                    }
                    else if (Input.GetKey(KeyCode.UpArrow))
                    {
                        ThrottleInput = false;
                        ThrottleDelay += Time.deltaTime;
                    }
                    else 
                    {
                        ThrottleInput = false;
                        ThrottleDelay = 0;
                    }
                    if (!(ReverseDelay <= SignalDelay) && Input.GetKey(KeyCode.DownArrow))
                    {
                        ReverseInput = true;
                    }
                    else if (Input.GetKey(KeyCode.DownArrow))
                    {
                        ReverseInput = false;
                        ReverseDelay += Time.deltaTime;
                    }
                    else 
                    {
                        ReverseInput = false;
                        ReverseDelay = 0;
                    }
                    if (!(BrakeDelay <= SignalDelay) && Input.GetKey("space"))
                    {
                        BrakeInput = true;
                    }
                    else if (Input.GetKey("space"))
                    {
                        BrakeInput = false;
                        BrakeDelay += Time.deltaTime;
                    }
                    else 
                    {
                        BrakeInput = false;
                        BrakeDelay = 0;
                    }
                    ThrottleInput = Input.GetKey(KeyCode.UpArrow);
                    ReverseInput = Input.GetKey(KeyCode.DownArrow);
                    BrakeInput = Input.GetKey("space");
                }
                // Each frame, the tree's left pre-stage and stage lights mirror the beams.
                if (PreStageLeft.BeamTripped)
                {
                    TreeControl.TreePreStageLeft = true;
                }
                else 
                {
                    TreeControl.TreePreStageLeft = false;
                }
                // A launch hold needs the car staged and both throttle and brake held. Leaving the
                // beam always clears it.
                if (StageLeft.BeamTripped)
                {
                    TreeControl.TreeStageLeft = true;
                    if (ThrottleInput && BrakeInput)
                    {
                        OnLaunchRPM = true;
                    }
                    else 
                    {
                        OnLaunchRPM = false;
                    }
                }
                else 
                {
                    TreeControl.TreeStageLeft = false;
                    OnLaunchRPM = false;
                }
                // Tuning is copied every frame. For example, MemoryJS.StallRPM 35 becomes 3500,
                // and RearGear 4.56 becomes about 1.94. The shift and burnout points are fixed.
                DynoHPMax = MemoryJS.DynoHorsepower;
                RearGear = (MemoryJS.RearGear / 2.35f);
                StallRPM = (MemoryJS.StallRPM * 100);
                EngineRPMShift = 7500;
                EngineRPMBurnout = 5000;
                EngineRPMLimit = (MemoryJS.LimitRPM * 100);
                GearCount = MemoryJS.GearCount;
                // Attaches body parts on the first frame this branch runs. CarBuilt blocks later
                // calls.
                if (!CarBuilt)
                {
                    BuildCar();
                }
                // GetKeyUp is true only on the release frame, so each tap of W or E shifts once.
                ChuteInput = Input.GetKey(KeyCode.Q);
                ShiftUp = Input.GetKeyUp(KeyCode.W);
                ShiftDown = Input.GetKeyUp(KeyCode.E);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).BlownEngineServer = BlownEngine;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).GearServer = Gear;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ChuteServer = ChuteInput;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Out = transform.position.z;
                // The player's dial goes both to the tree display and to CarCamera for the other
                // side.
                TreeControl.DialLeft = MemoryJS.DialSetting;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).DialSettingHost = MemoryJS.DialSetting;
                TreeControl.ShowRaceLeft = true;
                // When the car sits still past z -1700, TreeControl gets one slip signal.
                // SlipShown stops repeats.
                if (!(transform.position.z >= -1700))
                {
                    if ((!(rigidbody.velocity.magnitude >= 1)) && (!SlipShown))
                    {
                        TreeControl.ShowSlip = true;
                        SlipShown = true;
                    }
                }
                // Travel runs toward negative z, so the opponent label shows only until the car
                // passes z -25. Bracket races add the other lane's dial, so 9.5 prints as "9.50".
                if ((!(transform.position.z <= -25)) && (MemoryJS.TreeType != "Testing"))
                {
                    if ((MemoryJS.TreeType != "Bracket"))
                    {
                        Opponent = "Competitor: " + ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).CompetitorHandle;
                    }
                    else 
                    {
                        Opponent = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).CompetitorHandle + " - Dial " + ((TreeControl.DialRight).ToString("0.00"));
                    }
                }
                else 
                {
                    Opponent = string.Empty;
                }
                // The player's own handle labels the left lane on the tree.
                TreeControl.LeftName = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).UserHandle;
            }
            else if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && !(transform.position.x >= 0))
            {
                // The host's view of the client's car on the right lane. It unlocks, takes its
                // tuning from CompetitorVehicleID, and follows the inputs and motion that
                // CarCamera reports.
                MemoryJS.LockedCar = false;
                // Each ratio is a three-digit field in hundredths, so "252" becomes 2.52.
                Gear1 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(36, 3)) / 100f);
                Gear2 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(39, 3)) / 100f);
                Gear3 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(42, 3)) / 100f);
                Gear4 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(45, 3)) / 100f);
                Gear5 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(48, 3)) / 100f);
                Gear6 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(51, 3)) / 100f);
                DynoHPMax = UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(73, 3));
                // A three-digit field divided by 235, so "456" gives about 1.94, the same as the
                // player's 4.56 / 2.35.
                RearGear = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(54, 3)) / 235f);
                // Two-digit fields times 100, so "35" becomes 3500 RPM. The limit on the next
                // lines is read the same way.
                StallRPM = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(57, 2)) * 100);
                EngineRPMShift = 7500;
                EngineRPMBurnout = 5000;
                EngineRPMLimit = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(61, 2)) * 100);
                GearCount = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(35, 1)) * 100);
                if (!CarBuilt)
                {
                    BuildCompetitorCar();
                }
                AutoTrans = false;
                // Inputs come from the network values, so this car's local physics still runs from
                // the remote player's keys.
                ThrottleInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Throttle_In;
                ReverseInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Reverse_In;
                BrakeInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Brake_In;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Difference = (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Out - transform.position.z);
                // The forward velocity is eased toward the reported value. At 60 fps the factor is
                // about 0.083, so a gap from -40 to a target of -50 moves to about -40.83 in one
                // frame.
                Vector3 velocity = rigidbody.velocity;
                velocity.z = Mathf.Lerp(rigidbody.velocity.z, ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Velocity_In, (Time.deltaTime * 5));
                rigidbody.velocity = velocity;
                if ((StageRight.BeamTripped))
                {
                    if (ThrottleInput && BrakeInput)
                    {
                        OnLaunchRPM = true;
                    }
                    else 
                    {
                        OnLaunchRPM = false;
                    }
                }
                else 
                {
                    OnLaunchRPM = false;
                }
                // When TreeIndex has "1" at index 3 and "0" at index 4, the car is snapped to the
                // reported z.
                if ((((((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndex.Substring(3, 1)) == ("1")) && (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndex.Substring(4, 1)) == ("0")))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_In;
                    transform.position = position;
                }
                // A car moving under 1 unit per second is placed exactly at the reported z, so the
                // two views agree while it stands or creeps.
                if (!(rigidbody.velocity.magnitude >= 1))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_In;
                    transform.position = position;
                }
                // Engine failure, gear, chute and dial follow the client's published values, and
                // this branch also sets CarCamera.SendDataOK.
                BlownEngine = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).BlownEngineClient;
                Gear = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).GearClient;
                ChuteInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ChuteClient;
                TreeControl.DialRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).DialSettingClient;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SendDataOK = true;
                TreeControl.RightName = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).CompetitorHandle;
            }
            else if (!((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && !(transform.position.x <= 0))
            {
                // The client's view of the host's car on the left lane. The tuning parse and input
                // copy match the host's mirror branch.
                MemoryJS.LockedCar = false;
                Gear1 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(36, 3)) / 100f);
                Gear2 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(39, 3)) / 100f);
                Gear3 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(42, 3)) / 100f);
                Gear4 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(45, 3)) / 100f);
                Gear5 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(48, 3)) / 100f);
                Gear6 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(51, 3)) / 100f);
                DynoHPMax = UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(73, 3));
                RearGear = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(54, 3)) / 235f);
                StallRPM = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(57, 2)) * 100);
                EngineRPMShift = 7500;
                EngineRPMBurnout = 5000;
                EngineRPMLimit = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(61, 2)) * 100);
                GearCount = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(35, 1)) * 100);
                if (!CarBuilt)
                {
                    BuildCompetitorCar();
                }
                AutoTrans = false;
                ThrottleInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Throttle_In;
                ReverseInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Reverse_In;
                BrakeInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Brake_In;
                // The same velocity easing as the host's mirror branch, toward
                // CarCamera.Velocity_In.
                Vector3 velocity = rigidbody.velocity;
                velocity.z = Mathf.Lerp(rigidbody.velocity.z, ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Velocity_In, (Time.deltaTime * 5));
                rigidbody.velocity = velocity;
                // Three checkpoints at z -100, -660 and -1200 each reposition the car once to
                // Position_Out + Position_Difference. CorrectionPosition advances 0 to 3 in order,
                // so each correction fires only after the previous one.
                if ((!(transform.position.z >= -100)) && (CorrectionPosition == 0))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Out + ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Difference;
                    transform.position = position;
                    CorrectionPosition = 1;
                }
                if ((!(transform.position.z >= -660)) && (CorrectionPosition == 1))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Out + ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Difference;
                    transform.position = position;
                    CorrectionPosition = 2;
                }
                if ((!(transform.position.z >= -1200)) && (CorrectionPosition == 2))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Out + ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Difference;
                    transform.position = position;
                    CorrectionPosition = 3;
                }
                // Here the snap uses TreeIndex indexes 0 and 1 instead of 3 and 4.
                if ((((((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndex.Substring(0, 1)) == ("1")) && (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndex.Substring(1, 1)) == ("0")))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_In;
                    transform.position = position;
                }
                // Slow cars snap to the reported z only while short of z -1600.
                if ((!(rigidbody.velocity.magnitude >= 1)) && (!(transform.position.z <= -1600)))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_In;
                    transform.position = position;
                }
                // This mirror copies the host's published engine failure, gear and chute.
                BlownEngine = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).BlownEngineServer;
                Gear = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).GearServer;
                ChuteInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ChuteServer;
                if ((StageLeft.BeamTripped))
                {
                    if (ThrottleInput && BrakeInput)
                    {
                        OnLaunchRPM = true;
                    }
                    else 
                    {
                        OnLaunchRPM = false;
                    }
                }
                else 
                {
                    OnLaunchRPM = false;
                }
                // The host's dial becomes the left-lane dial on this client's tree.
                TreeControl.DialLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).DialSettingHost;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SendDataOK = true;
                TreeControl.LeftName = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).CompetitorHandle;
            }
            else if (!((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && !(transform.position.x >= 0))
            {
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).target = transform;
                ShowTireTemp = true;
                Gear1 = MemoryJS.Gear1;
                Gear2 = MemoryJS.Gear2;
                Gear3 = MemoryJS.Gear3;
                Gear4 = MemoryJS.Gear4;
                Gear5 = MemoryJS.Gear5;
                Gear6 = MemoryJS.Gear6;
                if ((PreStageRight.BeamTripped))
                {
                    TreeControl.TreePreStageRight = true;
                }
                else 
                {
                    TreeControl.TreePreStageRight = false;
                }
                if ((StageRight.BeamTripped))
                {
                    TreeControl.TreeStageRight = true;
                    if (ThrottleInput && BrakeInput)
                    {
                        OnLaunchRPM = true;
                    }
                    else 
                    {
                        OnLaunchRPM = false;
                    }
                }
                else 
                {
                    TreeControl.TreeStageRight = false;
                    OnLaunchRPM = false;
                }
                // Same per-frame tuning copy as the other own-car branches.
                DynoHPMax = MemoryJS.DynoHorsepower;
                RearGear = (MemoryJS.RearGear / 2.35f);
                StallRPM = (MemoryJS.StallRPM * 100);
                EngineRPMShift = 7500;
                EngineRPMBurnout = 5000;
                EngineRPMLimit = (MemoryJS.LimitRPM * 100);
                GearCount = MemoryJS.GearCount;
                if (!CarBuilt)
                {
                    BuildCar();
                }
                AutoTrans = false;
                if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Time_Out <= 0))
                {
                    SignalDelay = (Time.time - ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Time_Out);
                }
                // While locked, no keys are read and the inputs keep their previous values.
                if (!MemoryJS.LockedCar)
                {
                    if (!(ThrottleDelay <= SignalDelay) && Input.GetKey(KeyCode.UpArrow))
                    {
                        ThrottleInput = true;
                    }
                    else if (Input.GetKey(KeyCode.UpArrow))
                    {
                        ThrottleInput = false;
                        ThrottleDelay += Time.deltaTime;
                    }
                    else 
                    {
                        ThrottleInput = false;
                        ThrottleDelay = 0;
                    }
                    if (!(ReverseDelay <= SignalDelay) && Input.GetKey(KeyCode.DownArrow))
                    {
                        ReverseInput = true;
                    }
                    else if (Input.GetKey(KeyCode.DownArrow))
                    {
                        ReverseInput = false;
                        ReverseDelay += Time.deltaTime;
                    }
                    else 
                    {
                        ReverseInput = false;
                        ReverseDelay = 0;
                    }
                    if (Input.GetKey("space"))
                    {
                        BrakeInput = true;
                        BrakeDelay += Time.deltaTime;
                    }
                    else 
                    {
                        BrakeInput = false;
                        BrakeDelay = 0;
                    }
                    ThrottleInput = Input.GetKey(KeyCode.UpArrow);
                    ReverseInput = Input.GetKey(KeyCode.DownArrow);
                    BrakeInput = Input.GetKey("space");
                }
                // Chute and shift keys are read even while the car is locked.
                ChuteInput = Input.GetKey(KeyCode.Q);
                ShiftUp = Input.GetKeyUp(KeyCode.W);
                ShiftDown = Input.GetKeyUp(KeyCode.E);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).BlownEngineClient = BlownEngine;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).GearClient = Gear;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ChuteClient = ChuteInput;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Out = transform.position.z;
                // The player's dial shows for the right lane and is sent in DialSettingClient.
                TreeControl.DialRight = MemoryJS.DialSetting;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).DialSettingClient = MemoryJS.DialSetting;
                TreeControl.ShowRaceRight = true;
                if (!(transform.position.z >= -1700))
                {
                    if ((!(rigidbody.velocity.magnitude >= 1)) && (!SlipShown))
                    {
                        TreeControl.ShowSlip = true;
                        SlipShown = true;
                    }
                }
                // The label again clears once the car passes z -25. Bracket races show the
                // left-lane dial here.
                if ((!(transform.position.z <= -25)) && (MemoryJS.TreeType != "Testing"))
                {
                    if ((MemoryJS.TreeType != "Bracket"))
                    {
                        Opponent = "Competitor: " + ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).CompetitorHandle;
                    }
                    else 
                    {
                        Opponent = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).CompetitorHandle + " - Dial " + ((TreeControl.DialLeft).ToString("0.00"));
                    }
                }
                else 
                {
                    Opponent = string.Empty;
                }
                TreeControl.RightName = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).UserHandle;
            }
        }
        else 
        {
            // Any other lane choice mirrors the four roles: the host drives the right-lane car
            // (negative x). This branch also publishes the brake input in BrakeInputServer.
            if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && !(transform.position.x >= 0))
            {
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).target = transform;
                ShowTireTemp = true;
                Gear1 = MemoryJS.Gear1;
                Gear2 = MemoryJS.Gear2;
                Gear3 = MemoryJS.Gear3;
                Gear4 = MemoryJS.Gear4;
                Gear5 = MemoryJS.Gear5;
                Gear6 = MemoryJS.Gear6;
                if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Time_Out <= 0))
                {
                    SignalDelay = (Time.time - ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Time_Out);
                }
                // While locked, the inputs keep their previous values.
                if (!MemoryJS.LockedCar)
                {
                    if (!(ThrottleDelay <= SignalDelay) && Input.GetKey(KeyCode.UpArrow))
                    {
                        ThrottleInput = true;
                    }
                    else if (Input.GetKey(KeyCode.UpArrow))
                    {
                        ThrottleInput = false;
                        ThrottleDelay += Time.deltaTime;
                    }
                    else 
                    {
                        ThrottleInput = false;
                        ThrottleDelay = 0;
                    }
                    if (!(ReverseDelay <= SignalDelay) && Input.GetKey(KeyCode.DownArrow))
                    {
                        ReverseInput = true;
                    }
                    else if (Input.GetKey(KeyCode.DownArrow))
                    {
                        ReverseInput = false;
                        ReverseDelay += Time.deltaTime;
                    }
                    else 
                    {
                        ReverseInput = false;
                        ReverseDelay = 0;
                    }
                    if (!(BrakeDelay <= SignalDelay) && Input.GetKey("space"))
                    {
                        BrakeInput = true;
                    }
                    else if (Input.GetKey("space"))
                    {
                        BrakeInput = false;
                        BrakeDelay += Time.deltaTime;
                    }
                    else 
                    {
                        BrakeInput = false;
                        BrakeDelay = 0;
                    }
                    ThrottleInput = Input.GetKey(KeyCode.UpArrow);
                    ReverseInput = Input.GetKey(KeyCode.DownArrow);
                    BrakeInput = Input.GetKey("space");
                }
                // Right-lane tree lights follow the right beams, and the launch hold uses the
                // right stage beam.
                if (PreStageRight.BeamTripped)
                {
                    TreeControl.TreePreStageRight = true;
                }
                else 
                {
                    TreeControl.TreePreStageRight = false;
                }
                if (StageRight.BeamTripped)
                {
                    TreeControl.TreeStageRight = true;
                    if (ThrottleInput && BrakeInput)
                    {
                        OnLaunchRPM = true;
                    }
                    else 
                    {
                        OnLaunchRPM = false;
                    }
                }
                else 
                {
                    TreeControl.TreeStageRight = false;
                    OnLaunchRPM = false;
                }
                DynoHPMax = MemoryJS.DynoHorsepower;
                RearGear = (MemoryJS.RearGear / 2.35f);
                StallRPM = (MemoryJS.StallRPM * 100);
                EngineRPMShift = 7500;
                EngineRPMBurnout = 5000;
                EngineRPMLimit = (MemoryJS.LimitRPM * 100);
                GearCount = MemoryJS.GearCount;
                if (!CarBuilt)
                {
                    BuildCar();
                }
                AutoTrans = false;
                ChuteInput = Input.GetKey(KeyCode.Q);
                ShiftUp = Input.GetKeyUp(KeyCode.W);
                ShiftDown = Input.GetKeyUp(KeyCode.E);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Out = transform.position.z;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).BrakeInputServer = BrakeInput;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).BlownEngineServer = BlownEngine;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).GearServer = Gear;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ChuteServer = ChuteInput;
                // The host's dial goes to the right lane and is sent as DialSettingHost.
                TreeControl.DialRight = MemoryJS.DialSetting;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).DialSettingHost = MemoryJS.DialSetting;
                TreeControl.ShowRaceRight = true;
                if (!(transform.position.z >= -1700))
                {
                    if ((!(rigidbody.velocity.magnitude >= 1)) && (!SlipShown))
                    {
                        TreeControl.ShowSlip = true;
                        SlipShown = true;
                    }
                }
                if ((!(transform.position.z <= -25)) && (MemoryJS.TreeType != "Testing"))
                {
                    if ((MemoryJS.TreeType != "Bracket"))
                    {
                        Opponent = "Competitor: " + ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).CompetitorHandle;
                    }
                    else 
                    {
                        Opponent = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).CompetitorHandle + " - Dial " + ((TreeControl.DialLeft).ToString("0.00"));
                    }
                }
                else 
                {
                    Opponent = string.Empty;
                }
                TreeControl.RightName = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).UserHandle;
            }
            else if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && !(transform.position.x <= 0))
            {
                // The host's view of the client's car on the left lane. It is the same as the
                // other host mirror branch but uses the left stage beam and the left-lane dial and
                // name.
                MemoryJS.LockedCar = false;
                Gear1 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(36, 3)) / 100f);
                Gear2 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(39, 3)) / 100f);
                Gear3 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(42, 3)) / 100f);
                Gear4 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(45, 3)) / 100f);
                Gear5 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(48, 3)) / 100f);
                Gear6 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(51, 3)) / 100f);
                DynoHPMax = UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(73, 3));
                RearGear = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(54, 3)) / 235f);
                StallRPM = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(57, 2)) * 100);
                EngineRPMShift = 7500;
                EngineRPMBurnout = 5000;
                EngineRPMLimit = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(61, 2)) * 100);
                GearCount = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(35, 1)) * 100);
                if (!CarBuilt)
                {
                    BuildCompetitorCar();
                }
                AutoTrans = false;
                ThrottleInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Throttle_In;
                ReverseInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Reverse_In;
                BrakeInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Brake_In;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Difference = (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Out - transform.position.z);
                Vector3 velocity = rigidbody.velocity;
                velocity.z = Mathf.Lerp(rigidbody.velocity.z, ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Velocity_In, (Time.deltaTime * 5));
                rigidbody.velocity = velocity;
                if ((StageLeft.BeamTripped))
                {
                    if (ThrottleInput && BrakeInput)
                    {
                        OnLaunchRPM = true;
                    }
                    else 
                    {
                        OnLaunchRPM = false;
                    }
                }
                else 
                {
                    OnLaunchRPM = false;
                }
                // The snap condition uses TreeIndex indexes 0 and 1 for this lane.
                if ((((((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndex.Substring(0, 1)) == ("1")) && (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndex.Substring(1, 1)) == ("0")))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_In;
                    transform.position = position;
                }
                if (!(rigidbody.velocity.magnitude >= 1))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_In;
                    transform.position = position;
                }
                BlownEngine = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).BlownEngineClient;
                Gear = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).GearClient;
                ChuteInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ChuteClient;
                TreeControl.DialLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).DialSettingClient;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SendDataOK = true;
                TreeControl.LeftName = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).CompetitorHandle;
            }
            else if (!((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && !(transform.position.x >= 0))
            {
                // The client's view of the host's car on the right lane. It applies the same three
                // one-time checkpoint corrections as the other client mirror.
                MemoryJS.LockedCar = false;
                Gear1 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(36, 3)) / 100f);
                Gear2 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(39, 3)) / 100f);
                Gear3 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(42, 3)) / 100f);
                Gear4 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(45, 3)) / 100f);
                Gear5 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(48, 3)) / 100f);
                Gear6 = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(51, 3)) / 100f);
                DynoHPMax = UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(73, 3));
                RearGear = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(54, 3)) / 235f);
                StallRPM = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(57, 2)) * 100);
                EngineRPMShift = 7500;
                EngineRPMBurnout = 5000;
                EngineRPMLimit = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(61, 2)) * 100);
                GearCount = (UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(35, 1)) * 100);
                if (!CarBuilt)
                {
                    BuildCompetitorCar();
                }
                AutoTrans = false;
                ThrottleInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Throttle_In;
                ReverseInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Reverse_In;
                BrakeInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Brake_In;
                Vector3 velocity = rigidbody.velocity;
                velocity.z = Mathf.Lerp(rigidbody.velocity.z, ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Velocity_In, (Time.deltaTime * 5));
                rigidbody.velocity = velocity;
                // Checkpoints at z -100, -660 and -1200, each applied once and in order through
                // CorrectionPosition.
                if ((!(transform.position.z >= -100)) && (CorrectionPosition == 0))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Out + ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Difference;
                    transform.position = position;
                    CorrectionPosition = 1;
                }
                if ((!(transform.position.z >= -660)) && (CorrectionPosition == 1))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Out + ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Difference;
                    transform.position = position;
                    CorrectionPosition = 2;
                }
                if ((!(transform.position.z >= -1200)) && (CorrectionPosition == 2))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Out + ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Difference;
                    transform.position = position;
                    CorrectionPosition = 3;
                }
                // The snap condition uses TreeIndex indexes 3 and 4 for this lane.
                if ((((((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndex.Substring(3, 1)) == ("1")) && (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndex.Substring(4, 1)) == ("0")))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_In;
                    transform.position = position;
                }
                if ((!(rigidbody.velocity.magnitude >= 1)) && (!(transform.position.z <= -1600)))
                {
                    Vector3 position = transform.position;
                    position.z = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_In;
                    transform.position = position;
                }
                BlownEngine = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).BlownEngineServer;
                Gear = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).GearServer;
                ChuteInput = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ChuteServer;
                if ((StageRight.BeamTripped))
                {
                    if (ThrottleInput && BrakeInput)
                    {
                        OnLaunchRPM = true;
                    }
                    else 
                    {
                        OnLaunchRPM = false;
                    }
                }
                else 
                {
                    OnLaunchRPM = false;
                }
                // The host's dial shows as the right-lane dial.
                TreeControl.DialRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).DialSettingHost;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SendDataOK = true;
                TreeControl.RightName = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).CompetitorHandle;
            }
            else if (!((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && !(transform.position.x <= 0))
            {
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).target = transform;
                ShowTireTemp = true;
                Gear1 = MemoryJS.Gear1;
                Gear2 = MemoryJS.Gear2;
                Gear3 = MemoryJS.Gear3;
                Gear4 = MemoryJS.Gear4;
                Gear5 = MemoryJS.Gear5;
                Gear6 = MemoryJS.Gear6;
                if ((PreStageLeft.BeamTripped))
                {
                    TreeControl.TreePreStageLeft = true;
                }
                else 
                {
                    TreeControl.TreePreStageLeft = false;
                }
                if ((StageLeft.BeamTripped))
                {
                    TreeControl.TreeStageLeft = true;
                    if (ThrottleInput && BrakeInput)
                    {
                        OnLaunchRPM = true;
                    }
                    else 
                    {
                        OnLaunchRPM = false;
                    }
                }
                else 
                {
                    TreeControl.TreeStageLeft = false;
                    OnLaunchRPM = false;
                }
                DynoHPMax = MemoryJS.DynoHorsepower;
                RearGear = (MemoryJS.RearGear / 2.35f);
                StallRPM = (MemoryJS.StallRPM * 100);
                EngineRPMShift = 7500;
                EngineRPMBurnout = 5000;
                EngineRPMLimit = (MemoryJS.LimitRPM * 100);
                GearCount = MemoryJS.GearCount;
                if (!CarBuilt)
                {
                    BuildCar();
                }
                AutoTrans = false;
                if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Time_Out <= 0))
                {
                    SignalDelay = (Time.time - ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Time_Out);
                }
                // While locked, the inputs keep their previous values.
                if (!MemoryJS.LockedCar)
                {
                    if (!(ThrottleDelay <= SignalDelay) && Input.GetKey(KeyCode.UpArrow))
                    {
                        ThrottleInput = true;
                    }
                    else if (Input.GetKey(KeyCode.UpArrow))
                    {
                        ThrottleInput = false;
                        ThrottleDelay += Time.deltaTime;
                    }
                    else 
                    {
                        ThrottleInput = false;
                        ThrottleDelay = 0;
                    }
                    if (!(ReverseDelay <= SignalDelay) && Input.GetKey(KeyCode.DownArrow))
                    {
                        ReverseInput = true;
                    }
                    else if (Input.GetKey(KeyCode.DownArrow))
                    {
                        ReverseInput = false;
                        ReverseDelay += Time.deltaTime;
                    }
                    else 
                    {
                        ReverseInput = false;
                        ReverseDelay = 0;
                    }
                    if (Input.GetKey("space"))
                    {
                        BrakeInput = true;
                        BrakeDelay += Time.deltaTime;
                    }
                    else 
                    {
                        BrakeInput = false;
                        BrakeDelay = 0;
                    }
                    ThrottleInput = Input.GetKey(KeyCode.UpArrow);
                    ReverseInput = Input.GetKey(KeyCode.DownArrow);
                    BrakeInput = Input.GetKey("space");
                }
                ShiftUp = Input.GetKeyUp(KeyCode.W);
                ShiftDown = Input.GetKeyUp(KeyCode.E);
                ChuteInput = Input.GetKey(KeyCode.Q);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).GearClient = Gear;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ChuteClient = ChuteInput;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).Position_Out = transform.position.z;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).BlownEngineClient = BlownEngine;
                // The player's dial shows for the left lane and is sent in DialSettingClient.
                TreeControl.DialLeft = MemoryJS.DialSetting;
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).DialSettingClient = MemoryJS.DialSetting;
                TreeControl.ShowRaceLeft = true;
                if (!(transform.position.z >= -1700))
                {
                    if ((!(rigidbody.velocity.magnitude >= 1)) && (!SlipShown))
                    {
                        TreeControl.ShowSlip = true;
                        SlipShown = true;
                    }
                }
                // In this branch, the opponent label clears once the car passes z -35.
                if ((!(transform.position.z <= -35)) && (MemoryJS.TreeType != "Testing"))
                {
                    if ((MemoryJS.TreeType != "Bracket"))
                    {
                        Opponent = "Competitor: " + ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).CompetitorHandle;
                    }
                    else 
                    {
                        Opponent = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).CompetitorHandle + " - Dial " + ((TreeControl.DialRight).ToString("0.00"));
                    }
                }
                else 
                {
                    Opponent = string.Empty;
                }
                TreeControl.LeftName = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).UserHandle;
            }
        }
        // The chute deploys only with the throttle released. The flag then stays set for that
        // lane, and FixedUpdate adds its drag above speed 50.
        if (ChuteInput && !Vehicle.ChuteOutLeft && !ThrottleInput && !(transform.position.x <= 0))
        {
            Vehicle.ChuteOutLeft = true;
        }
        else if (ChuteInput && !Vehicle.ChuteOutRight && !ThrottleInput && !(transform.position.x >= 0))
        {
            Vehicle.ChuteOutRight = true;
        }
        // At 60 fps, about 120 frames above the limit bring the count past 2. The next frame that
        // is still above the limit then sets BlownEngine.
        if ((!(EngineRPM <= EngineRPMLimit)) && (!BlownEngine) && (!(BlownEngineCount >= 2)))
        {
            BlownEngineCount += Time.deltaTime;
        }
        else 
        {
            if ((!(EngineRPM <= EngineRPMLimit)) && (!BlownEngine) && (!(BlownEngineCount <= 2)))
            {
                BlownEngine = true;
            }
        }
        // The fireball is spawned once: FireBall is null only until then, as a destroyed fireball
        // tests false but is not null. It is parented to the car so that it travels with it.
        if ((BlownEngine && ReferenceEquals(FireBall, null)))
        {
            FireBall = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("FireBall"), transform.position, transform.rotation));
            FireBall.transform.parent = transform;
            // The explosion sound plays at full volume the first time the fireball appears.
            AudioExplode.volume = 1;
            AudioExplode.Play();
        }
        // While the fireball exists, the throttle input is dropped every frame, and FixedUpdate
        // holds the engine at 1000 RPM.
        if ((FireBall))
        {
            ThrottleInput = false;
        }
        // Once the car slows below 10, the fireball and its sound go away. BlownEngine stays true,
        // so no new fireball spawns, and throttle input works again.
        if (!(rigidbody.velocity.magnitude >= 10) && (FireBall))
        {
            UnityEngine.Object.Destroy(FireBall);
            AudioExplode.volume = 0;
        }
        // Per-lane speed follows the x-side rule, and x = 0 updates neither.
        if (!(transform.position.x <= 0))
        {
            Vehicle.speedLeft = rigidbody.velocity.magnitude;
        }
        else 
        {
            if (!(transform.position.x >= 0))
            {
                Vehicle.speedRight = rigidbody.velocity.magnitude;
            }
        }
        Vehicle.speed = rigidbody.velocity.magnitude;
        // Quaternion.y is a rotation component, not an angle, so a y of 0.01 steers the front
        // colliders by -2 degrees. The right wheel copies the left angle.
        colliderFrontLeft.steerAngle = -transform.rotation.y * 200;
        colliderFrontRight.steerAngle = colliderFrontLeft.steerAngle;
        ColliderCenterPointFrontLeft = colliderFrontLeft.transform.TransformPoint(colliderFrontLeft.center);
        ColliderCenterPointFrontRight = colliderFrontRight.transform.TransformPoint(colliderFrontRight.center);
        ColliderCenterPointRearLeft = colliderRearLeft.transform.TransformPoint(colliderRearLeft.center);
        ColliderCenterPointRearRight = colliderRearRight.transform.TransformPoint(colliderRearRight.center);
        // Spin accumulates at rpm * 6 degrees per second of wheel turn.
        RotationValueFrontLeft += colliderFrontLeft.rpm * 6 * Time.deltaTime;
        RotationValueFrontRight += colliderFrontRight.rpm * 6 * Time.deltaTime;
        // A ray down from the collider centre, as long as suspension travel plus radius, finds the
        // ground. On a hit, the mesh sits one radius above the hit point. On a miss, it hangs at
        // full suspension travel.
        if (Physics.Raycast(ColliderCenterPointFrontLeft, -colliderFrontLeft.transform.up, out hit, colliderFrontLeft.suspensionDistance + colliderFrontLeft.radius))
        {
            wheelfrontleft.transform.position = hit.point + colliderFrontLeft.transform.up * colliderFrontLeft.radius;
        }
        else 
        {
            wheelfrontleft.transform.position = ColliderCenterPointFrontLeft - colliderFrontLeft.transform.up * colliderFrontLeft.suspensionDistance;
        }
        // The steering shown shrinks with speed: dividing by 1 + speed / 200 halves it at speed
        // 200. The 180-degree roll is applied to the left-side meshes only, the right ones get 0.
        wheelfrontleft.transform.rotation = colliderFrontLeft.transform.rotation * Quaternion.Euler(RotationValueFrontLeft, colliderFrontLeft.steerAngle / (1 + rigidbody.velocity.magnitude / 200), 180);
        if (Physics.Raycast(ColliderCenterPointFrontRight, -colliderFrontRight.transform.up, out hit, colliderFrontRight.suspensionDistance + colliderFrontRight.radius))
        {
            wheelfrontright.transform.position = hit.point + colliderFrontRight.transform.up * colliderFrontRight.radius;
        }
        else 
        {
            wheelfrontright.transform.position = ColliderCenterPointFrontRight - colliderFrontRight.transform.up * colliderFrontRight.suspensionDistance;
        }
        wheelfrontright.transform.rotation = colliderFrontRight.transform.rotation * Quaternion.Euler(RotationValueFrontRight, colliderFrontRight.steerAngle / (1 + rigidbody.velocity.magnitude / 200), 0);
        RotationValueRearLeft += colliderRearLeft.rpm * 6 * Time.deltaTime;
        RotationValueRearRight += colliderRearRight.rpm * 6 * Time.deltaTime;
        if (Physics.Raycast(ColliderCenterPointRearLeft, -colliderRearLeft.transform.up, out hit, colliderRearLeft.suspensionDistance + colliderRearLeft.radius))
        {
            wheelrearleft.transform.position = hit.point + colliderRearLeft.transform.up * colliderRearLeft.radius;
        }
        else 
        {
            wheelrearleft.transform.position = ColliderCenterPointRearLeft - colliderRearLeft.transform.up * colliderRearLeft.suspensionDistance;
        }
        wheelrearleft.transform.rotation = colliderRearLeft.transform.rotation * Quaternion.Euler(RotationValueRearLeft, colliderRearLeft.steerAngle / (1 + rigidbody.velocity.magnitude / 200), 180);
        // A burnout, meaning throttle and brake held with the car moving toward negative z faster
        // than 8, spawns one unparented smoke object per rear wheel every frame. Each one drifts
        // at a tenth of the car's velocity.
        if (ThrottleInput && BrakeInput)
        {
            if (!(rigidbody.velocity.z >= -8))
            {
                TireSmoke = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("TireSmoke"), wheelrearleft.transform.position, Quaternion.identity));
                TireSmoke.particleEmitter.worldVelocity = (rigidbody.velocity / 10);
            }
        }
        if (Physics.Raycast(ColliderCenterPointRearRight, -colliderRearRight.transform.up, out hit, colliderRearRight.suspensionDistance + colliderRearRight.radius))
        {
            wheelrearright.transform.position = hit.point + colliderRearRight.transform.up * colliderRearRight.radius;
        }
        else 
        {
            wheelrearright.transform.position = ColliderCenterPointRearRight - colliderRearRight.transform.up * colliderRearRight.suspensionDistance;
        }
        wheelrearright.transform.rotation = colliderRearRight.transform.rotation * Quaternion.Euler(RotationValueRearRight, colliderRearRight.steerAngle / (1 + rigidbody.velocity.magnitude / 200), 0);
        if (ThrottleInput && BrakeInput)
        {
            if (!(rigidbody.velocity.z >= -8))
            {
                TireSmoke = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("TireSmoke"), wheelrearright.transform.position, Quaternion.identity));
                TireSmoke.particleEmitter.worldVelocity = (rigidbody.velocity / 10);
            }
        }
        // The tire cools at 4 per second while above 130 with no positive throttle. For example,
        // 220 falls to 130 in 22.5 s, and one frame can dip it slightly below 130.
        if (!(TireTemp <= 130) && !(throttle > 0))
        {
            TireTemp = (TireTemp - 4 * Time.deltaTime);
        }
        // A burnout on the brake while the car moves above 1 with throttle on. The burnout sound
        // takes over and the idle and converter sounds fade by one per second.
        if (BrakeInput && !LineLock && !TransBrakeOn && !(rigidbody.velocity.magnitude <= 1) && (throttleOn))
        {
            AudioFade -= Time.deltaTime;
            if ((!(AudioBurnout.isPlaying)))
            {
                AudioBurnout.Play();
            }
            AudioIdle.volume = AudioFade;
            AudioConverterOn.volume = AudioFade;
            AudioBurnout.volume = 1;
            BurnoutFade = 1;
            // Integer Random.Range excludes its upper bound, so the tachometer reads between 4700
            // and 4999.
            TachometerRPMTemp = (int)(EngineRPMBurnout + UnityEngine.Random.Range(-300, 0));
            // Below 320, the tire heats at 60 per second, so 130 reaches the 220 power peak after
            // 1.5 s of burnout.
            if (!(TireTemp >= 320))
            {
                if (!(rigidbody.velocity.magnitude <= 1) && (throttleOn))
                {
                    TireTemp += 60 * Time.deltaTime;
                }
                else 
                {
                    if (!(TireTemp >= 150))
                    {
                        TireTemp += 40 * Time.deltaTime;
                    }
                }
            }
        }
        else 
        {
            // The line lock with throttle plays the burnout mix without heating the tire.
            if (LineLock && !TransBrakeOn && throttleOn)
            {
                AudioFade -= Time.deltaTime;
                if ((!(AudioBurnout.isPlaying)))
                {
                    AudioBurnout.Play();
                }
                AudioIdle.volume = AudioFade;
                AudioConverterOn.volume = AudioFade;
                AudioBurnout.volume = 1;
                BurnoutFade = 1;
                TachometerRPMTemp = (int)(EngineRPMBurnout + UnityEngine.Random.Range(-300, 0));
            }
            else 
            {
                if (TransBrakeOn && throttleOn)
                {
                    AudioFade -= Time.deltaTime;
                    if ((!(AudioBurnout.isPlaying)))
                    {
                        AudioBurnout.Play();
                    }
                    AudioIdle.volume = AudioFade;
                    AudioConverterOn.volume = AudioFade;
                    AudioBurnout.volume = 1;
                    BurnoutFade = 1;
                    TachometerRPMTemp = (int)(EngineRPMBurnout + UnityEngine.Random.Range(-300, 0));
                }
                else 
                {
                    // A transbrake with throttle released plays the idle sound at full volume but
                    // still shows the burnout tachometer reading.
                    if (TransBrakeOn)
                    {
                        AudioIdle.volume = 1;
                        AudioBurnout.volume = 0;
                        AudioConverterOn.volume = 0;
                        TachometerRPMTemp = (int)(EngineRPMBurnout + UnityEngine.Random.Range(-300, 0));
                    }
                    else 
                    {
                        // Launching in first gear keeps the burnout sound at full volume while the
                        // idle fades out.
                        if ((Gear == 1 && throttleOn))
                        {
                            if ((!(AudioBurnout.isPlaying)))
                            {
                                AudioBurnout.Play();
                            }
                            AudioBurnout.volume = 1;
                            AudioFade -= Time.deltaTime;
                            AudioIdle.volume = AudioFade;
                        }
                        else 
                        {
                            // Away from a burnout, the fade resets. A single chirp plays if the
                            // car is moving above 10 while the burnout sound is still at full
                            // volume. BurnoutFade then falls by one per second, and the sound
                            // stops once it is under 0.5, about half a second later.
                            AudioFade = 1;
                            if (!(BurnoutFade < 1) && !AudioChirp.isPlaying)
                            {
                                if (!(rigidbody.velocity.magnitude <= 10))
                                {
                                    AudioChirp.Play();
                                    AudioChirp.volume = 1;
                                }
                            }
                            BurnoutFade -= Time.deltaTime;
                            AudioBurnout.volume = BurnoutFade;
                            if (!(BurnoutFade >= 0.5))
                            {
                                AudioBurnout.Stop();
                            }
                        }
                    }
                }
            }
        }
        // Automatic upshift above the shift point. AutoTrans starts true in Start, but every role
        // branch in Update sets it false.
        if ((!(EngineRPM <= EngineRPMShift)) && (Gear < GearCount) && (Gear > 0) && (AutoTrans))
        {
            Gear = Gear + 1;
            ShiftKick = 1;
            AudioGearChange.volume = 1;
            AudioGearChange.Stop();
            AudioGearChange.Play();
            AudioChirp.volume = 1;
            AudioChirp.Play();
            AudioConverterOn.Play();
        }
        else 
        {
            // Drive forces push along -transform.forward, so a dot product under 1 means the car
            // is stopped or going forward. Leaving the reverse gear (-1) then returns to first
            // gear.
            if ((!(Vector3.Dot(rigidbody.velocity, transform.forward) >= 1)) && (Gear < 1))
            {
                Gear = 1;
                AudioConverterOn.Play();
                AudioGearChange.volume = 1;
                AudioGearChange.Stop();
                AudioGearChange.Play();
            }
        }
        // Manual upshift on a W release, up to GearCount. The tire chirp plays only if the
        // throttle is on.
        if ((ShiftUp) && (!AutoTrans) && (Gear < GearCount) && (Gear > 0))
        {
            Gear = Gear + 1;
            ShiftKick = 1;
            AudioGearChange.volume = 1;
            AudioGearChange.Stop();
            AudioGearChange.Play();
            if ((throttleOn))
            {
                AudioChirp.volume = 1;
                AudioChirp.Play();
            }
            AudioConverterOn.Play();
        }
        else 
        {
            // Manual downshift on an E release. It stops at first gear, so it can never select the
            // -1 state.
            if ((ShiftDown) && (!AutoTrans) && (Gear > 1))
            {
                Gear = Gear - 1;
                AudioGearChange.volume = 1;
                AudioGearChange.Stop();
                AudioGearChange.Play();
            }
        }
        // Wind volume rises with speed, so speed 100 gives 0.5.
        AudioWind.volume = (rigidbody.velocity.magnitude / 200);
        // While nearly stopped, each space press switches the line lock on or off.
        if (SpaceInputDown)
        {
            if (!(rigidbody.velocity.magnitude >= 1))
            {
                if (!LineLock && !TransBrakeOn)
                {
                    LineLock = true;
                    TransBrakeOn = false;
                }
                else 
                {
                    if (LineLock && !TransBrakeOn)
                    {
                        LineLock = false;
                        TransBrakeOn = false;
                    }
                }
            }
        }
        // The transbrake releases after TransBrakeStart passes TransBrakeDelaySet, and zeroing
        // BurnoutFade fades the burnout sound at once.
        if (!(TransBrakeStart <= TransBrakeDelaySet) && (TransBrakeOn))
        {
            LineLock = false;
            TransBrakeOn = false;
            BurnoutFade = 0;
            TransBrakeCount = 0;
        }
        // The timer runs every frame, so the release counts from the last time it was set to 0.
        TransBrakeStart += Time.deltaTime;
        // Releasing space while a transbrake is on, with the count above 1 and the car still,
        // restarts the release timer.
        if (SpaceInputUp)
        {
            if (TransBrakeOn)
            {
                if (!(TransBrakeCount <= 1))
                {
                    if (!(rigidbody.velocity.magnitude >= 1))
                    {
                        TransBrakeStart = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each physics step updates the tachometer for the player's car, picks the gear ratio, and
    /// turns tire temperature, input and gear into throttle and engine RPM. It then sets the engine
    /// audio and applies drive, reverse, creep, brake and chute forces at a ground raycast from the
    /// rear-left wheel.
    /// </summary>
    public virtual void FixedUpdate()
    {
        // Local flag set on a throttle press and consumed in the same step.
        bool converterRampStart = false;
        if ((((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).InRace == "Testing"))
        {
            Tachometer.EngineRs = TachometerRPMTemp;
        }
        // Only the car this player drives feeds the tachometer, using the same lane mapping as
        // Update. On a client, the launch hold is also refreshed here from that lane's stage beam.
        if ((((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).LaneChoice == "Left"))
        {
            if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
            {
                if (!(transform.position.x <= 0))
                {
                    Tachometer.EngineRs = TachometerRPMTemp;
                }
            }
            else 
            {
                if (!(transform.position.x >= 0))
                {
                    Tachometer.EngineRs = TachometerRPMTemp;
                    if ((StageRight.BeamTripped))
                    {
                        if (ThrottleInput && BrakeInput)
                        {
                            OnLaunchRPM = true;
                        }
                        else 
                        {
                            OnLaunchRPM = false;
                        }
                    }
                    else 
                    {
                        OnLaunchRPM = false;
                    }
                }
            }
        }
        else 
        {
            if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
            {
                if (!(transform.position.x >= 0))
                {
                    Tachometer.EngineRs = TachometerRPMTemp;
                }
            }
            else 
            {
                if (!(transform.position.x <= 0))
                {
                    Tachometer.EngineRs = TachometerRPMTemp;
                    if ((StageLeft.BeamTripped))
                    {
                        if (ThrottleInput && BrakeInput)
                        {
                            OnLaunchRPM = true;
                        }
                        else 
                        {
                            OnLaunchRPM = false;
                        }
                    }
                    else 
                    {
                        OnLaunchRPM = false;
                    }
                }
            }
        }
        // The reverse state shares the first-gear ratio. Any gear outside -1 and 1 to 6 keeps the
        // previous ratio.
        if (Gear == 1 || Gear == -1)
        {
            GearRatio = Gear1;
        }
        else 
        {
            if (Gear == 2)
            {
                GearRatio = Gear2;
            }
            else 
            {
                if (Gear == 3)
                {
                    GearRatio = Gear3;
                }
                else 
                {
                    if (Gear == 4)
                    {
                        GearRatio = Gear4;
                    }
                    else 
                    {
                        if (Gear == 5)
                        {
                            GearRatio = Gear5;
                        }
                        else 
                        {
                            if (Gear == 6)
                            {
                                GearRatio = Gear6;
                            }
                        }
                    }
                }
            }
        }
        // Power rises with tire temperature up to 220 and falls above it. With DynoHPMax 800, the
        // factor is 0.64, giving 0.378 at 130, 0.64 at 220 and about 0.469 at 300, plus ShiftKick.
        if (!(TireTemp >= 220) && (ThrottleInput))
        {
            throttle = (TireTemp * (DynoHPMax / 1250f) / 220 + ShiftKick);
        }
        else 
        {
            if ((!(TireTemp < 220)) && (ThrottleInput))
            {
                throttle = (220 * (DynoHPMax / 1250f) / TireTemp + ShiftKick);
            }
            else 
            {
                // Reverse uses a fixed negative throttle, and FixedUpdate's forces turn it into a
                // backward push.
                if (ReverseInput)
                {
                    throttle = -0.24f;
                }
                else 
                {
                    throttle = 0;
                }
            }
        }
        // The kick halves every step, so at 50 Hz it drops from 1 to 0.5 to 0.25 and is under 0.01
        // within seven steps. Releasing the throttle removes it.
        if (ThrottleInput)
        {
            ShiftKick /= 2f;
        }
        else 
        {
            ShiftKick = 0;
        }
        // SpaceInput quarters a positive throttle, zeroes it when stopped, and gives a -0.6 push
        // when the car rolls forward.
        if ((SpaceInput && !(throttle <= 0.1f)))
        {
            throttle /= 4f;
        }
        else 
        {
            if ((SpaceInput && !(rigidbody.velocity.magnitude >= 0.1f)))
            {
                throttle = 0;
            }
            else 
            {
                if ((SpaceInput && !(Vector3.Dot(rigidbody.velocity, transform.forward) >= 0)))
                {
                    throttle = -0.6f;
                }
            }
        }
        // Engine speed from the wheels is speed * 30 * GearRatio * RearGear * 0.306. For example,
        // speed 10 with ratio 2.52 and rear 1.94 gives about 449 RPM.
        EngineRPMTire = Mathf.Abs(Mathf.Clamp(rigidbody.velocity.magnitude * 30 * GearRatio * RearGear * 0.306f, -10000, 11000));
        if (!(throttle <= 0))
        {
            throttleOn = true;
            // The launch hold uses the lower of the launch and stall settings, times 100. For
            // example, 40 and 35 pin the engine at 3500.
            if (OnLaunchRPM)
            {
                if (MemoryJS.LaunchRPM < MemoryJS.StallRPM)
                {
                    EngineRPM = (MemoryJS.LaunchRPM * 100);
                }
                else 
                {
                    EngineRPM = (MemoryJS.StallRPM * 100);
                }
            }
            else 
            {
                // Below the stall speed, the engine climbs at Ramp / 2 per second. Once there, it
                // holds the stall speed until the wheel-derived RPM exceeds it, then follows the
                // wheels. At or past the limit, the throttle is cut for this step, so no drive
                // force applies.
                if (!(EngineRPM >= StallRPM) && (ThrottleInput))
                {
                    EngineRPM += (Ramp / 2f * Time.deltaTime);
                }
                else 
                {
                    if ((!(EngineRPMTire > StallRPM)))
                    {
                        EngineRPM = StallRPM;
                    }
                    else 
                    {
                        if (!(EngineRPMTire >= EngineRPMLimit))
                        {
                            EngineRPM = EngineRPMTire;
                        }
                        else 
                        {
                            EngineRPM = EngineRPMTire;
                            throttle = 0;
                        }
                    }
                }
            }
        }
        else 
        {
            // Rolling backward faster than 1 with the throttle off selects the reverse state and
            // plays a shift sound.
            throttleOn = false;
            if (!(Vector3.Dot(rigidbody.velocity, transform.forward) <= 1) && (Gear != -1))
            {
                Gear = -1;
                AudioConverterOn.Play();
                AudioGearChange.volume = 1;
                AudioGearChange.Stop();
                AudioGearChange.Play();
            }
            // Off throttle, the engine drops 5000 RPM per second while the car moves above 15.
            // Otherwise, it falls 9000 per second above 2000 and 1000 per second from 1000 to
            // 2000. Below 1000 it reads 1000 to 1299 at random.
            if (!(rigidbody.velocity.magnitude <= 15) && (!(EngineRPM < 1000)))
            {
                EngineRPM -= 5000 * Time.deltaTime;
            }
            else 
            {
                if (!(EngineRPM >= 1000))
                {
                    EngineRPM = 1000 + UnityEngine.Random.Range(0, 300);
                }
                else 
                {
                    if (!(EngineRPM >= 2000))
                    {
                        EngineRPM -= 1000 * Time.deltaTime;
                    }
                    else 
                    {
                        EngineRPM -= 9000 * Time.deltaTime;
                    }
                }
            }
            if ((FireBall))
            {
                EngineRPM = 1000;
            }
        }
        // Above the limit, the tachometer shows the limit minus up to 300, not the true value.
        if (!(EngineRPM <= EngineRPMLimit))
        {
            TachometerRPMTemp = (int)(EngineRPMLimit + UnityEngine.Random.Range(-300, 0));
        }
        else 
        {
            TachometerRPMTemp = (int)EngineRPM;
        }
        // A throttle edge stops the deceleration sound. A press schedules the converter ramp, and
        // a release above speed 50 plays the deceleration sound.
        if (throttleOn != throttleOnOld)
        {
            AudioDecelerate.Stop();
            if ((throttleOn))
            {
                converterRampStart = true;
            }
            else 
            {
                if (!(rigidbody.velocity.magnitude <= 50))
                {
                    AudioDecelerate.Play();
                }
            }
            throttleOnOld = throttleOn;
        }
        // The converter sound restarts with the ramp, so it begins in step with the throttle
        // press.
        if ((converterRampStart))
        {
            AudioConverterRamp.Play();
            AudioConverterOn.Stop();
            AudioConverterOn.Play();
            if (EngineRPM >= StallRPM + 500)
            {
                AudioConverterOn.Play();
            }
            converterRampStart = false;
        }
        if (!(EngineRPM <= EngineRPMLimit))
        {
            AudioIdle.volume = AudioFade;
            AudioConverterOn.volume = (EngineRPM / 5000);
        }
        else 
        {
            if (EngineRPM < 1500 || !(throttleOn))
            {
                // At speed 25 or less, the idle volume is 0.7 + RPM / 1500, so 1000 RPM gives
                // about 1.37. By speed 75, another 3 is subtracted.
                AudioIdle.volume = ((0.7f + (EngineRPM / 1500) - 3 * Mathf.Clamp((rigidbody.velocity.magnitude - 25) / 50, 0, 1)));
                AudioConverterOn.volume = 0;
            }
            else 
            {
                // Well above stall, only the converter sound plays, for example at 0.75 volume at
                // 6000 RPM. Between 1500 RPM and stall + 500, volumes keep their last values.
                if ((EngineRPM >= StallRPM + 500) && !(EngineRPM <= StallRPM))
                {
                    AudioIdle.volume = 0;
                    AudioConverterOn.volume = (EngineRPM / 8000);
                }
            }
        }
        // Pitch follows RPM: idle is 0.8 at 1000 RPM, and the converter sound is 1.6 at 8000.
        AudioIdle.pitch = (0.55f + (EngineRPM / 4000));
        AudioConverterOn.pitch = (0.6f + (EngineRPM / 8000));
        if (!(throttle >= 0.1f))
        {
            // The deceleration sound fades in from speed 25 and reaches its 0.75 cap at speed
            // 62.5.
            AudioDecelerate.volume = Mathf.Clamp((rigidbody.velocity.magnitude - 25) / 50, 0, 0.75f);
        }
        // Automatic downshift when the engine falls below stall and the wheel-derived RPM is under
        // 3000. It stops at first gear.
        if (!(EngineRPM >= StallRPM) && (Gear > 1 && !(EngineRPMTire >= 3000)) && (AutoTrans))
        {
            Gear = Gear - 1;
            AudioGearChange.volume = 1;
            AudioGearChange.Stop();
            AudioGearChange.Play();
        }
        Vector3 forcePosition = default(Vector3);
        // Only a one-unit ray under the rear-left wheel decides ground contact. During a launch
        // hold, all drive, reverse, creep and brake forces are skipped.
        if (Physics.Raycast(colliderRearLeft.transform.position, -Vector3.up, out hit, 1) && !OnLaunchRPM)
        {
            wheelrearleftground = true;
            float grip = 1f;
            forcePosition = transform.position;
            // Drive force is applied 0.55 above the car's origin. With ratio 2.52, rear 1.94,
            // throttle 0.64 and 800 hp, it is about 300,000. A second force, speed² / 5 along
            // transform.forward, resists: 2000 at speed 100.
            if (!(throttle <= 0) && !(BrakeInput))
            {
                BrakePump = 0 ;
                forcePosition.y = forcePosition.y + 0.55f;
                if (!(rigidbody.velocity.magnitude >= 1360) && !(TransBrakeOn))
                {
                    rigidbody.AddForceAtPosition(-transform.forward * 120000 * grip * GearRatio * RearGear * throttle * DynoHPMax / 1000, forcePosition);
                    rigidbody.AddForceAtPosition(transform.forward * rigidbody.velocity.magnitude * rigidbody.velocity.magnitude / 5f, forcePosition);
                }
            }
            else if (!(Vector3.Dot(rigidbody.velocity, transform.forward) <= 0) && !(reverseTime >= 1f))
            {
                // For the first second of rolling backward, no reverse push is applied.
                reverseTime += Time.deltaTime;
            }
            else if (!(Vector3.Dot(rigidbody.velocity, transform.forward) <= 0) && !(reverseTime <= 1f) && !(rigidbody.velocity.magnitude >= 30) && !(TransBrakeOn))
            {
                // After that, below speed 30, throttle -0.24 gives a 13,200 push along
                // transform.forward, speeding the backward roll.
                reverseTime += Time.deltaTime;
                rigidbody.AddForceAtPosition(-transform.forward * 55000 * throttle, forcePosition);
            }
            else if (!(Vector3.Dot(rigidbody.velocity, transform.forward) >= 0) && (!(TransBrakeOn)))
            {
                // Moving forward without full drive. With no brake, the throttle pushes at 80,000
                // per unit. With the brake and positive throttle, the push applies only below
                // speed 20.
                forcePosition.z = forcePosition.z + 1f;
                forcePosition.y = forcePosition.y + 1f;
                reverseTime = 0;
                if (!(BrakeInput))
                {
                    rigidbody.AddForceAtPosition(-transform.forward * 80000 * throttle, forcePosition);
                }
                else 
                {
                    if (!(throttle <= 0) && (BrakeInput))
                    {
                        if (!(rigidbody.velocity.magnitude >= 20))
                        {
                            rigidbody.AddForceAtPosition(-transform.forward * 80000 * throttle, forcePosition);
                        }
                    }
                }
            }
            else if ((!(TransBrakeOn)))
            {
                // Remaining cases, such as a backward roll at 30 or more, push at 55,000 per unit
                // of throttle below speed 40.
                reverseTime = 0;
                if (!(rigidbody.velocity.magnitude >= 40))
                {
                    rigidbody.AddForceAtPosition(-transform.forward * 55000 * throttle, forcePosition);
                }
            }
            // A stopped, unlocked car near the start (z above -50) with no brake or throttle
            // creeps forward at 18,500 until its own lane's stage beam is tripped.
            if (!(rigidbody.velocity.magnitude >= 1))
            {
                if (!(transform.position.z <= -50) && !(BrakeInput) && throttle == 0 && !(MemoryJS.LockedCar))
                {
                    if (!(transform.position.x <= 0) && !(TreeControl.TreeStageLeft))
                    {
                        rigidbody.AddForceAtPosition(-transform.forward * 18500, forcePosition);
                    }
                    else if (!(transform.position.x >= 0) && !(TreeControl.TreeStageRight))
                    {
                        rigidbody.AddForceAtPosition(-transform.forward * 18500, forcePosition);
                    }
                }
            }
            // The clamp is -1 at any speed of 1 or more, so the brake pushes 60,000 along
            // transform.forward against forward travel. The force height is set to an absolute
            // 1.55, not an offset.
            if ((BrakeInput) && !(throttle > 0) && !(rigidbody.velocity.z >= 0))
            {
                forcePosition.y = 1.55f;
                rigidbody.AddForceAtPosition(-transform.forward * 60000 * (1 + BrakePump / 5f) * Mathf.Clamp(-rigidbody.velocity.magnitude, -1, 1), forcePosition);
            }
            else if ((BrakeInput) && !(throttle > 0) && !(rigidbody.velocity.z <= 0))
            {
                forcePosition.y = 1.85f;
                rigidbody.AddForceAtPosition(-transform.forward * -48000 * Mathf.Clamp(-rigidbody.velocity.magnitude, -1, 1), forcePosition);
            }
        }
        // Above speed 50, a deployed chute pulls 185,000 down and 185,000 back along
        // transform.forward for its lane's car only.
        if (Vehicle.ChuteOutLeft && !(rigidbody.velocity.magnitude <= 50) && !(transform.position.x <= 0))
        {
            rigidbody.AddForceAtPosition(-transform.up * 185000, forcePosition);
            rigidbody.AddForceAtPosition(transform.forward * 185000, forcePosition);
        }
        else if (Vehicle.ChuteOutRight && !(rigidbody.velocity.magnitude <= 50) && !(transform.position.x >= 0))
        {
            rigidbody.AddForceAtPosition(-transform.up * 185000, forcePosition);
            rigidbody.AddForceAtPosition(transform.forward * 185000, forcePosition);
        }
        // Reset so each step sees only the contact its own raycast found.
        wheelfrontleftground = false;
        wheelfrontrightground = false;
        wheelrearleftground = false;
        wheelrearrightground = false;
    }

    /// <summary>
    /// Draws the tire temperature gauge for the player's car and either the waiting message or the
    /// opponent label.
    /// </summary>
    public virtual void OnGUI()
    {
        GUI.skin = gSkin2;
        if ((ShowTireTemp))
        {
            // The slider's return value is discarded, so it only displays TireTemp. Anything above
            // 300 sits at the right end.
            GUI.HorizontalSlider(new UnityEngine.Rect(Screen.width / 2 - 290, 426, 103, 14), TireTemp, 130, 300);
        }
        if ((MemoryJS.LockedCar))
        {
            GUI.Label(new UnityEngine.Rect(Screen.width / 2 - 150, 400, 300, 50), "Waiting for Opponent...", "Message");
        }
        else 
        {
            GUI.Label(new UnityEngine.Rect(Screen.width / 2 - 150, 400, 300, 50), Opponent, "Message");
        }
    }

    /// <summary>
    /// For each contact every physics step, spawns a spark while the car moves between speed 1 and
    /// 100. Contacts with "NoSparks"-tagged colliders and the four wheel colliders named here are
    /// skipped.
    /// </summary>
    public virtual void OnCollisionStay(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            if (!(rigidbody.velocity.magnitude <= 1))
            {
                if (!(rigidbody.velocity.magnitude >= 100) && contact.otherCollider.tag != "NoSparks" && contact.thisCollider.name != "WheelRearRight" && contact.thisCollider.name != "WheelRearLeft" && contact.thisCollider.name != "WheelFrontRight" && contact.thisCollider.name != "WheelFrontLeft")
                {
                    GameObject spark = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Spark"), contact.point, Quaternion.identity));
                    // The spark is parented to the car so that it moves with the car.
                    spark.transform.parent = transform;
                }
            }
        }
    }

    /// <summary>
    /// Attaches the player's body parts as children of the car, so they move with it. The
    /// two-character prefix of MemoryJS.VehicleID selects the prefabs: "03" loads "03Body", plus
    /// "03Hood" with the hood index appended. Body must exist before PaintCar runs.
    /// </summary>
    public virtual void BuildCar()
    {
        Body = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(MemoryJS.VehicleID.Substring(0, 2) + "Body"), transform.position, transform.rotation));
        Body.transform.parent = transform;
        Hood = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(MemoryJS.VehicleID.Substring(0, 2) + "Hood" + MemoryJS.HoodIndex), transform.position, transform.rotation));
        Hood.transform.parent = transform;
        // Wing, chute and wheelie bars are added only when their MemoryJS flags are set.
        if ((MemoryJS.Wing))
        {
            Wing = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(MemoryJS.VehicleID.Substring(0, 2) + "Wing"), transform.position, transform.rotation));
            Wing.transform.parent = transform;
        }
        if ((MemoryJS.Chute))
        {
            Chute = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(MemoryJS.VehicleID.Substring(0, 2) + "Chute"), transform.position, transform.rotation));
            Chute.transform.parent = transform;
        }
        if ((MemoryJS.WheelieBars))
        {
            WheelieBars = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(MemoryJS.VehicleID.Substring(0, 2) + "WheelieBars"), transform.position, transform.rotation));
            WheelieBars.transform.parent = transform;
        }
        CarBuilt = true;
        PaintCar();
    }

    /// <summary>
    /// Builds the opponent's car from CompetitorVehicleID. A "00" prefix builds nothing and leaves
    /// CarBuilt false, so Update calls this again every frame.
    /// </summary>
    public virtual void BuildCompetitorCar()
    {
        if ((MemoryJS.CompetitorVehicleID.Substring(0, 2) != ("00")))
        {
            BodyCompetitor = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(MemoryJS.CompetitorVehicleID.Substring(0, 2) + "Body"), transform.position, transform.rotation));
            BodyCompetitor.transform.parent = transform;
            // The hood variant is the single character at index 33 of the ID.
            HoodCompetitor = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(MemoryJS.CompetitorVehicleID.Substring(0, 2) + "Hood" + MemoryJS.CompetitorVehicleID.Substring(33, 1)), transform.position, transform.rotation));
            HoodCompetitor.transform.parent = transform;
            // The flags at indexes 28, 32 and 29 add the wing, chute and wheelie bars when they
            // equal "1".
            if ((MemoryJS.CompetitorVehicleID.Substring(28, 1)) == ("1"))
            {
                WingCompetitor = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(MemoryJS.CompetitorVehicleID.Substring(0, 2) + "Wing"), transform.position, transform.rotation));
                WingCompetitor.transform.parent = transform;
            }
            if ((MemoryJS.CompetitorVehicleID.Substring(32, 1)) == ("1"))
            {
                ChuteCompetitor = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(MemoryJS.CompetitorVehicleID.Substring(0, 2) + "Chute"), transform.position, transform.rotation));
                ChuteCompetitor.transform.parent = transform;
            }
            if ((MemoryJS.CompetitorVehicleID.Substring(29, 1)) == ("1"))
            {
                WheelieBarsCompetitor = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(MemoryJS.CompetitorVehicleID.Substring(0, 2) + "WheelieBars"), transform.position, transform.rotation));
                WheelieBarsCompetitor.transform.parent = transform;
            }
            CarBuilt = true;
            PaintCompetitorCar();
        }
    }

    /// <summary>
    /// Paints the body that BuildCar made with the car's colour from MemoryJS.
    /// </summary>
    public virtual void PaintCar()
    {
        // The alpha is fixed at 1, so the body is always opaque.
        Body.renderer.material.color = new Color(MemoryJS.ColorRed, MemoryJS.ColorGreen, MemoryJS.ColorBlue, 1);
    }

    /// <summary>
    /// The competitor's colour sits in its ID where the player's own does: characters 2, 5 and 8,
    /// three digits each in hundredths.
    /// </summary>
    public virtual void PaintCompetitorCar()
    {
        // For example, "050" gives a channel value of 0.5. Like PaintCar, this needs the body that
        // BuildCompetitorCar created.
        BodyCompetitor.renderer.material.color = new Color(UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(2, 3)) / 100f, UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(5, 3)) / 100f, UnityBuiltins.parseInt(MemoryJS.CompetitorVehicleID.Substring(8, 3)) / 100f, 1);
    }

}
