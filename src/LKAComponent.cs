/*
 * Tracks the main vehicle's lane and derives a status from a lane-exit detector and a
 * wheel-contact detector, raising OnLKAStatusUpdated only when the status changes. Init proceeds
 * only when the exercise parameter LKA is ACTIVATE and the chosen scenario has traffic lanes. It
 * then builds the analyzers from the configured lane width and off-road margin. On each Update
 * while initialized and activated, adjacent lanes are re-analyzed on a lane change before the
 * status is recomputed. SetLKAActivation pauses or resumes this and reports INACTIVE on pause.
 */
using SimuZen.Configuration;
using SimuZen.Services;
using System;
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using Zenject;

/// <summary>
/// Main LKA class. Contains main functionalities of this system. It has the functionality of:
///     - Retrieve vehicle's main components,
///     - Retrieve road configuration,
///     - Track the current lane and update the LKA status.
/// </summary>
public class LKAComponent : BaseVehicleComponent, ILKAComponent
{

    private const string ACTIVATE = "ACTIVATE";

    // INJECTED SERVICES

    [Inject] private IContextService _contextService;
    [Inject] private IConfiguration _configuration;
    [Inject] private ITrafficService _trafficService;
    [Inject] private IVehicleService _vehicleService;

    // PROPERTIES

    public LKAStatus LKAStatus => _lkaStatus;
    /// <summary>
    /// True only after Init completed; it stays false when LKA is off or the scenario lacks traffic
    /// lanes, and then Update and SetLKAActivation do nothing.
    /// </summary>
    public bool IsLKAEnabled => _initialized;

    public event Action<LKAStatus> OnLKAStatusUpdated;

    // VARS

    private GameObject _vehicle;

    private IWheelState[] _wheelStates;

    private TSLaneInfo _currentLane;

    private bool _initialized;
    private bool _isActivated;

    private int _currentLaneID;
    /// <summary>
    /// Starts at -1, so the first Update treats any lane id other than -1 as new and analyzes that
    /// lane.
    /// </summary>
    private int _previousLaneID = -1;

    // STATES 

    private LKAStatus _prevLKAStatus;
    private LKAStatus _lkaStatus;

    // ANALYZERS

    private LaneAnalyzer _laneAnalyzer;
    private LaneExitDetector _laneExitDetector;
    private WheelContactDetector _wheelContactDetector;

    #region Component lifetime methods

    /// <summary>
    /// Retrieves the LKA configuration data and initialises the analyzers.
    /// </summary>
    public override void Init()
    {
        if (!ComponentIsEnabled() || !HasTrafficLanes())
        {
            Debug.Log($"[LKAComponent] Init() -> LKA is either disabled or scene doesn't have ITS");
            return;
        }

        Debug.Log($"[LKAComponent] Init() -> Initializing LKA...");

        InitializeComponent();

        Debug.Log($"[LKAComponent] Init() -> LKA initialized!");

        _initialized = true;
        _isActivated = true;
    }

    /// <summary>
    /// Retrieves main references
    /// </summary>
    public override void OnFinishSpawn()
    {
        Debug.Log($"[LKAComponent] OnFinishSpawn() -> Retrieving references...");

        _vehicle = _vehicleService.MainVehicle.Model3D;
        _wheelStates = _vehicleService.MainVehicle.Dynamics.Wheels.WheelStates();

        Debug.Log($"[LKAComponent] OnFinishSpawn() -> References retrieved: " +
            $"_vehicle {_vehicle.name} - " +
            $"_wheelStates {_wheelStates}");
    }

    void Update()
    {
        if (!_initialized) return;
        if (!_isActivated) return;

        CheckNewLane();
        CheckLKAStatus();
    }

    #endregion

    private bool ComponentIsEnabled()
    {
        // The TryGetValue result is ignored: a missing key leaves lkaMode at its default, which is
        // not ACTIVATE, so the component counts as disabled.
        _contextService.ModifiedExerciseParameteres.TryGetValue("LKA", out var lkaMode);
        if (lkaMode != ACTIVATE) return false;

        return true;
    }

    private bool HasTrafficLanes()
    {
        if (!_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out var sceneryValue)) return false;
        // First throws if no scenario entry's Value equals the exercise's scenario value.
        var scenery = _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(sceneryValue));
        var hasTrafficLanes = scenery.HasTrafficLanes;

        // Lanes count only when HasTrafficLanes equals "1"; any other value gives false.
        if (!hasTrafficLanes.Equals("1")) return false;

        return true;
    }

    private void InitializeComponent()
    {
        Debug.Log("[LKAComponent] InitializeComponent()" +
            " -> Retrieving Configuration...");

        _configuration.TryGetValue("Configuration_LaneWidth", out float laneWidth);
        _configuration.TryGetValue("Configuration_OffroadMargin", out float offroadLimitMargin);

        Debug.Log("[LKAComponent] InitializeComponent() " +
            $"-> Configuration retrieved: " +
            $"laneWidth {laneWidth} - " +
            $"offroadLimitMargin {offroadLimitMargin}!");

        Debug.Log("[LKAComponent] InitializeComponent()" +
            " -> Retrieving references...");

        _vehicle = _vehicleService.MainVehicle.Model3D;
        _wheelStates = _vehicleService.MainVehicle.Dynamics.Wheels.WheelStates();

        Debug.Log("[LKAComponent] InitializeComponent() " +
            $"-> References retrieved: " +
            $"_vehicle {_vehicle.name} - " +
            $"_wheelStates {_wheelStates}");

        Debug.Log($"[LKAComponent] InitializeComponent() -> Setting up LaneAnalyzer...");

        _laneAnalyzer = new LaneAnalyzer();

        Debug.Log($"[LKAComponent] InitializeComponent() -> LaneAnalyzer set up!");

        Debug.Log($"[LKAComponent] InitializeComponent() -> Setting up RoadExitDetector...");

        _laneExitDetector = new LaneExitDetector(laneWidth, offroadLimitMargin, _vehicle, _wheelStates);

        Debug.Log($"[LKAComponent] InitializeComponent() -> RoadExitDetector set up!");

        Debug.Log($"[LKAComponent] InitializeComponent() -> Setting up WheelContactDetector...");

        _wheelContactDetector = new WheelContactDetector();

        Debug.Log($"[LKAComponent] InitializeComponent() -> WheelContactDetector set up!");
    }

    private void CheckNewLane()
    {
        // The lane id is read every frame, but the lane itself is fetched and analyzed only when
        // the id differs from the last one seen.
        _currentLaneID = _trafficService.CurrentLaneInfo().Id;

        if (_currentLaneID != _previousLaneID)
        {
            _currentLane = _trafficService.CurrentLaneInfo().Lane;

            _laneAnalyzer.AnalyzeAdjacentLanes(_currentLane);

            _previousLaneID = _currentLaneID;
        }
    }

    private void CheckLKAStatus()
    {
        // Both detectors are updated every frame before their latest states are read back and
        // combined.
        _laneExitDetector.CheckLaneExitByWheels(_currentLane, _currentLaneID);
        _wheelContactDetector.CheckWheelsContact(_wheelStates);

        var laneExitStatus = _laneExitDetector.LaneExitStatus;
        var wheelContactState = _wheelContactDetector.WheelContactState;

        // NOT_WORKING whenever the exit status is NOT_WORKING or the wheels report OFFTRACK or
        // NOT_VALID. Otherwise CLOSE_TO_LANE_LIMIT gives CLOSE_TO_LANE_LIMIT, ON_LANE gives ON_LANE
        // and any other exit status gives OFF_LANE.
        _lkaStatus = laneExitStatus != LaneExitStatus.NOT_WORKING && 
            wheelContactState != WheelContactState.OFFTRACK && 
            wheelContactState != WheelContactState.NOT_VALID ? 
            (laneExitStatus == LaneExitStatus.CLOSE_TO_LANE_LIMIT) ? LKAStatus.CLOSE_TO_LANE_LIMIT :
            (laneExitStatus == LaneExitStatus.ON_LANE) ? LKAStatus.ON_LANE :
            LKAStatus.OFF_LANE : LKAStatus.NOT_WORKING;

        // For example, ON_LANE held for many frames raises the event once, and a later switch to
        // CLOSE_TO_LANE_LIMIT raises it again.
        if (_prevLKAStatus != _lkaStatus)
        {
            _prevLKAStatus = _lkaStatus;

            OnLKAStatusUpdated?.Invoke(_lkaStatus);

            Debug.Log($"[LKAComponent] CheckLKAStatus()" +
                        $" -> offroadStatus {laneExitStatus} - wheelContactState {wheelContactState}" +
                        $" => LKAStatus {_lkaStatus}");
        }
    }

    public void SetLKAActivation(bool activateLKA)
    {
        // Ignored before a successful Init, so an LKA that was never initialized never reports
        // INACTIVE.
        if (!_initialized) return;

        Debug.Log($"[LKAComponent] SetLKAWorking() -> Setting _isActivated to {activateLKA}");
        _isActivated = activateLKA;

        if (!_isActivated)
        {
            // Raised at once on every deactivation, even if the status was already INACTIVE; the
            // status after reactivation is then raised as a change.
            _prevLKAStatus = _lkaStatus = LKAStatus.INACTIVE;
            OnLKAStatusUpdated?.Invoke(_lkaStatus);
        }
    }
}
