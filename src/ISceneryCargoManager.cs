using System;
using System.Collections.Generic;

/// <summary>
/// Provides interactions for SceneryCargo, which is added to Vehicule.
/// keeps track of cargo unloaded, calculates mining level, provides other related information and many more.
/// </summary>
public interface ISceneryCargoManager
{
    /// <summary>
    /// Represents the earth the excavator is currently holding.
    /// </summary>
    float CargoInVehicle { get; }

    /// <summary>
    /// Amount of sand/material the excavator has unloaded on the dumpers since last clear.
    /// </summary>
    float SandUnloadedOnDumper { get; }

    /// <summary>
    /// Amount of rocks material the excavator has unloaded on the dumpers since last clear.
    /// </summary>
    float RocksUnloadedOnDumper { get; }

    /// <summary>
    /// Amount of sand material the excavator has unloaded on the ground.
    /// </summary>
    float SandUnloadedOnGround { get; }

    /// <summary>
    /// Amount of rocks the excavator has unloaded on the ground.
    /// </summary>
    float RocksUnloadedOnGround { get; }

    /// <summary>
    /// Amount of cargo excavator has crushed.
    /// </summary>
    float MaterialUnloadedOnCrusher { get; }

    /// <summary>
    /// Dumpers load level set because of Control PI change;
    /// </summary>
    float DumpersLoadLevelSettedFromPI { get; }

    /// <summary>
    /// Gets number of times excavators have filled the dumpers.
    /// </summary>
    int LoadCyclesCounter { get; }

    /// <summary>
    /// Gets the amount of cargo wasted i.e. unloaded on ground.
    /// </summary>
    float WastedCargo { get; }

    /// <summary>
    /// Gets the total number of cargo the excavator has unloaded.
    /// </summary>
    float CargoUnloaded { get; }

    /// <summary>
    /// Raised with no arguments; handlers read the new level from the properties above.
    /// </summary>
    event Action OnDumpersLoadLevelChanged;

    /// <summary>
    /// Fires when user <- PIC clears the dumpers load.
    /// </summary>
    event Action<float[]> OnUserClearDumpersLoad;

    /// <summary>
    /// Carries a float value describing the unload that just happened.
    /// </summary>
    event Action<float> OnShovelUnloaded;

    /// <summary>
    /// Entry point for a user-requested clear of the dumpers, as distinct from the fixed load
    /// levels set below.
    /// </summary>
    void SetDumpersEmptyFromUser();

    /// <summary>
    /// Fixed presets from empty to full in quarter steps: 0, 25, 50, 75 and 100 percent.
    /// </summary>
    void SetDumpersLoadLevel0();
    void SetDumpersLoadLevel25();
    void SetDumpersLoadLevel50();
    void SetDumpersLoadLevel75();
    void SetDumpersLoadLevel100();

    /// <summary>
    /// Returns the list of Unload Zone container monitored.
    /// </summary>
    List<UnloadZoneContainer> GetUnloadZoneContainers { get; }

    /// <summary>
    /// Indicates if there is any change in Zone dimensions, active zone center, zone name in Unload zone container
    /// </summary>
    bool HasAnyZoneChange { get; }

    /// <summary>
    /// Adds Unloadzone and it's children.
    /// adds Unloadzone to unload zone container.
    /// </summary>
    /// <param name="UZContainer">Unloadzone to be added to unload zone container.</param>
    void SubscribeToCargoOperations(UnloadZoneContainer UZContainer);

    /// <summary>
    /// Removes Unloadzone and it children.
    /// removes unloadzone from unloadzone container.
    /// </summary>
    /// <param name="UZContainer">Unloadzone to be removed from the unloadzone container.</param>
    void UnsubscribeToCargoOperations(UnloadZoneContainer UZContainer);

    /// <summary>
    /// Represents reusable code that can be implemented by objects which needs to be disposed, once no longer needed.
    /// </summary>
    void Dispose();
}
