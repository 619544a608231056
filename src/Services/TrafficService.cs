/*
 * Picks the lane nearest the main vehicle by comparing its model position with every point of
 * every lane; the lane owning the single closest point wins. With no main vehicle or no lanes it
 * returns −1 and null.
 */
using UnityEngine;
using VehicleDynamics;

namespace SimuZen.Services
{
    /// <summary>A service that becomes ready some time after it is created.</summary>
    public interface IService
    {
        bool IsServiceReady { get; }
        event System.Action<IService> OnServiceReady;
    }

    public interface ITrafficService
    {
        /// <summary>The lane nearest the main vehicle and its index; -1 and null while there is none.</summary>
        (int Id, TSLaneInfo Lane) CurrentLaneInfo();
    }

    public class TrafficService : ITrafficService
    {
        private readonly IVehicleService _vehicleService;
        private readonly TSLaneInfo[] _lanes;

        public TrafficService(IVehicleService vehicleService, TSLaneInfo[] lanes)
        {
            _vehicleService = vehicleService;
            // A null lane array becomes an empty one, so the search finds nothing and returns −1.
            _lanes = lanes ?? new TSLaneInfo[0];
        }

        public (int Id, TSLaneInfo Lane) CurrentLaneInfo()
        {
            int nearest = -1;
            float nearestDistance = float.MaxValue;
            if (_vehicleService.MainVehicle != null)
            {
                Vector3 position = _vehicleService.MainVehicle.Model3D.transform.position;
                for (int i = 0; i < _lanes.Length; i++)
                    foreach (var point in _lanes[i].points)
                    {
                        float distance = Vector3.Distance(position, point.point);
                        // Strict less-than keeps the lower-index lane on ties. Example: a car at x
                        // = −3.5, z = 30 is 0 m from a point of the lane at x = −3.5 and 3.5 m
                        // from one at x = 0, so the first is returned.
                        if (distance < nearestDistance)
                        {
                            nearestDistance = distance;
                            nearest = i;
                        }
                    }
            }
            return (nearest, nearest == -1 ? null : _lanes[nearest]);
        }
    }
}
