using System.Windows.Forms;
using Peldetix.Toolbox.Library.Driver;

namespace Peldetix.Toolbox.Reports.AddIn
{
    /// <summary>
    /// A report preview add-in: shows the measurement overview of a device group.
    /// </summary>
    public interface IPreviewInterface
    {
        void ShowSpyDataPreview(Form parent, IDriver driver, string groupName);
    }
}
