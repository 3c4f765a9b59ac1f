/*
 * Declares the row-change delegate types of a typed DataSet, plus helpers that classify the
 * running environment by the full name of the assembly defining int.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace Peldetix.DataAdapter {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TrafoProfilStructure : DataSet {
        public delegate void WindingSystemRowChangeEventHandler(object sender, WindingSystemRowChangeEvent e);
        
        public delegate void WSPhaseRowChangeEventHandler(object sender, WSPhaseRowChangeEvent e);
    }
}

namespace TrafoProfilStructureUtil {
    public class DesignerUtil {
        public static bool IsDesignTime() {
            System.Reflection.Assembly assem = typeof(int).Assembly;
            // Upper-casing the full name makes the suffix comparison ignore case; a null assembly
            // gives false.
            if ((assem != null) 
                        && assem.FullName.ToUpper().EndsWith("B77A5C561934E089")) {
                return true;
            }
            return false;
        }
		
        /// <summary>
        /// Tests a different suffix independently, so both checks can return false; this is not
        /// simply the negation of IsDesignTime.
        /// </summary>
        public static bool IsRunTime() {
            System.Reflection.Assembly assem = typeof(int).Assembly;
            if ((assem != null) 
                        && assem.FullName.ToUpper().EndsWith("969DB8053D3322AC")) {
                return true;
            }
            return false;
        }
    }

}
