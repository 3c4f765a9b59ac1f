namespace Peldetix.Toolbox.Component.Dialog
{
    using System;

    using GalaSoft.MvvmLight;



    /// <summary>
    ///     ViewModel for the DirectImportDialog
    /// </summary>
    public class DirectImportDialogViewModel : ViewModelBase
    {
        #region constructors

        public DirectImportDialogViewModel(string id)
            {
            // Unlike the export dialog, this constructor does not check for design mode. The
            // connection model itself returns early in the designer.
            this.ConnectionModel = new DeviceConnectionViewModel(id);
            this.ImportModel = new ProfileImportViewModel(id);

            // to update the device in the profile import
            this.ConnectionModel.ConnectionChanged += this.ConnectionModel_ConnectionChanged;
            }

        #endregion

        #region properties

        /// <summary>
        /// 
        /// Gets the ConnectionModel
        /// 
        /// </summary>
        public DeviceConnectionViewModel ConnectionModel { get; private set; }

        /// <summary>
        /// 
        /// Gets the ImportModel
        /// 
        /// </summary>
        public ProfileImportViewModel ImportModel { get; private set; }

        #endregion

        #region methods

        /// <summary>
        ///     Connection model connection changed event handler
        ///     sets the device driver for the profile import
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">the event args</param>
        private void ConnectionModel_ConnectionChanged(object sender, EventArgs e)
        {
            // IsConnected is read when the event fires. A failed attempt has already reset it, so
            // the import model is left with a null driver.
            if(this.ConnectionModel.IsConnected)
                {
                this.ImportModel.DeviceDriver = this.ConnectionModel.DeviceDriver;
                }
            else
                {
                // The driver is cleared so that import cannot use a disconnected device.
                this.ImportModel.DeviceDriver = null;
                }
        }

        #endregion
    }
}
