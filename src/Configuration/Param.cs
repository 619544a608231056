using System.Collections.Generic;

namespace TellaDor.Configuration
{
    /// <summary>
    /// A simulation parameter: its configured value, and for a parameter with a choice of values,
    /// the values that can be chosen.
    /// </summary>
    public class Param
    {
        public string Value;
        public List<ParamValue> Values = new List<ParamValue>();
    }

    public class ParamValue
    {
        public string Value;
        /// <summary>"1" when the scenario this value names has traffic lanes.</summary>
        public string HasTrafficLanes;
    }

    /// <summary>The simulation parameters by their ID.</summary>
    public class SimParametersDB : Dictionary<string, Param>
    {
        public Param GetParamByID(string id) => this[id];
    }
}
