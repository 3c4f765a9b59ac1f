/*
 * Describes a store of saved property values kept per key. It can remember an owner's values,
 * check for them, read them, reload them into an object or drop them, and it raises
 * PropertiesSaved.
 */
using System;
using System.Collections.Generic;

namespace Peldetix.Toolbox.Library.Helpers
{
    public interface IModelPropertyArchivDictionary
    {
        event EventHandler PropertiesSaved;

        bool ChangePropertyValue(object owner, object key, string propertyName);
        bool ContainstPropertyArchiv(object key);

        IDictionary<string, object> GetPropertyArchiv(object  key);
        void RememberPropertyValues(object key, object propertyOwner, bool isAsync);
        void RemovePropertyArchiv(object key);

        /// <summary>
        /// Exclude names the properties that are left out of the reload.
        /// </summary>
        bool LoadProperties(object key, object objectToReload, params string[] exclude);
    }
}
