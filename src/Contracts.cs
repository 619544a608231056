// Types that only the contracts (interfaces nothing implements) name.

public enum RumbleType { }

public class UnloadZoneContainer { }

public class ValidationInfo { }

/// <summary>
/// LightID has no members, so only its default value 0 can be written without a cast.
/// </summary>
public class VehicleLightsController
{
    public enum LightID { }
}

namespace TellaDor
{
    /// <summary>
    /// It has no members, so an instance carries nothing but its identity.
    /// </summary>
    public class ExerciseTemplate { }
}

namespace TellaDor.HUD
{
    public class AbstractHComponentDescriptor { }

    public enum Status { }
}

namespace TellaDor.Services
{
    public interface IInputService { }
}

namespace TellaDor.Services.EnvironmentService
{
    public interface IModifierEnvironment { }
}
