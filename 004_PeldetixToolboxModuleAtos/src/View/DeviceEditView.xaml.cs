/*
 * Shows the device edit form bound to a DeviceEditViewModel, either empty for a new device or
 * filled from an existing one. The hosting window closes when the view model raises CloseView or
 * when the cancel button is pressed.
 */
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Module.Atos.ViewModel;
using System;
using System.Windows;

namespace Peldetix.Toolbox.Module.Atos.View
{
    using Device = Peldetix.Toolbox.Database.Entities.Device;

    /// <summary>
    /// Interaction logic for DeviceEditView.xaml
    /// </summary>
    public partial class DeviceEditView : DialogControlBase
    {
        #region Members
        DeviceEditViewModel model;
        #endregion Members

        #region Constructors
        public DeviceEditView()
            : base()
        {
            InitializeComponent();

            this.InitializeContext(null);
        }

        /// <summary>
        /// The chained this() already built an empty view model; this call replaces it and the
        /// DataContext with one for the given device.
        /// </summary>
        public DeviceEditView(Device device)
            : this()
        {
            this.InitializeContext(device);
        }
        #endregion Constructors

        #region Methods
        void InitializeContext(Device device)
        {
            this.model = device == null ? new DeviceEditViewModel() : new DeviceEditViewModel(device);
            this.model.CloseView += this.model_CloseView;

            this.DataContext = model;
        }

        void model_CloseView(object sender, EventArgs e)
        {
            // Detaching first means the handler runs once and the model stops holding a reference
            // to this view.
            this.model.CloseView -= this.model_CloseView;
            Window.GetWindow(this).Close();
        }

        void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Cancel reports false and closes the window directly.
            this.DialogResult = new object[] { false };
            Window.GetWindow(this).Close();
        }

        void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Reports true but leaves closing the window to the view model's CloseView event.
            this.DialogResult = new object[] { true };
        }
        #endregion Methods
    }
}
