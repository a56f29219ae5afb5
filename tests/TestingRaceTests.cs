/*
 * Plays one car in the race scene's Testing mode with held keys and counted frames, then compares
 * the tree's timings, the tachometer's RPM, the camera and the GUI with what the car did. The
 * helpers build on each other: Race logs in and loads the scene, Stage creeps into the left stage
 * beam and holds brake and throttle, and Launch waits for light index 6 and lets the brake go. The
 * car drives toward negative z, and speeds come from its rigidbody.
 */
using System.Globalization;
using UnityEngine;

/// <summary>The race scene in Testing mode: the car, the tree, the timing, the camera, the
/// tachometer and the chute.</summary>
public class TestingRaceTests : GameTest
{
    private GameObject Race(string lane = "Left")
    {
        LogIn("driver", "speed1");
        player.Load("race", "Testing", lane);
        player.Frame();
        return GameObject.Find("Car " + lane);
    }

    /// <summary>Creeps into stage, holds the brake and brings up the launch RPM.</summary>
    private GameObject Stage()
    {
        GameObject car = Race();
        // Waits on the left stage beam whatever lane Race used; the brake goes on before the
        // throttle so the launch RPM builds without driving the car.
        RunUntil(() => StageLeft.BeamTripped, 10);
        Host.SetKey(KeyCode.Space, true);
        Run(0.3f);
        Host.SetKey(KeyCode.UpArrow, true);
        Run(0.2f);
        return car;
    }

    private GameObject Launch()
    {
        GameObject car = Stage();
        // Light index 6 is the moment the tests treat as green, so letting go of the brake here
        // gives a reaction near zero.
        RunUntil(() => Tree.lightIndexL == 6, 10);
        Host.SetKey(KeyCode.Space, false);
        return car;
    }

    private static float Speed(GameObject car)
    {
        return car.rigidbody.velocity.magnitude;
    }

    private static float Slider()
    {
        // Exactly one horizontal slider must be on screen; its text is parsed in the invariant
        // culture so the decimal point reads the same on any machine, and the burnout test reads
        // it as tire temperature.
        return float.Parse(Host.Screen.Single(c => c.Kind == "HorizontalSlider").Text, CultureInfo.InvariantCulture);
    }

    [Fact]
    public void ARunFromStageToAStopShowsItsTimeSlipAndPaysOnce()
    {
        GameObject car = Launch();
        // The time at green; the reaction is measured from here to the car leaving the stage beam.
        float green = Time.time;
        // The car's beam box leaves a beam when the car's centre is 5 units past the beam's far edge.
        float Passed(float z)
        {
            RunUntil(() => car.transform.position.z < z, 30);
            return Time.time;
        }
        // The marks at z -60, -660 and -1320 are the points the tree's sixty-foot, eighth and
        // quarter times are compared with; each returns the time of the first frame past its mark.
        float launched = Passed(4.5f), sixty = Passed(-60), eighth = Passed(-660);
        // Speed times 0.5625 is compared with the tree's MPH readings, within 2.
        float eighthMph = Speed(car) * 0.5625f, quarter = Passed(-1320), quarterMph = Speed(car) * 0.5625f;
        Passed(-1400);
        // Past -1400 the throttle is lifted and the chute and brake keys pressed, then the test
        // waits for the time slip window.
        Host.SetKey(KeyCode.UpArrow, false);
        Host.SetKey(KeyCode.Q, true);
        Host.SetKey(KeyCode.Space, true);
        RunUntil(() => TreeControl.ShowSlip && Labels("WindowBackground").Any(), 20);

        TreeControl tree = Tree;
        // Tolerances of a few hundredths allow for times that are only sampled on whole frames.
        Assert.Equal(launched - green, tree.ReactionLeft, 0.06f);
        Assert.Equal(sixty - launched, tree.SixtyFootLeftTime, 0.05f);
        Assert.Equal(eighth - launched, tree.ETLeftEight, 0.05f);
        Assert.Equal(quarter - launched, TreeControl.ETLeft, 0.05f);
        Assert.Equal(eighthMph, tree.MPHLeftEight, 2f);
        Assert.Equal(quarterMph, tree.MPHLeft, 2f);
        string[] slip = Labels("ETFontCenter").ToArray();
        Assert.Contains("driver -vs- Bye", slip);
        Assert.Contains(tree.ReactionLeft.ToString("0.000"), slip);
        Assert.Contains(tree.SixtyFootLeftTime.ToString("0.00"), slip);
        Assert.Contains(tree.ETLeftEight.ToString("0.00"), slip);
        Assert.Contains(TreeControl.ETLeft.ToString("0.00"), slip);
        Assert.Contains(tree.MPHLeft.ToString("0"), slip);
        // Testing pays $100 for a run against the Bye opponent.
        Assert.Contains("$100", slip);
        Assert.Contains("WIN LEFT", slip);
        Run(1);
        // A second later the cash is still 5000 plus 100, so the slip pays only once; the click at
        // (760, 50) then closes its window.
        Assert.Equal(5100, MemoryJS.Cash);
        Click(760, 50);
        player.Frame();
        Assert.Empty(Labels("WindowBackground"));
    }

    [Fact]
    public void ThrottleDrivesTheCarAndTheRpmFollowsTheWheelsThroughTheGearsThatWAndEShift()
    {
        GameObject car = Launch();
        RunUntil(() => Speed(car) > 140, 10);
        // The speed-to-RPM factor before the gear ratio: 30 × (4.56 / 2.35) × 0.306 ≈ 17.81, so at
        // speed 140 in ratio 2.52 the tachometer should read about 140 × 17.81 × 2.52 ≈ 6284,
        // within 150.
        float wheels = 30 * (4.56f / 2.35f) * 0.306f;

        Assert.True(car.transform.position.z < -20);
        Assert.Equal(Speed(car) * wheels * 2.52f, Tachometer.EngineRs, 150f);
        // W shifts up to ratio 1.52 and E back down to 2.52; each key is held for one frame only.
        Host.SetKey(KeyCode.W, true);
        player.Frame();
        Host.SetKey(KeyCode.W, false);
        Run(0.1f);
        Assert.Equal(Speed(car) * wheels * 1.52f, Tachometer.EngineRs, 150f);
        Host.SetKey(KeyCode.E, true);
        player.Frame();
        Host.SetKey(KeyCode.E, false);
        Run(0.1f);
        Assert.Equal(Speed(car) * wheels * 2.52f, Tachometer.EngineRs, 150f);
    }

    [Fact]
    public void TheCKeyCyclesTheFourViewsAndIAndOZoomWithinTheirLimits()
    {
        GameObject car = Race();
        foreach (string view in new[] { "2", "3", "4", "1" })
        {
            // Pressing and releasing across two frames makes each press count once; after view 4
            // the cycle comes back to 1.
            Host.SetKey(KeyCode.C, true);
            player.Frame();
            Host.SetKey(KeyCode.C, false);
            player.Frame();
            Assert.Equal("Camera View:  " + view + "  - Key C to Change", Labels("label").Single());
            Vector3 camera = Camera.main.transform.position;
            // View 2 follows the car 11 units behind it in z; views 3 and 4 are fixed points,
            // compared through ToString so values that print alike count as equal.
            if (view == "2")
                Assert.Equal(car.transform.position.z + 11, camera.z, 0.1f);
            else if (view == "3")
                Assert.Equal(new Vector3(34, 10.8f, -170).ToString(), camera.ToString());
            else if (view == "4")
                Assert.Equal(new Vector3(0, 8, -170).ToString(), camera.ToString());
        }
        Host.SetKey(KeyCode.I, true);
        Run(2);
        Assert.Equal(14, Camera.main.fieldOfView, 0.01f);
        Host.SetKey(KeyCode.I, false);
        Host.SetKey(KeyCode.O, true);
        Run(7);
        Assert.Equal(50, Camera.main.fieldOfView, 0.01f);
    }

    [Fact]
    public void TheNeedleFollowsTheRpmAndTheShiftLightComesOnAboveTheShiftRpm()
    {
        Launch();
        Func<float> needle = () => Host.Screen.Single(c => c.Style == "Needle").Angle;

        // The needle angle is RPM × 220 / 8000 − 28 degrees, so 0 RPM gives −28 and 8000 gives
        // 192; the shift light is off at launch and on above 6500.
        Assert.Equal(Tachometer.EngineRs * 220 / 8000 - 28, needle(), 0.01f);
        Assert.Single(Labels("ShiftLightOff"));
        RunUntil(() => Tachometer.EngineRs > 6500, 20);
        Assert.Equal(Tachometer.EngineRs * 220 / 8000 - 28, needle(), 0.01f);
        Assert.Single(Labels("ShiftLightOn"));
    }

    [Fact]
    public void TheChutePlaysOutWhenPulledAndFallBelowSpeed150()
    {
        GameObject car = Launch();
        // The chute's animation plays In while packed, Out once Q is pressed with the throttle
        // off, and Fall after the speed drops below 150.
        Animation chute = car.transform.Find("Chute").gameObject.animation;
        RunUntil(() => Speed(car) > 160, 20);

        Assert.True(chute.IsPlaying("In"));
        Host.SetKey(KeyCode.UpArrow, false);
        Host.SetKey(KeyCode.Q, true);
        player.Frame();
        Assert.True(chute.IsPlaying("Out"));
        RunUntil(() => Speed(car) < 150, 10);
        player.Frame();
        Assert.True(chute.IsPlaying("Fall"));
    }

    [Fact]
    public void StagedWithThrottleAndBrakeTheEngineHoldsTheLowerOfLaunchAndStallRpmAndDoesNotDrive()
    {
        GameObject car = Stage();
        float z = car.transform.position.z;
        // With brake and throttle both held the engine sits at 3500 and the car stays within 0.01
        // of where it staged.
        Run(1);
        Assert.Equal(3500, Tachometer.EngineRs);
        Assert.Equal(z, car.transform.position.z, 0.01f);

        // Lowering LaunchRPM to 30 brings the held RPM down to 3000.
        MemoryJS.LaunchRPM = 30;
        Run(0.1f);
        Assert.Equal(3000, Tachometer.EngineRs);
    }

    [Fact]
    public void MoreThanTwoSecondsOverTheLimitBlowsTheEngineAndCutsTheThrottle()
    {
        GameObject car = Launch();
        // At 8200 or more, 1.5 seconds is not yet enough for the fireball; it must appear within
        // the next ten seconds.
        RunUntil(() => Tachometer.EngineRs >= 8200, 20);
        Run(1.5f);
        Assert.DoesNotContain("FireBall(Clone)", Parts("Car Left"));

        RunUntil(() => Parts("Car Left").Contains("FireBall(Clone)"), 10);
        float speed = Speed(car);
        Run(1);
        // The throttle key is still down, yet the car loses more than 2 of speed in a second.
        Assert.True(Speed(car) < speed - 2, "the throttle is still held but cut");

        Host.SetKey(KeyCode.Space, true);
        RunUntil(() => Speed(car) < 10, 30);
        Host.SetKey(KeyCode.Space, false);
        // After braking below 10 and releasing, the fireball is gone and the car gets back above
        // 10 without lighting it again.
        Run(1);
        Assert.DoesNotContain("FireBall(Clone)", Parts("Car Left"));
        Assert.True(Speed(car) > 10, "the fireball is out and not lit again");
    }

    [Fact]
    public void ABurnoutHeatsTheTiresAndTheyCoolBackTo130()
    {
        Race();
        Host.SetKey(KeyCode.Space, true);
        Host.SetKey(KeyCode.UpArrow, true);
        // A second of brake and throttle together heats the tires above 160.
        Run(1);
        float hot = Slider();
        Assert.True(hot > 160, "tires at " + hot);

        Host.SetKey(KeyCode.Space, false);
        Host.SetKey(KeyCode.UpArrow, false);
        Run(2);
        // Two seconds off both pedals cool them by about 8, and twenty more settle them at 130.
        Assert.Equal(hot - 8, Slider(), 0.3f);
        Run(20);
        Assert.Equal(130, Slider(), 0.11f);
    }

    [Fact]
    public void RollingBackwardWithoutThrottleSelectsReverseUntilTheCarStops()
    {
        GameObject car = Race();
        CarCamera carCamera = Script<CarCamera>("Main Camera");
        // Positive z velocity is backward here, so with no throttle the gear is -1; once the car
        // stops it returns to 1.
        car.rigidbody.velocity = new Vector3(0, 0, 5);
        Run(0.1f);
        Assert.Equal(-1, carCamera.GearServer);

        car.rigidbody.velocity = Vector3.zero;
        Run(0.1f);
        Assert.Equal(1, carCamera.GearServer);
    }

    [Fact]
    public void TheChuteLatchesOnlyWithTheThrottleOffAndOnlyInItsCarsLane()
    {
        Race("Right");
        // In the right lane Q with the throttle held leaves ChuteOutRight false; only lifting the
        // throttle sets it, and the left flag stays false.
        Host.SetKey(KeyCode.UpArrow, true);
        Host.SetKey(KeyCode.Q, true);
        Run(0.2f);
        Assert.False(Vehicle.ChuteOutRight);

        Host.SetKey(KeyCode.UpArrow, false);
        Run(0.1f);
        Assert.True(Vehicle.ChuteOutRight);
        Assert.False(Vehicle.ChuteOutLeft);
    }

    [Fact]
    public void LeavingTheStageBeamBeforeGreenLightsRed()
    {
        Stage();
        // Letting go of the brake at light index 4, before green, and waiting until the stage beam
        // clears gives a negative reaction, index 7 and one red light.
        RunUntil(() => Tree.lightIndexL == 4, 10);
        Host.SetKey(KeyCode.Space, false);
        RunUntil(() => !TreeControl.TreeStageLeft, 2);
        player.Frame();

        Assert.True(Tree.ReactionLeft < 0);
        Assert.Equal(7, Tree.lightIndexL);
        Assert.Single(Labels("RedOn"));
    }

    [Fact]
    public void ABodyContactBetween1And100SparksButWheelsAndNoSparksSurfacesDoNot()
    {
        GameObject car = Race();
        GameObject wall = new GameObject("Wall");
        Collider wallCollider = wall.AddComponent<BoxCollider>();
        Collider body = car.transform.Find("Stage").gameObject.GetComponent<BoxCollider>();
        Collider wheel = car.transform.Find("WheelRearLeft").gameObject.GetComponent<WheelCollider>();
        // Sends one OnCollisionStay whose contact pairs the given car collider with the wall, then
        // counts Spark clones on the car; sparks stay on the car, so the count adds up across
        // calls.
        int Sparks(float speed, Collider thisCollider)
        {
            car.rigidbody.velocity = new Vector3(0, 0, -speed);
            Host.Send(car, "OnCollisionStay", new Collision(new ContactPoint(car.transform.position, thisCollider, wallCollider)));
            return Parts("Car Left").Count(n => n == "Spark(Clone)");
        }

        Assert.Equal(0, Sparks(0.5f, body));
        // So 0.5 adds none, 50 on the body adds the first spark, and 120, a wheel contact and a
        // NoSparks wall each add none.
        Assert.Equal(1, Sparks(50, body));
        Assert.Equal(1, Sparks(120, body));
        Assert.Equal(1, Sparks(50, wheel));
        wall.tag = "NoSparks";
        Assert.Equal(1, Sparks(50, body));
    }
}
