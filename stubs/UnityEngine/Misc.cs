// Stand-in for the rest of the Unity engine the scripts call: Debug (written to the console),
// AnimationCurve, ConfigurableJoint, WaitForSeconds, PhysicMaterial, Animator, the inspector
// attributes and UnityEngine.Networking.MessageBase.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Unity marks warnings and errors by log type rather than by a text prefix.
        /// </summary>
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>A curve through its keys, straight between them and flat beyond them.</summary>
    public class AnimationCurve
    {
        private readonly (float time, float value)[] keys;

        private AnimationCurve(params (float, float)[] keys) { this.keys = keys.OrderBy(k => k.Item1).ToArray(); }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve((timeStart, valueStart), (timeEnd, valueEnd));

        public float Evaluate(float time)
        {
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time > keys[i].time) continue;
                float t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t;
            }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>
    /// Setting targetRotation or targetPosition moves nothing in this stub; in Unity the joint's
    /// drives pull the body toward them.
    /// </summary>
    public class ConfigurableJoint : Component
    {
        public Quaternion targetRotation = Quaternion.identity;
        public Vector3 targetPosition;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Animator : Behaviour { }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}

namespace UnityEngine.Networking
{
    public abstract class MessageBase { }
}
