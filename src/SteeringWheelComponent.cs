/*
 * Routes steering input either to a hardware wheel device input or to the vehicle's data bus.
 * InitWithDependencies reads the hardware wheel name. A name containing Simucube or MOZA gets a
 * device input manager bound to that device index, provided its exact instance is found among the
 * DIWrapper devices and the vehicle has a JALTALOR_VPWheelDeviceInput. Any other case uses the
 * Default data-bus manager. SetInput forwards to the chosen manager, so InitWithDependencies must
 * run first. The data-bus path shapes the value with a dead zone, an optional rescale and a bias
 * before writing it.
 */
using Zenject;
using SimuZen.Services.HardwareService;
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics;
using EdyCommonTools;
using SimuZen.Hardware.SteeringWheel;
using System.Linq;
using System;

public class SteeringWheelComponent : BaseVehicleComponent, ISteeringWheelComponent
{
    [Inject]
    private IHardwareService _hardwareService;

    private interface IVPManager
    {
        void SetInput(float steerWheel);
    }

    private enum DeviceType
    {
        /// <summary>
        /// The default platform.
        /// </summary>
        Default,

        /// <summary>
        /// The Simucube platform.
        /// </summary>
        Simucube,

        /// <summary>
        /// The MOZA platform.
        /// </summary>
        Moza
    }

    private VehiclePhysics.VehicleBase _vehicleBase;

    /// <summary>
    /// Chosen once in InitWithDependencies; SetInput calls it without a null check.
    /// </summary>
    private IVPManager _manager;

    private DeviceType _deviceType = DeviceType.Default;

    public override void InjectDependencies(IContainer container)
    {
        var vehicle = container.GetVehicleComponent<Vehicle>();
        _vehicleBase = vehicle.VehicleBase;
    }

    public override void InitWithDependencies()
    {
        var name = _hardwareService.SteeringWheelName;

        if (name != null && name.Contains("Simucube"))
        {
            _deviceType = DeviceType.Simucube;

            int deviceIndex = 0;
            // A Simucube device that is not found, or whose vehicle lacks the device input, falls
            // through to the Default manager below.
            if (CheckDeviceConnected(out deviceIndex, name))
            {
                Debug.Log("VPSteeringWheelDeviceInputManager for " + _deviceType);
                _manager = new VPSteeringWheelDeviceInputManager(_vehicleBase, deviceIndex);

                return;
            }
        }
        else if (name != null && name.Contains("MOZA"))
        {
            _deviceType = DeviceType.Moza;

            int deviceIndex = 0;
            if(CheckDeviceConnected(out deviceIndex, name))
            {
                Debug.Log("VPSteeringWheelDeviceInputManager for " + _deviceType);
                _manager = new VPSteeringWheelDeviceInputManager(_vehicleBase, deviceIndex);

                return;
            }
        }
        
        // Reached with no name, an unrecognised name, or a recognised device that
        // CheckDeviceConnected rejected; _deviceType is reset so that Init configures this
        // manager.
        _deviceType = DeviceType.Default;
        Debug.Log("VPDataBusChannelManager for " + _deviceType);
        _manager = new VPDataBusChannelManager(_vehicleBase);

    }

    private bool CheckDeviceConnected(out int deviceIndex, string deviceName)
    {
        // Stays 0 when no device matches, but callers use it only on a true result.
        deviceIndex=0;

        Debug.Log("---SteeringWheelComponent. SteeringWheel Devices---");

        int count = DIWrapper.GetNumDevices();
        Debug.Log(string.Format("NumDevices {0}", count));

        for (int i = 0; i < count; ++i)
        {
            DIDEVICEINSTANCE device;
            if (DIWrapper.GetDeviceInfo(i, out device))
            {
                // The full instance name must match exactly, while InitWithDependencies only
                // checks that the name contains the brand text; the first matching index wins.
                if (device.instanceName == deviceName)
                {
                    deviceIndex = i;

                    Debug.Log(string.Format("Device instance name: {0}. Device index: {1}. ProductName: {2}", device.instanceName, deviceIndex, device.productName));

                    // A matching device is rejected when the vehicle lacks
                    // JALTALOR_VPWheelDeviceInput, because the device manager configures that
                    // component.
                    if (!_vehicleBase.GetComponentInChildren<JALTALOR_VPWheelDeviceInput>())
                    {
                        Debug.LogWarning("El vehículo no está configurado, falta el componente JALTALOR_VPWheelDeviceInput");
                        return false;
                    }

                    return true;
                }
            }
        }

        return false;
    }

    public void Init(float deadZone, float bias, bool scale)
    {
        // Only the Default data-bus manager takes dead zone, bias and scale; the cast holds
        // because InitWithDependencies pairs Default with that manager.
        switch(_deviceType)
        {
            case DeviceType.Default:
                VPDataBusChannelManager dataBusManager = _manager as VPDataBusChannelManager; 
                dataBusManager.Initialize(deadZone, bias, scale);
                break;
            case DeviceType.Simucube:
                break;
            case DeviceType.Moza:
                break;
            default:
                break;
        }
    }

    public void SetInput(float steerWheel)
    {
        _manager.SetInput(steerWheel);
    }

    private class VPSteeringWheelDeviceInputManager : IVPManager
    {
        private VehiclePhysics.VehicleBase _vehicleBase;
        private JALTALOR_VPWheelDeviceInput _vPWheelDeviceInput;

        public VPSteeringWheelDeviceInputManager(VehiclePhysics.VehicleBase vehicleBase, int deviceIndex)
        {
            _vehicleBase = vehicleBase;
            _vPWheelDeviceInput = _vehicleBase.GetComponentInChildren<JALTALOR_VPWheelDeviceInput>();
            _vPWheelDeviceInput.deviceIndex = deviceIndex;
        }

        public void SetInput(float steerWheel)
        {
            _vPWheelDeviceInput.SetInput(steerWheel);
        }
    }

    public class VPDataBusChannelManager : IVPManager
    {
        /// <summary>
        /// Static, so the dead zone, bias and scale are shared by every VPDataBusChannelManager,
        /// and Initialize or the public static overload on any one of them changes them for all.
        /// </summary>
        private static float _deadZone = 0.02f;
        private static float _bias = 0.5f;
        private static bool _scale = true;

        private VehiclePhysics.VehicleBase _vehicleBase;

        public VPDataBusChannelManager(VehiclePhysics.VehicleBase vehicleBase)
        {
            _vehicleBase = vehicleBase;
        }

        public void Initialize(float deadZone, float bias, bool scale)
        {
            _deadZone = deadZone;
            _bias = bias;
            _scale = scale;
        }

        public void SetInput(float steerWheel)
        {
            steerWheel = BiasedSteerWithDeadZone(steerWheel);
            // The shaped value is converted by Float2ODBII with a scale factor of 10000 before it
            // is written to the data bus.
            int steerValue = VehicleDynamics.Utils.Float2ODBII(steerWheel, 10000f);
            _vehicleBase.data.Set(0, 0, steerValue);
        }

        private static float BiasedSteerWithDeadZone(float steerWheelIn)
        {
            // Works on the magnitude and restores the sign at the end, so left and right are
            // shaped alike. With a dead zone of 0.02, both 0.01 and -0.01 return 0. Larger
            // magnitudes are passed through MathUtils.Scale with ranges deadZone..1 and 0..1 when
            // _scale is set, and are then biased.
            float steer = Mathf.Abs(steerWheelIn);

            if (steer < _deadZone)
                return 0f;

            if (_scale)
                steer = MathUtils.Scale(steer, _deadZone, 1f, 0f, 1f);

            steer = BiasedRatio.BiasedLerpRaw(steer, _bias);

            return Mathf.Sign(steerWheelIn) * steer;
        }

        public static float BiasedSteerWithDeadZone(float steerWheelIn, float deadZone, float bias, bool scale)
        {
            _deadZone = deadZone;
            _bias = bias;
            _scale = scale;

            // Overwrites the shared static settings before shaping, so later SetInput calls on any
            // instance use these values too.
            return BiasedSteerWithDeadZone(steerWheelIn);
        }
    }
}
