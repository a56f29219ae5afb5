using UnityEngine;

/// <summary>
/// Stand-in for the other player's machine and the network between (not rebuilt): in a HeadsUp or
/// Bracket race hosted here, it fills CarCamera each frame with what the network would bring from
/// the opponent, whose car runs in the other lane on the opponent's scripted input.
/// </summary>
public sealed class Peer
{
    private readonly CarCamera carCamera;
    private readonly GameObject car;
    private readonly bool playerLeft;
    private readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
    private int gear = 1;

    public Peer(CarCamera carCamera)
    {
        this.carCamera = carCamera;
        playerLeft = carCamera.LaneChoice == "Left";
        car = GameObject.Find(playerLeft ? "Car Right" : "Car Left");
    }

    /// <summary>"key NAME down|up" or "gear N", as the opponent's input.</summary>
    public void Apply(string[] words)
    {
        if (words[0] == "gear")
            gear = int.Parse(words[1]);
        else if (words[2] == "down")
            keys.Add(Enum.Parse<KeyCode>(words[1], true));
        else
            keys.Remove(Enum.Parse<KeyCode>(words[1], true));
    }

    /// <summary>The clock, the opponent's input, gear and chute, its car's speed and place, its
    /// lane's prestage and stage flags where TreeControl reads them, and its dial.</summary>
    public void Fill()
    {
        carCamera.NetworkTime = Time.time;
        carCamera.Throttle_In = keys.Contains(KeyCode.UpArrow);
        carCamera.Brake_In = keys.Contains(KeyCode.Space);
        carCamera.Reverse_In = keys.Contains(KeyCode.DownArrow);
        carCamera.GearClient = gear;
        carCamera.ChuteClient = keys.Contains(KeyCode.Q);
        carCamera.Velocity_In = car.rigidbody.velocity.z;
        // Where the opponent's own machine has its car by the time this frame's scripts read it.
        carCamera.Position_In = car.transform.position.z + car.rigidbody.velocity.z * Player.FrameTime;
        string flags = playerLeft
            ? Flag(PreStageRight.BeamTripped) + Flag(StageRight.BeamTripped)
            : Flag(PreStageLeft.BeamTripped) + Flag(StageLeft.BeamTripped);
        carCamera.TreeIndexIn = playerLeft ? "000" + flags + "0" : flags + "0000";
        carCamera.DialSettingClient = int.Parse(MemoryJS.CompetitorVehicleID.Substring(76, 4)) / 100f;
    }

    private static string Flag(bool on)
    {
        return on ? "1" : "0";
    }
}
