using System.Reflection;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine afresh and puts the game's statics back to their first values, as a
/// new start of the game would; then it plays the example's scenes as the example does.
/// </summary>
public abstract class GameTest : IDisposable
{
    private static readonly (FieldInfo Field, object Value)[] firstValues = typeof(MemoryJS).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.ContainsGenericParameters)
        .Select(f => (f, f.GetValue(null))).ToArray();

    protected readonly Player player = new Player();

    protected GameTest()
    {
        Host.Reset();
        foreach ((FieldInfo field, object value) in firstValues)
            field.SetValue(null, value);
    }

    public void Dispose()
    {
        Host.Reset();
        player.Dispose();
    }

    protected void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Player.FrameTime); i++)
            player.Frame();
    }

    /// <summary>Runs frames until the condition holds, failing after the given time.</summary>
    protected void RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i * Player.FrameTime < seconds, "timed out");
            player.Frame();
        }
    }

    protected void Click(float x, float y)
    {
        Host.Click(x, y);
        player.Frame();
    }

    protected void Type(string text)
    {
        Host.Type(text);
        player.Frame();
    }

    /// <summary>Logs in through the garage's login screen and waits until the car is loaded.</summary>
    protected void LogIn(string name, string password)
    {
        player.Load("garage");
        player.Frame();
        Click(500, 250);
        Type(name);
        Click(500, 280);
        Type(password);
        Click(480, 320);
        Run(2.2f);
    }

    /// <summary>The text that the login screen's message line shows.</summary>
    protected static string Message()
    {
        return Host.Screen.Single(c => c.Kind == "Label" && c.Rect.y == 200).Text;
    }

    protected static IEnumerable<string> Labels(string style)
    {
        return Host.Screen.Where(c => c.Style == style).Select(c => c.Text);
    }

    /// <summary>The parts made from resources that hang on an object.</summary>
    protected static IEnumerable<string> Parts(string objectName)
    {
        return GameObject.Find(objectName).transform.Cast<Transform>().Select(t => t.name).Where(n => n.EndsWith("(Clone)"));
    }

    /// <summary>The race scene's tree.</summary>
    protected static TreeControl Tree { get { return Script<TreeControl>("Tree"); } }

    protected static T Script<T>(string objectName) where T : Component
    {
        return GameObject.Find(objectName).GetComponent<T>();
    }
}
