using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace IDComponent.AppResource
{
    /// <summary>
    /// A table of named strings read from a key=value file shipped inside LanvaRen.
    /// </summary>
    public class ResourceDictionary
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// Gets the product's named resources.
        /// </summary>
        public static ResourceDictionary Resources { get; } = new ResourceDictionary("Resources.txt");

        public ResourceDictionary(string fileName)
        {
            using (var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(fileName)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                    {
                        values[line.Substring(0, separator)] = line.Substring(separator + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value named by key, or an empty string for an unknown key.
        /// </summary>
        public string GetResource(string key)
        {
            return values.TryGetValue(key, out string value) ? value : string.Empty;
        }
    }
}
