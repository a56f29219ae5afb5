using UnityEngine;

/// <summary>
/// The game's scenes, built in code from the real scripts with the settings that Unity's inspector
/// would give them. The strip runs toward negative z from the start line at z = 0; the left lane is
/// at positive x.
/// </summary>
public static class Scenes
{
    public const float LaneX = 6;
    public const float CarStartZ = 12;

    /// <summary>Main Camera orbiting the garage car, the Base that shows the loaded car, and
    /// GarageScript with its URLs and secret key set for the game server.</summary>
    public static GarageScript Garage(string serverUrl, string secretKey)
    {
        GameObject car = Car("Garage Car", Vector3.zero);
        VehicleNoPhysics vehicle = car.AddComponent<VehicleNoPhysics>();
        vehicle.colliderFrontLeft = Wheel(car, "WheelFrontLeft");
        vehicle.colliderFrontRight = Wheel(car, "WheelFrontRight");
        vehicle.colliderRearLeft = Wheel(car, "WheelRearLeft");
        vehicle.colliderRearRight = Wheel(car, "WheelRearRight");
        GameObject baseObject = new GameObject("Base");
        MouseOrbit orbit = MainCamera().AddComponent<MouseOrbit>();
        orbit.target = car.transform;
        orbit.target2 = baseObject.transform;
        GarageScript garage = new GameObject("Garage").AddComponent<GarageScript>();
        garage.gSkin = new GUISkin();
        garage.Base = baseObject;
        garage.secretKey = secretKey;
        string site = serverUrl + "Game2D/";
        garage.getUserDataUrl = site + "getUserData.php?";
        garage.addUserDataUrl = site + "addUserData.php?";
        garage.checkUsernameUrl = site + "checkUsername.php?";
        garage.checkEmailUrl = site + "checkEmail.php?";
        garage.winStreakUrl = site + "winStreak.php?";
        garage.addScoreUrl = site + "addscore.php?";
        garage.getScoreUrl = site + "getscore.php?";
        garage.highscoreUrl = site + "display.php";
        garage.publishToWallUrl = serverUrl + "facebook/Game2D/publishtowall.php";
        return garage;
    }

    /// <summary>The strip with its tree and beams, and the logged-in user's car in the chosen lane.
    /// This machine hosts the race; with an opponent, its car is built from its id in the other
    /// lane.</summary>
    public static CarCamera Race(string treeType, string lane, string opponent, string opponentCarId)
    {
        MemoryJS.TreeType = treeType;
        GameObject cameraObject = MainCamera();
        CarCamera carCamera = cameraObject.AddComponent<CarCamera>();
        carCamera.LaneChoice = lane;
        carCamera.InRace = treeType;
        carCamera.UserHandle = MemoryJS.UserHandle;
        carCamera.IsTheServer = true;
        cameraObject.AddComponent<Tachometer>().gSkin = new GUISkin();
        new GameObject("Tree").AddComponent<TreeControl>().gSkin = new GUISkin();
        new GameObject("CollisionTopLeft").transform.position = new Vector3(LaneX, 0, 0);
        new GameObject("CollisionTopRight").transform.position = new Vector3(-LaneX, 0, 0);
        Beams(LaneX, typeof(TreeOnLeft), typeof(PreStageLeft), typeof(StageLeft), typeof(SixtyFootLeft), typeof(EightFinishLeft), typeof(QtrFinishLeft));
        Beams(-LaneX, typeof(TreeOnRight), typeof(PreStageRight), typeof(StageRight), typeof(SixtyFootRight), typeof(EightFinishRight), typeof(QtrFinishRight));
        float x = lane == "Left" ? LaneX : -LaneX;
        GameObject car = RaceCar("Car " + lane, x);
        if (MemoryJS.Chute)
        {
            GameObject chute = new GameObject("Chute");
            chute.transform.position = car.transform.TransformPoint(new Vector3(0, 1, 7));
            chute.transform.parent = car.transform;
            chute.AddComponent<Animation>().clip = new AnimationClip();
            chute.AddComponent<Chute>();
        }
        if (opponent != null)
        {
            MemoryJS.CompetitorVehicleID = opponentCarId;
            carCamera.CompetitorHandle = opponent;
            RaceCar("Car " + (lane == "Left" ? "Right" : "Left"), -x);
        }
        return carCamera;
    }

    private static GameObject MainCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>A car body: mass and drag as a car prefab would have them, four wheel colliders
    /// and, at its front, the collider that breaks the beams.</summary>
    private static GameObject Car(string name, Vector3 position)
    {
        GameObject car = new GameObject(name);
        car.transform.position = position;
        Rigidbody body = car.AddComponent<Rigidbody>();
        body.mass = 4000;
        body.drag = 0.05f;
        GameObject stage = Part(car, "Stage", new Vector3(0, 0.5f, -6));
        stage.tag = "Stage";
        stage.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        return car;
    }

    private static GameObject RaceCar(string name, float x)
    {
        GameObject car = Car(name, new Vector3(x, 0, CarStartZ));
        Vehicle vehicle = car.AddComponent<Vehicle>();
        vehicle.gSkin2 = new GUISkin();
        vehicle.colliderFrontLeft = Wheel(car, "WheelFrontLeft");
        vehicle.colliderFrontRight = Wheel(car, "WheelFrontRight");
        vehicle.colliderRearLeft = Wheel(car, "WheelRearLeft");
        vehicle.colliderRearRight = Wheel(car, "WheelRearRight");
        return car;
    }

    /// <summary>Wheels on the driver's left are at positive x; the car faces negative z.</summary>
    private static WheelCollider Wheel(GameObject car, string name)
    {
        float side = name.EndsWith("Left") ? 0.9f : -0.9f;
        float end = name.StartsWith("WheelFront") ? -4 : 4;
        WheelCollider wheel = Part(car, name, new Vector3(side, 0.5f, end)).AddComponent<WheelCollider>();
        wheel.radius = 0.5f;
        wheel.suspensionDistance = 0.2f;
        return wheel;
    }

    private static GameObject Part(GameObject car, string name, Vector3 localPosition)
    {
        GameObject part = new GameObject(name);
        part.transform.position = car.transform.TransformPoint(localPosition);
        part.transform.parent = car.transform;
        return part;
    }

    /// <summary>One lane's beams, trigger boxes across the lane: the tree zone around the start,
    /// prestage just before the start line, stage on it, then 60 ft, 1/8 and 1/4 mile, deep enough
    /// that a car at speed does not pass one between two physics steps.</summary>
    private static void Beams(float x, params Type[] scripts)
    {
        float[] z = { 0, 1.5f, 0, -60, -660, -1320 };
        float[] depth = { 120, 1, 1, 10, 10, 10 };
        for (int i = 0; i < scripts.Length; i++)
        {
            GameObject beam = new GameObject(scripts[i].Name);
            beam.transform.position = new Vector3(x, 1, z[i]);
            BoxCollider box = beam.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(8, 4, depth[i]);
            beam.AddComponent(scripts[i]);
        }
    }
}
