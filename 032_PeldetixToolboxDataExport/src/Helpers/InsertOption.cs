/*
 * Two placement choices, Before and After, declared as an enum.
 */
namespace Peldetix.Toolbox.DataExport.Helpers
{
    enum InsertOption
    {
        Before,
        After
    }
}
