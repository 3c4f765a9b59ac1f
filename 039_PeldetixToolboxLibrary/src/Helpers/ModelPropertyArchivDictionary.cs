namespace Peldetix.Toolbox.Library.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using log4net;
    using Peldetix.Toolbox.Library.Common;

    /// <summary>
    /// Provides the possibility to remember property values and reload them in the future.
    /// Is a singleton.
    /// </summary>
    public class ModelPropertyArchivDictionary : Dictionary<object, Dictionary<string, object>>, IModelPropertyArchivDictionary
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ModelPropertyArchivDictionary));
        /// <summary>
        /// volatile plus the second null check inside the lock means only one instance is created,
        /// and other threads see it fully built.
        /// </summary>
        private static volatile ModelPropertyArchivDictionary instance;
        /// <summary>
        /// This also guards every read and write of the dictionary. Monitor locks are re-entrant,
        /// so LoadProperties can call GetPropertyArchiv while holding it.
        /// </summary>
        private static readonly object mLock = new object();

        /// <summary>
        /// Event is getting fired when a properties save process is finished.
        /// </summary>
        public event EventHandler PropertiesSaved;

        public static ModelPropertyArchivDictionary GetInstance()
        {
            if (instance == null)
            {
                lock (mLock)
                {
                    if (instance == null)
                    {
                        instance = new ModelPropertyArchivDictionary();
                    }
                }
            }

            return instance;
        }

        /// <summary>
        /// Updates the new value for the property on the owner.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Can be ignored, exception will be logged.")]
        public bool ChangePropertyValue(object owner, object key, string propertyName)
        {
            try
            {
                lock (mLock)
                {
                    if (ContainsKey(key))
                    {
                        var propertyStorage = this[key];
                        // First throws when propertyName was never archived for this key, and the
                        // catch below turns that into false.
                        var property = propertyStorage.First(t => t.Key == propertyName);
                        propertyStorage.Remove(property.Key);
                        // Stores the owner's current value. It throws if owner has no property of
                        // that name, which also ends in false.
                        propertyStorage.Add(property.Key, owner.GetType().GetProperty(propertyName).GetValue(owner, null));
                        this[key] = propertyStorage;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
                return false;
            }
        }

        public bool ContainstPropertyArchiv(object key)
        {
            lock (mLock)
            {
                return ContainsKey(key);
            }
        }

        /// <summary>
        /// Gets the dictionary of all properties name and values of the reference of the key object.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public IDictionary<string, object> GetPropertyArchiv(object key)
        {
            Dictionary<string, object> value;
            lock (mLock)
            {
                // Returns the inner dictionary itself, not a copy, so changes by the caller alter
                // the archive. Returns null when the key is unknown.
                TryGetValue(key, out value);
            }
            return value;
        }

        /// <summary>
        /// Assigns the properties of the object to be reloaded, the value of the remembered properties are not equal to null.
        /// </summary>
        /// <param name="key">The property archiv reference.</param>
        /// <param name="objectToReload">The object that contains properties to be reloaded.</param>
        /// <param name="excludeProperties">An array of <see cref="String"/> object containing the names of the properties we do not want to load.</param>
        /// <returns>True if assign successful, otherwise false</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Can be ignored, exception will be logged.")]
        public bool LoadProperties(object key, object objectToReload, params string[] excludeProperties)
        {
            try
            {
                lock (mLock)
                {
                    if (ContainsKey(key))
                    {
                        var archivedValues = GetPropertyArchiv(key);

                        foreach (var item in objectToReload.GetType().GetProperties())
                        {
                            // Only properties with a public setter that are not excluded are
                            // restored.
                            if (item.GetSetMethod() != null && !excludeProperties.Contains(item.Name))
                            {
                                if (archivedValues.ContainsKey(item.Name))
                                {
                                    archivedValues.TryGetValue(item.Name, out object archivedValue);
                                    // Archived nulls are never written back, so a property cannot
                                    // be reset to null from the archive.
                                    if (archivedValue != null)
                                    {
                                        item.SetValue(objectToReload, archivedValue);
                                    }
                                }
                                else
                                {
                                    // Stops at the first settable property missing from the
                                    // archive. Properties already assigned in this loop keep their
                                    // new values.
                                    return false;
                                }
                            }
                        }
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
                return false;
            }
        }

        /// <summary>
        /// Remembers the current values of the properties of the provided object.
        /// </summary>
        /// <param name="key">The property archiv reference.</param>
        /// <param name="propertyOwner">The object where to find the properties.</param>
        /// <param name="isAsync">When async == false we block the method thread. Make sure to use the propertiesSaved event listener</param>
        public void RememberPropertyValues(object key, object propertyOwner, bool isAsync)
        {
            Action action = () =>
            {
                // Null keys are rejected before any property is read.
                CheckKey(key);

                var dictionary = new Dictionary<string, object>();

                // Reads every public property, including get-only ones, outside the lock. Two
                // properties with the same name, such as one hiding a base member, make Add throw.
                foreach (var item in propertyOwner?.GetType().GetProperties())
                {
                    var property = item.GetValue(propertyOwner, null);
                    dictionary.Add(item.Name, property);
                }

                lock (mLock)
                {
                    // An existing archive is merged: values are overwritten by name, and entries
                    // absent from the owner are kept.
                    if (ContainsKey(key))
                    {
                        foreach (var item in dictionary)
                        {
                            this[key][item.Key] = item.Value;
                        }
                    }
                    else
                    {
                        Add(key, dictionary);
                    }
                }
                // The event is raised only in async mode, after the lock is released.
                if (isAsync && PropertiesSaved != null)
                {
                    PropertiesSaved?.Invoke(this, EventArgs.Empty);
                }
            };
            if (isAsync)
            {
                TaskHelper.RunSimpleTaskAsync(action, GetType(), "RememberPropertyValues");
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Removes the archive reference and it's property values if the reference does exist.
        /// </summary>
        /// <param name="key">The property archiv refrence.</param>
        public void RemovePropertyArchiv(object key)
        {
            // Throws ToolboxException for a null key; a key that is not archived is ignored.
            CheckKey(key);
            lock (mLock)
            {
                if (Keys.Contains(key))
                {
                    Remove(key);
                }
            }
        }

        private static void CheckKey(object key)
        {
            if (key == null)
            {
                throw new ToolboxException("Key can't be null");
            }
        }
    }
}
