/*
 * Holds traffic configuration as an editor-created scenery asset: the mix of AI vehicle types by
 * proportion, how many of each emergency vehicle to spawn, spawn and distance tuning values, and
 * the prefabs used for crashes, crossings, explosions, barricades and ambushes. It contains no
 * logic; other code reads these values.
 */
using System.Collections.Generic;
using TellaDor.Services.SceneryService;
using UnityEngine;
using Assets.tellador.CommonTools.Utils;
using static VehicleFactory.TrafficVehicleInfo;

[System.Serializable]
[CreateAssetMenu(fileName = "TrafficSetting.asset", menuName = "ScenerySetting/Traffic Setting", order = 2000)]
public class TrafficSetting : ScenerySetting
{
    [System.Serializable]
    public class AIVehicleProportion
    {
        /// <summary>
        /// Vehicle identifier type from the statically imported VehicleFactory.TrafficVehicleInfo.
        /// </summary>
        public Id Id;
        /// <summary>
        /// The inspector limits each entry to 0–100; the rule that the sum must stay within 100 is
        /// only advised by the tooltip, nothing here enforces it.
        /// </summary>
        [Range(0, 100)]
        [Tooltip("La suma de las proporciones no debe superar 100")]
        public int Proportion;
        /// <summary>
        /// Shown read-only in the inspector, so it is meant to be written by code rather than
        /// edited.
        /// </summary>
        [ReadOnly]
        [Tooltip("Vehículos spawneados en la escena con esta cantidad y proporción")]
        public float VehiclesInScene;
    }

    /// <summary>
    /// The property hands out this same list, so callers can change its contents even though the
    /// property has no setter.
    /// </summary>
    [SerializeField] List<AIVehicleProportion> _vehiclesIds = new List<AIVehicleProportion>();

    public List<AIVehicleProportion> VehiclesIds => _vehiclesIds;
    public int totalAmountOfCars = 40;
    public int amount = 40;
    public float maxDistance = 445;
    public float offset = 5;
    public float closerRange = 25;
    public float refreshTime = 0.02f;
    public bool respawnIfUpSideDown = true;
    public float respawnUpSideDownTime = 2;
    public float respawnAltitude = 0.3f;
    public Vector3 globalPointOffset = Vector3.zero;
    public int carsCheckedPerFrame = 40;
    public bool disableMultiThreading;
    public float initialNotSpawningRadius = 10f;
    /// <summary>
    /// Each prefab property wraps a serialized field, so the inspector stores the value while code
    /// can still replace it at runtime.
    /// </summary>
    public GameObject CrashPrefab { get => _crashPrefab; set => _crashPrefab = value; }
    
    [SerializeField] GameObject _crashPrefab;

    /// <summary>
    /// Default broken car prefab to spawn when hitting other cars
    /// </summary>
    public GameObject BrokenCarPrefab { get => _brokenCarPrefab; set => _brokenCarPrefab = value; }
    [SerializeField] GameObject _brokenCarPrefab;

    /// <summary>
    /// Prefabs con los que spawnea aleatoriamente en los cruces
    /// </summary>
    public List<GameObject> CrossingEntities { get => _crossingEntities; set => _crossingEntities = value; }
    [SerializeField] List<GameObject> _crossingEntities;

    public List<GameObject> ArmyExplosionEntities { get => _armyExplosionEntities; set => _armyExplosionEntities = value; }
    [SerializeField] List<GameObject> _armyExplosionEntities;


    public GameObject BarricadePrefab { get => _barricadePrefab; set => _barricadePrefab = value; }
    [SerializeField] GameObject _barricadePrefab;


    public GameObject AmbushPrefab { get => _ambushPrefab; set => _ambushPrefab = value; }
    [SerializeField] GameObject _ambushPrefab;
    [System.Serializable]
    public class AIEmergencyVehicle
    {
        public EmergencyVehicles Id;
        /// <summary>
        /// The inspector limits each emergency type to 0–10 vehicles, defaulting to 1.
        /// </summary>
        [Range(0, 10)]
        public int VehiclesInScene = 1;
    }

    [SerializeField] List<AIEmergencyVehicle> _emergencyCars = new List<AIEmergencyVehicle>();
    public List<AIEmergencyVehicle> EmergencyCars => _emergencyCars;
}
