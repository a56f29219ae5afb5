/*
 * Checks two-car HeadsUp and Bracket races, mostly with this machine as the server and the
 * opponent's keys sent through player.Peer, together with the tree's scoring rules and the tree
 * state passed over the network. Whole races come from script files replayed by player.Run; the
 * other tests set TreeControl, MemoryJS and CarCamera fields directly and step a frame to see how
 * the tree judges them. Cash checks read MemoryJS.Cash, which is 5000 after login.
 */
using UnityEngine;

/// <summary>HeadsUp and Bracket races hosted here against an opponent whose machine the example's
/// peer stand-in plays, and the tree's rules that they rest on.</summary>
public class TwoPlayerRaceTests : GameTest
{
    /// <summary>
    /// The CarCamera on the main camera carries the race's network state: the tree index strings,
    /// the red light side and the times copied from the server.
    /// </summary>
    private static CarCamera Network { get { return Script<CarCamera>("Main Camera"); } }

    private void RunSample(string file)
    {
        // Reads the race script from the test output directory and replays it, throwing away its
        // output.
        player.Run(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, file)), TextWriter.Null);
    }

    private void Race(string treeType, string lane = "Left")
    {
        LogIn("driver", "speed1");
        // rival is the opponent and takes the lane Race does not.
        player.Load("race", treeType, lane, "rival");
        player.Frame();
    }

    /// <summary>Each car creeps into its stage beam and holds there on the brake.</summary>
    private void StageBoth()
    {
        // Checked on every frame: a lane's brake goes down once its stage beam trips, and the
        // peer's key is sent again on each later frame.
        RunUntil(() =>
        {
            if (StageLeft.BeamTripped)
                Host.SetKey(KeyCode.Space, true);
            if (StageRight.BeamTripped)
                player.Peer.Apply(new[] { "key", "space", "down" });
            return StageLeft.BeamTripped && StageRight.BeamTripped;
        }, 10);
        Run(1);
    }

    [Fact]
    public void AHeadsUpRaceWonOnEtPlusReactionPaysALocalWinner500AndAddsOneToTheWinStreak()
    {
        RunSample("headsup.txt");

        TreeControl tree = Tree;
        // HeadsUp is decided on ET plus reaction, the smaller sum winning; the margin prints to
        // three decimals, so a gap of 0.0123 reads WIN LEFT BY 0.012.
        float left = TreeControl.ETLeft + tree.ReactionLeft, right = TreeControl.ETRight + tree.ReactionRight;
        Assert.True(left < right);
        Assert.Equal("Left", TreeControl.Winner);
        Assert.Equal("WIN LEFT BY " + (right - left).ToString("0.000"), TreeControl.WinnerText);
        Assert.Contains(TreeControl.WinnerText, Labels("ETFontCenter"));
        Assert.Contains("$500", Labels("ETFontCenter"));
        Assert.Equal(5500, MemoryJS.Cash);
        Assert.Equal(1, MemoryJS.WinStreak);
        // Another second changes neither cash nor streak, so the $500 win is paid and counted
        // once.
        Run(1);
        Assert.Equal(5500, MemoryJS.Cash);
        Assert.Equal(1, MemoryJS.WinStreak);
    }

    [Fact]
    public void ABracketRaceStartsTheQuickerDialLateByTheDifferenceAndIsWonOnThePackageFor200()
    {
        RunSample("bracket.txt");

        TreeControl tree = Tree;
        // The dials are 10.4 left and 11.6 right; the left, quicker dial starts its count 1.2
        // seconds later.
        Assert.Equal(11.6f - 10.4f, tree.StageCountLeft - tree.StageCountRight, 0.001f);
        // A lane's package is ET minus dial plus reaction, which the tree keeps as its over/under
        // value.
        float left = TreeControl.ETLeft - 10.4f + tree.ReactionLeft, right = TreeControl.ETRight - 11.6f + tree.ReactionRight;
        Assert.Equal(left, tree.LeftLaneOverUnder, 0.001f);
        Assert.Equal(right, tree.RightLaneOverUnder, 0.001f);
        Assert.True(right < left && TreeControl.ETLeft > 10.4f && TreeControl.ETRight > 11.6f);
        Assert.Equal("WIN RIGHT BY " + (left - right).ToString("0.000"), TreeControl.WinnerText);
        // Right wins on the smaller package without breaking out, and the $200 goes to the right
        // lane, so the local cash and streak stay as they were.
        Assert.Equal(200, tree.RoundMoneyRight);
        Assert.Equal(5000, MemoryJS.Cash);
        Assert.Equal(0, MemoryJS.WinStreak);
    }

    [Theory]
    [InlineData("Left", "RED LEFT, WIN RIGHT", 5000)]
    [InlineData("Right", "RED RIGHT, WIN LEFT", 5500)]
    public void ARedLightOnEitherLaneLightsItRedAndGivesTheOtherLaneTheRace(string lane, string text, int cash)
    {
        Race("HeadsUp");
        // Sets ReactionLeft or ReactionRight by reflection to -0.05, a start before green.
        typeof(TreeControl).GetField("Reaction" + lane).SetValue(Tree, -0.05f);
        player.Frame();

        Assert.Equal(7, lane == "Left" ? Tree.lightIndexL : Tree.lightIndexR);
        Assert.Equal(text, TreeControl.WinnerText);
        Assert.Equal(cash, MemoryJS.Cash);
        // A red right lane hands the $500 to the local left lane; a red left lane puts it in
        // RoundMoneyRight instead.
        Assert.Equal(lane == "Left" ? 500 : 0, Tree.RoundMoneyRight);
    }

    [Fact]
    public void TheStagingCountdownFoulsTheLaneThatDidNotStage()
    {
        Race("HeadsUp");
        // The peer holds its brake before its car reaches the stage beam, so only the left car
        // stages.
        player.Peer.Apply(new[] { "key", "space", "down" });
        RunUntil(() => StageLeft.BeamTripped, 10);
        Host.SetKey(KeyCode.Space, true);
        Run(3);
        // Three seconds after the left car stages, the countdown at x 929 reads 8 and there is no
        // result yet.
        Assert.Equal("8", Host.Screen.Single(c => c.Style == "TreeCount" && c.Rect.x == 929).Text);
        Assert.Equal(string.Empty, TreeControl.WinnerText);

        Run(10);
        // Ten seconds later the countdown fouls the unstaged right lane and pays the left $500.
        Assert.Equal("Right", Network.RedLightSide);
        Assert.Equal(7, Tree.lightIndexR);
        Assert.Equal("FOUL RIGHT, WIN LEFT", TreeControl.WinnerText);
        Assert.Equal(5500, MemoryJS.Cash);
    }

    [Theory]
    [InlineData(-0.10f, -0.03f, "DOUBLE BREAKOUT, WIN RIGHT")]
    [InlineData(-0.02f, -0.08f, "DOUBLE BREAKOUT, WIN LEFT")]
    [InlineData(-0.05f, 0.10f, "BREAKOUT LEFT, WIN RIGHT")]
    [InlineData(0.10f, -0.05f, "BREAKOUT RIGHT, WIN LEFT")]
    public void ACarQuickerThanItsDialBreaksOutAndTheSmallerBreakoutWins(float leftOver, float rightOver, string text)
    {
        Race("Bracket");
        // ETs are set relative to each dial, a negative offset being a breakout: when both break
        // out the smaller one wins (-0.03 beats -0.10), when one does the other wins, and a left
        // win pays $200.
        TreeControl.ETLeft = 10.4f + leftOver;
        TreeControl.ETRight = 11.6f + rightOver;
        player.Frame();

        Assert.Equal(text, TreeControl.WinnerText);
        Assert.Equal(text.EndsWith("LEFT") ? 200 : 0, Tree.RoundMoneyLeft);
        Assert.Equal(text.EndsWith("LEFT") ? 5200 : 5000, MemoryJS.Cash);
    }

    [Theory]
    [InlineData("Right")]
    [InlineData("")]
    public void ALossOrNoWinnerResetsTheWinStreakOncePerRace(string winner)
    {
        Race("HeadsUp");
        MemoryJS.WinStreak = 3;
        // A loss or an empty winner with the slip showing zeroes the streak; setting it to 2 and
        // stepping again leaves it there, so the reset happens once.
        TreeControl.Winner = winner;
        TreeControl.ShowSlip = true;
        player.Frame();
        Assert.Equal(0, MemoryJS.WinStreak);

        MemoryJS.WinStreak = 2;
        player.Frame();
        Assert.Equal(2, MemoryJS.WinStreak);
    }

    [Theory]
    [InlineData(-0.25f, 0.3f)]
    [InlineData(-0.15f, 0.2f)]
    [InlineData(-0.05f, 0.1f)]
    [InlineData(0.25f, -0.2f)]
    [InlineData(0.15f, -0.1f)]
    [InlineData(0.05f, 0f)]
    public void TheReactionLadderNudgesTheOpponentAndTakesTheSameBackOffItsEt(float measured, float adjust)
    {
        Race("HeadsUp");
        TreeControl tree = Tree;
        tree.ReactionAdjustRight = 0;
        tree.lightIndexR = 6;
        // The lane sits at index 6 with its stage count started 2 + measured seconds ago, so the
        // raw reaction equals measured.
        tree.StageCountRight = Time.time - 2 - measured;
        player.Frame();
        // The ladder adds adjust to the reaction, and every row ends at 0.05: -0.25 + 0.3, or 0.15
        // - 0.1.
        Assert.Equal(measured + adjust, tree.ReactionRight, 0.001f);

        tree.RaceTimerR = Time.time - 11;
        QtrFinishRight.BeamTripped = true;
        player.Frame();
        // With the finish 11 seconds after RaceTimerR, the same adjust comes off the ET: for -0.25
        // the reaction is 0.05 and the ET 10.7, which sum to 10.75.
        Assert.Equal(11 + measured, TreeControl.ETRight + tree.ReactionRight, 0.001f);
    }

    [Fact]
    public void TheTreeStateGoesOutInTreeIndexAndComesInFromTreeIndexIn()
    {
        Race("HeadsUp", "Right");
        StageBoth();

        // TreeIndex is 11 and the left light index, then 11 and the right; TreeIndexIn reads
        // 110000, and the left staging flags and index 1 come in from it.
        Assert.Equal("11" + Tree.lightIndexL + "11" + Tree.lightIndexR, Network.TreeIndex);
        Assert.Equal("110000", Network.TreeIndexIn);
        Assert.True(TreeControl.TreePreStageLeft && TreeControl.TreeStageLeft);
        Assert.Equal(1, Tree.lightIndexL);
    }

    [Fact]
    public void AClientCopiesTheServersStageTimesAndResultsAndLightsItsTreeFromThem()
    {
        LogIn("driver", "speed1");
        player.Load("race", "HeadsUp", "Left", "rival");
        CarCamera network = Network;
        // As a client the local car is Car Right, moved to x -Scenes.LaneX at z 6.5; Frames feeds
        // NetworkTime and TreeIndexIn on every frame and steps Host directly rather than Player.
        network.IsTheServer = false;
        GameObject own = GameObject.Find("Car Right");
        own.transform.position = new Vector3(-Scenes.LaneX, 0, 6.5f);
        Host.SetKey(KeyCode.Space, true);
        void Frames(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Player.FrameTime); i++)
            {
                network.NetworkTime = Time.time;
                network.TreeIndexIn = "110000";
                Host.Frame(Player.FrameTime);
            }
        }
        Frames(1);
        Assert.Equal(1, Tree.lightIndexL);
        Assert.Equal(1, Tree.lightIndexR);

        // Server stage times from a second ago with a 0.2 tree delay: the client copies the delay,
        // and its lights go to 2, then 8, then 6 over the next two seconds.
        network.StageCountStartLeftServer = network.StageCountStartRightServer = Time.time - 1;
        network.TreeDelay = 0.2f;
        network.StageCountLeftServer = network.StageCountRightServer = Time.time;
        Frames(0.1f);
        Assert.Equal(new[] { 2, 2 }, new[] { Tree.lightIndexL, Tree.lightIndexR });
        Assert.Equal(0.2f, Tree.TreeDelay);
        Frames(1.5f);
        Assert.Equal(new[] { 8, 8 }, new[] { Tree.lightIndexL, Tree.lightIndexR });
        Frames(0.5f);
        Assert.Equal(new[] { 6, 6 }, new[] { Tree.lightIndexL, Tree.lightIndexR });

        // The server's results arrive: left reacted early so its light goes red, the right lane's
        // values are copied, and the local right lane wins $500.
        network.ReactionLeft = -0.02f;
        network.ReactionRight = 0.12f;
        network.ETLeft = 10.9f;
        network.ETRight = 10.5f;
        network.MPHRight = 110;
        Frames(0.1f);
        Assert.Equal(7, Tree.lightIndexL);
        Assert.Equal(new[] { 0.12f, 10.5f, 110 }, new[] { Tree.ReactionRight, TreeControl.ETRight, Tree.MPHRight });
        Assert.Equal("RED LEFT, WIN RIGHT", TreeControl.WinnerText);
        Assert.Equal(5500, MemoryJS.Cash);
    }

    [Fact]
    public void TheOpponentsCarIsBuiltOnlyOnceItsIdIsNot00()
    {
        LogIn("driver", "speed1");
        player.Load("race", "HeadsUp", "Left", "rival");
        string id = MemoryJS.CompetitorVehicleID;
        // An id starting with 00 builds no parts; putting the real id back builds all five on the
        // next frame.
        MemoryJS.CompetitorVehicleID = "00" + id.Substring(2);
        Run(0.5f);
        Assert.Empty(Parts("Car Right"));

        MemoryJS.CompetitorVehicleID = id;
        player.Frame();
        Assert.Equal(new[] { "01Body(Clone)", "01Hood1(Clone)", "01Wing(Clone)", "01Chute(Clone)", "01WheelieBars(Clone)" }, Parts("Car Right"));
    }
}
