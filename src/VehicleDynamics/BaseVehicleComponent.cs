using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>Gives a vehicle component the other components of its vehicle.</summary>
    public interface IContainer
    {
        T GetVehicleComponent<T>();
    }
}

namespace VehicleDynamics
{
    /// <summary>
    /// A part of a vehicle. At spawn the vehicle service injects its services, then calls
    /// InjectDependencies, Init, InitWithDependencies and OnFinishSpawn; OnUpdate runs every frame
    /// after that.
    /// </summary>
    public abstract class BaseVehicleComponent : MonoBehaviour
    {
        public virtual void InjectDependencies(ComponentBasedModel.IContainer container) { }
        public virtual void Init() { }
        public virtual void InitWithDependencies() { }
        public virtual void OnFinishSpawn() { }
        public virtual void OnUpdate() { }
    }
}
