/// <summary>
/// Init takes dead zone, bias and scale flag; SetInput passes steering wheel values.
/// </summary>
public interface ISteeringWheelComponent {
    void Init(float deadZone, float bias, bool scale);
    void SetInput(float steerWheel);
}
