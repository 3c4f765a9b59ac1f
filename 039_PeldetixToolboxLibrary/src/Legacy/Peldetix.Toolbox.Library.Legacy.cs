/*
 * Wraps a COM component created from a program identifier and reaches it only through late
 * binding. The constructor resolves the registered type and creates one instance. Every property
 * and Run then address that instance by member name through InvokeMember, and each getter converts
 * the returned object to its declared .NET type. The type and instance are set only in the
 * constructor, so all members act on that single component for the wrapper's lifetime.
 */
using System;
using System.Reflection;

namespace Peldetix.Toolbox.Library.Legacy
{
    public class ComAddIn
    {
        /// <summary>
        /// GetTypeFromProgID returns null for an unregistered identifier, so
        /// Activator.CreateInstance then throws and no wrapper is built.
        /// </summary>
        public ComAddIn(string strProgID)
        {
            _strProgID = strProgID;

            // Get the identifier of the object we want to manipulate.
            _instanceType = System.Type.GetTypeFromProgID(strProgID);

            // Create an instance of the component.
            _instance = System.Activator.CreateInstance(_instanceType);
        }

        private string _strProgID;
        /// <summary>
        /// Member lookups happen at call time, so a name the component lacks fails only when that
        /// particular member is used.
        /// </summary>
        private System.Type _instanceType;
        private object _instance;

        public Language Language
        {
            set
            {
                // The property is write-only here, and the enum value is passed as the single
                // argument of the component's Language property setter.
                _instanceType.InvokeMember("Language",
                    BindingFlags.SetProperty, null,
                    _instance, new object[] { value });
            }
        }

        public string Caption
        {
            get
            {
                // Convert.ToString turns a null result into an empty string rather than null.
                object ret = _instanceType.InvokeMember("Caption",
                    BindingFlags.GetProperty, null,
                    _instance, new object[0]);
                return System.Convert.ToString(ret);
            }
        }

        public string ShortCaption
        {
            get
            {
                object ret = _instanceType.InvokeMember("ShortCaption",
                    BindingFlags.GetProperty, null,
                    _instance, new object[0]);
                return System.Convert.ToString(ret);
            }
        }

        public string Description
        {
            get
            {
                object ret = _instanceType.InvokeMember("Description",
                    BindingFlags.GetProperty, null,
                    _instance, new object[0]);
                return System.Convert.ToString(ret);
            }
        }

        public bool SimulationModeSupported
        {
            get
            {
                // Convert.ToBoolean maps a null result to false and any nonzero number to true, so
                // a COM value of -1 reads as true.
                object ret = _instanceType.InvokeMember("SimulationModeSupported",
                    BindingFlags.GetProperty, null,
                    _instance, new object[0]);
                return System.Convert.ToBoolean(ret);
            }
        }

        public bool ConnectionRequired
        {
            get
            {
                object ret = _instanceType.InvokeMember("ConnectionRequired",
                    BindingFlags.GetProperty, null,
                    _instance, new object[0]);
                return System.Convert.ToBoolean(ret);
            }
        }

        public bool ReconnectRequired
        {
            get
            {
                object ret = _instanceType.InvokeMember("ReconnectRequired",
                    BindingFlags.GetProperty, null,
                    _instance, new object[0]);
                return System.Convert.ToBoolean(ret);
            }
        }

        public System.Version Version
        {
            get
            {
                // The component reports its version as text, which new Version parses: "2.1.0"
                // becomes Major 2, Minor 1, Build 0, and text without at least two numeric parts
                // throws.
                object ret = _instanceType.InvokeMember("Version",
                    BindingFlags.GetProperty, null,
                    _instance, new object[0]);
                return new Version(System.Convert.ToString(ret));
            }
        }

        public string Copyright
        {
            get
            {
                object ret = _instanceType.InvokeMember("Copyright",
                    BindingFlags.GetProperty, null,
                    _instance, new object[0]);
                return System.Convert.ToString(ret);
            }
        }

        public string ModuleCode
        {
            get
            {
                object ret = _instanceType.InvokeMember("ModuleCode",
                    BindingFlags.GetProperty, null,
                    _instance, new object[0]);
                return System.Convert.ToString(ret);
            }
        }

        public string DriverClassName
        {
            get
            {
                object ret = _instanceType.InvokeMember("DriverClassName",
                    BindingFlags.GetProperty, null,
                    _instance, new object[0]);
                return System.Convert.ToString(ret);
            }
        }

        public bool Run(object interfaceObject)
        {
            // Passes interfaceObject as the only argument to the component's Run method and reads
            // the reply as a boolean, so any nonzero or true result gives true.
            object ret = _instanceType.InvokeMember("Run",
                BindingFlags.InvokeMethod, null,
                _instance, new object[] { interfaceObject });

            return System.Convert.ToBoolean(ret);
        }
    }
}
