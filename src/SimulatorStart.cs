using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using SimuZen.Configuration;
using SimuZen.Services;
using SimuZen.Services.EnvironmentService;
using SimuZen.Services.HardwareService;
using SimuZen.Services.SceneryService;
using TellaDor.Configuration;
using TellaDor.Services.SceneryService;
using UnityEngine;
using VehicleDynamics;
using Zenject;

/// <summary>
/// The simulator's start, held by the scene. It reads the settings file and the exercise
/// parameters (KEY=VALUE words on the command line), creates the services and binds them, spawns
/// the main vehicle and initializes the LKA debug view.
/// </summary>
public class SimulatorStart : MonoBehaviour
{
    private class Settings
    {
        public Dictionary<string, Param> Configuration = new Dictionary<string, Param>();
        public SimParametersDB Parameters = new SimParametersDB();
        public BasicScenerySetting BasicScenerySetting = new BasicScenerySetting();
        public string SteeringWheelName;
    }

    public string settingsFile = "settings.json";
    /// <summary>The words to read the exercise parameters from; the command line when not set.</summary>
    public string[] commandLine;
    public TSLaneInfo[] lanes;
    public Vehicle mainVehicle;
    public LKADebuggerManager lkaDebugger;

    public DiContainer Container { get; } = new DiContainer();

    void Start()
    {
        var options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        var settings = JsonSerializer.Deserialize<Settings>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, settingsFile)), options);

        var configuration = new SimulationConfig(settings.Parameters, new ScenerySetting[]
        {
            settings.BasicScenerySetting,
            ScriptableObject.CreateInstance<TrafficSetting>(),
            ScriptableObject.CreateInstance<TrafficSpeedsSetting>()
        });
        configuration.LoadConfigurationParameters(settings.Configuration);
        var vehicleService = new VehicleService(Container);
        var trafficService = new TrafficService(vehicleService, lanes);

        Container.BindInstance<IContextService>(new ContextService(commandLine ?? Environment.GetCommandLineArgs()));
        Container.BindInstance<IConfiguration>(configuration);
        Container.BindInstance<IVehicleService>(vehicleService);
        Container.BindInstance<ITrafficService>(trafficService);
        Container.BindInstance<IEnvironmentService>(new EnvironmentService());
        Container.BindInstance<IGameObjectCreationService>(new GameObjectCreationService());
        Container.BindInstance<IHardwareService>(new HardwareService(settings.SteeringWheelName));

        vehicleService.Spawn(mainVehicle);
        if (lkaDebugger) lkaDebugger.Initialize(trafficService, vehicleService, configuration);
    }
}
