/*
 * Read-only view of one aerodynamic drag contribution: velocities, force, magnitude, area, world
 * centroid, angle of attack, occlusion, coefficients, and gust and correction factors.
 */
using UnityEngine;

public interface IDragForce
{
    Vector3 LocalVelocity { get; }
    Vector3 LocalForce { get; }
    float ForceMagnitude { get; }
    float Area { get; }
    Vector3 WorldCentroid { get; }
    Vector3 AngleOfAttack { get; }
    bool HasOcclusion { get; }
    Vector3 DragMainVelocity { get; }
    float DragGustModifier { get; }
    float CorrectionFactor { get; }
    Vector3 Force { get; }
    Vector3 DragFinalVelocity { get; }
    Vector3 DragCoefficient { get; }
}
