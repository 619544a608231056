using UnityEngine;
using VehicleDynamics;

/// <summary>
/// This component is a possible Solution for connecting the Truck with the TrailerParking.
/// It has references to a Truck and a TrailerParking and it uses the methods supplied by MotorVehicle and Trailer to express the relation that the truck tows the trailer.
/// Use this class as an example to create a Solver that uses VehicleDynamics.MotorVehicle and VehicleDynamics.Trailer.
/// </summary>
public class TruckTrailerSolver : MonoBehaviour
{
    public MotorVehicle truck;
    public Trailer trailer;

    /// <summary>
    /// Falls back to the first MotorVehicle and Trailer found in the scene; with several of either,
    /// assign the fields in the inspector.
    /// </summary>
    void Awake()
    {
        //We only look for the objects, we don't create them from thin air.
        //This solution will only work if the components are on the scene.
        //This will help make the errors easier to spot.
        if (truck == null)
            truck = FindObjectOfType<MotorVehicle>();
        if (trailer == null)
            trailer = FindObjectOfType<Trailer>();
    }

	void Start()
	{
        // Runs in Start so every Awake, including the lookups above, has finished; both fields
        // must be set by now or this throws.
        truck.SetVehicleBehind(trailer);
	}
}
