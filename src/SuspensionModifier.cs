/*
 * Re-levels a vehicle's dynamic suspensions after its cargo load changes. Setup collects the
 * VPDynamicSuspension components. When enabled, it makes them ignore engine state, adds a Timing
 * component to run coroutines and subscribes UpdateSuspension to the cargo's OnLoadChanged. Each
 * load change starts a coroutine that adjusts every suspension after 2 s and again after 4 s.
 */
using MovementEffects;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// VPDynamicSuspension Modifier. It readjusts the VPDynamicSuspension of the vehicle whenever the load of the given ICargo changes.
/// </summary>
[System.Serializable]
public class SuspensionModifier
{
    public bool enabled = true;

    private VehiclePhysics.VehicleBase vehicleBase;
    private VehiclePhysics.VPDynamicSuspension[] dynamicSuspensions;

    private ICargo cargo;

    private Timing timing;

    public void Setup(VehiclePhysics.VehicleBase vehicle, ICargo cargoQuery)
    {
        vehicleBase = vehicle;
        dynamicSuspensions = vehicle.GetComponentsInChildren<VehiclePhysics.VPDynamicSuspension>();

        // When disabled, nothing subscribes and timing and cargo stay null, so UpdateSuspension
        // returns at the IsReady check.
        if (!enabled) return;

        foreach (var s in dynamicSuspensions)
            s.ignoreEngineState = true;

        timing = vehicleBase.gameObject.AddComponent<Timing>();

        SetLoad(cargoQuery);
    }

    private void SetLoad(ICargo cargoQuery)
    {
        cargo = cargoQuery;
        cargo.OnLoadChanged += UpdateSuspension;
    }

    public void UpdateSuspension()
    {
        if (!IsReady()) return;

        timing.StartCoroutine(Co_UpdateSuspensionWait());
    }

    IEnumerator<WaitForSeconds> Co_UpdateSuspensionWait()
    {
        yield return new WaitForSeconds(2f);

        foreach (var s in dynamicSuspensions)
            s.AdjustNow();

        yield return new WaitForSeconds(2f);

        foreach (var s in dynamicSuspensions)
            s.AdjustNow();
    }

    private bool IsReady()
    {
        return enabled && vehicleBase != null && cargo != null;
    }
}
