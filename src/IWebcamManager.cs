/// <summary>
/// Interface for Webcam video implmentation in the simuladores.
/// </summary>
public interface IWebcamManager {
    /// <summary>
    /// Returns false when the webcam cannot be started, and callers should not rely on it
    /// afterwards.
    /// </summary>
    bool TryToInitialize();

    void OnClick();

    /// <summary>
    /// In a class, a method named Finalize clashes with the finalizer, so implementations need care
    /// with this name.
    /// </summary>
    void Finalize();

    void AutomaticPlay();
}
