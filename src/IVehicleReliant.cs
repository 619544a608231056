/*
 * Lets a component receive the VehicleDynamics.Vehicle it relies on.
 */
using UnityEngine;

public interface IVehicleReliant
{
    void SetVehicle(VehicleDynamics.Vehicle vehicle);
}
