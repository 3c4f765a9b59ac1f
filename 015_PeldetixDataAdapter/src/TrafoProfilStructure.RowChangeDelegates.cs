/*
 * Declares twelve event-handler delegate types inside the partial TrafoProfilStructure DataSet
 * class. Each takes the sender and an event-argument type with the same table prefix, such as
 * CTResultsRowChangeEvent, so each table's row-change events get their own handler signature.
 */
namespace Peldetix.DataAdapter {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TrafoProfilStructure : global::System.Data.DataSet {
/// <summary>
/// The delegates are nested types, so code outside the class names them through the DataSet, for
/// example TrafoProfilStructure.CTResultsRowChangeEventHandler.
/// </summary>
public delegate void CTResultsRowChangeEventHandler(object sender, CTResultsRowChangeEvent e);
    
        public delegate void ProfilesRowChangeEventHandler(object sender, ProfilesRowChangeEvent e);
    
        public delegate void SetupTapsRowChangeEventHandler(object sender, SetupTapsRowChangeEvent e);
    
        public delegate void TRHeaderRowChangeEventHandler(object sender, TRHeaderRowChangeEvent e);
    
        public delegate void TRResultsRowChangeEventHandler(object sender, TRResultsRowChangeEvent e);
    
        public delegate void TrafoCheckRowChangeEventHandler(object sender, TrafoCheckRowChangeEvent e);
    
        public delegate void VGRelaisConfsRowChangeEventHandler(object sender, VGRelaisConfsRowChangeEvent e);
    
        public delegate void VectorGroupsRowChangeEventHandler(object sender, VectorGroupsRowChangeEvent e);
    
        public delegate void WRHeaderRowChangeEventHandler(object sender, WRHeaderRowChangeEvent e);
    
        public delegate void WRResultsRowChangeEventHandler(object sender, WRResultsRowChangeEvent e);
    
        public delegate void WSPhaseRowChangeEventHandler(object sender, WSPhaseRowChangeEvent e);
    
        public delegate void WindingSystemRowChangeEventHandler(object sender, WindingSystemRowChangeEvent e);
    }
}
