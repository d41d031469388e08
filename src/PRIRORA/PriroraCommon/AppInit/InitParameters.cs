using System.Collections.Generic;

namespace PRIRORA.PriroraCommon.AppInit
{
    /// <summary>
    /// The named values that the init entries read, each under "EntryName.ValueName".
    /// </summary>
    public class InitParameters
    {
        private readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();

        /// <summary>
        /// Adds a parameter; a later add under the same name replaces it.
        /// </summary>
        public void AddParameter(string name, object value)
        {
            m_parameters[name] = value;
        }

        /// <exception cref="KeyNotFoundException">No parameter of that name was added.</exception>
        public T GetParameter<T>(string name)
        {
            if (!m_parameters.TryGetValue(name, out object value))
            {
                throw new KeyNotFoundException("No init parameter named '" + name + "'.");
            }
            return (T)value;
        }
    }
}
