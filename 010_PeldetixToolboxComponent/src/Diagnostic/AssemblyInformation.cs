/*
 * Reads assembly-level metadata attributes from the process's entry assembly and exposes each one
 * as a static string property. Each attribute property asks the shared _asm field for one
 * attribute type and returns that attribute's value, or an empty string when the assembly does not
 * declare it. Version instead reads the assembly name, so it needs no attribute lookup. The
 * assembly is fetched once and reused by every property.
 */
using System;
using System.Reflection;
namespace Peldetix.Toolbox.Component.Diagnostic
{
    public static class AssemblyInformation
    {
        public static string Title
        {
            get
            {
                // The inherit flag is true, and only the first returned attribute is used even if
                // several come back.
                object[] attributes = _asm.GetCustomAttributes(typeof(AssemblyTitleAttribute), true);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    return titleAttribute.Title;
                }
                // An absent attribute yields an empty string rather than null, so callers can
                // display or concatenate the result directly.
                return string.Empty;
            }
        }

        public static string Description
        {
            get
            {
                object[] attributes = _asm.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), true);
                if (attributes.Length > 0)
                {
                    AssemblyDescriptionAttribute descriptionAttribute = (AssemblyDescriptionAttribute)attributes[0];
                    return descriptionAttribute.Description;
                }
                return string.Empty;
            }
        }

        public static string Configuration
        {
            get
            {
                object[] attributes = _asm.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), true);
                if (attributes.Length > 0)
                {
                    AssemblyConfigurationAttribute configAttribute = (AssemblyConfigurationAttribute)attributes[0];
                    return configAttribute.Configuration;
                }
                return string.Empty;
            }
        }

        public static string Company
        {
            get
            {
                object[] attributes = _asm.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true);
                if (attributes.Length > 0)
                {
                    AssemblyCompanyAttribute companyAttribute = (AssemblyCompanyAttribute)attributes[0];
                    return companyAttribute.Company;
                }
                return string.Empty;
            }
        }

        public static string Product
        {
            get
            {
                object[] attributes = _asm.GetCustomAttributes(typeof(AssemblyProductAttribute), true);
                if (attributes.Length > 0)
                {
                    AssemblyProductAttribute productAttribute = (AssemblyProductAttribute)attributes[0];
                    return productAttribute.Product;
                }
                return string.Empty;
            }
        }

        public static string Copyright
        {
            get
            {
                object[] attributes = _asm.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true);
                if (attributes.Length > 0)
                {
                    AssemblyCopyrightAttribute copyrightAttribute = (AssemblyCopyrightAttribute)attributes[0];
                    return copyrightAttribute.Copyright;
                }
                return string.Empty;
            }
        }

        public static string Trademark
        {
            get
            {
                object[] attributes = _asm.GetCustomAttributes(typeof(AssemblyTrademarkAttribute), true);
                if (attributes.Length > 0)
                {
                    AssemblyTrademarkAttribute trademarkAttribute = (AssemblyTrademarkAttribute)attributes[0];
                    return trademarkAttribute.Trademark;
                }
                return string.Empty;
            }
        }

        public static string Version => _asm.GetName().Version.ToString();

        /// <summary>
        /// GetEntryAssembly gives the host executable's assembly rather than this library's, so all
        /// values describe the running application. The field is initialized once, when the class
        /// is first used.
        /// </summary>
        private static readonly Assembly _asm = Assembly.GetEntryAssembly();
    }
}
