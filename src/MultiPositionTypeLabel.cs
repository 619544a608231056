/// <summary>
/// Three label modes: simple, large and multi-position, valued zero to two.
/// </summary>
public enum MultiPositionTypeLabel
{
    Simple_Mode,
    Large_Mode,
    MultiPosition_Mode
}
