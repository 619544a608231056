// The engine's part: builds the objects the engine would load for a driving scene (two parallel
// lanes, the car with its components, the LKA debug view, the start), as the scene file would
// hold them, and moves the car as the physics would.
using System.Linq;
using EngineStandIn;
using TMPro;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using VehicleDynamics.Descriptors;
using VehiclePhysics;

public class ExampleScene
{
    /// <summary>
    /// Half of a lane's 3.5 m width: the second lane sits two half-widths left of the first, and
    /// MoveCar counts a wheel as on the road when it is within this distance sideways of a lane's
    /// line.
    /// </summary>
    public const float LaneHalfWidth = 1.75f;

    public SimulatorStart Start;
    public GameObject Car;
    public Vehicle Vehicle;
    public VehicleBase VehicleBase;
    public LKAComponent Lka;
    public SteeringWheelComponent Steering;
    public DustParticleComponent Dust;
    public VehicleDynamicWheelState[] Wheels;
    public TSLaneInfo[] Lanes;
    public LKADebuggerManager Debugger;
    public Transform ActivePool;
    /// <summary>
    /// MoveCar gives each wheel state one of these two instances, so a wheel's ground is told by
    /// which instance it holds.
    /// </summary>
    public GroundMaterial Asphalt = new GroundMaterial { physicMaterial = new PhysicMaterial("Asphalt - TD") };
    public GroundMaterial Grass = new GroundMaterial { physicMaterial = new PhysicMaterial("Grass") };

    /// <summary>Loads the scene; the start runs at the first step.</summary>
    public static ExampleScene Build(string[] exerciseParameters)
    {
        EngineLoop.LoadEmptyScene();
        var scene = new ExampleScene();
        // Lane 0 runs at x = 0 with lane 1 as its left neighbour; lane 1 runs at x = −3.5 with
        // lane 0 as its right neighbour. Only lane 0 marks wrong-way driving as an infraction.
        scene.Lanes = new[] { Lane(0f, 1, -1, true), Lane(-2f * LaneHalfWidth, -1, 0, false) };
        // The car and debug view are built first because the start object's fields point at them.
        scene.BuildCar();
        scene.BuildDebugger();

        var startObject = new GameObject("Start");
        // Inactive while its fields are filled, then switched on once they are all set.
        startObject.SetActive(false);
        scene.Start = startObject.AddComponent<SimulatorStart>();
        // Build(null) leaves this null, and the start then reads the process command line instead.
        scene.Start.commandLine = exerciseParameters;
        scene.Start.lanes = scene.Lanes;
        scene.Start.mainVehicle = scene.Vehicle;
        scene.Start.lkaDebugger = scene.Debugger;
        startObject.SetActive(true);
        return scene;
    }

    /// <summary>A lane along +Z at x, 100 m long, with a straight connector at its end.</summary>
    private static TSLaneInfo Lane(float x, int leftParallel, int rightParallel, bool wrongWayIsInfraction)
    {
        // 21 points 5 m apart, z = 0 to 100; only the last has no distance to a next point, so the
        // distances sum to totalDistance.
        var points = Enumerable.Range(0, 21).Select(i => new TSPoints
        {
            point = new Vector3(x, 0, i * 5f),
            distanceToNextPoint = i < 20 ? 5f : 0f,
            leftParalelLaneIndex = leftParallel,
            rightParalelLaneIndex = rightParallel,
            maxSpeedLimit = 50f
        }).ToArray();
        return new TSLaneInfo
        {
            points = points,
            StartingPoint = points[0].point,
            EndPoint = points[20].point,
            middlePoints = new[] { points[10].point },
            connectors = new[] { new TSLaneConnector
            {
                // Three connector points at z = 101, 105 and 109 continue the lane straight past
                // its end.
                direction = TSLaneConnector.Direction.Straight,
                points = Enumerable.Range(0, 3).Select(i => new TSPoints { point = new Vector3(x, 0, 101f + i * 4f) }).ToArray()
            } },
            vehicleTypeMask = (1 << (int)TSLaneInfo.VehicleType.Cars) | (1 << (int)TSLaneInfo.VehicleType.Trucks),
            oppositeDirectionInfraction = wrongWayIsInfraction,
            laneWidth = 2f * LaneHalfWidth,
            maxSpeed = 50f,
            totalDistance = 100f
        };
    }

    private void BuildCar()
    {
        Car = new GameObject("Car");
        // Components are added and wired while the car is inactive; it is activated only after its
        // wheels, dust and smoke exist.
        Car.SetActive(false);
        Vehicle = Car.AddComponent<Vehicle>();
        VehicleBase = Car.AddComponent<VehicleBase>();
        Car.AddComponent<VehicleSolver>().vehicleWrapper = Vehicle;
        Car.AddComponent<JALTALOR_VPWheelDeviceInput>();
        Car.AddComponent<Cargo>();
        Lka = Car.AddComponent<LKAComponent>();
        Steering = Car.AddComponent<SteeringWheelComponent>();
        Dust = Car.AddComponent<DustParticleComponent>();

        Vehicle.Model3D = Child(Car, "Model", Vector3.zero);
        // Wheels sit ±0.8 m sideways and ±1.4 m along, 0.3 m up, in the order front-left,
        // front-right, rear-left, rear-right; each starts on asphalt until MoveCar rechecks it.
        Wheels = new[] { (-0.8f, 1.4f, "WheelFL"), (0.8f, 1.4f, "WheelFR"), (-0.8f, -1.4f, "WheelRL"), (0.8f, -1.4f, "WheelRR") }
            .Select(w =>
            {
                var wheel = Child(Car, w.Item3, new Vector3(w.Item1, 0.3f, w.Item2));
                wheel.AddComponent<VPDynamicSuspension>();
                return new VehicleDynamicWheelState { wheelCol = wheel.transform, groundMaterial = Asphalt };
            }).ToArray();
        Vehicle.Dynamics.Wheels.states.AddRange(Wheels);

        var dustPrefab = new GameObject("DustPrefab");
        dustPrefab.AddComponent<ParticleSystem>();
        dustPrefab.SetActive(false);
        Dust._particleSystem = dustPrefab.GetComponent<ParticleSystem>();
        // The dust pivot sits 2 m behind the car's origin and 0.2 m up.
        Car.AddComponent<DustParticleDescriptor>().particlePivot = Child(Car, "DustPivot", new Vector3(0, 0.2f, -2f)).transform;

        var smokePrefab = new GameObject("SmokePrefab");
        // The smoke's particle system sits on a child named Smoke, one level below the prefab's
        // root.
        Child(smokePrefab, "Smoke", Vector3.zero).AddComponent<ParticleSystem>();
        var smoke = Car.AddComponent<OverHeatSmokeDescriptor>();
        smoke.smokePrefab = smokePrefab;
        smoke.smokePosition = new Vector3(0, 1.2f, 1.8f);

        Car.SetActive(true);
        // Places the car 10 m along lane 0's centre; its wheels at x = ±0.8 are within 1.75 m of x
        // = 0, so all four stay on asphalt.
        MoveCar(new Vector3(0, 0, 10f));
    }

    private void BuildDebugger()
    {
        var debuggerObject = new GameObject("LKADebugger");
        debuggerObject.SetActive(false);
        Debugger = debuggerObject.AddComponent<LKADebuggerManager>();
        // The active pool is also kept in ActivePool so the example can count the markers under
        // it.
        Debugger.activePool = ActivePool = Child(debuggerObject, "ActivePool", Vector3.zero).transform;
        Debugger.inactivePool = Child(debuggerObject, "InactivePool", Vector3.zero).transform;
        Debugger.cubeMarkerPrefab = Marker("CubeMarker");
        Debugger.sphereMarkerPrefab = Marker("SphereMarker");
        Debugger.roadExitIndicatorPrefab = new GameObject("RoadExitIndicator");
        Debugger.roadExitIndicatorPrefab.AddComponent<MeshRenderer>();
        debuggerObject.SetActive(true);
    }

    private static GameObject Marker(string name)
    {
        var marker = new GameObject(name);
        marker.AddComponent<MeshRenderer>();
        // Each marker has a renderer for its colour and a Label child 1 m above it that holds its
        // text.
        Child(marker, "Label", Vector3.up).AddComponent<TextMeshProUGUI>();
        return marker;
    }

    private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var child = new GameObject(name);
        // The parent is set first so that the local position that follows is relative to it.
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>The car's indicator that the debug view mounts on it.</summary>
    public MeshRenderer Indicator => Vehicle.Model3D.GetComponentInChildren<MeshRenderer>();

    /// <summary>Places the car, facing along +Z, and puts each wheel on asphalt or grass by where it is.</summary>
    public void MoveCar(Vector3 position)
    {
        Car.transform.position = position;
        foreach (var wheel in Wheels)
        {
            // Reads world x after the move, so it follows the car; only x is tested against each
            // lane's first point, which works because the lanes run straight along z. Example: a
            // car at x = 1.2 puts the front-right wheel at 2.0, which is 2.0 m from lane 0 and 5.5
            // m from lane 1, so that wheel goes on grass while the front-left at 0.4 stays on
            // asphalt.
            float x = wheel.wheelCol.position.x;
            bool onRoad = Lanes.Any(l => Mathf.Abs(x - l.points[0].point.x) <= LaneHalfWidth);
            wheel.groundMaterial = onRoad ? Asphalt : Grass;
        }
    }
}
