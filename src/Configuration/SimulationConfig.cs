/*
 * Holds the simulation's configuration: the parameter database and scenery settings given at
 * construction, plus a flat key-to-string table filled from each Param's Value. The typed
 * TryGetValue overloads all read that table and parse with the invariant culture (bool by its own
 * parse). They return false and a default value when the key is missing or the text does not
 * parse. Loading again overwrites keys already held and never clears the table.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services.SceneryService;

namespace SimuZen.Configuration
{
    public interface IConfiguration : ISimulationConfig
    {
        SimParametersDB OriginalSimParametersDB { get; }
        /// <summary>The scenery's setting of type T, or null when the scenery has none.</summary>
        T GetSetting<T>() where T : ScenerySetting;
    }

    public class SimulationConfig : IConfiguration
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly List<ScenerySetting> _settings;

        public SimParametersDB OriginalSimParametersDB { get; }

        public SimulationConfig(SimParametersDB parameters, IEnumerable<ScenerySetting> scenerySettings)
        {
            OriginalSimParametersDB = parameters;
            _settings = scenerySettings.ToList();
        }

        /// <summary>
        /// Returns the first setting of type T in the order the settings were given; an instance of
        /// a subclass of T also matches.
        /// </summary>
        public T GetSetting<T>() where T : ScenerySetting => _settings.OfType<T>().FirstOrDefault();

        public void LoadConfigurationParameters(Dictionary<string, Param> configParameters)
        {
            // Only each Param's Value is kept, not its Values list; a key loaded twice keeps the
            // later value.
            foreach (var parameter in configParameters) _values[parameter.Key] = parameter.Value.Value;
        }

        public void LoadConfigurationRestringedParameters(Dictionary<string, Param> configParameters) =>
            LoadConfigurationParameters(configParameters);

        public bool TryGetValue(string key, out string value) => _values.TryGetValue(key, out value);

        public bool TryGetValue(string key, out int value)
        {
            value = 0;
            // Example: "12" gives 12 and true, while "1.5" or "1,000" gives 0 and false because
            // the integer style allows neither a decimal point nor thousands separators.
            return TryGetValue(key, out string text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        public bool TryGetValue(string key, out bool value)
        {
            value = false;
            return TryGetValue(key, out string text) && bool.TryParse(text, out value);
        }

        public bool TryGetValue(string key, out float value)
        {
            value = 0f;
            // "1.5" parses as 1.5 whatever the machine's culture; "1,5" fails, as does a missing
            // key, and both leave 0.
            return TryGetValue(key, out string text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>A list-valued key holds its items separated by commas.</summary>
        public bool TryGetValue(string key, out string[] value)
        {
            // Example: "a, b,c" gives ["a","b","c"]; empty text gives one empty item, and a
            // missing key gives null and false.
            value = TryGetValue(key, out string text) ? text.Split(',').Select(s => s.Trim()).ToArray() : null;
            return value != null;
        }
    }
}
