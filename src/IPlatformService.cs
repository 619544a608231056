using System;
using UnityEngine;

/// <summary>
/// Service for interacting with the motion platform peripheral.
/// </summary>
public interface IPlatformService {

    /// <summary>
    /// Initialize the peripheral and update the status check.
    /// </summary>
    /// <param name="startedAction">Callback necesasary to know if the platform is already active or not.</param>
    void StartPlatform(Action<bool> startedAction, int mode);

    /// <summary>
    /// Control for know if the service is properly initialized,
    /// or if there is any problem with the initialization.
    /// </summary>
    int InitStatusCode { get; }

    /// <summary>
    /// Stops the platform process.
    /// </summary>
    void StopPlatform();

    /// <summary>
    /// Get the state of the peripheral services.
    /// </summary>
    bool IsPlatfomInitialized();

    /// <summary>
    /// Set the state of the platform.
    /// </summary>
    void SetPlatformState(int value);

    /// <summary>
    /// Move the platform to the default position.
    /// </summary>
    void ToInitialPosition();

    /// <summary>
    /// Send the roll and pitch values to the peripheral.
    /// </summary>
    /// <param name="roll">Angle rotation in x axies.</param>
    /// <param name="pitch">Angle rotation in z axies.</param>
    void UpdatePitch(float roll, float pitch);

    /// <summary>
    /// Send the acceleration values to the peripheral.
    /// </summary>
    /// <param name="x">Acceleration in x axis.</param>
    /// <param name="y">Acceleration in y axis.</param>
    /// <param name="z">Acceleration in z axis.</param>
    void UpdateAcceleration(float x, float y, float z);

    /// <summary>
    /// Send the acceleration values to the peripheral.
    /// </summary>
    /// <param name="acceleration">Acceleration to sum in the platform</param>
    void UpdateAcceleration(Vector3 acceleration);

    /// <summary>
    /// Get the acceleration value from the peripheral.
    /// </summary>
    /// <returns>The acceleration currently processed by the peripheral.</returns>
    Vector3 GetCurrentAcceleration();

    /// <summary>
    /// Play the rumble effect corresponding tp the selected type.
    /// </summary>
    /// <param name="type">Type of rumble effect.</param>
    /// <param name="intensity">Rough intensity of the effect.</param>
    void PlayRumble(RumbleType type, float intensity);

    /// <summary>
    /// Stops the current rumble effect.
    /// </summary>
    void StopRumble();

    /// <summary>
    /// Sends the full pose in one call: the three angles, linear acceleration on each axis and an
    /// angular acceleration term.
    /// </summary>
    void SendPlatformPosition(float pitch, float roll, float yaw, float accX, float accY, float accZ, float angAcc);
}
