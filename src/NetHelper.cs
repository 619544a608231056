/// <summary>
/// Holds shared networking identifiers. It has integer channel numbers, a short-backed error
/// category enum, short-backed message codes and a generic handler delegate for Unity networking
/// messages. Code on both ends of a connection must agree on these values, so changing any number
/// changes what the other end sees.
/// </summary>
public static class NetChannel
{
    public const int VehicleChannel = 2;
    public const int TrafficChannel = 3;
    public const int TransformChannel = 4;
    public const int MiscelaneaChannel = 5;
}

/// <summary>
/// Backed by short with implicit values, UNKNONW being 0 and TRAFFIC_ENTITIES 7, so inserting a
/// member shifts every later code.
/// </summary>
public enum NetError : short {
    UNKNONW,
    BREAKDOWN,
    TRAFFIC,
    ENVIRONMENT,
    SPAWN,
    NETPHYSICS,
    PASSENGERS,
    TRAFFIC_ENTITIES
}

/// <summary>
/// Values are explicit and grouped by hundreds per area, for example 200s for spawning and
/// infractions, 300s for environment, 400s for PI and 600s for vehicle, so list order does not
/// matter. A new code must fit the short range up to 32767 and stay unique, since a duplicate would
/// make two names compare equal.
/// </summary>
public enum NetMessageType : short
{
    EXERCISE_PARAMETERS = 1000,
    EXERCISE_PARAMETERS_REQUEST = 1001,
    CLIENT_NOT_READY = 1002,
    PI_LEAVING_SESSION = 101,
    PI_CLOSED = 102,
    SIM_CLOSE_SESSION = 103,
    SPAWN_REQUEST = 200,
    SPAWN_RESPONSE = 201,
    DESTROY_REQUEST = 202,
    REPAIR_FAILURES = 203,
    REPAIR_FAILURE = 204,
    INFRACTION_EVENT = 205,
    INFRACTION_MAXPOINTS_REQUEST = 206,
    INFRACTION_MAXPOINTS_RESPONSE = 207,
    INFRACTION_POINTS_EVENT = 208,
    ENVIRONMENT_INITIALPRESET = 301,
    ENVIRONMENT_CHANGEMODIFIER = 303,
    ENVIRONMENT_CONFIGURATION = 304,
    ENVIRONMENT_EVENT = 305,
    ENVIRONMENT_DEFORMABLE_SURFACE = 306,
    DEFORMABLESURFACE_INITIALSTATUS_REQUEST = 307,
    DEFORMABLESURFACE_INITIALSTATUS = 308,
    DEFORMABLESURFACE_THICKNESS_DEFAULT = 309,
    ENVIRONMENT_FOG_LEVEL = 310,
    ENVIRONMENT_INITIALFOG = 311,
    PI_EVENT = 401,
    PI_ERROR = 402,
    PI_SPAWNDISTANCE = 403,
    PI_SPAWNRESPONSE = 404,
    PI_PHYSICS_CHANGE = 405,
    PI_PHYSICS = 406,
    PI_SNOWPLOW_MODE = 407,
    PI_USERSPAWNRESPONSE = 408,
    TRAFFICLIGHT_INFO = 504,
    TRAFFICLIGHT_REQUEST = 505,
    BOARD_PASSENGERS = 550,
    UNBOARD_PASSENGERS = 551,
    RELEASE_PASSENGERS = 552,
    PIECES_PASSENGERS_REQUEST = 553,
    PIECES_PASSENGERS_RESPONSE = 554,
    VEHICLE_INFO = 601,
    VEHICLE_CAMERA_PIVOTS = 602,
    /// <summary>
    /// Use now VEHICLE_TRANSFORM_UNSYNCS
    /// </summary>
    VEHICLE_TRANSFORM_SYNCS = 603,
    /// <summary>
    /// Use now AGX_VEHICLE_LOCATION
    /// </summary>
    VEHICLE_TRANSFORM_UNSYNCS = 604,
    SESSIONTIME_REQUEST = 701,
    SESSIONTIME_RESPONSE = 702,
    TELEMETRY_REQUEST = 801,
    TELEMETRY = 802,
    DEFORMABLEMESH_INITIALSTATUS = 901,
    DEFORMABLEMESH_TILEMODIFIED = 902,
    FREEROUTEARROW_INITSETTINGS_REQUEST = 1102,
    FREEROUTEARROW_INITSETTINGS_RESPONSE = 1103,
    PIECES_CIRCUITLINES_REQUEST = 1201,
    PIECES_CIRCUITLINES_RESPONSE = 1202,
    PARTICLES_DATA_REQUEST = 1203,
    PARTICLES_DATA_RESPONSE = 1204,
    UNLOAD_CARGO = 1205,
    UNLOAD_CARGO_INITIALSTATUS = 1206,
    /// <summary>
    /// Sits among the 1200s but is valued 2000; the next entries continue at 1207.
    /// </summary>
    AGX_VEHICLE_INFO = 2000,
    TM_ASSET_STATUS_REQUEST = 1207,
    TM_ASSET_STATUS_RESPONSE = 1208,
    INSTRUCTOR_VEHICLE_NETID = 1209
}

/// <summary>
/// Handler for one message type; T must derive from MessageBase and have a parameterless
/// constructor, so generic code can create an empty T.
/// </summary>
public delegate void NetMessageDelegate<T>(T message) where T : UnityEngine.Networking.MessageBase, new();
