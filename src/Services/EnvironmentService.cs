using System;

/// <summary>
/// The environment's parameters as the instructor sets them.
/// </summary>
public static class EnvironmentParams
{
    public enum TDaytime { DAY, NIGHT }
    public enum TWeather { CLEAR_SKIES, CLOUDY, RAIN }
    public enum TModifiers { }
}

namespace SimuZen.Services.EnvironmentService
{
    public interface IEnvironmentConfiguration
    {
        EnvironmentParams.TDaytime CurrentDaytime { get; }
        EnvironmentParams.TWeather CurrentWeather { get; }
    }

    public interface IEnvironmentService
    {
        /// <summary>Raised with the environment each time the instructor configures it.</summary>
        event Action<IEnvironmentConfiguration> OnEnvConfiguration;
    }

    public class EnvironmentService : IEnvironmentService, IEnvironmentConfiguration
    {
        public EnvironmentParams.TDaytime CurrentDaytime { get; private set; }
        public EnvironmentParams.TWeather CurrentWeather { get; private set; }

        public event Action<IEnvironmentConfiguration> OnEnvConfiguration;

        /// <summary>Applies the daytime and weather of an environment configuration message.</summary>
        public void Configure(EnvironmentParams.TDaytime daytime, EnvironmentParams.TWeather weather)
        {
            CurrentDaytime = daytime;
            CurrentWeather = weather;
            OnEnvConfiguration?.Invoke(this);
        }
    }
}
