/*
 * Holds two GUID-format key strings as static readonly fields that other code shares.
 */
namespace Peldetix.Toolbox.Module.Sequence.Common
{
    public static class ActivityNotifications
    {
        public static readonly string ACTIVITY_EXECUTION = "{392FB73F-5B31-4115-89D3-83E9494D5CDB}";
        public static readonly string WR__MATRIX_LOCATION = "{4F8A5669-AE89-4A22-BF64-0FE155391D72}";
    }
}
