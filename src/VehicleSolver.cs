using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;

/// <summary>
/// This is a minimal Solution to link a Vehicle model with a BaseVehicle.
/// Add this to the Vehicle model prefab.
/// Remember to request the Vehicle component in the BaseVehicle prefab before trying to access it.
/// </summary>
[RequireComponent(typeof(VehicleBase))]
public class VehicleSolver : VehicleBehaviour 
{
	public Vehicle vehicleWrapper;

	public override void OnEnableVehicle()
	{
		base.OnEnableVehicle();

		// Hands the wrapper the VehicleBase each time the vehicle is enabled.
		vehicleWrapper.SetVehiclePhysics(vehicle);
	}

	void Reset()
	{
		// Editor callback on add or reset: fills the wrapper from a parent and leaves it null if
		// none has a Vehicle.
		vehicleWrapper = GetComponentInParent<Vehicle>();
	}
}
