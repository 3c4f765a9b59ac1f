// Stand-in for DevExpress.Data (DevExpress data layer): the enumerations the grid columns of the
// RemoteApp (044) name.
namespace DevExpress.Data
{
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }

    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }
}
