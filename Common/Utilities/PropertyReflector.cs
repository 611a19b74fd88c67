/*
 * Gets and sets public properties named at run time. Each PropertyInfo is cached in a static
 * dictionary keyed by type and name, shared by every instance.
 */
using System.Collections.Concurrent;
using System.Reflection;

namespace Common.Utilities
{
    /// <summary>
    /// Reads and writes a public property by name.
    /// </summary>
    public class PropertyReflector
    {
        private static readonly ConcurrentDictionary<(Type, string), PropertyInfo> Properties = new();

        public object GetValue(object obj, string propertyName)
        {
            return Property(obj, propertyName).GetValue(obj);
        }

        public void SetValue(object obj, string propertyName, object value)
        {
            Property(obj, propertyName).SetValue(obj, value);
        }

        private static PropertyInfo Property(object obj, string propertyName)
        {
            // The name match is case-sensitive. A missing property throws ArgumentException, and
            // since the factory throws, nothing is cached. A null obj fails on GetType.
            return Properties.GetOrAdd((obj.GetType(), propertyName), key => key.Item1.GetProperty(key.Item2)
                ?? throw new ArgumentException($"{key.Item1.Name} has no property {key.Item2}", nameof(propertyName)));
        }
    }
}
