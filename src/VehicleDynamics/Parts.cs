using System;
using UnityEngine;

namespace VehicleDynamics
{
    public interface ICargo
    {
        /// <summary>Raised when the load carried changes.</summary>
        event Action OnLoadChanged;
    }

    /// <summary>The load a vehicle carries.</summary>
    public class Cargo : MonoBehaviour, ICargo
    {
        private float load;

        public event Action OnLoadChanged;

        public float Load
        {
            get => load;
            set
            {
                load = value;
                OnLoadChanged?.Invoke();
            }
        }
    }

    public static class Utils
    {
        /// <summary>The value times the scale, rounded to the integer the data bus carries.</summary>
        public static int Float2ODBII(float value, float scale) => (int)Math.Round(value * scale);
    }
}

namespace VehicleDynamics.Descriptors
{
    /// <summary>Where a vehicle raises its dust.</summary>
    public class DustParticleDescriptor : MonoBehaviour
    {
        public Transform particlePivot;
    }
}

/// <summary>The smoke an overheating vehicle gives off, and where on the vehicle.</summary>
public class OverHeatSmokeDescriptor : MonoBehaviour
{
    public GameObject smokePrefab;
    public Vector3 smokePosition;
}
