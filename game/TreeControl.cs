/*
 * Runs a two-lane drag-race starting tree along with its timing and scoring. Update moves each
 * lane's light state (lightIndexL/R) forward from stage flags and timers, then records reaction,
 * 60-foot, eighth-mile and quarter-mile times. OnGUI draws the tree, decides the winner, pays out,
 * shows the ET banner and the time slip, and trades lane states through CarCamera.TreeIndex and
 * TreeIndexIn. The mode string MemoryJS.TreeType ("Testing", "HeadsUp", "Bracket") picks the
 * rules. In networked modes the server times with CarCamera.NetworkTime and writes results into
 * CarCamera, and clients copy them back each frame. Setting the static ResetStats clears the
 * per-race values on the next Update.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TreeControl : MonoBehaviour
{
    /// <summary>
    /// Skin applied at the start of every OnGUI call; when it is not assigned, GUI.skin is left as
    /// it is and a message is logged on each call.
    /// </summary>
    public GUISkin gSkin;

    /// <summary>
    /// Tree state of the left lane as drawn by OnGUI: 0 idle, 1 staged and waiting, 2 tree armed at
    /// StageCountLeft, 3 to 5 one amber each (full tree), 8 all three ambers (HeadsUp), 6 green, 7
    /// red. Values above 2 mean the tree has started. It is sent as one digit inside TreeIndex, so
    /// it must stay within 0 to 9 or the digit positions the peer reads would shift.
    /// </summary>
    public int lightIndexL;
    /// <summary>
    /// Same states for the right lane.
    /// </summary>
    public int lightIndexR;
    /// <summary>
    /// 0 or 1 for the left pre-stage bulbs, set as OnGUI draws them and packed into TreeIndex. When
    /// ShowRaceRight is set, it is parsed from TreeIndexIn instead.
    /// </summary>
    public int prestageIndexL;
    public int prestageIndexR;
    /// <summary>
    /// 0 or 1 for the stage bulbs, handled the same way as the pre-stage indexes.
    /// </summary>
    public int stageIndexL;
    public int stageIndexR;
    /// <summary>
    /// Time the lane left the stage after its tree started, in Time.time in Testing and NetworkTime
    /// otherwise; it stays 0 until then. Every elapsed time of the run (60-foot, eighth, quarter,
    /// ET banner window) is measured from it.
    /// </summary>
    public float RaceTimerL;
    public float RaceTimerR;
    /// <summary>
    /// Seconds from RaceTimer to the 60-foot beam. A value of 0 means not yet measured, which also
    /// serves as the once-only guard.
    /// </summary>
    public float SixtyFootLeftTime;
    public float SixtyFootRightTime;
    /// <summary>
    /// Eighth-mile ET per lane, taken once when the eighth beam trips.
    /// </summary>
    public float ETLeftEight;
    public float ETRightEight;
    /// <summary>
    /// Eighth-mile speed per lane, the vehicle speed at that frame scaled by 0.5625.
    /// </summary>
    public float MPHLeftEight;
    public float MPHRightEight;
    /// <summary>
    /// Quarter-mile ET, static so other scripts can read it. It stays 0 until the finish beam
    /// trips; a positive value is what lets OnGUI pick a winner and show the ET banner.
    /// </summary>
    public static float ETLeft;
    public static float ETRight;
    /// <summary>
    /// Quarter-finish speed, Vehicle.speedLeft/Right times 0.5625 on the frame the beam is seen.
    /// </summary>
    public float MPHLeft;
    public float MPHRight;
    /// <summary>
    /// Set once this lane's ET has been handed to GarageScript.RaceTime, so it is reported only
    /// once per race.
    /// </summary>
    public bool RaceReportedLeft;
    public bool RaceReportedRight;
    /// <summary>
    /// Gates the left lane's ET banner and its direct cash payouts. When set, the right lane's
    /// reaction and quarter ET get the ReactionAdjust correction, and OnGUI fills the right lane's
    /// stage flags from TreeIndexIn.
    /// </summary>
    public static bool ShowRaceLeft;
    public static bool ShowRaceRight;
    /// <summary>
    /// Pre-stage bulb flag per lane, read by OnGUI in networked modes. The opponent's lane is
    /// filled from TreeIndexIn.
    /// </summary>
    public static bool TreePreStageLeft;
    public static bool TreePreStageRight;
    /// <summary>
    /// Stage flag per lane, which drives the networked tree. While it is true, hold time
    /// accumulates and the lights may step; when it drops after the tree started, RaceTimer is
    /// stamped and reaction can be measured.
    /// </summary>
    public static bool TreeStageLeft;
    public static bool TreeStageRight;
    /// <summary>
    /// Time the lane counted as staged (entered index 1). The tree arms at least 0.5 s later;
    /// TreeDelay is added in Testing and on the left lane in HeadsUp.
    /// </summary>
    public float StageCountStartLeft;
    /// <summary>
    /// Arm time of the lane's tree: the ambers and green fire at fixed offsets after it, and
    /// reaction is the departure time minus it minus the green offset. A value of 0 means not armed
    /// yet.
    /// </summary>
    public float StageCountLeft;
    public float StageCountStartRight;
    public float StageCountRight;
    /// <summary>
    /// Bracket dial-ins, forced to 0 every frame in other modes. The lane with the larger dial gets
    /// its tree earlier by the difference, and ET minus dial gives the over/under.
    /// </summary>
    public static float DialLeft;
    public static float DialRight;
    public string TreeType = string.Empty;
    public static string TreeSide = string.Empty;
    /// <summary>
    /// While true, OnGUI draws the time slip; the slip's close button clears it.
    /// </summary>
    public static bool ShowSlip;
    /// <summary>
    /// Starts true so the first Update clears everything; setting it again starts a fresh race.
    /// </summary>
    public static bool ResetStats = true;
    /// <summary>
    /// Reaction per lane, where 0 means not measured. A negative value is a red light and a
    /// positive value a green, and outside Bracket the sign forces the lane's tree to 7 or 6 on
    /// every frame.
    /// </summary>
    public float ReactionLeft;
    public float ReactionRight;
    /// <summary>
    /// Random offset drawn at each reset and added to that lane's raw reaction.
    /// </summary>
    public float ReactionAdjustLeft;
    public float ReactionAdjustRight;
    /// <summary>
    /// Server-side correction built from the reaction bands. It starts at 0 each race and only
    /// grows or shrinks within the race.
    /// </summary>
    public float ReactionAdjust;
    /// <summary>
    /// Random extra wait drawn at reset, applied before the tree arms; clients copy it from
    /// CarCamera.
    /// </summary>
    public float TreeDelay;
    public float StageCountDown;
    public static string LeftName = string.Empty;
    public static string RightName = string.Empty;
    /// <summary>
    /// Empty until OnGUI decides the race. Every winner branch checks for empty, so the result and
    /// the payout happen once per race.
    /// </summary>
    public static string Winner = string.Empty;
    public static string WinnerText = string.Empty;
    /// <summary>
    /// ET minus dial in Bracket (reaction is then added), ET plus reaction in HeadsUp; the slip
    /// shows it as the over/under row.
    /// </summary>
    public float LeftLaneOverUnder;
    public float RightLaneOverUnder;
    /// <summary>
    /// Payout shown on the slip for each lane, in whole dollars.
    /// </summary>
    public int RoundMoneyLeft;
    public int RoundMoneyRight;
    public bool RoundMoneyAwarded;
    /// <summary>
    /// Measured round trip of the tree ping; 0 until the client's check completes.
    /// </summary>
    public float TreePingTime;
    /// <summary>
    /// Margin of victory shown in WinnerText: the loser's total minus the winner's.
    /// </summary>
    public float WinMath;
    public float TreeCount;
    /// <summary>
    /// Seconds left for the second lane to stage. It only runs down while exactly one lane is
    /// staged and the waiting lane's tree has not started.
    /// </summary>
    public float TreeCountStart;
    /// <summary>
    /// Keeps the server from sending the staging red light more than once per race.
    /// </summary>
    public bool RedLightSent;
    /// <summary>
    /// Continuous time the lane has held its stage flag. It drops to 0 on the frame the flag
    /// clears, and the lane must pass 0.5 s before it counts as staged.
    /// </summary>
    public float InBeamsLeftCount;
    public float InBeamsRightCount;

    public virtual void Start()
    {
        // Clears the flag that makes the win-streak update run once per race (in OnGUI).
        MemoryJS.RaceFinished = false;
    }

    /// <summary>
    /// Runs every frame in a fixed order: reset on request, ping bookkeeping, one mode branch that
    /// advances the tree and measures reaction, then the run splits. Within one call each lane
    /// moves at most one amber step, so after a stalled frame the tree catches up over the
    /// following frames.
    /// </summary>
    public virtual void Update()
    {

        // Clears lane state, results, names and beam flags, and draws fresh random reaction
        // offsets and a fresh tree delay. InBeamsLeftCount and InBeamsRightCount are not touched;
        // they rebuild from the stage flags.
        if (ResetStats)
        {
            lightIndexL = 0;
            lightIndexR = 0;
            prestageIndexL = 0;
            prestageIndexR = 0;
            stageIndexL = 0;
            stageIndexR = 0;
            RaceTimerL = 0;
            RaceTimerR = 0;
            SixtyFootLeftTime = 0;
            SixtyFootRightTime = 0;
            ETLeftEight = 0;
            ETRightEight = 0;
            MPHLeftEight = 0;
            MPHRightEight = 0;
            ETLeft = 0;
            ETRight = 0;
            MPHLeft = 0;
            MPHRight = 0;
            RaceReportedLeft = false;
            RaceReportedRight = false;
            ShowRaceLeft = false;
            ShowRaceRight = false;
            ShowSlip = false;
            StageCountStartLeft = 0;
            StageCountLeft = 0;
            StageCountStartRight = 0;
            StageCountRight = 0;
            TreePreStageRight = false;
            TreeStageRight = false;
            TreePreStageLeft = false;
            TreeStageLeft = false;
            // Each lane's offset lies in [-0.031, 0.031]. Example: a raw reaction of 0.040 with an
            // offset of -0.012 reports 0.028.
            ReactionAdjustLeft = UnityEngine.Random.Range(-0.031f, 0.031f);
            ReactionAdjustRight = UnityEngine.Random.Range(-0.031f, 0.031f);
            ReactionAdjust = 0;
            ReactionLeft = 0;
            ReactionRight = 0;
            // Example: a TreeDelay of 1.2 means the Testing tree arms 1.7 s after the lane stages.
            TreeDelay = UnityEngine.Random.Range(0.5f, 1.5f);
            StageCountDown = 0;
            // These flags belong to the beam scripts; clearing them makes the next run's 60-foot,
            // eighth and quarter checks start from untripped.
            SixtyFootLeft.BeamTripped = false;
            EightFinishLeft.BeamTripped = false;
            QtrFinishLeft.BeamTripped = false;
            SixtyFootRight.BeamTripped = false;
            EightFinishRight.BeamTripped = false;
            QtrFinishRight.BeamTripped = false;
            // Empty names are later shown as "Bye" on the slip.
            LeftName = string.Empty;
            RightName = string.Empty;
            Winner = string.Empty;
            WinnerText = string.Empty;
            LeftLaneOverUnder = 0;
            RightLaneOverUnder = 0;
            WinMath = 0;
            RoundMoneyLeft = 0;
            RoundMoneyRight = 0;
            RoundMoneyAwarded = false;
            TreePingTime = 0;

            TreeCount = 0;
            // Countdown for the second driver to stage. The display clamps to 8, so the first 4 s
            // show 8. When it drops below 0, the server red-lights the lane that has not staged
            // (in OnGUI).
            TreeCountStart = 12;
            RedLightSent = false;

            // Cleared last so the reset runs once per request.
            ResetStats = false;
        }

        // Dials only apply in Bracket, so every other mode holds them at 0 on every frame.
        if (MemoryJS.TreeType != "Bracket")
        {
            DialLeft = 0;
            DialRight = 0;
        }

        // A client in a networked mode asks once for a tree ping while TreePingTime is 0. The next
        // check then stores the round trip as the time since CarCamera's ping start.
        if (MemoryJS.TreeType != "Testing" && TreePingTime == 0 && !((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SendDataOK)
            ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreePingCheck = true;
        // TreePingTime stays nonzero after this, so both the request and this measurement happen
        // once per race until a reset zeroes it.
        if (TreePingTime == 0 && ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreePingCheckTime != 0)
            TreePingTime = Time.time - ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreePingCheckTime;

        // Testing runs on local Time.time and the physical stage beams; this branch reads nothing
        // from CarCamera.
        if (MemoryJS.TreeType == "Testing")
        {
            // Reaction is taken once (ReactionLeft == 0), after the lane stops being marked staged
            // and its tree has passed index 3. Green is at StageCountLeft + 3.0, so leaving at
            // StageCountLeft + 3.08 with an offset of 0.01 gives 0.09.
            if (!(StageCountLeft <= 0) && !TreeStageLeft && ReactionLeft == 0 && lightIndexL > 3)
                ReactionLeft = (Time.time - StageCountLeft - 3.0f + ReactionAdjustLeft);
            if (!(StageCountRight <= 0) && !TreeStageRight && ReactionRight == 0 && lightIndexR > 3)
                ReactionRight = (Time.time - StageCountRight - 3.0f + ReactionAdjustRight);

            // The first frame the stage beam is seen records the start time. No hold time is
            // required here, unlike the 0.5 s hold in the networked modes.
            if (StageLeft.BeamTripped && lightIndexL == 0)
            {
                StageCountStartLeft = Time.time;
                lightIndexL = 1;
            }
            // Arms the tree after 0.5 s plus TreeDelay, and only if the stage beam is still
            // tripped at that moment.
            if (!(Time.time <= StageCountStartLeft + 0.5f + TreeDelay) && lightIndexL == 1 && StageLeft.BeamTripped)
            {
                StageCountLeft = Time.time;
                lightIndexL = 2;
            }

            if (StageRight.BeamTripped && lightIndexR == 0)
            {
                StageCountStartRight = Time.time;
                lightIndexR = 1;
            }
            if (!(Time.time <= StageCountStartRight + 0.5f + TreeDelay) && lightIndexR == 1 && StageRight.BeamTripped)
            {
                StageCountRight = Time.time;
                lightIndexR = 2;
            }

            // Full tree from StageCountLeft: first amber at +1.5, second at +2.0, third at +2.5,
            // green at +3.0. The chain is tested from the top, so only one step happens per frame.
            // Each step needs the beam still tripped, so a lane that leaves early stays on its
            // current amber.
            if (!(Time.time <= StageCountLeft + 3.0f) && lightIndexL == 5 && StageLeft.BeamTripped)
                lightIndexL = 6;
            else if (!(Time.time <= StageCountLeft + 2.5f) && lightIndexL == 4 && StageLeft.BeamTripped)
                lightIndexL = 5;
            else if (!(Time.time <= StageCountLeft + 2.0f) && lightIndexL == 3 && StageLeft.BeamTripped)
                lightIndexL = 4;
            else if (!(Time.time <= StageCountLeft + 1.5f) && lightIndexL == 2 && StageLeft.BeamTripped)
                lightIndexL = 3;
            // The run starts on the first frame the beam is clear after the tree has started; the
            // RaceTimerL == 0 test keeps that time from moving.
            if (!StageLeft.BeamTripped && lightIndexL > 2 && RaceTimerL == 0)
                RaceTimerL = Time.time;

            if (!(Time.time <= StageCountRight + 3.0f) && lightIndexR == 5 && StageRight.BeamTripped)
                lightIndexR = 6;
            else if (!(Time.time <= StageCountRight + 2.5f) && lightIndexR == 4 && StageRight.BeamTripped)
                lightIndexR = 5;
            else if (!(Time.time <= StageCountRight + 2.0f) && lightIndexR == 3 && StageRight.BeamTripped)
                lightIndexR = 4;
            else if (!(Time.time <= StageCountRight + 1.5f) && lightIndexR == 2 && StageRight.BeamTripped)
                lightIndexR = 3;
            if (!StageRight.BeamTripped && lightIndexR > 2 && RaceTimerR == 0)
                RaceTimerR = Time.time;

            // Applied after the steps on every frame: a negative reaction pins the lane on red and
            // a positive one on green, whatever the timers did. A reaction of exactly 0 changes
            // nothing.
            if (!(ReactionLeft >= 0))
                lightIndexL = 7;
            if (!(ReactionRight >= 0))
                lightIndexR = 7;
            if (!(ReactionLeft <= 0))
                lightIndexL = 6;
            if (!(ReactionRight <= 0))
                lightIndexR = 6;
        }
        else if (MemoryJS.TreeType == "HeadsUp")
        {
            // The staging countdown runs while one lane waits on the other. It stops when both are
            // staged or when the waiting lane's tree has started.
            if (TreeStageLeft && !TreeStageRight && lightIndexR < 3)
                TreeCountStart -= Time.deltaTime;
            else if (TreeStageRight && !TreeStageLeft && lightIndexL < 3)
                TreeCountStart -= Time.deltaTime;

            // Clients reload these from CarCamera at the start of every frame, so whatever
            // CarCamera holds replaces any value computed here in an earlier frame.
            if (!((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
            {
                StageCountStartLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountStartLeftServer;
                StageCountStartRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountStartRightServer;
                TreeDelay = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeDelay;
                StageCountDown = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountDown;
                ReactionLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ReactionLeft;
                ReactionRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ReactionRight;
                SixtyFootLeftTime = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SixtyFootLeftTime;
                SixtyFootRightTime = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SixtyFootRightTime;
                ETLeftEight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETLeftEight;
                ETRightEight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETRightEight;
                MPHLeftEight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHLeftEight;
                MPHRightEight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHRightEight;
                ETLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETLeft;
                ETRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETRight;
                MPHLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHLeft;
                MPHRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHRight;
            }

            // Only the server measures reaction, and only once (ReactionLeft == 0). The lane must
            // have left the stage beam after its tree passed the first amber (index above 3). The
            // result is pushed to CarCamera so clients pick it up with the server copy above.
            if (!(StageCountLeft <= 0) && !TreeStageLeft && ReactionLeft == 0 && ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && lightIndexL > 3)
            {
                // ShowRaceRight selects the banded correction for this lane's reaction; without it
                // the raw value is kept.
                if (ShowRaceRight)
                {
                    // Green is at +2.0 in this mode, with the whole amber row lit at +1.5. Example
                    // with ReactionAdjust at 0: a raw -0.15 falls in the -0.2 to -0.1 band,
                    // ReactionAdjust becomes 0.2, and the reported reaction is 0.05.
                    ReactionLeft = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - StageCountLeft - 2.0f + ReactionAdjustLeft);
                    // Bands: below -0.2 adds 0.3; -0.2 up to -0.1 adds 0.2; -0.1 up to 0 adds 0.1;
                    // above 0.2 takes off 0.2; above 0.1 up to 0.2 takes off 0.1; 0 through 0.1
                    // leaves ReactionAdjust as it is.
                    if (!(ReactionLeft >= -0.2f))
                        ReactionAdjust += 0.3f;
                    else if (!(ReactionLeft >= -0.1f))
                        ReactionAdjust += 0.2f;
                    else if (!(ReactionLeft >= 0))
                        ReactionAdjust += 0.1f;
                    else if (!(ReactionLeft <= 0.2f))
                        ReactionAdjust -= 0.2f;
                    else if (!(ReactionLeft <= 0.1f))
                        ReactionAdjust -= 0.1f;
                    // ReactionAdjust is shared by both lanes and is not reset until ResetStats.
                    // The same amount is later taken off this lane's quarter-mile ET at the
                    // QtrFinish beam, so the reaction plus ET total stays unchanged.
                    ReactionLeft += ReactionAdjust;
                }
                else
                {
                    // Raw reaction: the departure time in NetworkTime minus the arm time minus
                    // 2.0, plus the lane's random offset.
                    ReactionLeft = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - StageCountLeft - 2.0f + ReactionAdjustLeft);
                }
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ReactionLeft = ReactionLeft;
            }
            // Mirror of the left lane, with ShowRaceLeft choosing whether the correction applies.
            if (!(StageCountRight <= 0) && !TreeStageRight && ReactionRight == 0 && ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && lightIndexR > 3)
            {
                if (ShowRaceLeft)
                {
                    ReactionRight = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - StageCountRight - 2.0f + ReactionAdjustRight);
                    if (!(ReactionRight >= -0.2f))
                        ReactionAdjust += 0.3f;
                    else if (!(ReactionRight >= -0.1f))
                        ReactionAdjust += 0.2f;
                    else if (!(ReactionRight >= 0))
                        ReactionAdjust += 0.1f;
                    else if (!(ReactionRight <= 0.2f))
                        ReactionAdjust -= 0.2f;
                    else if (!(ReactionRight <= 0.1f))
                        ReactionAdjust -= 0.1f;
                    ReactionRight += ReactionAdjust;
                }
                else
                {
                    ReactionRight = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - StageCountRight - 2.0f + ReactionAdjustRight);
                }
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ReactionRight = ReactionRight;
            }

            // The hold timer only grows while the flag stays set, so a lane that flickers in and
            // out of stage never reaches the 0.5 s needed to count as staged.
            if (TreeStageLeft)
                InBeamsLeftCount += Time.deltaTime;
            else
                InBeamsLeftCount = 0;

            if (TreeStageRight)
                InBeamsRightCount += Time.deltaTime;
            else
                InBeamsRightCount = 0;

            // A lane counts as staged after 0.5 s in the beams. The server stamps and publishes
            // the time; clients get StageCountStartLeft from the copy at the top of this branch
            // but still set the index themselves.
            if (TreeStageLeft && lightIndexL == 0 && !(InBeamsLeftCount <= 0.5f))
            {
                if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
                {
                    StageCountStartLeft = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountStartLeftServer = StageCountStartLeft;
                }
                lightIndexL = 1;
            }
            if (TreeStageRight && lightIndexR == 0 && !(InBeamsRightCount <= 0.5f))
            {
                if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
                {
                    StageCountStartRight = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountStartRightServer = StageCountStartRight;
                }
                lightIndexR = 1;
            }

            // With both lanes staged, the tree arms 0.5 s plus TreeDelay after the left stage time
            // and 0.5 s after the right one, with one shared arm time. Example: left staged at
            // 50.0, right at 51.0, TreeDelay 1.2: left passes at 51.7, right at 51.5, so both arm
            // just after 51.7.
            if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountStartLeft + 0.5f + TreeDelay)
                && !(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountStartRight + 0.5f)
                && lightIndexL == 1 && lightIndexR == 1 && TreeStageLeft && TreeStageRight)
            {
                if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
                {
                    // The server stamps one shared arm time for both lanes and publishes it for
                    // clients.
                    StageCountLeft = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountLeftServer = StageCountLeft;
                    StageCountRight = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountRightServer = StageCountRight;
                }
                if (!((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
                {
                    StageCountLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountLeftServer;
                    StageCountRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountRightServer;
                }
                // Clients read 0 until the server's arm time is in CarCamera. They stay at index 1
                // and retry on the next frame, since the branch condition still holds.
                if (!(StageCountLeft <= 0) && !(StageCountRight <= 0))
                {
                    lightIndexL = 2;
                    lightIndexR = 2;
                }
            }
            else if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountStartRight + 0.5f) && lightIndexL == 7 && lightIndexR == 1 && TreeStageRight)
            {
                // Left is on red (7) and right is staged, so right arms alone 0.5 s after its
                // stage time. Both arm times are set, but the left index is not touched.
                if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
                {
                    StageCountLeft = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountLeftServer = StageCountLeft;
                    StageCountRight = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountRightServer = StageCountRight;
                }
                if (!((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
                {
                    StageCountLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountLeftServer;
                    StageCountRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountRightServer;
                }
                // Only right advances, and a client again waits for a nonzero server value.
                if (!(StageCountRight <= 0))
                    lightIndexR = 2;
            }
            else if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountStartLeft + 0.5f) && lightIndexR == 7 && lightIndexL == 1 && TreeStageLeft)
            {
                // Mirror case: right is red and left is staged, so left arms alone.
                if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
                {
                    StageCountLeft = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountLeftServer = StageCountLeft;
                    StageCountRight = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountRightServer = StageCountRight;
                }
                if (!((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
                {
                    StageCountLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountLeftServer;
                    StageCountRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountRightServer;
                }
                if (!(StageCountLeft <= 0))
                    lightIndexL = 2;
            }

            // HeadsUp tree: all three ambers at +1.5 (index 8), then green at +2.0. It moves one
            // step per frame and only while the lane is still staged.
            if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountLeft + 2.0f) && lightIndexL == 8 && TreeStageLeft)
                lightIndexL = 6;
            else if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountLeft + 1.5f) && lightIndexL == 2 && TreeStageLeft)
                lightIndexL = 8;
            // Run start for this lane, taken on the first frame the stage flag drops after the
            // tree started; it stays fixed once set.
            if (!TreeStageLeft && lightIndexL > 2 && RaceTimerL == 0)
                RaceTimerL = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
            if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountRight + 2.0f) && lightIndexR == 8 && TreeStageRight)
                lightIndexR = 6;
            else if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountRight + 1.5f) && lightIndexR == 2 && TreeStageRight)
                lightIndexR = 8;
            if (!TreeStageRight && lightIndexR > 2 && RaceTimerR == 0)
                RaceTimerR = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;

            // Same sign rule as in Testing. On clients it uses the reaction copied from the
            // server.
            if (!(ReactionLeft >= 0))
                lightIndexL = 7;
            if (!(ReactionRight >= 0))
                lightIndexR = 7;
            if (!(ReactionLeft <= 0))
                lightIndexL = 6;
            if (!(ReactionRight <= 0))
                lightIndexR = 6;
        }
        else if (MemoryJS.TreeType == "Bracket")
        {
            // Bracket shares HeadsUp's staging countdown, server copy and hold-timer rules, but
            // uses the full tree and a dial-based start.
            if (TreeStageLeft && !TreeStageRight && lightIndexR < 3)
                TreeCountStart -= Time.deltaTime;
            else if (TreeStageRight && !TreeStageLeft && lightIndexL < 3)
                TreeCountStart -= Time.deltaTime;

            if (!((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
            {
                StageCountStartLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountStartLeftServer;
                StageCountStartRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountStartRightServer;
                TreeDelay = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeDelay;
                StageCountDown = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountDown;
                ReactionLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ReactionLeft;
                ReactionRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ReactionRight;
                SixtyFootLeftTime = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SixtyFootLeftTime;
                SixtyFootRightTime = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SixtyFootRightTime;
                ETLeftEight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETLeftEight;
                ETRightEight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETRightEight;
                MPHLeftEight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHLeftEight;
                MPHRightEight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHRightEight;
                ETLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETLeft;
                ETRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETRight;
                MPHLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHLeft;
                MPHRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHRight;
            }

            // Same measuring rules as in HeadsUp, but green is at +3.0 on the full tree, so the
            // raw value is NetworkTime minus StageCountLeft minus 3.0 plus the offset. With
            // ShowRaceRight set, the same bands move ReactionAdjust.
            if (!(StageCountLeft <= 0) && !TreeStageLeft && ReactionLeft == 0 && ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && lightIndexL > 3)
            {
                if (ShowRaceRight)
                {
                    ReactionLeft = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - StageCountLeft - 3.0f + ReactionAdjustLeft);
                    if (!(ReactionLeft >= -0.2f))
                        ReactionAdjust += 0.3f;
                    else if (!(ReactionLeft >= -0.1f))
                        ReactionAdjust += 0.2f;
                    else if (!(ReactionLeft >= 0))
                        ReactionAdjust += 0.1f;
                    else if (!(ReactionLeft <= 0.2f))
                        ReactionAdjust -= 0.2f;
                    else if (!(ReactionLeft <= 0.1f))
                        ReactionAdjust -= 0.1f;
                    ReactionLeft += ReactionAdjust;
                }
                else
                {
                    ReactionLeft = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - StageCountLeft - 3.0f + ReactionAdjustLeft);
                }
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ReactionLeft = ReactionLeft;
            }
            // Mirror for the right lane, corrected when ShowRaceLeft is set.
            if (!(StageCountRight <= 0) && !TreeStageRight && ReactionRight == 0 && ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && lightIndexR > 3)
            {
                if (ShowRaceLeft)
                {
                    ReactionRight = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - StageCountRight - 3.0f + ReactionAdjustRight);
                    if (!(ReactionRight >= -0.2f))
                        ReactionAdjust += 0.3f;
                    else if (!(ReactionRight >= -0.1f))
                        ReactionAdjust += 0.2f;
                    else if (!(ReactionRight >= 0))
                        ReactionAdjust += 0.1f;
                    else if (!(ReactionRight <= 0.2f))
                        ReactionAdjust -= 0.2f;
                    else if (!(ReactionRight <= 0.1f))
                        ReactionAdjust -= 0.1f;
                    ReactionRight += ReactionAdjust;
                }
                else
                {
                    ReactionRight = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - StageCountRight - 3.0f + ReactionAdjustRight);
                }
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ReactionRight = ReactionRight;
            }

            // Same 0.5 s hold rule as in HeadsUp.
            if (TreeStageLeft)
                InBeamsLeftCount += Time.deltaTime;
            else
                InBeamsLeftCount = 0;

            if (TreeStageRight)
                InBeamsRightCount += Time.deltaTime;
            else
                InBeamsRightCount = 0;

            // Each peer stamps its own NetworkTime here, with no server check and no publish. On
            // clients, the copy at the top of this branch replaces it on the next frame.
            if (TreeStageLeft && lightIndexL == 0 && !(InBeamsLeftCount <= 0.5f))
            {
                StageCountStartLeft = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                lightIndexL = 1;
            }
            if (TreeStageRight && lightIndexR == 0 && !(InBeamsRightCount <= 0.5f))
            {
                StageCountStartRight = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                lightIndexR = 1;
            }

            // Both lanes staged for 0.5 s, with no TreeDelay in Bracket. The tree arms with the
            // dial handicap, which each peer computes itself and does not publish.
            if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountStartLeft + 0.5f)
                && !(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountStartRight + 0.5f)
                && lightIndexL == 1 && lightIndexR == 1 && TreeStageLeft && TreeStageRight)
            {
                //Bracket
                if (!(DialLeft >= DialRight))
                {
                    // The lane with the smaller dial waits by the difference. Example: DialLeft
                    // 10.50, DialRight 12.00 at NetworkTime 80.00 give StageCountLeft 81.50 and
                    // StageCountRight 80.00, so right sees green at 83.00 and left at 84.50.
                    StageCountLeft = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime + DialRight - DialLeft);
                    StageCountRight = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                }
                else
                {
                    // Equal dials land here and give both lanes the same arm time.
                    StageCountLeft = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                    StageCountRight = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime + DialLeft - DialRight);
                }
                // Both lanes move to index 2 in the same frame even when one tree starts later;
                // the later lane's ambers wait for its own StageCount.
                lightIndexL = 2;
                lightIndexR = 2;
            }
            else if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountStartRight + 0.5f) && lightIndexL == 7 && lightIndexR == 1 && TreeStageRight)
            {
                // Left is red and right is staged: as in HeadsUp, the server stamps and publishes
                // a common arm time, and right arms alone.
                if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
                {
                    StageCountLeft = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountLeftServer = StageCountLeft;
                    StageCountRight = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountRightServer = StageCountRight;
                }
                if (!((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
                {
                    StageCountLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountLeftServer;
                    StageCountRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountRightServer;
                }
                if (!(StageCountRight <= 0))
                    lightIndexR = 2;
            }
            else if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountStartLeft + 0.5f) && lightIndexR == 7 && lightIndexL == 1 && TreeStageLeft)
            {
                if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
                {
                    StageCountLeft = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime; //right is probable red light
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountLeftServer = StageCountLeft;
                    StageCountRight = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountRightServer = StageCountRight;
                }
                if (!((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer)
                {
                    StageCountLeft = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountLeftServer;
                    StageCountRight = ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).StageCountRightServer;
                }
                if (!(StageCountLeft <= 0))
                    lightIndexL = 2;
            }

            // Full tree from each lane's own StageCount: ambers at +1.5, +2.0 and +2.5, green at
            // +3.0, one step per frame, and only while the lane is still staged. A lane that
            // leaves early stops on its amber, and OnGUI judges its negative reaction.
            if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountLeft + 3.0f) && lightIndexL == 5 && TreeStageLeft)
                lightIndexL = 6;
            else if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountLeft + 2.5f) && lightIndexL == 4 && TreeStageLeft)
                lightIndexL = 5;
            else if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountLeft + 2.0f) && lightIndexL == 3 && TreeStageLeft)
                lightIndexL = 4;
            else if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountLeft + 1.5f) && lightIndexL == 2 && TreeStageLeft)
                lightIndexL = 3;
            // Same run-start stamp as in HeadsUp, in NetworkTime.
            if (!TreeStageLeft && lightIndexL > 2 && RaceTimerL == 0)
                RaceTimerL = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;

            if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountRight + 3.0f) && lightIndexR == 5 && TreeStageRight)
                lightIndexR = 6;
            else if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountRight + 2.5f) && lightIndexR == 4 && TreeStageRight)
                lightIndexR = 5;
            else if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountRight + 2.0f) && lightIndexR == 3 && TreeStageRight)
                lightIndexR = 4;
            else if (!(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime <= StageCountRight + 1.5f) && lightIndexR == 2 && TreeStageRight)
                lightIndexR = 3;
            if (!TreeStageRight && lightIndexR > 2 && RaceTimerR == 0)
                RaceTimerR = (float)((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime;
        }

        // Run splits. The networked server times with NetworkTime and publishes each split to
        // CarCamera; clients and Testing time with local Time.time. Each split is taken once,
        // guarded by its value still being 0.
        if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && MemoryJS.TreeType != "Testing")
        {
            if (SixtyFootLeft.BeamTripped && SixtyFootLeftTime == 0)
            {
                // Example: a RaceTimerL of 200.00 with the 60-foot beam seen at 201.35 gives 1.35.
                SixtyFootLeftTime = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - RaceTimerL);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SixtyFootLeftTime = SixtyFootLeftTime;
            }
            if (SixtyFootRight.BeamTripped && SixtyFootRightTime == 0)
            {
                SixtyFootRightTime = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - RaceTimerR);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SixtyFootRightTime = SixtyFootRightTime;
            }
            if (EightFinishLeft.BeamTripped && ETLeftEight == 0)
            {
                // The eighth-mile ET is NetworkTime minus RaceTimerL whatever ShowRaceRight says;
                // ReactionAdjust is only taken off at the quarter.
                if (ShowRaceRight)
                    ETLeftEight = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - RaceTimerL);
                else
                    ETLeftEight = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - RaceTimerL);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETLeftEight = ETLeftEight;
                // Speed is Vehicle.speedLeft on this frame times 0.5625; a speed of 160 records
                // 90.
                MPHLeftEight = (Vehicle.speedLeft * 0.5625f);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHLeftEight = MPHLeftEight;
            }
            if (EightFinishRight.BeamTripped && ETRightEight == 0)
            {
                if (ShowRaceLeft)
                    ETRightEight = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - RaceTimerR);
                else
                    ETRightEight = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - RaceTimerR);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETRightEight = ETRightEight;
                MPHRightEight = (Vehicle.speedRight * 0.5625f);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHRightEight = MPHRightEight;
            }
            if (MemoryJS.TreeType != "Testing")
            {
                // The quarter-mile ET is taken once. Publishing it lets clients copy it, and a
                // positive ETLeft is what triggers the winner checks and the ET banner.
                if (QtrFinishLeft.BeamTripped && ETLeft == 0)
                {
                    if (ShowRaceRight)
                        ETLeft = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - RaceTimerL - ReactionAdjust);
                    else
                        ETLeft = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - RaceTimerL);
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETLeft = ETLeft;
                    MPHLeft = (Vehicle.speedLeft * 0.5625f);
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHLeft = MPHLeft;
                }
                if (QtrFinishRight.BeamTripped && ETRight == 0)
                {
                    if (ShowRaceLeft)
                        ETRight = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - RaceTimerR - ReactionAdjust);
                    else
                        ETRight = (float)(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - RaceTimerR);
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETRight = ETRight;
                    MPHRight = (Vehicle.speedRight * 0.5625f);
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHRight = MPHRight;
                }
            }
        }
        else
        {
            // Client and Testing path: the same once-only splits against Time.time, also written
            // into CarCamera.
            if (SixtyFootLeft.BeamTripped && SixtyFootLeftTime == 0)
            {
                SixtyFootLeftTime = (Time.time - RaceTimerL);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SixtyFootLeftTime = SixtyFootLeftTime;
            }
            if (SixtyFootRight.BeamTripped && SixtyFootRightTime == 0)
            {
                SixtyFootRightTime = (Time.time - RaceTimerR);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).SixtyFootRightTime = SixtyFootRightTime;
            }
            if (EightFinishLeft.BeamTripped && ETLeftEight == 0)
            {
                if (ShowRaceRight)
                    ETLeftEight = (Time.time - RaceTimerL);
                else
                    ETLeftEight = (Time.time - RaceTimerL);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETLeftEight = ETLeftEight;
                MPHLeftEight = (Vehicle.speedLeft * 0.5625f);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHLeftEight = MPHLeftEight;
            }
            if (EightFinishRight.BeamTripped && ETRightEight == 0)
            {
                if (ShowRaceLeft)
                    ETRightEight = (Time.time - RaceTimerR);
                else
                    ETRightEight = (Time.time - RaceTimerR);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETRightEight = ETRightEight;
                MPHRightEight = (Vehicle.speedRight * 0.5625f);
                ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHRightEight = MPHRightEight;
            }
            // In the non-server branch the quarter-mile ET is taken locally only in testing. In
            // networked modes clients receive ETLeft/ETRight from the server copy at the top of
            // their mode.
            if (MemoryJS.TreeType == "Testing")
            {
                // Example: a RaceTimerL of 40.0 with the finish beam at 51.2 gives an ETLeft of
                // 11.2, which OnGUI uses for the Testing result if no winner exists yet.
                if (QtrFinishLeft.BeamTripped && ETLeft == 0)
                {
                    if (ShowRaceRight)
                        ETLeft = (Time.time - RaceTimerL);
                    else
                        ETLeft = (Time.time - RaceTimerL);
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETLeft = ETLeft;
                    MPHLeft = (Vehicle.speedLeft * 0.5625f);
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHLeft = MPHLeft;
                }
                if (QtrFinishRight.BeamTripped && ETRight == 0)
                {
                    if (ShowRaceLeft)
                        ETRight = (Time.time - RaceTimerR);
                    else
                        ETRight = (Time.time - RaceTimerR);
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).ETRight = ETRight;
                    MPHRight = (Vehicle.speedRight * 0.5625f);
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).MPHRight = MPHRight;
                }
            }
        }
    }

    /// <summary>
    /// Draws the HUD and also settles the race, in this order: left tree, winner and payout, left
    /// ET banner or time slip, right tree, right ET banner, then the TreeIndex exchange. Unity can
    /// call OnGUI several times per frame, so each state change here is either guarded by a flag or
    /// value check or sets the same value again.
    /// </summary>
    public virtual void OnGUI()
    {
        // Vertical shift for the tree. It becomes 25 when a tree is shown, to leave room for the
        // mode header box.
        var yMod = 0;

        if (gSkin)
            GUI.skin = gSkin;
        else
            Debug.Log("StartMenuGUI: GUI Skin object missing!");

        // Both lanes' trees are drawn when either lane's ShowTree flag is set.
        if (TreeOnLeft.ShowTree || TreeOnRight.ShowTree)
        {
            yMod = 25;
            // Header box above the tree: Testing and HeadsUp show a label, Bracket shows the two
            // dials to two decimals.
            if (MemoryJS.TreeType == "Testing")
            {
                GUI.TextField(new Rect(Screen.width / 2 + 161, 3, 135, 26), string.Empty, 4);
                GUI.Label(new Rect(Screen.width / 2 + 156, 5, 135, 22), "T&T", "TreeCount");
            }
            else if (MemoryJS.TreeType == "Bracket")
            {
                GUI.TextField(new Rect(Screen.width / 2 + 161, 3, 135, 26), string.Empty, 4);
                GUI.Label(new Rect(Screen.width / 2 + 164, 5, 50, 22), DialLeft.ToString("0.00"), "TreeCount");
                GUI.Label(new Rect(Screen.width / 2 + 232, 5, 50, 22), DialRight.ToString("0.00"), "TreeCount");
            }
            else if (MemoryJS.TreeType == "HeadsUp")
            {
                GUI.TextField(new Rect(Screen.width / 2 + 161, 3, 135, 26), string.Empty, 4);
                GUI.Label(new Rect(Screen.width / 2 + 156, 5, 135, 22), "Heads Up", "TreeCount");
            }

            // The tree frame is anchored to the right screen edge. The left lane's bulbs sit at
            // fixed offsets inside it, and the right lane's are shifted by xMod and xMod2.
            GUI.Label(new Rect(Screen.width - 140, 5 + yMod, 135, 300), string.Empty, "Tree");
            // In Testing the pre-stage bulbs follow the physical pre-stage beam. The networked
            // modes use the synced flags and also show the staging countdown.
            if (MemoryJS.TreeType == "Testing")
            {
                if (PreStageLeft.BeamTripped)
                {
                    prestageIndexL = 1;
                    GUI.Label(new Rect(Screen.width - 138, 34 + yMod, 25, 25), string.Empty, "YellowOn");
                    GUI.Label(new Rect(Screen.width - 112, 34 + yMod, 25, 25), string.Empty, "YellowOn");
                }
                else if (!PreStageLeft.BeamTripped)
                {
                    prestageIndexL = 0;
                    GUI.Label(new Rect(Screen.width - 138, 34 + yMod, 25, 25), string.Empty, "LightOff");
                    GUI.Label(new Rect(Screen.width - 112, 34 + yMod, 25, 25), string.Empty, "LightOff");
                }
                if (TreeStageLeft)
                {
                    stageIndexL = 1;
                    GUI.Label(new Rect(Screen.width - 138, 94 + yMod, 25, 25), string.Empty, "YellowOn");
                    GUI.Label(new Rect(Screen.width - 112, 94 + yMod, 25, 25), string.Empty, "YellowOn");
                }
                else if (!TreeStageLeft)
                {
                    stageIndexL = 0;
                    GUI.Label(new Rect(Screen.width - 138, 94 + yMod, 25, 25), string.Empty, "LightOff");
                    GUI.Label(new Rect(Screen.width - 112, 94 + yMod, 25, 25), string.Empty, "LightOff");
                    // Dropping out of stage before the first amber cancels staging, so the lane
                    // must stage again. Once index 3 or more is reached, the tree keeps running.
                    if (lightIndexL < 3)
                        lightIndexL = 0;
                }
            }
            else
            {
                // Countdown digits: above 8 shows 8, below 0 shows 0, anything else is rounded, so
                // 3.4 shows 3.
                if (!(TreeCountStart <= 8))
                    GUI.Label(new Rect(Screen.width - 95, 31 + yMod, 35, 28), "8", "TreeCount");
                else if (!(TreeCountStart >= 0))
                    GUI.Label(new Rect(Screen.width - 95, 31 + yMod, 35, 28), "0", "TreeCount");
                else
                    GUI.Label(new Rect(Screen.width - 95, 31 + yMod, 35, 28), TreeCountStart.ToString("0"), "TreeCount");

                // Runs on the server once per race after the countdown goes negative. It names the
                // lane that is unstaged and whose tree has not started, checking left first.
                // RedLightSend is raised even if neither lane matches.
                if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).IsTheServer && !(TreeCountStart >= 0) && !RedLightSent)
                {
                    if (!TreeStageLeft && lightIndexL < 3)
                        ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).RedLightSide = "Left";
                    else if (!TreeStageRight && lightIndexR < 3)
                        ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).RedLightSide = "Right";
                    ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).RedLightSend = true;
                    RedLightSent = true;
                }

                // Applies the red-light side on every peer at each call, forcing that lane to red
                // whatever Update set.
                if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).RedLightSide == "Left")
                    lightIndexL = 7;
                else if (((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).RedLightSide == "Right")
                    lightIndexR = 7;

                if (TreePreStageLeft)
                {
                    prestageIndexL = 1;
                    GUI.Label(new Rect(Screen.width - 138, 34 + yMod, 25, 25), string.Empty, "YellowOn");
                    GUI.Label(new Rect(Screen.width - 112, 34 + yMod, 25, 25), string.Empty, "YellowOn");
                }
                else if (!TreePreStageLeft)
                {
                    prestageIndexL = 0;
                    GUI.Label(new Rect(Screen.width - 138, 34 + yMod, 25, 25), string.Empty, "LightOff");
                    GUI.Label(new Rect(Screen.width - 112, 34 + yMod, 25, 25), string.Empty, "LightOff");
                }
                if (TreeStageLeft)
                {
                    stageIndexL = 1;
                    GUI.Label(new Rect(Screen.width - 138, 94 + yMod, 25, 25), string.Empty, "YellowOn");
                    GUI.Label(new Rect(Screen.width - 112, 94 + yMod, 25, 25), string.Empty, "YellowOn");
                }
                else if (!TreeStageLeft)
                {
                    stageIndexL = 0;
                    GUI.Label(new Rect(Screen.width - 138, 94 + yMod, 25, 25), string.Empty, "LightOff");
                    GUI.Label(new Rect(Screen.width - 112, 94 + yMod, 25, 25), string.Empty, "LightOff");
                    if (lightIndexL < 3)
                        lightIndexL = 0;
                }
            }
            // Left lane bulbs by index, rows top to bottom: three ambers, green, red. Indexes 0,
            // 1, 2 and any other value fall through to the last branch, with every bulb off.
            if (lightIndexL == 3)
            {
                GUI.Label(new Rect(Screen.width - 132, 127 + yMod, 32, 32), string.Empty, "YellowOn");
                GUI.Label(new Rect(Screen.width - 132, 164 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 201 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 238 + yMod, 32, 32), string.Empty, "GreenOff");
                GUI.Label(new Rect(Screen.width - 132, 275 + yMod, 32, 32), string.Empty, "RedOff");
            }
            else if (lightIndexL == 4)
            {
                GUI.Label(new Rect(Screen.width - 132, 127 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 164 + yMod, 32, 32), string.Empty, "YellowOn");
                GUI.Label(new Rect(Screen.width - 132, 201 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 238 + yMod, 32, 32), string.Empty, "GreenOff");
                GUI.Label(new Rect(Screen.width - 132, 275 + yMod, 32, 32), string.Empty, "RedOff");
            }
            else if (lightIndexL == 5)
            {
                GUI.Label(new Rect(Screen.width - 132, 127 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 164 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 201 + yMod, 32, 32), string.Empty, "YellowOn");
                GUI.Label(new Rect(Screen.width - 132, 238 + yMod, 32, 32), string.Empty, "GreenOff");
                GUI.Label(new Rect(Screen.width - 132, 275 + yMod, 32, 32), string.Empty, "RedOff");
            }
            else if (lightIndexL == 6)
            {
                GUI.Label(new Rect(Screen.width - 132, 127 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 164 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 201 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 238 + yMod, 32, 32), string.Empty, "GreenOn");
                GUI.Label(new Rect(Screen.width - 132, 275 + yMod, 32, 32), string.Empty, "RedOff");
            }
            else if (lightIndexL == 7)
            {
                GUI.Label(new Rect(Screen.width - 132, 127 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 164 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 201 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 238 + yMod, 32, 32), string.Empty, "GreenOff");
                GUI.Label(new Rect(Screen.width - 132, 275 + yMod, 32, 32), string.Empty, "RedOn");
            }
            else if (lightIndexL == 8)
            {
                // HeadsUp's all-amber state.
                GUI.Label(new Rect(Screen.width - 132, 127 + yMod, 32, 32), string.Empty, "YellowOn");
                GUI.Label(new Rect(Screen.width - 132, 164 + yMod, 32, 32), string.Empty, "YellowOn");
                GUI.Label(new Rect(Screen.width - 132, 201 + yMod, 32, 32), string.Empty, "YellowOn");
                GUI.Label(new Rect(Screen.width - 132, 238 + yMod, 32, 32), string.Empty, "GreenOff");
                GUI.Label(new Rect(Screen.width - 132, 275 + yMod, 32, 32), string.Empty, "RedOff");
            }
            else
            {
                GUI.Label(new Rect(Screen.width - 132, 127 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 164 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 201 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132, 238 + yMod, 32, 32), string.Empty, "GreenOff");
                GUI.Label(new Rect(Screen.width - 132, 275 + yMod, 32, 32), string.Empty, "RedOff");
            }
        }

        // The winner checks run only while Winner is empty, in this order: Testing finish,
        // red-light side, negative reaction, then the Bracket or HeadsUp result. Testing awards
        // 100 to whichever lane's quarter ET turns positive first; if both do in the same call,
        // left wins.
        if (MemoryJS.TreeType == "Testing" && !(ETLeft <= 0) && Winner == string.Empty)
        {
            Winner = "Left";
            WinnerText = "WIN LEFT";
            MemoryJS.Cash += 100;
            MemoryJS.VehicleIDOld = "0";
            RoundMoneyLeft = 100;
        }
        else if (MemoryJS.TreeType == "Testing" && !(ETRight <= 0) && Winner == string.Empty)
        {
            Winner = "Right";
            WinnerText = "WIN RIGHT";
            MemoryJS.Cash += 100;
            MemoryJS.VehicleIDOld = "0";
            RoundMoneyRight = 100;
        }
        else if (MemoryJS.TreeType != "Testing" && ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).RedLightSide == "Left" && Winner == string.Empty)
        {
            // A RedLightSide of Left hands the race to right, worth 200 in Bracket and 500 in
            // HeadsUp. With ShowRaceRight set, the amount goes to MemoryJS.Cash at once; otherwise
            // it is only recorded in RoundMoneyRight for the slip.
            Winner = "Right";
            WinnerText = "FOUL LEFT, WIN RIGHT";
            if (ShowRaceRight && MemoryJS.TreeType == "Bracket")
            {
                MemoryJS.Cash += 200;
                MemoryJS.VehicleIDOld = "0";
            }
            else if (ShowRaceRight && MemoryJS.TreeType == "HeadsUp")
            {
                MemoryJS.Cash += 500;
                MemoryJS.VehicleIDOld = "0";
            }
            else if (!ShowRaceRight && MemoryJS.TreeType == "Bracket")
                RoundMoneyRight = 200;
            else if (!ShowRaceRight && MemoryJS.TreeType == "HeadsUp")
                RoundMoneyRight = 500;
        }
        else if (MemoryJS.TreeType != "Testing" && ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).RedLightSide == "Right" && Winner == string.Empty)
        {
            // Mirror for a RedLightSide of Right.
            Winner = "Left";
            WinnerText = "FOUL RIGHT, WIN LEFT";
            if (ShowRaceLeft && MemoryJS.TreeType == "Bracket")
            {
                MemoryJS.Cash += 200;
                MemoryJS.VehicleIDOld = "0";
            }
            else if (ShowRaceLeft && MemoryJS.TreeType == "HeadsUp")
            {
                MemoryJS.Cash += 500;
                MemoryJS.VehicleIDOld = "0";
            }
            else if (!ShowRaceLeft && MemoryJS.TreeType == "Bracket")
                RoundMoneyLeft = 200;
            else if (!ShowRaceLeft && MemoryJS.TreeType == "HeadsUp")
                RoundMoneyLeft = 500;
        }
        else if (MemoryJS.TreeType != "Testing" && !(ReactionLeft >= 0) && Winner == string.Empty)
        {
            // A negative left reaction loses. Left is tested before right, so if both lanes
            // red-light, right is declared the winner. Payouts follow the same rule as above.
            Winner = "Right";
            WinnerText = "RED LEFT, WIN RIGHT";
            if (ShowRaceRight && MemoryJS.TreeType == "Bracket")
            {
                MemoryJS.Cash += 200;
                MemoryJS.VehicleIDOld = "0";
            }
            else if (ShowRaceRight && MemoryJS.TreeType == "HeadsUp")
            {
                MemoryJS.Cash += 500;
                MemoryJS.VehicleIDOld = "0";
            }
            else if (!ShowRaceRight && MemoryJS.TreeType == "Bracket")
                RoundMoneyRight = 200;
            else if (!ShowRaceRight && MemoryJS.TreeType == "HeadsUp")
                RoundMoneyRight = 500;
        }
        else if (MemoryJS.TreeType != "Testing" && !(ReactionRight >= 0) && Winner == string.Empty)
        {
            // Mirror for a negative right reaction, reached only when the left reaction is not
            // negative.
            Winner = "Left";
            WinnerText = "RED RIGHT, WIN LEFT";
            if (ShowRaceLeft && MemoryJS.TreeType == "Bracket")
            {
                MemoryJS.Cash += 200;
                MemoryJS.VehicleIDOld = "0";
            }
            else if (ShowRaceLeft && MemoryJS.TreeType == "HeadsUp")
            {
                MemoryJS.Cash += 500;
                MemoryJS.VehicleIDOld = "0";
            }
            else if (!ShowRaceLeft && MemoryJS.TreeType == "Bracket")
                RoundMoneyLeft = 200;
            else if (!ShowRaceLeft && MemoryJS.TreeType == "HeadsUp")
                RoundMoneyLeft = 500;
        }
        else if (MemoryJS.TreeType == "Bracket" && !(ETLeft <= 0) && !(ETRight <= 0) && Winner == string.Empty)
        {
            // Bracket with both ETs in: over/under is ET minus dial, and a negative value is a
            // breakout, meaning the lane ran quicker than its dial. Example: an ETLeft of 10.45 on
            // a DialLeft of 10.50 gives -0.05.
            LeftLaneOverUnder = ETLeft - DialLeft;
            RightLaneOverUnder = ETRight - DialRight;

            // Both lanes broke out, so the lane closer to its dial wins. Left -0.10 and right
            // -0.02 give a right win; an exact tie falls to the next branch and goes to left.
            if (!(LeftLaneOverUnder >= 0) && !(RightLaneOverUnder >= 0) && !(LeftLaneOverUnder >= RightLaneOverUnder))
            {
                Winner = "Right";
                WinnerText = "DOUBLE BREAKOUT, WIN RIGHT";
                if (ShowRaceRight)
                {
                    MemoryJS.Cash += 200;
                    MemoryJS.VehicleIDOld = "0";
                }
                RoundMoneyRight = 200;
            }
            else if (!(LeftLaneOverUnder >= 0) && !(RightLaneOverUnder >= 0) && !(LeftLaneOverUnder < RightLaneOverUnder))
            {
                Winner = "Left";
                WinnerText = "DOUBLE BREAKOUT, WIN LEFT";
                if (ShowRaceLeft)
                {
                    MemoryJS.Cash += 200;
                    MemoryJS.VehicleIDOld = "0";
                }
                RoundMoneyLeft = 200;
            }
            else if (!(LeftLaneOverUnder >= 0))
            {
                // Only one lane broke out, and that lane loses. Each Bracket win pays 200: it goes
                // to MemoryJS.Cash when the winner's ShowRace flag is set, and it is always
                // recorded in RoundMoney.
                Winner = "Right";
                WinnerText = "BREAKOUT LEFT, WIN RIGHT";
                if (ShowRaceRight)
                {
                    MemoryJS.Cash += 200;
                    MemoryJS.VehicleIDOld = "0";
                }
                RoundMoneyRight = 200;
            }
            else if (!(RightLaneOverUnder >= 0))
            {
                Winner = "Left";
                WinnerText = "BREAKOUT RIGHT, WIN LEFT";
                if (ShowRaceLeft)
                {
                    MemoryJS.Cash += 200;
                    MemoryJS.VehicleIDOld = "0";
                }
                RoundMoneyLeft = 200;
            }

            // Reaction is added even when a breakout already decided the race, so the slip's
            // over/under shows dial margin plus reaction. Example: left ET 10.05 on a 10.00 dial
            // with a 0.10 reaction gives 0.15; right 0.02 plus 0.20 gives 0.22, so left wins by
            // 0.070.
            LeftLaneOverUnder += ReactionLeft;
            RightLaneOverUnder += ReactionRight;

            // With no breakout, the lower package total wins and the margin is shown to three
            // decimals. An exact tie goes to right through the else-if below.
            if (!(LeftLaneOverUnder >= RightLaneOverUnder) && Winner == string.Empty)
            {
                Winner = "Left";
                WinMath = RightLaneOverUnder - LeftLaneOverUnder;
                WinnerText = "WIN LEFT BY " + WinMath.ToString("0.000");
                if (ShowRaceLeft)
                {
                    MemoryJS.Cash += 200;
                    MemoryJS.VehicleIDOld = "0";
                }
                RoundMoneyLeft = 200;
            }
            else if (!(LeftLaneOverUnder < RightLaneOverUnder) && Winner == string.Empty)
            {
                Winner = "Right";
                WinMath = LeftLaneOverUnder - RightLaneOverUnder;
                WinnerText = "WIN RIGHT BY " + WinMath.ToString("0.000");
                if (ShowRaceRight)
                {
                    MemoryJS.Cash += 200;
                    MemoryJS.VehicleIDOld = "0";
                }
                RoundMoneyRight = 200;
            }
        }
        else if (MemoryJS.TreeType == "HeadsUp" && !(ETLeft <= 0) && !(ETRight <= 0) && Winner == string.Empty)
        {
            // HeadsUp compares reaction plus ET; the lower total wins and a tie goes to right.
            // Example: 10.20 + 0.05 = 10.25 against 10.10 + 0.20 = 10.30 gives WIN LEFT BY 0.050
            // and 500.
            LeftLaneOverUnder = ETLeft + ReactionLeft;
            RightLaneOverUnder = ETRight + ReactionRight;

            if (!(LeftLaneOverUnder >= RightLaneOverUnder))
            {
                Winner = "Left";
                WinMath = RightLaneOverUnder - LeftLaneOverUnder;
                WinnerText = "WIN LEFT BY " + WinMath.ToString("0.000");
                if (ShowRaceLeft)
                {
                    MemoryJS.Cash += 500;
                    MemoryJS.VehicleIDOld = "0";
                }
                RoundMoneyLeft = 500;
            }
            else if (!(LeftLaneOverUnder < RightLaneOverUnder))
            {
                Winner = "Right";
                WinMath = LeftLaneOverUnder - RightLaneOverUnder;
                WinnerText = "WIN RIGHT BY " + WinMath.ToString("0.000");
                if (ShowRaceRight)
                {
                    MemoryJS.Cash += 500;
                    MemoryJS.VehicleIDOld = "0";
                }
                RoundMoneyRight = 500;
            }
        }

        // The left ET banner shows only with ShowRaceLeft set, while NetworkTime minus RaceTimerL
        // is under ETLeft + 5, so it stays up for 5 s past the finish. Example: a RaceTimerL of
        // 300.0 and an ETLeft of 10.5 keep it up until 315.5.
        if (!(ETLeft <= 0) && !(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - RaceTimerL >= ETLeft + 5.0f) && ShowRaceLeft && MemoryJS.TreeType != "Testing")
        {
            GUI.Label(new Rect(Screen.width / 2 - 150, 0, 300, 50), ETLeft.ToString("0.00") + " @ " + MPHLeft.ToString("0") + " mph", "ETDisplay");
            // Hands the ET to GarageScript.RaceTime once, and RaceReportedLeft blocks repeats. By
            // now Update has already captured ETLeft, so clearing the beam flag does not affect
            // the recorded time.
            if (!RaceReportedLeft && QtrFinishLeft.BeamTripped)
            {
                GarageScript.RaceTime = ETLeft;
                RaceReportedLeft = true;
                QtrFinishLeft.BeamTripped = false;
            }
        }
        else if (!(ETLeft <= 0) && !(Time.time - RaceTimerL >= ETLeft + 5.0f) && ShowRaceLeft && MemoryJS.TreeType == "Testing")
        {
            // Testing version of the banner, timed with Time.time.
            GUI.Label(new Rect(Screen.width / 2 - 150, 0, 300, 50), ETLeft.ToString("0.00") + " @ " + MPHLeft.ToString("0") + " mph", "ETDisplay");
            if (!RaceReportedLeft && QtrFinishLeft.BeamTripped)
            {
                GarageScript.RaceTime = ETLeft;
                RaceReportedLeft = true;
                QtrFinishLeft.BeamTripped = false;
            }
        }
        else if (ShowSlip)
        {
            // The time slip is drawn only when neither left banner branch applies, so it stays
            // hidden while the left ET banner is up.
            GUI.Label(new Rect(Screen.width / 2 - 300, 0, 650, 450), string.Empty, "WindowBackground");
            GUI.Label(new Rect(Screen.width / 2 - 250, 56, 500, 300), string.Empty, "WindowForeground");
            GUI.Label(new Rect(Screen.width / 2 - 250, 53, 500, 39), "--- ET Time Slip ---", "ETFontCenter");
            // Only one empty name becomes "Bye" per call; if both are empty, left changes now and
            // right on the next call.
            if (LeftName == string.Empty)
                LeftName = "Bye";
            else if (RightName == string.Empty)
                RightName = "Bye";
            GUI.Label(new Rect(Screen.width / 2 - 250, 80, 500, 30), LeftName + " -vs- " + RightName, "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 - 65, 105, 300, 30), "     Left Lane    Right Lane", "ETFont");
            GUI.Label(new Rect(Screen.width / 2 + 21 - 65, 120, 300, 30), "----------------------------", "ETFont");
            GUI.Label(new Rect(Screen.width / 2 - 200, 140, 200, 30), "Reaction Time", "ETFont");
            GUI.Label(new Rect(Screen.width / 2 - 200, 160, 200, 30), "60 Foot Time", "ETFont");
            GUI.Label(new Rect(Screen.width / 2 - 200, 180, 200, 30), "1/8 Mile ET", "ETFont");
            GUI.Label(new Rect(Screen.width / 2 - 200, 200, 200, 30), "1/8 Mile MPH", "ETFont");
            GUI.Label(new Rect(Screen.width / 2 - 200, 220, 200, 30), "1/4 Mile ET", "ETFont");
            GUI.Label(new Rect(Screen.width / 2 - 200, 240, 200, 30), "1/4 Mile MPH", "ETFont");
            GUI.Label(new Rect(Screen.width / 2 - 200, 260, 200, 30), "Dial In", "ETFont");
            GUI.Label(new Rect(Screen.width / 2 - 200, 280, 200, 30), "(Over/Under)", "ETFont");
            GUI.Label(new Rect(Screen.width / 2 - 200, 300, 200, 30), "Round Money", "ETFont");
            GUI.Label(new Rect(Screen.width / 2 - 220, 142, 200, 30), ".........", "ETFontRight");
            GUI.Label(new Rect(Screen.width / 2 - 220, 162, 200, 30), "..........", "ETFontRight");
            GUI.Label(new Rect(Screen.width / 2 - 220, 182, 200, 30), "...........", "ETFontRight");
            GUI.Label(new Rect(Screen.width / 2 - 220, 202, 200, 30), "..........", "ETFontRight");
            GUI.Label(new Rect(Screen.width / 2 - 220, 222, 200, 30), "...........", "ETFontRight");
            GUI.Label(new Rect(Screen.width / 2 - 220, 242, 200, 30), "..........", "ETFontRight");
            GUI.Label(new Rect(Screen.width / 2 - 220, 262, 200, 30), "...............", "ETFontRight");
            GUI.Label(new Rect(Screen.width / 2 - 220, 282, 200, 30), "..........", "ETFontRight");
            GUI.Label(new Rect(Screen.width / 2 - 220, 302, 200, 30), "...........", "ETFontRight");
            // Left column: reaction to three decimals, times to two, and speeds as whole numbers.
            GUI.Label(new Rect(Screen.width / 2 - 89, 140, 200, 30), ReactionLeft.ToString("0.000"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 - 89, 160, 200, 30), SixtyFootLeftTime.ToString("0.00"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 - 89, 180, 200, 30), ETLeftEight.ToString("0.00"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 - 89, 200, 200, 30), MPHLeftEight.ToString("0"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 - 89, 220, 200, 30), ETLeft.ToString("0.00"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 - 89, 240, 200, 30), MPHLeft.ToString("0"), "ETFontCenter");
            // The dial row shows the real dial only in Bracket; other modes print a fixed 0.000.
            if (MemoryJS.TreeType == "Bracket")
                GUI.Label(new Rect(Screen.width / 2 - 89, 260, 200, 30), DialLeft.ToString("0.00"), "ETFontCenter");
            else
                GUI.Label(new Rect(Screen.width / 2 - 89, 260, 200, 30), "0.000", "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 - 89, 280, 200, 30), LeftLaneOverUnder.ToString("0.00"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 - 89, 300, 200, 30), "$" + RoundMoneyLeft.ToString("0"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 + 20, 140, 200, 30), ReactionRight.ToString("0.000"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 + 20, 160, 200, 30), SixtyFootRightTime.ToString("0.00"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 + 20, 180, 200, 30), ETRightEight.ToString("0.00"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 + 20, 200, 200, 30), MPHRightEight.ToString("0"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 + 20, 220, 200, 30), ETRight.ToString("0.00"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 + 20, 240, 200, 30), MPHRight.ToString("0"), "ETFontCenter");
            if (MemoryJS.TreeType == "Bracket")
                GUI.Label(new Rect(Screen.width / 2 + 20, 260, 200, 30), DialRight.ToString("0.00"), "ETFontCenter");
            else
                GUI.Label(new Rect(Screen.width / 2 + 20, 260, 200, 30), "0.000", "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 + 20, 280, 200, 30), RightLaneOverUnder.ToString("0.00"), "ETFontCenter");
            GUI.Label(new Rect(Screen.width / 2 + 20, 300, 200, 30), "$" + RoundMoneyRight.ToString("0"), "ETFontCenter");
            // WinnerText appears only after Winner is set; until then the slip has no result line.
            if (Winner == "Left")
                GUI.Label(new Rect(Screen.width / 2 - 35, 325, 200, 30), WinnerText, "ETFontCenter");
            else if (Winner == "Right")
                GUI.Label(new Rect(Screen.width / 2 - 35, 325, 200, 30), WinnerText, "ETFontCenter");
            // The close button at the slip's corner hides it.
            if (GUI.Button(new Rect(Screen.width / 2 + 216 + 15, 37, 36, 36), string.Empty, "XBox"))
                ShowSlip = false;
            // Win streak update, once per race through MemoryJS.RaceFinished, on the first call
            // that draws the slip. A win in the lane whose ShowRace flag is set adds 1; anything
            // else, including no winner yet, sets the streak to 0. Testing leaves the streak
            // untouched.
            if (Winner == "Left" && ShowRaceLeft && !MemoryJS.RaceFinished && MemoryJS.TreeType != "Testing")
            {
                MemoryJS.WinStreak += 1;
                MemoryJS.RaceFinished = true;
            }
            else if (Winner == "Right" && ShowRaceRight && !MemoryJS.RaceFinished && MemoryJS.TreeType != "Testing")
            {
                MemoryJS.WinStreak += 1;
                MemoryJS.RaceFinished = true;
            }
            else if (!MemoryJS.RaceFinished && MemoryJS.TreeType != "Testing")
            {
                MemoryJS.WinStreak = 0;
                MemoryJS.RaceFinished = true;
            }
        }

        // Horizontal shifts for the right lane: 80 px for the pre-stage and stage bulbs, 87 px for
        // the amber, green and red column.
        var xMod = 80;
        var xMod2 = 87;
        // The right lane is drawn like the left one; the countdown and red-light handling are done
        // only once, in the left lane's block.
        if (TreeOnLeft.ShowTree || TreeOnRight.ShowTree)
        {
            if (MemoryJS.TreeType == "Testing")
            {
                if (PreStageRight.BeamTripped)
                {
                    prestageIndexR = 1;
                    GUI.Label(new Rect(Screen.width - 138 + xMod, 34 + yMod, 25, 25), string.Empty, "YellowOn");
                    GUI.Label(new Rect(Screen.width - 112 + xMod, 34 + yMod, 25, 25), string.Empty, "YellowOn");
                }
                else if (!PreStageRight.BeamTripped)
                {
                    prestageIndexR = 0;
                    GUI.Label(new Rect(Screen.width - 138 + xMod, 34 + yMod, 25, 25), string.Empty, "LightOff");
                    GUI.Label(new Rect(Screen.width - 112 + xMod, 34 + yMod, 25, 25), string.Empty, "LightOff");
                }

                if (TreeStageRight)
                {
                    stageIndexR = 1;
                    GUI.Label(new Rect(Screen.width - 138 + xMod, 94 + yMod, 25, 25), string.Empty, "YellowOn");
                    GUI.Label(new Rect(Screen.width - 112 + xMod, 94 + yMod, 25, 25), string.Empty, "YellowOn");
                }
                else if (!TreeStageRight)
                {
                    stageIndexR = 0;
                    GUI.Label(new Rect(Screen.width - 138 + xMod, 94 + yMod, 25, 25), string.Empty, "LightOff");
                    GUI.Label(new Rect(Screen.width - 112 + xMod, 94 + yMod, 25, 25), string.Empty, "LightOff");
                    // Same rule as for the left lane: leaving stage before the first amber cancels
                    // staging.
                    if (lightIndexR < 3)
                        lightIndexR = 0;
                }
            }
            else
            {
                if (TreePreStageRight)
                {
                    prestageIndexR = 1;
                    GUI.Label(new Rect(Screen.width - 138 + xMod, 34 + yMod, 25, 25), string.Empty, "YellowOn");
                    GUI.Label(new Rect(Screen.width - 112 + xMod, 34 + yMod, 25, 25), string.Empty, "YellowOn");
                }
                else if (!TreePreStageRight)
                {
                    prestageIndexR = 0;
                    GUI.Label(new Rect(Screen.width - 138 + xMod, 34 + yMod, 25, 25), string.Empty, "LightOff");
                    GUI.Label(new Rect(Screen.width - 112 + xMod, 34 + yMod, 25, 25), string.Empty, "LightOff");
                }
                if (TreeStageRight)
                {
                    stageIndexR = 1;
                    GUI.Label(new Rect(Screen.width - 138 + xMod, 94 + yMod, 25, 25), string.Empty, "YellowOn");
                    GUI.Label(new Rect(Screen.width - 112 + xMod, 94 + yMod, 25, 25), string.Empty, "YellowOn");
                }
                else if (!TreeStageRight)
                {
                    stageIndexR = 0;
                    GUI.Label(new Rect(Screen.width - 138 + xMod, 94 + yMod, 25, 25), string.Empty, "LightOff");
                    GUI.Label(new Rect(Screen.width - 112 + xMod, 94 + yMod, 25, 25), string.Empty, "LightOff");
                    if (lightIndexR < 3)
                        lightIndexR = 0;
                }
            }
            if (lightIndexR == 3)
            {
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 127 + yMod, 32, 32), string.Empty, "YellowOn");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 164 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 201 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 238 + yMod, 32, 32), string.Empty, "GreenOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 275 + yMod, 32, 32), string.Empty, "RedOff");
            }
            else if (lightIndexR == 4)
            {
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 127 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 164 + yMod, 32, 32), string.Empty, "YellowOn");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 201 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 238 + yMod, 32, 32), string.Empty, "GreenOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 275 + yMod, 32, 32), string.Empty, "RedOff");
            }
            else if (lightIndexR == 5)
            {
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 127 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 164 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 201 + yMod, 32, 32), string.Empty, "YellowOn");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 238 + yMod, 32, 32), string.Empty, "GreenOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 275 + yMod, 32, 32), string.Empty, "RedOff");
            }
            else if (lightIndexR == 6)
            {
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 127 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 164 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 201 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 238 + yMod, 32, 32), string.Empty, "GreenOn");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 275 + yMod, 32, 32), string.Empty, "RedOff");
            }
            else if (lightIndexR == 7)
            {
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 127 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 164 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 201 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 238 + yMod, 32, 32), string.Empty, "GreenOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 275 + yMod, 32, 32), string.Empty, "RedOn");
            }
            else if (lightIndexR == 8)
            {
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 127 + yMod, 32, 32), string.Empty, "YellowOn");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 164 + yMod, 32, 32), string.Empty, "YellowOn");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 201 + yMod, 32, 32), string.Empty, "YellowOn");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 238 + yMod, 32, 32), string.Empty, "GreenOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 275 + yMod, 32, 32), string.Empty, "RedOff");
            }
            else
            {
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 127 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 164 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 201 + yMod, 32, 32), string.Empty, "YellowOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 238 + yMod, 32, 32), string.Empty, "GreenOff");
                GUI.Label(new Rect(Screen.width - 132 + xMod2, 275 + yMod, 32, 32), string.Empty, "RedOff");
            }
        }
        // Right ET banner with the same 5 s window. It uses the same spot as the left banner and
        // is drawn whether or not the slip is showing.
        if (!(ETRight <= 0) && !(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).NetworkTime - RaceTimerR >= ETRight + 5.0f) && ShowRaceRight && MemoryJS.TreeType != "Testing")
        {
            GUI.Label(new Rect(Screen.width / 2 - 150, 0, 300, 50), ETRight.ToString("0.00") + " @ " + MPHRight.ToString("0") + " mph", "ETDisplay");
            if (!RaceReportedRight && QtrFinishRight.BeamTripped)
            {
                GarageScript.RaceTime = ETRight;
                RaceReportedRight = true;
                QtrFinishRight.BeamTripped = false;
            }
        }
        else if (!(ETRight <= 0) && !(Time.time - RaceTimerR >= ETRight + 5.0f) && ShowRaceRight && MemoryJS.TreeType == "Testing")
        {
            GUI.Label(new Rect(Screen.width / 2 - 150, 0, 300, 50), ETRight.ToString("0.00") + " @ " + MPHRight.ToString("0") + " mph", "ETDisplay");
            if (!RaceReportedRight && QtrFinishRight.BeamTripped)
            {
                GarageScript.RaceTime = ETRight;
                RaceReportedRight = true;
                QtrFinishRight.BeamTripped = false;
            }
        }

        // Publishes both lanes as six digits: left pre-stage, stage and light, then the same for
        // right. Example: left fully staged on green and right staged and armed gives "116112".
        if (MemoryJS.TreeType != "Testing")
            ((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndex = prestageIndexL.ToString() + stageIndexL.ToString() + lightIndexL.ToString() + prestageIndexR.ToString() + stageIndexR.ToString() + lightIndexR.ToString();

        // The opponent's lane comes from the peer: with ShowRaceLeft, the right pre-stage and
        // stage digits (positions 3 and 4) of TreeIndexIn set the right-lane flags. Substring
        // needs TreeIndexIn to have at least five characters.
        if (ShowRaceLeft && MemoryJS.TreeType != "Testing")
        {
            prestageIndexR = UnityBuiltins.parseInt(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndexIn.Substring(3, 1));
            stageIndexR = UnityBuiltins.parseInt(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndexIn.Substring(4, 1));

            if (prestageIndexR == 1)
                TreePreStageRight = true;
            else
                TreePreStageRight = false;
            if (stageIndexR == 1)
                TreeStageRight = true;
            else
                TreeStageRight = false;
        }
        else if (ShowRaceRight && MemoryJS.TreeType != "Testing")
        {
            // Mirror for ShowRaceRight: digits 0 and 1 set the left-lane flags. If both ShowRace
            // flags are set, only the first branch runs.
            prestageIndexL = UnityBuiltins.parseInt(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndexIn.Substring(0, 1));
            stageIndexL = UnityBuiltins.parseInt(((CarCamera)Camera.main.GetComponent(typeof(CarCamera))).TreeIndexIn.Substring(1, 1));

            if (prestageIndexL == 1)
                TreePreStageLeft = true;
            else
                TreePreStageLeft = false;
            if (stageIndexL == 1)
                TreeStageLeft = true;
            else
                TreeStageLeft = false;
        }
    }
}
