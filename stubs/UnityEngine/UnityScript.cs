// Stand-in for the UnityScript runtime that Unity ships with the engine (not the real library,
// which no registry serves): the one helper that the game's scripts call.
namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static int parseInt(string value)
        {
            return int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
