/*
 * Keeps one process-wide registry of driver plugins that MEF finds in a directory, and looks up a
 * driver by key, name, product string or USB product id. Compose must run first. It builds a
 * DirectoryCatalog and a container, fills the ImportMany list with lazy exports, marks the manager
 * composed, raises Composed and then rejects duplicate keys. All lookups read that one list, and
 * no driver is created until a caller reads a Lazy's Value. Before Compose the list is null, so
 * GetModule and the product-string and USB-id lookups return null.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.Linq;

using Peldetix.Device.Driver.Common;
#endregion
namespace Peldetix.Device.Driver
{
    public sealed class DriverManager : IDriverManager
    {
        #region Members
		
        /// <summary>
        /// Driver keys used by the product-string and USB-id lookups; each must equal the Key in a
        /// driver's metadata, compared case-insensitively.
        /// </summary>
        private const string TR_MK2 = "trmk2";
        private const string TR_MK3 = "trmk3";
        private const string WRXX = "wrxx";
        private const string CTXX = "ctxx";
        private const string CAPO = "capo";

        private static readonly object mLock = new object();
        /// <summary>
        /// volatile so the unlocked first check in Instance sees a fully constructed object
        /// published by another thread.
        /// </summary>
        private static volatile DriverManager instance;

        /// <summary>
        /// Filled by MEF in ComposeParts with one lazy export per IDriver found in the catalog;
        /// null until then.
        /// </summary>
        [ImportMany(typeof(IDriver))]
        private List<Lazy<IDriver, IDriverMetadata>> collection;

        #endregion

        #region Properties
        public static DriverManager Instance
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once the instance exists,
                // and the inner one stops two threads that both saw null from building two
                // managers.
                if (instance == null)
                {
                    lock (mLock)
                    {
                        if (instance == null)
                        {
                            instance = new DriverManager();
                        }
                    }
                }
                return instance;
            }
        }

        public List<Lazy<IDriver, IDriverMetadata>> Collection
        {
            get { return collection; }
        }

        public bool IsComposed { get; private set; }

        public CompositionContainer Container { get; private set; }

        public DirectoryCatalog Catalog { get; private set; }
        #endregion

        #region Events
        public event EventHandler Composed;
        #endregion

        #region Public Methods
        public void Compose(string path)
        {
            try
            {
                this.Catalog = new DirectoryCatalog(path);
                this.Container = new CompositionContainer(Catalog);
                Container.ComposeParts(this);
            }
            finally
            {
                // Runs even when creating the catalog or composing throws, so IsComposed and
                // Composed report that an attempt finished, not that it succeeded; listeners run
                // before the duplicate check below.
                this.IsComposed = true;
                this.Composed?.Invoke(this, EventArgs.Empty);
                if (Collection != null)
                {
                    foreach (var item in Collection)
                    {
                        // Every item is counted against the whole list. The comparison is ordinal,
                        // so keys that differ only in case pass here, while GetModule returns the
                        // first of them. An ArgumentException thrown here replaces any exception
                        // still leaving the try block.
                        if (Collection.Count(p => p.Metadata.Key == item.Metadata.Key) > 1)
                        {
                              throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Multiple drivers with key {0} found", item.Metadata.Key));  
                        }
                    }
                }
                
            }
        }

        public Lazy<IDriver, IDriverMetadata> GetModule(string key)
        {
            // Case-insensitive; with several matches the first in collection order wins.
            return Collection?.FirstOrDefault(p => string.Equals(p.Metadata.Key, key, StringComparison.InvariantCultureIgnoreCase));
        }

        public Lazy<IDriver, IDriverMetadata> GetModuleByName(string name)
        {
            // Exact name match; SingleOrDefault throws InvalidOperationException if two drivers
            // share the name.
            var result = this.Collection.SingleOrDefault(m => m.Metadata.Name == name);
            return result;
        }

        public Lazy<IDriver, IDriverMetadata> GetModuleByProductString(string productString)
        {
            Lazy<IDriver, IDriverMetadata> driver = null;
            // Example: "  TrSpy 2 " becomes "trspy 2"; null stays null and yields a null driver.
            string normalizedProductString = productString?.ToLowerInvariant().Trim();

            if (!string.IsNullOrEmpty(normalizedProductString))
            {
                // Branch order matters: "trspy" is tested before the general "tr" rule, so "trspy
                // iii" still maps to TR_MK2, while a "tr" string without "iii" matches nothing.
                if (normalizedProductString.StartsWith("trspy", StringComparison.Ordinal))
                {
                    driver = GetModule(TR_MK2);
                }

                else if (normalizedProductString.StartsWith("tr", StringComparison.Ordinal) && normalizedProductString.Contains("iii"))
                {
                    driver = GetModule(TR_MK3);
                }

                else if (normalizedProductString.StartsWith("wr", StringComparison.Ordinal))
                {
                    driver = GetModule(WRXX);
                }

                else if (normalizedProductString.StartsWith(DriverManager.CAPO, StringComparison.Ordinal))
                {
                    driver = GetModule(CAPO);
                }

                else if (normalizedProductString.StartsWith("ct", StringComparison.Ordinal))
                {
                    driver = GetModule(CTXX);
                }
            }

            return driver;
        }

        public Lazy<IDriver, IDriverMetadata> GetModuleByUsbProductId(int pid)
        {
            // Only 1447 to 1450 are mapped; any other id, including the rest that VidPidContainer
            // accepts, gives null.
            switch (pid)
            {
                case 1447:
                    return GetModule(TR_MK3);
                case 1448:
                    return GetModule(WRXX);
                case 1449:
                    return GetModule(CAPO);
                case 1450:
                    return GetModule(CTXX);
                default:
                    return null;
            }
        }
        public void Remove(string key)
        {
            // Ordinal key match, unlike GetModule's case-insensitive one.
            var toRemove = this.Collection.SingleOrDefault(p => p.Metadata.Key == key);
            if (toRemove != null)
            {
                this.Collection.Remove(toRemove);
            }
        }

        public IEnumerable<Lazy<IDriver, IDriverMetadata>> GetLoadedItems()
        {
            // Deferred filter: it yields only drivers whose Value has been read by the time the
            // result is enumerated.
            return this.Collection.Where(m => m.IsValueCreated);
        }
        #endregion

        #region Private Constructor

        private DriverManager()
        {
            this.IsComposed = false;
        }
        #endregion
    }
}
