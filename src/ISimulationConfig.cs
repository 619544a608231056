/*
 * Loads parameters from string-keyed dictionaries, in a normal or restringed variant, and reads
 * them back through typed TryGetValue overloads whose bool result tells whether the key gave a
 * value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface ISimulationConfig {
    void LoadConfigurationParameters(Dictionary<string, TellaDor.Configuration.Param> configParameters);
    void LoadConfigurationRestringedParameters(Dictionary<string, TellaDor.Configuration.Param> configParameters);
    bool TryGetValue(string key, out String value);
    bool TryGetValue(string key, out int value);
    bool TryGetValue(string key, out bool value);
    bool TryGetValue(string key, out float value);
    bool TryGetValue(string key, out string[] value);
}
