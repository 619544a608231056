// Starts the example scene and plays the engine's part: steps frames, drives the car across its
// lane, and does what the instructor, the network and the other game systems would do, printing
// what the scripts log and raise. Usage:
//   dotnet run --project example -- [KEY=VALUE ...] [--wheel "<instance name>"]
// KEY=VALUE words are the exercise parameters (LKA=ACTIVATE, SCENARIO=HIGHWAY|CITY|QUARRY);
// --wheel plugs in a steering wheel with that instance name before the start.
using System;
using System.Collections.Generic;
using EngineStandIn;
using SimuZen.Configuration;
using SimuZen.Hardware.SteeringWheel;
using SimuZen.Services;
using SimuZen.Services.EnvironmentService;
using SimuZen.Services.Network;
using SimuZen.Services.Network.Messages;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using static EnvironmentParams;

public static class Program
{
    /// <summary>
    /// Seconds per engine step; the Suspension section's 50 steps advance the clock by 5 s.
    /// </summary>
    private const float Dt = 0.1f;
    private static ExampleScene scene;

    public static void Main(string[] args)
    {
        // --wheel takes the next word as the instance name and passes it as both arguments, before
        // the scene is built; without a following word the flag is ignored.
        int wheel = Array.IndexOf(args, "--wheel");
        if (wheel >= 0 && wheel + 1 < args.Length) DIWrapper.PlugIn(args[wheel + 1], args[wheel + 1]);

        Section("Start: settings, exercise parameters, services, spawn");
        // Null parameters make the start read the process command line, so this program's
        // KEY=VALUE arguments become the exercise parameters; --wheel has no '=' and is dropped by
        // the context service.
        scene = ExampleScene.Build(null);
        // Subscribed before the first step so that any status raised from the start onward is
        // printed.
        scene.Lka.OnLKAStatusUpdated += s => Console.WriteLine($">> OnLKAStatusUpdated: {s}");
        // The first step runs the start, so services are bound and the car spawned before any
        // section runs.
        EngineLoop.Step(Dt);

        // The sections share one scene; later ones begin from the car position, speed and LKA
        // state that earlier ones leave.
        Steering();
        Dust();
        Lka();
        LaneChecks();
        Smoke();
        Chains();
        Spreader();
        Suspension();
        SolversAndSettings();
    }

    private static void Section(string title) => Console.WriteLine($"\n===== {title} =====");

    private static void Steering()
    {
        Section("Steering: Init(0.02, 0.5, true), then Init(0.02, 0.25, false)");
        // Each pair gives Init's bias and scale flag; the same five inputs (below, near and past
        // the bias, negative, and full) run through both.
        foreach (var (bias, scale) in new[] { (0.5f, true), (0.25f, false) })
        {
            scene.Steering.Init(0.02f, bias, scale);
            foreach (var input in new[] { 0.01f, 0.3f, 0.51f, -0.75f, 1f })
            {
                scene.Steering.SetInput(input);
                EngineLoop.Step(Dt);
                // The value is read from data bus channel (0,0) after a step, so it shows what was
                // written that frame.
                Console.WriteLine($"steer {input,5} (bias {bias}, scale {scale}) -> data bus (0,0) = {scene.VehicleBase.data.Get(0, 0)}");
            }
        }
    }

    private static void Dust()
    {
        Section("Dust");
        // Neither the dust prefab nor the smoke prefab is under the car, so a particle system
        // found here is one the car's components made; with none the section stops.
        var dust = scene.Car.GetComponentInChildren<ParticleSystem>();
        if (dust == null)
        {
            Console.WriteLine("no dust instance on the car");
            return;
        }
        Console.WriteLine($"dust instance '{dust.name}' under '{dust.transform.parent.name}', local position {dust.transform.localPosition}");
        // Cast to the concrete service because Configure is not on the interface.
        var environment = (EnvironmentService)scene.Start.Container.Resolve<IEnvironmentService>();
        void Drive(float speed, string when)
        {
            scene.VehicleBase.speed = speed;
            EngineLoop.Step(Dt);
            Console.WriteLine($"{when,-22} speed {speed,4} m/s -> emitting {dust.emission.enabled}");
        }
        // No Configure call has happened yet, so no environment has been raised.
        Drive(5f, "before any environment");
        environment.Configure(TDaytime.DAY, TWeather.CLEAR_SKIES);
        // 0.5 m/s against 5 m/s under the same environment separates the effect of speed.
        Drive(0.5f, "day, clear skies");
        Drive(5f, "day, clear skies");
        environment.Configure(TDaytime.DAY, TWeather.CLOUDY);
        Drive(5f, "day, cloudy");
        environment.Configure(TDaytime.NIGHT, TWeather.CLEAR_SKIES);
        Drive(5f, "night, clear skies");
        environment.Configure(TDaytime.DAY, TWeather.RAIN);
        Drive(5f, "day, rain");
        // Speed is reset so that later sections start from a standing car.
        scene.VehicleBase.speed = 0f;
    }

    private static void Lka()
    {
        Section("LKA: the car drifts right across its lane, 0.1 m a frame");
        Console.WriteLine($"LKA enabled: {scene.Lka.IsLKAEnabled}");
        Color colour = scene.Indicator.material.color;
        Console.WriteLine($"markers under the active parent '{scene.ActivePool.name}': {scene.ActivePool.childCount}, indicator {colour}");
        // Each frame moves 0.1 m right and 0.5 m ahead. The right wheels, at x + 0.8, pass the
        // 1.75 m half-width near x = 1.0 and go on grass; the left wheels follow near x = 2.6.
        for (float x = 0f; x <= 2.8f; x += 0.1f)
        {
            scene.MoveCar(new Vector3(x, 0, scene.Car.transform.position.z + 0.5f));
            EngineLoop.Step(Dt);
            // Compared with the last printed colour, so only changes are printed.
            if (!scene.Indicator.material.color.Equals(colour))
            {
                colour = scene.Indicator.material.color;
                Console.WriteLine($"car at x {x:F1}: indicator now {colour}, indicator at {scene.Indicator.transform.position}");
            }
        }
        Console.WriteLine("SetLKAActivation(false); the car is steered back to the lane centre");
        scene.Lka.SetLKAActivation(false);
        // Back at the lane centre before reactivation, so the next step sees the car inside its
        // lane.
        scene.MoveCar(new Vector3(0, 0, scene.Car.transform.position.z));
        EngineLoop.Step(Dt);
        Console.WriteLine("SetLKAActivation(true)");
        scene.Lka.SetLKAActivation(true);
        EngineLoop.Step(Dt);

        Console.WriteLine("the car changes to the left lane");
        // x = −3.5 is lane 1's centre, so lane 1 becomes the nearest lane and all four wheels stay
        // on asphalt.
        scene.MoveCar(new Vector3(-3.5f, 0, scene.Car.transform.position.z));
        EngineLoop.Step(Dt);
        // The first marker under the active pool is read for its label and colour; line breaks in
        // the label are printed as spaces.
        var first = scene.ActivePool.GetChild(0);
        Console.WriteLine($"markers under '{scene.ActivePool.name}', first '{first.name}' labelled '{first.GetComponentInChildren<TMPro.TextMeshProUGUI>().text.Replace('\n', ' ')}' coloured {first.GetComponent<MeshRenderer>().material.color}");
        Console.WriteLine("the car respawns at the centre of its lane");
        scene.MoveCar(new Vector3(0, 0, scene.Car.transform.position.z));
        ((VehicleService)scene.Start.Container.Resolve<IVehicleService>()).Spawn(scene.Vehicle);
        Console.WriteLine($"markers under the active parent after respawn: {scene.ActivePool.childCount}");
        EngineLoop.Step(Dt);
        Console.WriteLine($"markers under the active parent next frame: {scene.ActivePool.childCount}");
    }

    private static void LaneChecks()
    {
        Section("Lane checks and logs on the car's lane");
        var lane = scene.Lanes[0];
        // Built directly with 3.5 m, two half-widths, as the lane width, from the car's model and
        // wheel states.
        var detector = new LaneExitDetector(3.5f, 0.3f, scene.Vehicle.Model3D, scene.Vehicle.Dynamics.Wheels.WheelStates());
        // At z = 30: centred; then 1.2 m right, where the front-right wheel at 2.0 is on grass;
        // then 1.2 m left, where the left wheels at −2.0 are 1.5 m from lane 1 and so are set to
        // asphalt by MoveCar.
        foreach (var x in new[] { 0f, 1.2f, -1.2f })
        {
            scene.MoveCar(new Vector3(x, 0, 30f));
            detector.CheckRoadExitByWheels(lane, 0);
            Console.WriteLine($"CheckRoadExitByWheels, car at x {x}: {detector.LaneExitStatus}");
        }
        scene.MoveCar(new Vector3(0, 0, 30f));
        Console.WriteLine("CheckWrongWay, driving with the lane (no log expected):");
        // Lane 0 runs along +Z and is the lane built with the wrong-way infraction flag set.
        detector.CheckWrongWay(lane, scene.Car.transform.position, Vector3.forward);
        Console.WriteLine("CheckWrongWay, driving against the lane:");
        detector.CheckWrongWay(lane, scene.Car.transform.position, -Vector3.forward);
        LaneExitDetector.PrintVehicleMask(lane, 0);
        DebugLogger.LogLaneInfo(0, lane);
        DebugLogger.LogPointInfo(lane.points[6], 6);
        DebugLogger.LogConnectorInfo(lane.connectors[0]);
        // The parallel-lane flags come from the first point: lane 0 has a left neighbour (index 1)
        // and no right one (−1).
        DebugLogger.LogAdjacencyInfo(lane, lane.laneAdjacencyStatus, lane.laneLinkLeft != -1, lane.laneLinkRight != -1,
            lane.points[0].leftParalelLaneIndex != -1, lane.points[0].rightParalelLaneIndex != -1);
    }

    private static void Smoke()
    {
        Section("Overheating smoke");
        var overheating = new OverHeatingEvent();
        // The creation service instantiates the smoke prefab and hands the copy back within the
        // same call.
        overheating.Init(scene.Car.GetComponent<OverHeatSmokeDescriptor>(), scene.Car.transform,
            scene.Start.Container.Resolve<IGameObjectCreationService>());
        overheating.FireSmokeEvent();
        var smoke = scene.Car.GetComponentsInChildren<ParticleSystem>();
        // The last particle system under the car is read as the fired smoke.
        var system = smoke[smoke.Length - 1];
        // The system sits on the Smoke child, so its parent is the smoke instance's root, and the
        // next parent up shows where that root was attached.
        Console.WriteLine($"fired: '{system.transform.parent.name}' under '{system.transform.parent.parent.name}' at local {system.transform.parent.localPosition}, playing {system.isPlaying}, emitting {system.isEmitting}");
        overheating.StopSmokeEvent();
        Console.WriteLine($"stopped: playing {system.isPlaying}, emitting {system.isEmitting}");
        overheating.FireSmokeEvent();
        // One is subtracted for the dust instance, so the figure counts smoke instances and shows
        // whether a second fire made another copy.
        Console.WriteLine($"fired again: smoke instances on the car {scene.Car.GetComponentsInChildren<ParticleSystem>().Length - 1}, playing {system.isPlaying}, emitting {system.isEmitting}");
        overheating.StopSmokeEvent();
    }

    private static void Chains()
    {
        Section("Chains");
        var chainsObject = new GameObject("Chains");
        IChains chains = chainsObject.AddComponent<Chains>();
        chains.OnChains += on => Console.WriteLine($">> OnChains({on}), EnabledChains {chains.EnabledChains}");
        Console.WriteLine("EnabledChains = true");
        chains.EnabledChains = true;
        Console.WriteLine("network: SingleBoolNetMessage false");
        // SendMessage calls a method named onEvent on the object's components, carrying the
        // message as the network would.
        chainsObject.SendMessage("onEvent", new SingleBoolNetMessage { value = false });
        Console.WriteLine("network: a message of another kind");
        // EnabledChains is printed after this to show whether a message of another kind changed
        // anything.
        chainsObject.SendMessage("onEvent", new BaseNetMessage());
        Console.WriteLine($"EnabledChains {chains.EnabledChains}");
    }

    private static void Spreader()
    {
        Section("Spreader");
        var spreaderObject = new GameObject("Spreader");
        // Inactive while the joints are assigned, then activated with all of them set.
        spreaderObject.SetActive(false);
        var spreader = spreaderObject.AddComponent<SpreaderController>();
        ConfigurableJoint Joint(string name) => new GameObject(name).AddComponent<ConfigurableJoint>();
        spreader.arm = Joint("Arm");
        spreader.armExt = Joint("ArmExt");
        spreader.rotorA = Joint("RotorA");
        spreader.rotorB = Joint("RotorB");
        spreader.spreaderRight = Joint("SpreaderRight");
        spreader.spreaderLeft = Joint("SpreaderLeft");
        spreader.twistLockList = new List<ConfigurableJoint> { Joint("TwistLock1"), Joint("TwistLock2") };
        spreaderObject.SetActive(true);
        spreader.armRotation = 30f;
        spreader.armExtension = 0.5f;
        spreader.spreaderRotorA = 45f;
        spreader.spreaderRotorB = 180f;
        spreader.spreaderExtension = 0.3f;
        spreader.twistLock = 90f;
        EngineLoop.Step(Dt);
        // Quaternion.Euler(30, 0, 0) is printed beside the arm's target rotation for comparison
        // with the 30° armRotation.
        Console.WriteLine($"arm {spreader.arm.targetRotation} (Euler 30,0,0 = {Quaternion.Euler(30, 0, 0)}), armExt {spreader.armExt.targetPosition}");
        Console.WriteLine($"rotorA {spreader.rotorA.targetRotation}, rotorB {spreader.rotorB.targetRotation}");
        Console.WriteLine($"spreader right {spreader.spreaderRight.targetPosition}, left {spreader.spreaderLeft.targetPosition}");
        Console.WriteLine($"twist locks {spreader.twistLockList[0].targetRotation}, {spreader.twistLockList[1].targetRotation}");
    }

    private static void Suspension()
    {
        Section("Suspension: the cargo's load changes at the time shown");
        var modifier = new SuspensionModifier();
        var cargo = scene.Car.GetComponent<Cargo>();
        // Set up before the load changes.
        modifier.Setup(scene.VehicleBase, cargo);
        Console.WriteLine($"load set to 2000 kg at {Time.time:F1} s");
        cargo.Load = 2000f;
        // Advances the clock 5 s, so whatever the modifier logs appears between the two clock
        // lines.
        for (int i = 0; i < 50; i++) EngineLoop.Step(Dt);
        Console.WriteLine($"clock now {Time.time:F1} s");
    }

    private static void SolversAndSettings()
    {
        Section("Solvers and traffic settings");
        var truck = new GameObject("Truck").AddComponent<MotorVehicle>();
        var trailer = new GameObject("Trailer").AddComponent<Trailer>();
        new GameObject("TruckTrailerSolver").AddComponent<TruckTrailerSolver>();
        // One step lets the solver act on the truck and trailer; VehicleBehind is read with ?. so
        // a truck with nothing behind prints blank.
        EngineLoop.Step(Dt);
        Console.WriteLine($"truck '{truck.name}' tows '{truck.VehicleBehind?.name}'");
        Console.WriteLine($"Vehicle wrapper holds VehicleBase: {scene.Vehicle.VehicleBase == scene.VehicleBase}");

        var configuration = scene.Start.Container.Resolve<IConfiguration>();
        // This is the TrafficSetting instance the start created and passed to the configuration.
        var traffic = configuration.GetSetting<TrafficSetting>();
        Console.WriteLine($"TrafficSetting: totalAmountOfCars {traffic.totalAmountOfCars}, amount {traffic.amount}, maxDistance {traffic.maxDistance}, " +
            $"closerRange {traffic.closerRange}, refreshTime {traffic.refreshTime}, respawnIfUpSideDown {traffic.respawnIfUpSideDown}, " +
            $"vehicles {traffic.VehiclesIds.Count}, emergency cars {traffic.EmergencyCars.Count}");
        var speeds = configuration.GetSetting<TrafficSpeedsSetting>();
        // A freshly created setting may have no speeds list, which is printed as none.
        Console.WriteLine($"TrafficSpeedsSetting: '{speeds.name}', speeds {(speeds.speeds == null ? "none" : speeds.speeds.Count.ToString())}");
    }
}
