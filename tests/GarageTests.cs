/*
 * Drives the garage scene through its login and registration GUI by clicking screen coordinates
 * and typing, then checks the game server's account records and the statics in MemoryJS and
 * GarageScript. Other tests call the garage's coroutines, its email check and
 * MouseOrbit.ClampAngle directly, build the garage car from preset MemoryJS flags, and press and
 * move the mouse to steer the orbit camera.
 */
using UnityEngine;

/// <summary>The garage: accounts on the game server, the loaded car and the orbit camera.</summary>
public class GarageTests : GameTest
{
    /// <summary>
    /// The car id the server holds for driver; logging in must copy it unchanged into
    /// MemoryJS.VehicleID.
    /// </summary>
    private const string DriverCar = "01100020020100100100105010011111111425215210008010010045635458565111111116501040";

    /// <summary>
    /// The click coordinates are the positions of the garage GUI's controls, so moving a control
    /// breaks this helper; each Click and Type runs one frame so the GUI sees the input, the
    /// password is always secret9, and the final Run lets the request finish.
    /// </summary>
    private void Register(string name, string email)
    {
        player.Load("garage");
        player.Frame();
        Click(600, 320);
        Click(500, 250);
        Type(name);
        Click(500, 280);
        Type("secret9");
        Click(500, 310);
        Type(email);
        Click(500, 350);
        Run(0.1f);
    }

    [Fact]
    public void RegisteringANewNameCreatesTheAccountAndPostsItsScore()
    {
        Register("newbie", "newbie@example.com");

        Assert.Equal("New account successfully created.", Message());
        Assert.Equal("secret9", player.Server.Accounts["newbie"].Password);
        // A further 2.1 seconds lets the game log the new account in, drop the splash and post its
        // starting cash of 5000.
        Run(2.1f);
        Assert.False(GarageScript.SplashOn);
        Assert.Equal("newbie", MemoryJS.UserHandle);
        Assert.Equal("5000", player.Server.Accounts["newbie"].Cash);
    }

    [Theory]
    [InlineData("bob", "bob@example.com")]
    [InlineData("newbie", "newbie@example")]
    public void NoAccountIsAskedForWithAShortNameOrABadAddress(string name, string email)
    {
        // bob is a name that is too short and newbie@example an address with no dotted domain;
        // neither case produces a message or an account on the server.
        Register(name, email);

        Assert.Equal(string.Empty, Message());
        Assert.False(player.Server.Accounts.ContainsKey(name));
    }

    [Fact]
    public void RegisteringATakenNameSaysSo()
    {
        // rival already exists on the server, so the reply is the in-use message.
        Register("rival", "someone@example.com");

        Assert.Equal("The username you entered is already in use.", Message());
    }

    [Fact]
    public void LoggingInLoadsTheCarIntoMemoryAndBuildsItOnBase()
    {
        LogIn("driver", "speed1");

        Assert.False(GarageScript.SplashOn);
        Assert.True(MemoryJS.GameOnline);
        Assert.Equal(DriverCar, MemoryJS.VehicleID);
        Assert.Equal(5000, MemoryJS.Cash);
        Assert.Equal(650, MemoryJS.DynoHorsepower);
        Assert.Equal(10.4f, MemoryJS.DialSetting);
        Assert.True(MemoryJS.Wing && MemoryJS.Chute && MemoryJS.WheelieBars);
        Assert.False(GarageScript.PaidVersion);
        // Although Wing, Chute and WheelieBars are all set, only the body, hood and wing parts
        // hang on Base, in that child order.
        Assert.Equal(new[] { "01Body(Clone)", "01Hood1(Clone)", "01Wing(Clone)" }, Parts("Base"));
    }

    [Fact]
    public void ACarIdFlagOtherThanOneLeavesItsPartOff()
    {
        // Replaces the eight characters from index 27 of the server's car id before logging in;
        // with them the paint, wing, wheelie bar, chute and transmission flags all read false and
        // the hood changes from Hood1 to Hood2.
        player.Server.Accounts["driver"].CarId = DriverCar.Substring(0, 27) + "00011020" + DriverCar.Substring(35);

        LogIn("driver", "speed1");

        Assert.False(MemoryJS.PaintPaid || MemoryJS.Wing || MemoryJS.WheelieBars || MemoryJS.Chute || MemoryJS.TransBought);
        Assert.Equal(new[] { "01Body(Clone)", "01Hood2(Clone)" }, Parts("Base"));
    }

    [Theory]
    [InlineData("driver", "wrong", "You have specified an incorrect Username/Password.")]
    [InlineData("sleeper", "dozing", "You have not activated your account.")]
    public void AFailedLoginSaysWhy(string name, string password, string message)
    {
        // sleeper has the right password but an account not yet activated; in both cases the
        // splash stays up.
        LogIn(name, password);

        Assert.True(GarageScript.SplashOn);
        Assert.Equal(message, Message());
    }

    [Fact]
    public void WithoutTheServerTheScreenSaysConnectionError()
    {
        // Disposing the server makes the request fail, and the login screen turns that failure
        // into Connection Error.
        player.Server.Dispose();

        LogIn("driver", "speed1");

        Assert.Equal("Connection Error", Message());
    }

    [Fact]
    public void ScoreWinStreakAndWallPostsReachTheServer()
    {
        player.Load("garage");
        GarageScript garage = Script<GarageScript>("Garage");
        player.Frame();

        // The three coroutines are started directly on the garage's GarageScript; one frame is
        // enough because WWW finishes its HTTP request inside its constructor.
        garage.StartCoroutine(garage.postScore("driver", 13, 6, 5100, DriverCar, 11.2f, 120));
        garage.StartCoroutine(garage.postWinStreak("driver", 3));
        garage.StartCoroutine(garage.PublishToWall());
        player.Frame();

        Stubs.GameServer.Account account = player.Server.Accounts["driver"];
        // The server keeps form values as text, so the float 11.2 arrives as 11.2 and the streak
        // of 3 as 3.
        Assert.Equal(new[] { "13", "6", "5100", "11.2", "120", "3" }, new[] { account.Rounds, account.Wins, account.Cash, account.ET, account.MPH, account.Streak });
        Assert.Single(player.Server.WallPosts);
    }

    [Fact]
    public void TheGarageCarIsBuiltWithItsChosenPartsAndWheelsOnTheGround()
    {
        // Set before the scene loads so the garage car is built with these parts and with the
        // index 2 wheels.
        MemoryJS.Wing = MemoryJS.Chute = MemoryJS.WheelieBars = true;
        MemoryJS.WheelsIndex = 2;
        player.Load("garage");
        Run(0.1f);

        Assert.Equal(new[] { "01Body(Clone)", "01Hood0(Clone)", "01Wing(Clone)", "01ChuteStatic(Clone)", "01WheelieBars(Clone)" }, Parts("Garage Car"));
        GameObject[] wheels = Host.Objects.Where(o => o.name.StartsWith("Wheels/")).ToArray();
        Assert.Equal(new[] { "Wheels/WheelF2(Clone)", "Wheels/WheelF2(Clone)", "Wheels/WheelR2(Clone)", "Wheels/WheelR2(Clone)" }, wheels.Select(w => w.name));
        // Each wheel rests at height 0.5 to three decimals, and the second wheel found sits at x
        // -0.9.
        Assert.All(wheels, w => Assert.Equal(0.5f, w.transform.position.y, 3));
        Assert.Equal(-0.9f, wheels[1].transform.position.x, 3);
    }

    [Fact]
    public void TheOrbitCameraOrbitsOnALeftDragZoomsOnARightDragAndPansOnAMiddleDrag()
    {
        player.Load("garage");
        Run(0.1f);
        Transform camera = Camera.main.transform;
        Vector3 start = camera.position;
        float distance = start.magnitude;

        // A 40-pixel left drag from (600, 400) orbits: x changes while the distance from the
        // origin stays the same.
        Host.MoveMouse(600, 400);
        Host.SetMouseButton(0, true);
        player.Frame();
        Host.MoveMouse(640, 400);
        player.Frame();
        Assert.NotEqual(start.x, camera.position.x, 2);
        Assert.Equal(distance, camera.position.magnitude, 2);

        Host.SetMouseButton(0, false);
        Host.SetMouseButton(1, true);
        player.Frame();
        Host.MoveMouse(600, 400);
        player.Frame();
        // With the right button held, the 40-pixel move back to x 600 pushes the camera more than
        // one unit further out; the jumps to x 1000 and x 0 then reach the zoom limits of about 5
        // and 20.
        Assert.True(camera.position.magnitude > distance + 1);
        Host.MoveMouse(1000, 400);
        player.Frame();
        Assert.InRange(camera.position.magnitude, 5, 5.1f);
        Host.MoveMouse(0, 400);
        player.Frame();
        Assert.InRange(camera.position.magnitude, 20, 20.1f);

        Host.SetMouseButton(1, false);
        Host.SetMouseButton(2, true);
        Vector3 beforePan = camera.position;
        Host.MoveMouse(700, 400);
        player.Frame();
        Assert.NotEqual(beforePan.x, camera.position.x, 2);
    }

    [Fact]
    public void ALeftDragNearTheLeftEdgeDoesNotOrbit()
    {
        player.Load("garage");
        Run(0.1f);
        Vector3 start = Camera.main.transform.position;

        // The same 40-pixel left drag begun at x 100 leaves the camera where it was.
        Host.MoveMouse(100, 400);
        Host.SetMouseButton(0, true);
        player.Frame();
        Host.MoveMouse(140, 400);
        player.Frame();

        Assert.Equal(start.x, Camera.main.transform.position.x, 3);
    }

    [Theory]
    [InlineData("driver@example.com", true)]
    [InlineData("driver.example.com", false)]
    [InlineData("a@b@example.com", false)]
    [InlineData("driver@example", false)]
    [InlineData("driver@example.", false)]
    public void VerifyEmailAddressWantsOneAtAndADottedDomain(string address, bool valid)
    {
        player.Load("garage");

        Assert.Equal(valid, Script<GarageScript>("Garage").VerifyEmailAddress(address));
    }

    [Theory]
    [InlineData(-400, -40)]
    [InlineData(400, 40)]
    [InlineData(-800, -440)]
    public void ClampAngleWrapsOnceBeforeItClamps(float angle, float expected)
    {
        // Limits of ±1000 leave only the wrap visible: -400 gains 360 to give -40, 400 loses 360
        // to give 40, and -800 gains 360 just once to give -440.
        Assert.Equal(expected, MouseOrbit.ClampAngle(angle, -1000, 1000));
    }
}
