/*
 * Drives an in-scene debug view of lane keeping for the main vehicle. Once the vehicle service is
 * ready and a vehicle has spawned, it builds a marker pool, a lane visualizer and a lane analyzer,
 * and attaches an indicator object to the vehicle. Each frame it asks the traffic service for the
 * current lane id. Only when that id changes are the old markers returned to the pool and the new
 * lane analyzed and drawn. Every frame it also moves the indicator and colours it by the vehicle's
 * LKA status.
 */
using UnityEngine;
using Zenject;
using SimuZen.Services;
using VehicleDynamics;
using VehicleDynamics.Components;
using SimuZen.Configuration;

public class LKADebuggerManager : MonoBehaviour
{
    // ==========================================
    //  1. Injections
    // ==========================================
    [Inject] public ITrafficService trafficService;
    [Inject] public IVehicleService vehicleService;
    [Inject] public IConfiguration configuration;

    // ==========================================
    //  2. References
    // ==========================================
    [Header("PoolParents")]
    public Transform activePool;
    public Transform inactivePool;
    [Header("Marker Prefabs")]
    public GameObject cubeMarkerPrefab;
    public GameObject sphereMarkerPrefab;
    public GameObject roadExitIndicatorPrefab;
    private GameObject roadExitIndicator;
    private Renderer roadExitRenderer;

    // ==========================================
    //  3. Results
    // ==========================================
    [Header("Visualization Settings")]
    public float pointSize = 0.2f;
    public float lineWidth = 0.05f;
    public int pointsSamplingRate = 5;
    /// <summary>
    /// Offset in the vehicle's local axes, where negative x is left in Unity: 0.4 to the left, 1.75
    /// up and 0.5 forward.
    /// </summary>
    public Vector3 roadExitDetectorOffset = new Vector3(-0.4f, 1.75f, 0.5f);

    // ==========================================
    //  4. Attributies
    // ==========================================
    private bool initialized = false;
    /// <summary>
    /// -1 makes the first frame after a spawn process the lane, as long as no lane reports -1 as
    /// its id.
    /// </summary>
    private int previousLaneID = -1;
    private int currentLaneID;
    private TSLaneInfo currentLane;
    private GameObject vehicle;
    private LaneAnalyzer laneAnalyzer;
    private LaneVisualizer laneVisualizer;
    private MarkerPoolManager poolManager;
    private LKAComponent lkaComponent;

    // ==========================================
    //  5. State machine
    // ==========================================
    public void Initialize(TrafficService trafficService, VehicleDynamics.IVehicleService vehicleService, IConfiguration configuration)
    {
        Debug.LogError("[LKADebugger] Initialize() ->");
        this.trafficService = trafficService;
        this.vehicleService = vehicleService;
        this.configuration = configuration;
        if (vehicleService.IsServiceReady)
        {
            VehicleSpawned();
        }
        else
        {
            vehicleService.OnServiceReady += OnVehicleServiceReady;
        }
        vehicleService.OnCompletedSpawn += VehicleSpawned;
    }
    private void OnVehicleServiceReady(IService service)
    {
        // Unsubscribes first so the ready event triggers setup only once.
        vehicleService.OnServiceReady -= OnVehicleServiceReady;
        VehicleSpawned();
    }

    // ==========================================
    //  6. End state machine
    // ==========================================
    void VehicleSpawned()
    {
        vehicle = vehicleService.MainVehicle.Model3D;
        lkaComponent = vehicleService.MainVehicle.GetComponentInVehicle<LKAComponent>();
        // Setup runs only for the first vehicle; on later spawns the existing pool, visualizer and
        // analyzer are reused.
        if(!initialized)
        {
            //TARGETER
            roadExitIndicator = Instantiate(roadExitIndicatorPrefab, vehicle.transform.position, Quaternion.identity);
            roadExitIndicator.transform.parent = vehicle.transform;
            roadExitRenderer = roadExitIndicator.GetComponent<MeshRenderer>();

            //Others...
            var roadSize = 0f;
            // The configured lane width is passed only to the visualizer, for drawing.
            configuration.TryGetValue("Configuration_LaneWidth", out roadSize);
            poolManager = new MarkerPoolManager(activePool, inactivePool, cubeMarkerPrefab, sphereMarkerPrefab);
            laneVisualizer = new LaneVisualizer(poolManager, pointSize, lineWidth, pointsSamplingRate, roadSize);
            laneAnalyzer = new LaneAnalyzer();
            initialized = true;
        }
        else
        {
            // Resetting to -1 makes the next Update treat the lane as new, so markers are rebuilt
            // after the respawn.
            previousLaneID = -1;
            poolManager.ReturnAllMarkersToPool();
        }
    }
    void Update()
    {
        // Nothing runs until the first spawn has built the indicator and helpers, which every call
        // below uses.
        if (!initialized) return;

        currentLaneID = trafficService.CurrentLaneInfo().Id;
        // Lane data is fetched a second time only on a change, and previousLaneID is updated only
        // after the lane has been processed.
        if (currentLaneID != previousLaneID)
        {
            currentLane = trafficService.CurrentLaneInfo().Lane;
            ProcessCurrentLane();
            previousLaneID = currentLaneID;
        }
        UpdateReferences();
        CheckLKAStatus();
    }
    private void ProcessCurrentLane()
    {
        // Markers from the previous lane are cleared before the new lane is analyzed and drawn.
        poolManager.ReturnAllMarkersToPool();
        laneAnalyzer.AnalyzeAdjacentLanes(currentLane);
        laneVisualizer.CreateLaneVisuals(currentLane, currentLaneID);
    }
    void UpdateReferences()
    {
        // Rotating the offset by the vehicle's rotation keeps the indicator at the same spot
        // relative to the car as it turns.
        roadExitIndicator.transform.position = vehicle.transform.position + vehicle.transform.rotation * roadExitDetectorOffset;
        // The local rotation is relative to the vehicle, the parent set at spawn, so this is a
        // fixed 90° roll about the car's forward axis.
        roadExitIndicator.transform.localRotation = Quaternion.Euler(0, 0, 90);
    }
    /// <summary>
    /// Gray means not working, green on lane, yellow close to the limit and red off lane; any other
    /// status gives a fully transparent colour.
    /// </summary>
    void CheckLKAStatus()
    {
        //Change colors
        roadExitRenderer.material.color = lkaComponent.LKAStatus == LKAStatus.NOT_WORKING ? Color.gray :
            lkaComponent.LKAStatus == LKAStatus.ON_LANE ? Color.green :
            lkaComponent.LKAStatus == LKAStatus.CLOSE_TO_LANE_LIMIT ? Color.yellow :
            lkaComponent.LKAStatus == LKAStatus.OFF_LANE ? Color.red : Color.clear;
    }
}
