using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Components
{
    public interface IWheelState
    {
        /// <summary>The ground under the wheel; null while the wheel touches nothing.</summary>
        GroundMaterial groundMaterial { get; }
    }

    public class VehicleDynamicWheelState : IWheelState
    {
        /// <summary>The wheel's collider, where the wheel is.</summary>
        public Transform wheelCol;

        public GroundMaterial groundMaterial { get; set; }
    }
}
