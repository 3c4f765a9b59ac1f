using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Driver;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Peldetix.Toolbox.Device.WR50
{
    /// <summary>
    /// Export add-in shown in the WR14 group. Apart from GroupName it matches AddInExportWR100, and
    /// both run the same DataExport dialog with the driver passed in.
    /// </summary>
    class AddInExportWR14: IAddIn
    {
        /// <summary>
        /// Gets whether the add-in is available to run.
        /// TRUE: The add-in is available to be run
        /// FALSE: The Add-In cannot be run
        /// </summary>
        public bool Available
        {
            // Always offered; availability does not depend on the device or connection.
            get {return true; }
        }


        /// <summary>Titel des Add-Ins auf dem Button</summary>
        public string Title
        {
            get { return DataExport_Resources.Title; }
        }
     

        /// <summary>
        /// Returns the name of the grouop (all Add-Ins with the same group name are grouped together into a sub-menu)
        /// </summary>
        public string GroupName
        {
            get { return "WR14"; }
        }


        /// <summary>
        /// Text that describes the Add-In's functionality.
        /// </summary>
        public string Description
        {
            get { return DataExport_Resources.Description; }
        }


        /// <summary>
        /// Returns an 16x16 icon of the Add-In
        /// </summary>
        public Icon Icon
        {
            get 
            {
                Assembly ass = Assembly.GetExecutingAssembly();
                // The name must match the embedded resource's namespace and folder path exactly.
                // Otherwise GetManifestResourceStream returns null and the Icon constructor
                // throws. A new Icon is built on every get.
                return new Icon(ass.GetManifestResourceStream(@"Peldetix.Toolbox.Device.WR50.Resources.DataExport.ico"));
            }
        }

        /// <summary>
        /// Liefert die unterstützten Kommunikationsarten als Array
        /// </summary>
        public CommunicationTypes[] ComTypes
        {
            get
            {
                return new CommunicationTypes[] { CommunicationTypes.Serial, CommunicationTypes.USB };
            }
        }

        /// <summary>
        /// Liefert den Typ des Treibers
        /// </summary>
        public Type DriverType
        {
            get { return typeof(Driver); }
        }

        /// <summary>
        /// Liefert die Kennzeichnung, ob nach der Ausführung die Schnittstelle/Kommunikation geschlossen werden soll
        /// </summary>
        public bool CloseConnectionAfterExecution
        {
            // Run leaves the port or USB link open, so the shared driver can still be used by
            // other desktop programs.
            get { return false; }
        }

        /// <summary>
        /// Liefert die Bereitschaft für den Simulationsmode
        /// </summary>
        public bool SimulationSupport
        {
            // Hidden or disabled while the driver is in simulation mode.
            get { return false; }
        }

        /// <summary>
        /// Starten des Add-Ins mit Methode als Rückgabe für erfolgreiche Ausführung
        /// </summary>
        /// <param name="driver">WR50-Treiber als gemeinsam genutzte Kommunikation über alle Desktop-Programme</param>
        /// <param name="owner">Übergeordnetes Fenster</param>
        /// <returns>True=erfolgreich, False=nicht erfolgreich</returns>
        public bool Run(IDriver driver, IWin32Window owner)
        {
            // Each call uses a new DataExport instance, and its bool result is passed back as the
            // add-in's result.
            return new DataExport().Run(driver, owner);
        }
    }
}
