using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using log4net;

namespace Peldetix.Toolbox.Library.Helpers
{
    /// <summary>
    /// Two ways of copying: a deep copy through binary serialization, and a shallow copy of public
    /// property values matched by name.
    /// </summary>
    public static class Cloner
    {
        private static ILog log = LogManager.GetLogger(typeof(Cloner));
        private const string COPY_CONTRACT_ERROR_STRING = "Source object is type of \"{0}\", expected \"{1}\"";

        /// <summary>
        /// Deep copy of the whole object graph. Every object reachable from source must be
        /// serializable, or Serialize throws.
        /// </summary>
        public static T Clone<T>(T source)
        {
            // This checks the declared type T, not the runtime type of source. It runs before the
            // null check, so a null of a non-serializable T still throws.
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("'source' must be serializable.", "source");
            }

            BinaryFormatter formatter = new BinaryFormatter();

            if (source == null)
            {
                return default(T);
            }

            using (System.IO.Stream stream = new System.IO.MemoryStream())
            {
                formatter.Serialize(stream, source);
                // Rewind so Deserialize reads from the first byte just written.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Copys member values by type from source obj to destination obj.
        /// </summary>
        /// <typeparam name="T">Both obj have to match the type</typeparam>
        /// <param name="source">The objec to be clone/copy</param>
        /// <param name="destination">The object which members should be set by source member values</param>
        /// <returns></returns>
        public static bool CopyTo<T>(T source, T destination) where T : class
        {
            // Both sides have the same type, names must match exactly, and null values are copied
            // over.
            return CopyValues(source, destination, false, false);
        }

        /// <summary>
        /// Copys member values by type from source obj to destination obj.
        /// </summary>
        /// <typeparam name="T">Both can different types</typeparam>
        /// <param name="source">The objec to be clone/copy</param>
        /// <param name="destination">The object which members should be set by source member values</param>
        /// <returns></returns>
        public static Task<bool> CopyValuesAsync<T1, T2>(T1 source, T2 destination) where T1 : class where T2 : class
        {
            return Task.Run(() =>
            {
                return CopyValues(source, destination, false, false);
            });
        }

        /// <summary>
        /// Copys member values by type from source obj to destination obj.
        /// </summary>
        /// <typeparam name="T">Both can different types</typeparam>
        /// <param name="source">The objec to be clone/copy</param>
        /// <param name="destination">The object which members should be set by source member values</param>
        /// <returns></returns>
        public static bool CopyValues<T1, T2>(T1 source, T2 destination) where T1 : class where T2 : class
        {
            return CopyValues(source, destination, false, false);
        }

        /// <summary>
        /// Copys member values by type from source obj to destination obj.
        /// </summary>
        /// <typeparam name="T">Both can different types</typeparam>
        /// <param name="source">The objec to be clone/copy</param>
        /// <param name="destination">The object which members should be set by source member values</param>
        /// <param name="ignorePropertyNameCase">If true, same property names with different cases will be detected</param>
        /// <returns></returns>
        public static Task<bool> CopyValuesAsync<T1, T2>(T1 source, T2 destination, bool ignorePropertyNameCase) where T1 : class where T2 : class
        {
            return Task.Run(() =>
            {
                return CopyValues(source, destination, ignorePropertyNameCase, false);
            });
        }

        /// <summary>
        /// Copys member values by type from source obj to destination obj.
        /// </summary>
        /// <typeparam name="T">Both can different types</typeparam>
        /// <param name="source">The objec to be clone/copy</param>
        /// <param name="destination">The object which members should be set by source member values</param>
        /// <param name="ignorePropertyNameCase">If true, same property names with different cases will be detected</param>
        /// <returns></returns>
        public static bool CopyValues<T1, T2>(T1 source, T2 destination, bool ignorePropertyNameCase) where T1 : class where T2 : class
        {
            return CopyValues(source, destination, ignorePropertyNameCase, false);
        }

        /// <summary>
        /// Copys member values by type from source obj to destination obj.
        /// </summary>
        /// <typeparam name="T">Both can different types</typeparam>
        /// <param name="source">The objec to be clone/copy</param>
        /// <param name="destination">The object which members should be set by source member values</param>
        /// <param name="ignorePropertyNameCase">If true, same property names with different cases will be detected</param>
        /// <returns></returns>
        public static async Task CopyValuesAsync<T1, T2>(T1 source, T2 destination, bool ignorePropertyNameCase, bool ignoreNullValue) where T1 : class where T2 : class
        {
            // This overload returns a plain Task. The bool from CopyValues is dropped, so callers
            // cannot see whether every value was set.
            await Task.Run(() =>
            {
                return CopyValues(source, destination, ignorePropertyNameCase, ignoreNullValue);
            });
        }

        /// <summary>
        /// Copys member values by type from source obj to destination obj.
        /// </summary>
        /// <typeparam name="T">Both can different types</typeparam>
        /// <param name="source">The objec to be clone/copy</param>
        /// <param name="destination">The object which members should be set by source member values</param>
        /// <param name="ignorePropertyNameCase">If true, same property names with different cases will be detected</param>
        /// <returns></returns>
        public static bool CopyValues<T1, T2>(T1 source, T2 destination, bool ignorePropertyNameCase, bool ignoreNullValue) where T1 : class where T2 : class
        {
            // Returns false when at least one set value reads back with the wrong null-ness.
            // Unmatched, ambiguous and read-only destination properties are skipped without
            // affecting the result.
            log.Info(string.Format("Cloning values for objects from source {0} to destination {1}", source, destination));
            // if true case insensitive, if false ordinal is used
            StringComparison nameComparison = ignorePropertyNameCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            var properties = source.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            var destinationType = destination.GetType();
            var success = true;

            foreach (var sourceProperty in properties)
            {
                log.Info(string.Format("Cloning property {0}", sourceProperty.Name));
                var destinationProperties = destinationType.GetProperties();
                // With ignorePropertyNameCase, destination properties such as "Name" and "name"
                // give two matches. Such ambiguous properties are skipped without a log entry.
                if (destinationProperties.Count(p => p.Name.Equals(sourceProperty.Name, nameComparison)) <= 1)
                {
                    // The count is at most one here, so SingleOrDefault cannot throw.
                    var destinationProperty = destinationType.GetProperties().SingleOrDefault(p => p.Name.Equals(sourceProperty.Name, nameComparison));
                    if (destinationProperty == null)
                    {
                        log.Warn(string.Format("Destination property {0} on object {1} not found.", sourceProperty.Name, destination));
                        continue;
                    }

                    //  "destinationProperty.CanWrite" doesn't seem to return the right value on controls.
                    if (destinationProperty.GetSetMethod() != null)
                    {
                        // A getter that throws does so here, outside the try, and the exception
                        // reaches the caller.
                        var value = sourceProperty.GetValue(source, null);

                        // With ignoreNullValue, a null source value leaves the destination's
                        // current value untouched.
                        if (value == null && ignoreNullValue)
                            continue;

                        try
                        {
                            // A type mismatch between same-named properties makes SetValue throw
                            // ArgumentException, which the catch below does not handle.
                            destinationProperty.SetValue(destination, value, null);
                            var valueAfter = destinationProperty.GetValue(destination, null);
                            // Only null-ness is compared, so a setter that stores a different
                            // non-null value still counts as set.
                            var valueWasSet = value == null ? valueAfter == null : valueAfter != null;
                            if (!valueWasSet) log.Error(string.Format("Failed to set property {0} with current value {1} to new value {2}", destinationProperty, value, valueAfter));
                            success &= valueWasSet;
                        }
                        catch (TargetInvocationException e)
                        {
                            // A throwing setter is logged but leaves success as it was.
                            log.Warn("Cloner exception message: " + e.Message, e);
                        }
                    }
                }
            }
            return success;
        }
    }
}
