/*
 * Holds named, typed values for a plugin. A derived contract declares its name/type pairs once and
 * fills them with SetValue. Readers fetch a value by name, by name and type, or by generic type,
 * and any failed lookup falls back to a supplied default.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeRex.Plugins
{
    [Serializable]
    public class PluginContract
    {
        /// <summary>
        /// Each key pairs a setting name with its declared type, so one name may appear under two
        /// types. Every value starts as null until SetValue stores one.
        /// </summary>
        private Dictionary<KeyValuePair<string, Type>, object> contractDict;

        protected void CreateContractDict(Dictionary<string, Type> contractKeys)
        {
            // Calling either overload again adds to the existing keys, and a pair that is already
            // present makes Dictionary.Add throw ArgumentException.
            contractDict = contractDict ?? new Dictionary<KeyValuePair<string, Type>, object>();

            foreach (var item in contractKeys)
            {
                this.contractDict.Add(item, null);
            }
        }

        protected void CreateContractDict(params KeyValuePair<string, Type>[] contractKeys)
        {
            this.contractDict = contractDict ?? new Dictionary<KeyValuePair<string, Type>, object>();

            foreach (var item in contractKeys)
            {
                this.contractDict.Add(item, null);
            }
        }

        protected void SetValue<T>(string key, T value)
        {
            // If no key matches the name and T, kvp is the default pair, whose null name is refused.
            KeyValuePair<string, Type> kvp = this.GetKeysByType<T>().FirstOrDefault(x => x.Key == key);

            if (kvp.Key == null)
            {
                throw new ArgumentException($"{key} is not declared for {typeof(T).Name}.", nameof(key));
            }
            this.contractDict[kvp] = value;
        }

        public IDictionary<string, Type> GetKeyDictionary()
        {
            return contractDict.Keys.ToDictionary(key => key.Key, key => key.Value);
        }
        private KeyValuePair<string, Type> GetKeyByName(string name)
        {
            return contractDict.Keys.Where(key => key.Key == name).FirstOrDefault();
        }

        private IEnumerable<KeyValuePair<string, Type>> GetKeysByType<T>()
        {
            return GetKeysByType(typeof(T));
        }

        private IEnumerable<KeyValuePair<string, Type>> GetKeysByType(Type t)
        {
            return this.contractDict.Keys.Where(key => key.Value == t);
        }

        /// <summary>
        /// Any failure returns defaultValue. An unmatched name gives the default pair, whose null
        /// key makes the indexer throw, and converting a stored null to a value type makes
        /// Convert.ChangeType throw.
        /// </summary>
        private object GetValue(IEnumerable<KeyValuePair<string, Type>> keys, string key, object defaultValue)
        {
            try
            {
                KeyValuePair<string, Type> kvp = keys.FirstOrDefault(x => x.Key == key);

                return Convert.ChangeType(this.contractDict[kvp], kvp.Value);
            }
            catch
            {
                return defaultValue;
            }
        }

        public object GetValue(string key, object defaultValue = null)
        {
            // This overload matches by name alone, so when a name is declared under two types the
            // first pair found is used.
            return GetValue(new[] { GetKeyByName(key) }, key, defaultValue);
        }

        public T GetValue<T>(string key, T defaultValue = default(T))
        {
            // For example, a key "Port" declared as int and set to 8080 returns 8080 here, while
            // GetValue<string>("Port") finds no string key and returns the default.
            return (T)GetValue(GetKeysByType<T>(), key, defaultValue);
        }

        public object GetValue(Type type, string key, object defaultValue = null)
        {
            return GetValue(GetKeysByType(type), key, defaultValue);
        }
    }
}
