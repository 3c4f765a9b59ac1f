/*
 * Two static checks compare the end of the full name of the assembly that defines int with fixed
 * token strings. Each namespace holds an identical DesignerUtil class.
 */
namespace TrafoProfilStructureUtil {

    public class DesignerUtil {
        /// <summary>
        /// The full name ends with its PublicKeyToken entry, so only that token is compared, and
        /// upper-casing makes the comparison ignore case.
        /// </summary>
        public static bool IsDesignTime()
        {
            System.Reflection.Assembly assembly = typeof(int).Assembly;
            if(assembly != null)
            { 
                if(assembly.FullName.ToUpper().EndsWith("B77A5C561934E089"))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks a different token suffix. The two methods are independent, so both return false
        /// when the name ends with neither.
        /// </summary>
        public static bool IsRunTime()
        {
            System.Reflection.Assembly assembly = typeof(int).Assembly;
            if (assembly != null)
            {
                if (assembly.FullName.ToUpper().EndsWith("969DB8053D3322AC"))
                    return true;
            }
            return false;
        }
    }
}
namespace OperatorStructureUtil {

    public class DesignerUtil {
        public static bool IsDesignTime()
        {
            System.Reflection.Assembly assembly = typeof(int).Assembly;
            if (assembly != null)
            {
                if (assembly.FullName.ToUpper().EndsWith("B77A5C561934E089"))
                    return true;
            }
            return false;
        }

        public static bool IsRunTime()
        {
            System.Reflection.Assembly assembly = typeof(int).Assembly;
            if (assembly != null)
            {
                if (assembly.FullName.ToUpper().EndsWith("969DB8053D3322AC"))
                    return true;
            }
            return false;
        }
    }
}
