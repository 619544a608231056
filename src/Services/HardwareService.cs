namespace SimuZen.Services.HardwareService
{
    public interface IHardwareService
    {
        /// <summary>Instance name of the steering wheel this simulator is set up with.</summary>
        string SteeringWheelName { get; }
    }

    public class HardwareService : IHardwareService
    {
        public string SteeringWheelName { get; }

        public HardwareService(string steeringWheelName)
        {
            SteeringWheelName = steeringWheelName;
        }
    }
}
