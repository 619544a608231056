/*
 * Emits dust from a vehicle pivot while the vehicle moves faster than a speed threshold, but only
 * in non-night clear or cloudy conditions. Init runs three checks: the prefab, the scenery ground
 * and the pivot descriptor. A failed check destroys the component and Init stops. Otherwise the
 * prefab is spawned over the network, and the callback parents the instance to the pivot and
 * caches its emission module with emission off. Environment events set _emissionAuthorized, and
 * while it is set OnUpdate switches emission from the vehicle speed.
 */
using SimuZen.Configuration;
using SimuZen.Services;
using SimuZen.Services.EnvironmentService;
using SimuZen.Services.SceneryService;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Descriptors;
using VehiclePhysics;
using Zenject;

public class DustParticleComponent : BaseVehicleComponent
{
    [Inject] private IEnvironmentService _environmentService;
    [Inject] private IConfiguration _configuration;
    [Inject] private IVehicleService _vehicleService;
    [Inject] private IGameObjectCreationService _gameObjectCreationService;

    public ParticleSystem _particleSystem;
    private GameObject _particlePivot;
    private VehicleBase _vehicleBase;
    private DustParticleDescriptor _dustParticleDescriptor;
    /// <summary>
    /// Compared with _vehicleBase.speed; emission turns on only above this value, not at it.
    /// </summary>
    private const float SpeedLimit = 0.8333f;
    private float _initialSpeed;
    private bool _emissionAuthorized;
    private ParticleSystem.EmissionModule _emitter;
    private ParticleSystem _particleSystemInstantiated;
    /// <summary>
    /// Set by a failed check; once true, Init returns before spawning and OnUpdate does nothing.
    /// </summary>
    private bool _haveToDestroy;

    public override void Init()
    {
        CheckParticleSystem();
        CheckFloor();
        CheckPivot();

        if (_haveToDestroy)
        {
            return;
        }

        InstantiateSystem();

        _environmentService.OnEnvConfiguration += OnEnvironmentConfiguration;
    }

    public override void InjectDependencies(IContainer container)
    {
        _vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
    }

    private void CheckParticleSystem()
    {
        if (ObjectUtil.IsNull(_particleSystem))
        {
            _haveToDestroy = true;
            DestroyImmediate(this);
        }
    }

    private void CheckFloor()
    {
        BasicScenerySetting basicScenerySetting = _configuration.GetSetting<BasicScenerySetting>();

        // The component is destroyed when the scenery lists no allowed grounds or its asphalt
        // ground type is ASPHALT.
        if (basicScenerySetting.allowedGrounds.Length == 0 ||
        basicScenerySetting.asphaltGround == AsphaltGroundType.ASPHALT)
        {
            _haveToDestroy = true;
            DestroyImmediate(this);
        }
    }

    private void CheckPivot()
    {
        _dustParticleDescriptor = _vehicleService.MainVehicle.GetComponentInVehicle<DustParticleDescriptor>();
        if (_dustParticleDescriptor == null)
        {
            _haveToDestroy = true;
            DestroyImmediate(this);
        }
    }

    private void InstantiateSystem()
    {
        _gameObjectCreationService.NetCreate(_particleSystem.gameObject, OnNetSpawn);
    }

    /// <summary>
    /// Runs when the network spawn completes; until then _emitter holds its default value and
    /// _initialSpeed is 0.
    /// </summary>
    private void OnNetSpawn(GameObject obj)
    {
        _particleSystemInstantiated = obj.GetComponent<ParticleSystem>();
        _particleSystemInstantiated.gameObject.transform.SetParent(_dustParticleDescriptor.particlePivot);
        TransformUtils.ResetLocalTransform(_particleSystemInstantiated.gameObject.transform);
        _particleSystemInstantiated.gameObject.SetActive(true);
        _emitter = _particleSystemInstantiated.emission;
        // Emission starts off; OnUpdate turns it on only after an environment event has authorised
        // it.
        _emitter.enabled = false;
        _initialSpeed = _particleSystemInstantiated.main.startSpeed.constant;
    }

    public override void OnUpdate()
    {
        if (!_emissionAuthorized || _haveToDestroy)
        {
            return;
        }
        if (_vehicleBase.speed > SpeedLimit)
        {
            _emitter.enabled = true;
            return;
        }
        _emitter.enabled = false;
    }

    private void OnEnvironmentConfiguration(IEnvironmentConfiguration environmentConfiguration)
    {
        // For example, a non-night daytime with CLOUDY weather authorises emission, while NIGHT or
        // any other weather clears the flag and switches emission off at once rather than waiting
        // for OnUpdate.
        if (environmentConfiguration.CurrentDaytime != EnvironmentParams.TDaytime.NIGHT &&
            (environmentConfiguration.CurrentWeather == EnvironmentParams.TWeather.CLEAR_SKIES ||
            environmentConfiguration.CurrentWeather == EnvironmentParams.TWeather.CLOUDY))
        {
            _emissionAuthorized = true;
        }
        else
        {
            _emissionAuthorized = false;
            _emitter.enabled = false;
        }
    }
}
