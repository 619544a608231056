/// <summary>
/// Represents information about a single load cycle.
/// </summary>
public struct LoadCycle
{
    /// <summary>
    /// Time in seconds.
    /// </summary>
    public float TimeInSeconds;

    /// <summary>
    /// Ratio of max cargo utilized in the cycle.
    /// </summary>
    public float MaxCargoRatio;

    /// <summary>
    /// Cargo unloaded in this cycle.
    /// </summary>
    public float CargoUnloaded;

    /// <summary>
    /// Cargo lost in this cycle.
    /// </summary>
    public float LostCargo;

    /// <summary>
    /// Max payload for the current type of cycle.
    /// i.e, this represents max payload when we're loading cargo and this represents max payload when we're unloading cargo.
    /// </summary>
    public float MaxPayload;
}

public enum LoadFromSource
{
    Project,
    Bundle
}
