// Stand-in for the UnityScript and Boo runtime that Unity ships with the engine (not the real
// libraries, which no registry serves): the few helpers that the game's scripts call, done with
// reflection.
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static void SetProperty(object target, string name, object value)
        {
            target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public).SetValue(target, value);
        }
    }
}

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static int parseInt(string value)
        {
            return int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public static class UnityRuntimeServices
    {
        public static object GetProperty(object target, string name)
        {
            return target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public).GetValue(target);
        }

        /// <summary>Writes back values that were changed on a copy of a struct.</summary>
        public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
        {
            foreach (ValueTypeChange change in changes)
                change.Propagate();
        }

        public abstract class ValueTypeChange
        {
            public abstract void Propagate();
        }

        /// <summary>A member of a target that was read into a local and may need writing back.</summary>
        public class MemberValueTypeChange : ValueTypeChange
        {
            private readonly object target;
            private readonly string member;
            private readonly object value;

            public MemberValueTypeChange(object target, string member, object value)
            {
                this.target = target;
                this.member = member;
                this.value = value;
            }

            public override void Propagate()
            {
                if (value is ValueType)
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(target, member, value);
            }
        }
    }
}
