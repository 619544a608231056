using System.Collections.Generic;

namespace SimuZen.Services
{
    public interface IContextService
    {
        /// <summary>Exercise parameters as the exercise was launched.</summary>
        Dictionary<string, string> OriginalExerciseParameteres { get; }
        /// <summary>Exercise parameters as they stand now.</summary>
        Dictionary<string, string> ModifiedExerciseParameteres { get; }
    }

    /// <summary>
    /// Holds the exercise parameters, given as KEY=VALUE words; other words are ignored.
    /// </summary>
    public class ContextService : IContextService
    {
        public Dictionary<string, string> OriginalExerciseParameteres { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> ModifiedExerciseParameteres { get; }

        public ContextService(IEnumerable<string> words)
        {
            foreach (var word in words)
            {
                int split = word.IndexOf('=');
                if (split > 0) OriginalExerciseParameteres[word.Substring(0, split)] = word.Substring(split + 1);
            }
            ModifiedExerciseParameteres = new Dictionary<string, string>(OriginalExerciseParameteres);
        }
    }
}
