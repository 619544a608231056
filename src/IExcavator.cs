using UnityEngine;
using VehicleDynamics;
public interface IExcavator {
    /// <summary>
    /// Reports which Excavator.ShovelType this machine is, so callers can branch on shovel type.
    /// </summary>
    Excavator.ShovelType ExcavatorType();

    // Interface for enable passenger simulation
    bool Enabled { get; set; }

    // Interface for setting excavator speed for training course purposes
    void SetSwingSpeedRate(float value);
    void SetBoomSpeedRate(float value);
    void SetArmSpeedRate(float value);

    // Interface for setting extra lateral stability (aka "aguilon")
    bool AguilonMode { get; }
    /// <summary>
    /// AguilonMode has no setter; change it only through this method.
    /// </summary>
    void SetAguilonMode(bool _enable);

    // Interface for setting bucket lock state
    bool BucketLocked { get; set; }

    // Interface for setting swing lock state
    bool SwingBlocked { get; set; }

    // Interface for setting all inputs lock state
    bool InputsBlocked { get; }

    // Interface for setting ISO-SAE mode
    bool IsoSaeMode { get; set; }

    /// <summary>
    /// The blocker object identifies who requested the block, so several callers can block and
    /// unblock independently of each other.
    /// </summary>
    void SetBlocked(object blocker, bool isBlocked);
    /// <summary>
    /// The identity object tags whose rate is applied, so each caller can set and later change its
    /// own overall speed rate.
    /// </summary>
    void SetOverallSpeedRate(object identity, float rate);
    void EnableParametersEditing(bool enable);

    // Joysticks methods
    void SetSwingInput(float input);
    /// <summary>
    /// Each joint has a matching setter and getter, so the value written by a Set call can be read
    /// back through the paired Get call.
    /// </summary>
    void SetBoomInput(float input);
    void SetArmInput(float input);
    void SetBucketInput(float input);
    float GetSwingInput();
    float GetBoomInput();
    float GetArmInput();
    float GetBucketInput();

    // Excavator bones methods
    float SwingPosition { get; }
    /// <summary>
    /// Position values are floats; the matching local rotations are exposed below as quaternions.
    /// </summary>
    float BoomPosition { get; }
    float ArmPosition { get; }
    float BucketPosition { get; }
    Quaternion SwingLocalRotation { get; }
    Quaternion BoomLocalRotation { get; }
    Quaternion ArmLocalRotation { get; }
    Quaternion BucketLocalRotation { get; }

    // Excavator functioning methods
    bool IsSwingWorking();
    bool IsBoomWorking();
    bool IsArmWorking();
    bool IsBucketWorking();
}
