using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Peldetix.Library.CE.Resources
{
    /// <summary>
    /// Represents a resource manager that provides convenient access to culture-specific resources at run time.
    /// </summary>
    public class ComponentResourceManager : System.ComponentModel.ComponentResourceManager
    {
        /// <summary>
        /// Static, so one culture is shared by every instance and every form that uses this class.
        /// </summary>
        private static CultureInfo _cultureInfo;

        /// <summary>
        /// Initializes a new instance of the ComponentResourceManager class with the 
        /// initial resource type
        /// </summary>
        /// <param name="t">The embedded resource to look for</param>
        public ComponentResourceManager(Type t)
            : base(t)
        {
        }

        /// <summary>
        /// Gets or sets the culture to use for resource lookups.
        /// </summary>
        public static CultureInfo Culture
        {
            get { return _cultureInfo; }
            set { _cultureInfo = value; }
        }

        /// <summary>
        /// Applies the resources for the specified object.  The culture is 
        /// retrieved from the property <c>ComponentResourceManager.Culture</c>
        /// </summary>
        /// <param name="value">The object to get resources for.</param>
        /// <param name="objectName">the name to use for looking up the resources</param>
        public void ApplyResources(object value, string objectName)
        {
            // Uses whatever Culture holds at call time; forms already built keep their resources
            // until this is called again.
            base.ApplyResources(value, objectName, _cultureInfo);
        }
    }
}
