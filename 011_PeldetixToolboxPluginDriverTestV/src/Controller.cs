namespace Peldetix.Toolbox.Plugin.DriverTest
{
    using System;

    /// <summary>
    ///     Plug-in wide state shared by the ribbon tab and the application view: the module id, the
    ///     console and logging switches, and the closing notification.
    /// </summary>
    internal sealed class Controller
    {
        private static readonly Lazy<Controller> instance = new Lazy<Controller>(() => new Controller());

        private bool logDriverEvents;

        private Controller()
        {
        }

        /// <summary>
        ///     Raised when the plug-in's tab is closed.
        /// </summary>
        public event EventHandler ModuleIsClosing;

        /// <summary>
        ///     Raised when LogDriverEvents changes.
        /// </summary>
        public event EventHandler LogDriverEventsChanged;

        public static Controller Instance => instance.Value;

        /// <summary>
        ///     The plug-in instance id; PluginMessages for this id concern this plug-in.
        /// </summary>
        public string ModuleId { get; set; }

        /// <summary>
        ///     Driver diagnostic messages are shown in the console.
        /// </summary>
        public bool IsDiagnosticModeOn { get; set; }

        /// <summary>
        ///     Driver diagnostic messages are written to log files (one per driver).
        /// </summary>
        public bool LogDriverEvents
        {
            get => this.logDriverEvents;
            set
            {
                if (this.logDriverEvents != value)
                {
                    this.logDriverEvents = value;
                    this.LogDriverEventsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void CloseModule()
        {
            this.ModuleIsClosing?.Invoke(this, EventArgs.Empty);
        }
    }
}
