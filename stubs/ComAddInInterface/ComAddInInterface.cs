// Stand-in for the COM add-in interface (ComAddInInterface) through which the old Toolbox loads the
// COM device drivers of the older device software (e.g. "MC2.Driver", "uOhmJunior.Driver").
// The driver is looked up by its ProgID; COM is not available on Mono, so the lookup finds nothing
// and LoadDriver reports that the driver is not registered.
using System;

namespace Peldetix.Toolbox.Library.Legacy
{
    public class ComAddInInterface
    {
        /// <summary>The loaded COM driver object, null until LoadDriver succeeds.</summary>
        public object ComObject { get; private set; }

        public bool LoadDriver(string bsDriver, bool bSimulation, bool bIncludeWizardAPI, int iComm, int iBaudRate,
            byte iParity, byte iDataBits, float fStopBits, byte iProtocol, int iTermination,
            int iWaitPortMilliSecondTimeout, int iCommWindow, out string pbsErrorMessage)
        {
            Type driverType = null;
            try
            {
                if (!string.IsNullOrEmpty(bsDriver))
                    driverType = Type.GetTypeFromProgID(bsDriver);
            }
            catch (NotImplementedException)
            {
                // Mono has no COM: the lookup throws instead of returning null.
            }
            if (driverType == null)
            {
                pbsErrorMessage = string.Format("The COM driver '{0}' is not registered.", bsDriver);
                return false;
            }

            ComObject = Activator.CreateInstance(driverType);
            pbsErrorMessage = string.Empty;
            return true;
        }

        public void UnloadDriver()
        {
            ComObject = null;
        }
    }
}
