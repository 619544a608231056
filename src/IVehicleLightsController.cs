/*
 * Switches and reads lights by LightID and holds warning and fog inputs. Through Zenject's
 * IInitializable, a container calls Initialize, and callers check IsReady or wait for OnReady.
 */
using System;
using UnityEngine;
using Zenject;

public interface IVehicleLightsController : IInitializable
{
    bool GetLightStatus(VehicleLightsController.LightID lightID);
    void SetLightEnabled(VehicleLightsController.LightID lightID, bool IsEnabled);

    bool IsReady { get; }
    event Action OnReady;

    bool WarningInput { get; }
    void SetWarningInput(bool input);

    bool FrontFogInput { get; }
    void SetFrontFogInput(bool input);

    bool RearFogInput { get; }
    void SetRearFogInput(bool input);
}
