using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle model: its 3D model, its wheels, the physics vehicle that drives it, and the
    /// vehicle components under it, which it updates every frame once the vehicle has spawned.
    /// </summary>
    public class Vehicle : MonoBehaviour, IContainer
    {
        public class VehicleWheels
        {
            public List<VehicleDynamicWheelState> states = new List<VehicleDynamicWheelState>();

            public IWheelState[] WheelStates() => states.ToArray();
        }

        public class VehicleDynamicsModel
        {
            public VehicleWheels Wheels = new VehicleWheels();
        }

        public GameObject Model3D;
        public VehicleDynamicsModel Dynamics = new VehicleDynamicsModel();

        internal bool spawned;

        public VehicleBase VehicleBase { get; private set; }

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            VehicleBase = vehicleBase;
        }

        public T GetComponentInVehicle<T>() => GetComponentInChildren<T>();

        public T GetVehicleComponent<T>() => GetComponentInVehicle<T>();

        void Update()
        {
            if (!spawned) return;
            foreach (var component in GetComponentsInChildren<BaseVehicleComponent>())
                component.OnUpdate();
        }
    }

    /// <summary>A vehicle with its own engine, which can tow another vehicle.</summary>
    public class MotorVehicle : Vehicle
    {
        public Vehicle VehicleBehind { get; private set; }

        public void SetVehicleBehind(Vehicle vehicle)
        {
            VehicleBehind = vehicle;
        }
    }

    public class Trailer : Vehicle { }

    public class Excavator
    {
        public enum ShovelType { }
    }
}
