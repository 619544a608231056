// Stand-in for the vehicle physics library (VehiclePhysics and its EdyCommonTools helpers): the
// vehicle base with its speed and integer data bus, the behaviours it enables, the dynamic
// suspension, ground materials, and the math helpers. The physics itself (forces, wheels) is the
// engine's part and is not simulated: the scene sets the speed.
using System.Collections.Generic;
using UnityEngine;

namespace VehiclePhysics
{
    public class DataBus
    {
        private readonly Dictionary<(int, int), int> values = new Dictionary<(int, int), int>();

        public void Set(int channel, int index, int value) => values[(channel, index)] = value;

        public int Get(int channel, int index) => values.TryGetValue((channel, index), out var v) ? v : 0;
    }

    public class VehicleBase : MonoBehaviour
    {
        public float speed;
        public DataBus data = new DataBus();
        internal bool initialized;

        void OnEnable()
        {
            initialized = true;
            foreach (var behaviour in GetComponentsInChildren<VehicleBehaviour>())
                if (behaviour.waiting) behaviour.Enable(this);
        }
    }

    public class VehicleBehaviour : MonoBehaviour
    {
        public VehicleBase vehicle;

        internal bool waiting;

        public virtual void OnEnableVehicle() { }

        /// <summary>A behaviour enabled before its vehicle waits for the vehicle to be enabled.</summary>
        void OnEnable()
        {
            var parentVehicle = GetComponentInParent<VehicleBase>();
            waiting = !(parentVehicle && parentVehicle.initialized);
            if (!waiting) Enable(parentVehicle);
        }

        internal void Enable(VehicleBase parentVehicle)
        {
            waiting = false;
            vehicle = parentVehicle;
            OnEnableVehicle();
        }
    }

    public class VPDynamicSuspension : VehicleBehaviour
    {
        public bool ignoreEngineState;

        /// <summary>Re-adjusts the suspension to the load it carries now.</summary>
        public void AdjustNow() => Debug.Log($"[VPDynamicSuspension] {name} adjusted at {Time.time:F1} s");
    }

    public class GroundMaterial
    {
        public PhysicMaterial physicMaterial;
    }
}

namespace EdyCommonTools
{
    public static class MathUtils
    {
        /// <summary>Maps x linearly from [fromMin, fromMax] to [toMin, toMax].</summary>
        public static float Scale(float x, float fromMin, float fromMax, float toMin, float toMax) =>
            toMin + (x - fromMin) * (toMax - toMin) / (fromMax - fromMin);
    }

    public static class BiasedRatio
    {
        /// <summary>Bends a ratio in [0, 1] towards 0 (bias below 0.5) or 1 (above); 0.5 leaves it straight.</summary>
        public static float BiasedLerpRaw(float x, float bias) => x / ((1f / bias - 2f) * (1f - x) + 1f);
    }
}
