/*
 * Shows overheating smoke attached to a vehicle. Init must run first to supply the descriptor, the
 * vehicle transform and the creation service. The first FireSmokeEvent spawns the descriptor's
 * smoke prefab over the network. The callback parents it to the vehicle at the descriptor's
 * position and starts emission. Later fires reuse that instance, and StopSmokeEvent halts the
 * particles and turns emission off.
 */
using SimuZen.Services;
using UnityEngine;

public class OverHeatingEvent
{
    private OverHeatSmokeDescriptor descriptor;
    private GameObject smokeParticlesGO;
    private ParticleSystem smokeParticles;
    private bool spawning;
    private Transform vehicleT;
    private IGameObjectCreationService _gameObjectCreationService;

    public OverHeatingEvent()
    {

    }

    public void Init(OverHeatSmokeDescriptor d, Transform vehicleTransform, IGameObjectCreationService gameObjectCreationService)
    {
        descriptor = d;
        vehicleT = vehicleTransform;
        _gameObjectCreationService = gameObjectCreationService;
    }

    public void FireSmokeEvent()
    {
        if (ObjectUtil.IsNull(descriptor))
        {
            return;
        }

        // The first fire spawns the prefab over the network and the smoke starts in the callback;
        // a fire before the callback waits for that spawn, and later fires reuse the instance.
        if (ObjectUtil.IsNull(smokeParticlesGO))
        {
            if (spawning) return;
            spawning = true;
            _gameObjectCreationService.NetCreate(descriptor.smokePrefab, OnNetSpawn);
        }
        else
        {
            LaunchParticles();
        }
    }

    private void OnNetSpawn(GameObject gameObject)
    {
        spawning = false;
        smokeParticlesGO = gameObject;
        smokeParticlesGO.transform.parent = vehicleT;
        smokeParticlesGO.transform.localPosition = descriptor.smokePosition;
        smokeParticles = smokeParticlesGO.GetComponentInChildren<ParticleSystem>();

        LaunchParticles();
    }

    private void LaunchParticles()
    {
        var emitter = smokeParticles.emission;
        emitter.enabled = true;

        // Simulate with its default restart resets the system before Play, so each fire starts the
        // smoke from the beginning.
        smokeParticles.Simulate(0f);
        smokeParticles.Play();
    }

    public void StopSmokeEvent()
    {
        // Returns while the spawn is still pending, so a stop issued then does not prevent the
        // callback from launching the smoke.
        if (ObjectUtil.IsNull(smokeParticles))
        {
            return;
        }

        if (ObjectUtil.IsNull(descriptor))
        {
            return;
        }

        smokeParticles.Stop();
        var emitter = smokeParticles.emission;
        emitter.enabled = false;
    }
}
