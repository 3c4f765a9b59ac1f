/*
 * Loads the EditorResources.xaml resource dictionary from this assembly the first time it is
 * needed. It then hands out that dictionary's entries by key to every property editor in this
 * folder.
 */
using System;
using System.Windows;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    class ResourceHelper
    {
        private static volatile ResourceHelper instance;

        private static readonly object mlock = new object();

        ResourceHelper()
        {
            Load();
        }

        internal static ResourceHelper Instance
        {
            get
            {
                // Double-checked locking: the volatile field lets the unlocked check see a fully
                // built instance. The second check inside the lock stops two threads from both
                // constructing it and loading the XAML twice.
                if (instance == null)
                {
                    lock (mlock)
                    {
                        if (instance == null)
                        {
                            instance = new ResourceHelper();
                        }
                    }
                }
                return instance;
            }
        }

        public ResourceDictionary Source { get; private set; }

        public object GetItem(string key)
        {
            return Source[key];
        }

        /// <summary>
        /// A key missing from the dictionary makes the indexer yield null. An entry of another type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public T GetItem<T>(string key)
        {
            return (T)GetItem(key);
        }

        void Load()
        {
            var uri = new Uri("/Peldetix.Toolbox.Module.Sequence;component/Editors/EditorResources.xaml",
                UriKind.RelativeOrAbsolute);
            Source = (ResourceDictionary)Application.LoadComponent(uri);
        }
    }
}
