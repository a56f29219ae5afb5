/*
 * Checks small game classes on their own: the flags of the stage, timing and tree beam scripts,
 * the MD5 helper, and the body paint each car takes from its id. The beam test builds a trigger
 * box and a probe collider by hand and moves the probe in and out, while the paint test logs in
 * and loads a two-car race.
 */
using UnityEngine;

/// <summary>The game's own classes that the first commit lacked.</summary>
public class GameClassTests : GameTest
{
    [Theory]
    [InlineData(typeof(StageLeft), false)]
    [InlineData(typeof(StageRight), false)]
    [InlineData(typeof(PreStageLeft), false)]
    [InlineData(typeof(PreStageRight), false)]
    [InlineData(typeof(TreeOnLeft), false)]
    [InlineData(typeof(TreeOnRight), false)]
    [InlineData(typeof(SixtyFootLeft), true)]
    [InlineData(typeof(SixtyFootRight), true)]
    [InlineData(typeof(EightFinishLeft), true)]
    [InlineData(typeof(EightFinishRight), true)]
    [InlineData(typeof(QtrFinishLeft), true)]
    [InlineData(typeof(QtrFinishRight), true)]
    public void AStageColliderSetsTheBeamsFlagAndLeavingClearsOrLatchesIt(Type script, bool latches)
    {
        GameObject beam = new GameObject("Beam");
        BoxCollider box = beam.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(8, 4, 1);
        beam.AddComponent(script);
        GameObject probe = new GameObject("Probe");
        probe.AddComponent<BoxCollider>();
        // Reads the script's static flag by reflection, ShowTree for the TreeOn scripts and
        // BeamTripped for the rest; GetField finds only public fields, so a non-public one returns
        // null and the lambda throws.
        Func<bool> flag = () => (bool)script.GetField(script.Name.StartsWith("TreeOn") ? "ShowTree" : "BeamTripped").GetValue(null);

        Run(0.1f);
        Assert.False(flag(), "a collider not tagged Stage");
        probe.tag = "Stage";
        Run(0.1f);
        // The probe sits at the origin inside the 8 by 4 by 1 box: the stage, prestage and tree
        // scripts set their flag while it is inside, and the timing beams do not yet.
        Assert.Equal(!latches, flag());
        probe.transform.position = new Vector3(0, 0, 10);
        Run(0.1f);
        // At z 10 the probe is clear of the box, so the stage and tree flags drop back to false
        // and the timing flags only now become true.
        Assert.Equal(latches, flag());
    }

    [Fact]
    public void Md5SumIsTheLowercaseHexDigest()
    {
        Assert.Equal("9e107d9d372bb6826bd81d3542a419d6", Md5.Md5Sum("The quick brown fox jumps over the lazy dog"));
    }

    [Fact]
    public void EachCarIsPaintedWithTheColourInItsId()
    {
        LogIn("driver", "speed1");
        player.Load("race", "HeadsUp", "Left", "rival");
        player.Frame();

        Assert.Equal(new Color(1, 0.2f, 0.2f, 1), FindBody("Car Left"));
        Assert.Equal(new Color(0.2f, 0.4f, 1, 1), FindBody("Car Right"));
    }

    private static Color FindBody(string car)
    {
        return GameObject.Find(car).transform.Find("01Body(Clone)").gameObject.renderer.material.color;
    }
}
