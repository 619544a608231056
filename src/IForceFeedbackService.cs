using System;

/// <summary>
/// Service for interacting with the feedback brakes peripheral.
/// </summary>
public interface IForceFeedbackService {

    /// <summary>
    /// Initialize the peripheral and update the status check.
    /// </summary>
    /// <param name="startedAction">Callback necesasary to know if the platform is already active or not.</param>
    void StartForceFeedback(Action<bool> startedAction);

    /// <summary>
    /// Control for know if the service is properly initialized,
    /// or if there is any problem with the initialization.
    /// </summary>
    int InitStatusCode { get; }

    /// <summary>
    /// Set the active state of the brakes.
    /// </summary>
    void SetFBBActive(bool active);

    /// <summary>
    /// Set the lock state of the brakes.
    /// </summary>
    void SetFBBLock(bool locked);

    /// <summary>
    /// Set the vehicle state controlled by itb4
    /// </summary>
    void SetVehicleStarted(bool started);

    /// <summary>
    /// Send the weight transfer to brakes peripheral.
    /// </summary>
    /// <param name="leftPressure">Pressure sendend for the left brake.</param>
    /// <param name="rightPressure">Pressure sendend for the right brake.</param>
    /// <param name="wheelType">Type of vehicle to control the exactly force for some peripherals.</param>
    void UpdateFBBWheel(float leftPressure, float rightPressure, float wheelType);

    /// <summary>
    ///  Send the changes made in the road condition.
    /// </summary>
    /// <param name="friction">Friction of the road.</param>
    /// <param name="rugosity">Rugosity of the road.</param>
    void UpdateRoad(float friction, float rugosity);

    /// <summary>
    /// Send the vehicle speed and forces.
    /// </summary>
    /// <param name="speed">Vehicle displacement.</param>
    /// <param name="leftLateralForce">Force in left lateral position.</param>
    /// <param name="leftShock">Force in left shock position.</param>
    /// <param name="rightLateralForce">Force in right lateral position.</param>
    /// <param name="rightShock">Force in right shock position.</param>
    void UpdateFBBDynamic(float speed, float leftLateralForce, float leftShock, float rightLateralForce, float rightShock);

    /// <summary>
    /// Control the wheel vibration effect.
    /// </summary>
    /// <param name="intensity">Intensity of vibration as a percentage.</param>
    void SetWheelVibration(float intensity);

    /// <summary>
    /// Control the gear shifting vibration effect.
    /// </summary>
    /// <param name="intensity">Intensity of vibration as a percentage.</param>
    void SetGearVibration(float intensity);

    /// <summary>
    /// Control the brake vibration effect.
    /// </summary>
    /// <param name="intensity">Intensity of vibration as a percentage.</param>
    void SetBrakeVibration(float intensity);

    /// <summary>
    /// Control the clutch vibration effect.
    /// </summary>
    /// <param name="intensity">Intensity of vibration as a percentage.</param>
    void SetClucthVibration(float intensity);

    /// <summary>
    /// Control the RPM vibration effect.
    /// </summary>
    /// <param name="intensity">Intensity of vibration as a percentage.</param>
    void SetRPMVibration(float intensity);

    /// <summary>
    /// Control the gearbox locked.
    /// </summary>
    void SetGearboxLocked(bool isLocked);

    /// <summary>
    /// Control the strength of the handlebar resistance in the wheel.
    /// </summary>
    /// <param name="value">Strength of the handlebar.</param>
    void SetHandlebarStrength(float value);

    /// <summary>
    /// Control the position of the handlebar resistance in the wheel.
    /// </summary>
    /// <param name="value">Position of the handlebar.</param>
    void SetHandlebarPositon(float value);
}
