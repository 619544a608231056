using System;
using UnityEngine;
using Zenject;

/// <summary>
/// Provides interactions for wipers. Calculates is wiper has get playable on demand, reports required information and many more.
/// </summary>
public interface IVehicleWiperManager : IInitializable, IDisposable
{
    /// <summary>
    /// Callback triggered when wiper is played with corresponding animator.
    /// </summary>
    event Action<Animator> OnPlayWiper;

    /// <summary>
    /// Callback triggered when wiper is stopped.
    /// </summary>
    event Action OnStopWiper;

    /// <summary>
    /// Gets the current wiper state.
    /// </summary>
    /// <returns>Returnes wiper state: 0 for stop, 1 for play level1 &amp; 2 for play on level2.</returns>
    int GetWiperStatus();

    /// <summary>
    /// Gets the main wiper animator.
    /// </summary>
    /// <returns>Animator of the main wiper.</returns>
    Animator GetMainAnimator();
}
