#define CODE_ANALYSIS

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    using GalaSoft.MvvmLight;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Holds an AtosControlViewModel so that more than one view can bind to the same instance.
    /// </summary>
    public class AtosSharedControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AtosSharedControlViewModel"/> class.
        /// </summary>
        /// <param name="atosControlModel">The atos control model.</param>
        public AtosSharedControlViewModel(AtosControlViewModel atosControlModel)
        {
            // The reference is stored as given, with no null check.
            this.ControlModel = atosControlModel;
        }

        /// <summary>
        /// Gets the control model.
        /// </summary>
        /// <value>The control model.</value>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public AtosControlViewModel ControlModel { get; private set; }
    }
}
