/*
 * Looks up an environment modifier by its TModifiers type.
 */
using TellaDor.Services.EnvironmentService;

public interface IEnvironmentSetting
{
    IModifierEnvironment GetModifier(EnvironmentParams.TModifiers modifierType);
}
