namespace TellaDor.Services.SceneryService
{
    /// <summary>A setting asset of the scenery, served by IConfiguration.GetSetting.</summary>
    public class ScenerySetting : UnityEngine.ScriptableObject { }
}

namespace SimuZen.Services.SceneryService
{
    public enum AsphaltGroundType
    {
        NONE,
        ASPHALT
    }

    /// <summary>The scenery's ground: the ground types allowed, and whether it is all asphalt.</summary>
    public class BasicScenerySetting : TellaDor.Services.SceneryService.ScenerySetting
    {
        public string[] allowedGrounds = new string[0];
        public AsphaltGroundType asphaltGround;
    }
}

namespace VehicleFactory
{
    public class TrafficVehicleInfo
    {
        public enum Id { }
        public enum EmergencyVehicles { }
    }
}
