using System;
using System.Collections.Generic;

namespace Peldetix.Toolbox.Library.AddIn
{
    /// <summary>
    /// Finds the add-ins of the device programs: every class implementing IAddIn in the programs
    /// beside the Toolbox library (AssemblySupport), in file order. Add-ins that cannot be created
    /// or report themselves not available are left out.
    /// </summary>
    public class AddInManager
    {
        private List<AddIn> _addIns = new List<AddIn>();

        public List<AddIn> AddIns
        {
            get { return _addIns; }
        }

        public void Reflect()
        {
            _addIns.Clear();
            foreach (string strClassName in AssemblySupport.GetInterfaceImplementors(typeof(IAddIn)))
            {
                try
                {
                    AssemblySupport support = new AssemblySupport(strClassName);
                    IAddIn addIn = support.GetInstance(strClassName) as IAddIn;
                    if (addIn != null && addIn.Available)
                    {
                        _addIns.Add(new AddIn(support.Assembly.Location, strClassName, addIn));
                    }
                }
                catch (Exception)
                {
                    // Abstract classes and interfaces cannot be created.
                }
            }
        }
    }
}
