/*
 * Lists the data, window and report actions that a command can request.
 */
namespace Peldetix.Toolbox.Library.MVVM.Command
{
    public enum DataHandlingAction
    {
        Reload,
        Update,
        /// <summary>
        /// Refresh is another name for Update and shares its value, so a switch cannot list both as
        /// cases.
        /// </summary>
        Refresh = Update,
        Show,
        Close,
        Exit,
        AddProfile,
        AddTrafoCheck,
        DeleteProfile,
        DeleteTrafoCheck,
        GenerateXpsReport,
        GenerateExcelReport,
        GenerateHtmlReprot,
        GeneratePdfReport,
        PrintReport
    }
}
