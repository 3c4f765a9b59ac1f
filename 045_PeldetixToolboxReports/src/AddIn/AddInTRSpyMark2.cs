/*
 * A preview add-in that stores a parent form, driver and group name, and opens a measurement
 * overview of the device's data. The overview is given the TRSpyDataAdapter and TRSpy Report
 * types. The full constructor stores its arguments and can open the preview at once. The
 * parameterless constructor passes nulls and false, so it shows nothing. Errors from the overview
 * go to an error message box rather than to the caller.
 */
using System;
using System.Windows.Forms;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Reports.Report;
using Peldetix.Toolbox.Device.TRSpyMark2;
using Peldetix.Toolbox.Reports.Devices.TRSpy;

namespace Peldetix.Toolbox.Reports.AddIn
{
    public class AddInTRSpyMark2 : IPreviewInterface
    {
        private readonly Form parent;
        private readonly IDriver driver;
        private readonly string groupName;

        #region IPreviewInterface Members
        public AddInTRSpyMark2(Form parent, IDriver driver, string groupName, bool showOverview)
        {
            this.parent = parent;
            this.driver = driver;
            this.groupName = groupName;

            // Fields are assigned first, so the object already holds its values when the preview
            // opens; with false, the caller must call ShowSpyDataPreview itself.
            if (showOverview)
            {
                this.ShowSpyDataPreview(parent, driver, groupName);
            }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public AddInTRSpyMark2() : this(null, null, null, false)
        {
        }

        /// <summary>
        /// Shows the measurement overview
        /// </summary>
        /// <param name="parent">The parent form</param>
        /// <param name="driver">The device driver</param>
        /// <param name="groupName">The name of the measurement group</param>
        public void ShowSpyDataPreview(Form parent, IDriver driver, string groupName)
        {
            // The using block disposes the overview once the call returns or throws.
            using (MeasurementOverview measurementOverview = new MeasurementOverview())
            {
                try
                {
                    // The adapter and report are passed as types for the overview to use, and
                    // driver and groupName come from this method's arguments rather than the
                    // stored fields.
                    measurementOverview.ShowMeasurementOverview(driver, typeof(TRSpyDataAdapter), typeof(Devices.TRSpy.Report), groupName);
                }
                catch (Exception e)
                {
                    // Any exception is caught and only its message shown, under the caption
                    // "Preview".
                    MessageBoxFactory.ShowError(e.Message, "Preview");
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the device driver
        /// </summary>
        public IDriver Driver
        {
            // Null when the parameterless constructor was used.
            get { return this.driver; }
        }

        /// <summary>
        /// Gets the name of the group to show
        /// </summary>
        public string GroupName
        {
            get { return this.groupName; }
        }
    }
}
