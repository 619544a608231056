using UnityEngine;

public interface IWaterDynamics
{
    /// <summary>
    /// Gets the visual effect representation of the left foam texture on the vehicle's side
    /// </summary>
    GameObject GetVisualLeft { get; }

    /// <summary>
    /// Gets the visual effect representation of the right foam texture on the vehicle's side
    /// </summary>
    GameObject GetVisualRight { get; }

    /// <summary>
    /// Gets the GameObject used for simple water collision detection
    /// </summary>
    GameObject GetSplashCollider { get; }
}
