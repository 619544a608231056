/*
 * Makes a vehicle the main one and, the first time that vehicle is spawned, runs its components'
 * spawn sequence; OnServiceReady is raised on the first Spawn call only.
 */
using System;
using SimuZen.Services;
using Zenject;

namespace VehicleDynamics
{
    public interface IVehicleService : IService
    {
        Vehicle MainVehicle { get; }
        /// <summary>Raised after every spawn of the main vehicle.</summary>
        event Action OnCompletedSpawn;
    }

    public class VehicleService : IVehicleService
    {
        private readonly DiContainer _container;

        public Vehicle MainVehicle { get; private set; }
        public bool IsServiceReady { get; private set; }

        public event Action<IService> OnServiceReady;
        public event Action OnCompletedSpawn;

        public VehicleService(DiContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Makes the vehicle the main vehicle; the first spawn of a vehicle runs its components'
        /// spawn sequence.
        /// </summary>
        public void Spawn(Vehicle vehicle)
        {
            MainVehicle = vehicle;
            if (!vehicle.spawned)
            {
                var components = vehicle.GetComponentsInChildren<BaseVehicleComponent>();
                // Each step is a full pass over all components, so no component's Init runs before
                // every component has had its dependencies injected.
                foreach (var c in components) _container.Inject(c);
                foreach (var c in components) c.InjectDependencies(vehicle);
                foreach (var c in components) c.Init();
                // The bool test skips components destroyed by an earlier step.
                foreach (var c in components) if (c) c.InitWithDependencies();
                foreach (var c in components) if (c) c.OnFinishSpawn();
                // Set last, so Vehicle.Update calls OnUpdate only after OnFinishSpawn has run on
                // every component.
                vehicle.spawned = true;
            }

            if (!IsServiceReady)
            {
                IsServiceReady = true;
                OnServiceReady?.Invoke(this);
            }
            OnCompletedSpawn?.Invoke();
        }
    }
}
