/// <summary>
/// List of Item effects.
/// </summary>
public enum ItemEffect
{
    /// <summary>
    /// Pulsing Item Effect
    /// </summary>
    Pulsing,

    /// <summary>
    /// Fade Item Effect
    /// </summary>
    Fade,

    /// <summary>
    /// None Item Effect. For those items with no effect.
    /// </summary>
    None
}
