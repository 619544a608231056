/// <summary>
/// Reports whether LKA is enabled and its LKAStatus, toggles activation, and raises status events.
/// </summary>
public interface ILKAComponent
{
    bool IsLKAEnabled { get; }
    LKAStatus LKAStatus { get; }
    void SetLKAActivation(bool activateLKA);
    event System.Action<LKAStatus> OnLKAStatusUpdated;
}
