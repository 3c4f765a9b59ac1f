using System;
using System.Drawing;
using Peldetix.Toolbox.Library.Communication;

namespace Peldetix.Toolbox.Library.AddIn
{
    /// <summary>
    /// Description of an add-in found by AddInManager: where its class lives and what it showed
    /// when it was found. The host creates a fresh instance from AssemblyFileName and
    /// FullClassName whenever it runs the add-in.
    /// </summary>
    public class AddIn
    {
        public AddIn(string assemblyFileName, string fullClassName, IAddIn addIn)
        {
            AssemblyFileName = assemblyFileName;
            FullClassName = fullClassName;
            Title = addIn.Title;
            GroupName = addIn.GroupName;
            Description = addIn.Description;
            ComTypes = addIn.ComTypes;
            SimulationSupport = addIn.SimulationSupport;
            try
            {
                Icon = addIn.Icon;
            }
            catch (Exception)
            {
                // An add-in without its embedded icon is listed without an image.
                Icon = null;
            }
        }

        public string AssemblyFileName { get; private set; }

        public string FullClassName { get; private set; }

        public string Title { get; private set; }

        public string GroupName { get; private set; }

        public string Description { get; private set; }

        public Icon Icon { get; private set; }

        public CommunicationTypes[] ComTypes { get; private set; }

        public bool SimulationSupport { get; private set; }

        public override string ToString()
        {
            return Title;
        }
    }
}
