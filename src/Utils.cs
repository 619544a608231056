using UnityEngine;

public static class ObjectUtil
{
    /// <summary>True for null, and for an engine object that has been destroyed.</summary>
    public static bool IsNull(object obj) => obj == null || (obj is Object engineObject && !engineObject);

    public static bool IsNotNull(object obj) => !IsNull(obj);
}

public static class TransformUtils
{
    /// <summary>Puts the transform at its parent's origin, unrotated and unscaled.</summary>
    public static void ResetLocalTransform(Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
}

/// <summary>The lane debug view's palette.</summary>
public static class Colors
{
    public static readonly Color StartPoint = new Color(0f, 0.8f, 0f);
    public static readonly Color EndPoint = new Color(0.8f, 0f, 0f);
    public static readonly Color MiddlePoint = new Color(1f, 0.6f, 0f);
    public static readonly Color TSPoint = new Color(0f, 0.6f, 1f);
    public static readonly Color ReservedPoint = new Color(1f, 0f, 1f);
    public static readonly Color LaneReservedPoint = new Color(0.6f, 0f, 1f);
    public static readonly Color RoadBlockPoint = new Color(0.3f, 0f, 0f);
    public static readonly Color LaneBoundary = new Color(1f, 1f, 1f);
    public static readonly Color ConnectorBound = new Color(0.5f, 1f, 1f);
    public static readonly Color DirectionArrow = new Color(0f, 0f, 1f);
    public static readonly Color ParallelLink = new Color(1f, 1f, 0f);
    public static readonly Color LeftConnector = new Color(0f, 1f, 0.5f);
    public static readonly Color RightConnector = new Color(1f, 0.4f, 0.7f);
    public static readonly Color StraightConnector = new Color(0.4f, 0.4f, 1f);
    public static readonly Color HasLeftLane = new Color(0f, 0.5f, 0.5f);
    public static readonly Color HasRightLane = new Color(0.5f, 0.5f, 0f);
    public static readonly Color IsolatedLane = new Color(0.5f, 0f, 0.5f);
}

/// <summary>
/// How the wheels touch the ground: ONTRACK with half of them or more on asphalt, OFFTRACK with
/// fewer, NOT_VALID when none touches anything.
/// </summary>
public enum WheelContactState
{
    ONTRACK,
    OFFTRACK,
    NOT_VALID
}

public interface IChains
{
    bool EnabledChains { get; set; }
    event System.Action<bool> OnChains;
}

namespace Assets.tellador.CommonTools.Utils
{
    /// <summary>Shows a field read-only in the inspector.</summary>
    public class ReadOnlyAttribute : System.Attribute { }
}

namespace SimuZen.Services.Network
{
    public class BaseNetMessage : UnityEngine.Networking.MessageBase { }
}

namespace SimuZen.Services.Network.Messages
{
    public class SingleBoolNetMessage : BaseNetMessage
    {
        public bool value;
    }
}
