/*
 * Holds the renderers for the left and right chains, a splash collider and a flag telling whether
 * chains are on. The flag is set directly or through onEvent, and each set raises OnChains with
 * the new value.
 */
using SimuZen.Services.Network;
using SimuZen.Services.Network.Messages;
using System;
using UnityEngine;

public class Chains : MonoBehaviour, IChains
{
    [SerializeField]
    private MeshRenderer[] visualLeft;
    [SerializeField]
    private MeshRenderer[] visualRight;
    [SerializeField]
    private GameObject splashCollider;

    public MeshRenderer[] GetVisualLeft => visualLeft;
    public MeshRenderer[] GetVisualRight => visualRight;
    public GameObject GetSplashCollider => splashCollider;

    private bool enabledChains;

    public bool EnabledChains
    {
        get
        {
            return enabledChains;
        }
        set
        {
            enabledChains = value;

            // Raised on every assignment, even when the value is unchanged, and only when a
            // handler is attached.
            if (ObjectUtil.IsNotNull(OnChains))
            {
                OnChains(EnabledChains);
            }
        }
    }

    public event Action<bool> OnChains;

    /// <summary>
    /// Message handler: non-SingleBoolNetMessage messages are ignored, and a valid one sets
    /// EnabledChains to its value, which raises OnChains.
    /// </summary>
    void onEvent(BaseNetMessage netMsg)
    {
        SingleBoolNetMessage msg = netMsg as SingleBoolNetMessage;

        if (ObjectUtil.IsNotNull(msg))
            EnabledChains = msg.value;
    }
}
