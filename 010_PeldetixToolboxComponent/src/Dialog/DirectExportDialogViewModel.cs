namespace Peldetix.Toolbox.Component.Dialog
{
    using System;

    using GalaSoft.MvvmLight;

    /// <summary>
    ///     ViewModel for the DirectExportDialog
    /// </summary>
    internal class DirectExportDialogViewModel : ViewModelBase
    {
        #region constructors

        public DirectExportDialogViewModel(string id)
            {
            // In the designer, neither child model is created, so both properties stay null.
            if (this.IsInDesignMode)
                {
                return;
                }

            // The same dialog id is passed to both children, so one cleanup notification reaches
            // both.
            this.ConnectionModel = new DeviceConnectionViewModel(id);
            this.ProfileExportModel = new ProfileSelectionViewModel(id);

            // to update the device in the profile export
            this.ConnectionModel.ConnectionChanged += this.ConnectionModelConnectionChanged;
            }

        #endregion

        #region properties

        /// <summary>
        /// 
        /// Gets the conenctionviewmodel
        /// 
        /// </summary>
        public DeviceConnectionViewModel ConnectionModel { get; private set; }

        /// <summary>
        /// 
        /// Gets the profile selection viewmodel
        /// 
        /// </summary>
        public ProfileSelectionViewModel ProfileExportModel { get; private set; }

        #endregion

        #region methods

        /// <summary>
        ///     Connection model connection changed event handler
        ///     sets the device driver for the profile export
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">the event args</param>
        private void ConnectionModelConnectionChanged(object sender, EventArgs e)
        {
            // IsConnected is read when the event fires. After a failed attempt it is already
            // false, so the export model gets no driver.
            if(this.ConnectionModel.IsConnected)
                {
                this.ProfileExportModel.DeviceDriver = this.ConnectionModel.DeviceDriver;
                }
            else
                {
                // The driver is cleared so that export cannot use a disconnected device.
                this.ProfileExportModel.DeviceDriver = null;
                }
        }

        #endregion
    }
}
