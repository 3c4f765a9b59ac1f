/*
 * Reads and switches the device's USB sync connection. The auto-connect flag lives in a
 * CurrentUser registry value, and the board-specific registry setup is delegated to the board
 * object. A USB function driver counts as configured for sync only when its idProduct registry
 * value equals one fixed number. The COM port comes from the board, and the product ID comes from
 * the caller.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Library.CE
{
    public class UsbFn
    {
        public const int VendorID = 5840;
        private enum ProductIDPeldetix
        {
            Id1 = 1447,
            Id2 = 1448,
            Id3 = 1449,
            Id4 = 1450,
            Id5 = 1451,
            Id6 = 1452,
            Id7 = 1453,
            Id8 = 1454,
            Id9 = 1455,
            Id10 = 1456
        }

        /// <summary>
        /// Only four of the ten enum values are exposed as public constants; a caller passes one of
        /// them as ProductId.
        /// </summary>
        public const int ProductID_TR = (int)ProductIDPeldetix.Id1;
        public const int ProductID_WR = (int)ProductIDPeldetix.Id2;
        public const int ProductID_CAPO = (int)ProductIDPeldetix.Id3;
        public const int ProductID_CTTester = (int)ProductIDPeldetix.Id4;

        private int ProcuctId;

        public const string ID_PRODUCT = "idProduct";
        public const string ID_VENDOR = "idVendor";
        public const string REGKEY_ActSync = @"\ControlPanel\Comm";
        public const string REGKEY_ActSyncOn = "AutoCnct";

        private BaseBoard board;
        /// <summary>
        /// The initial 4 is always overwritten by the board's ComPortUSBSerial in both
        /// constructors.
        /// </summary>
        private int ComPortUSB=4;

        private IBaseBoard iboard;

        public UsbFn(BaseBoard board, int ProductId)
        {
            this.board = board;
            this.ComPortUSB = board.ComPortUSBSerial;
            this.ProcuctId = ProductId;
        }

        /// <summary>
        /// Wie oben für ein Board, das die Firmware über ihr IBoard (IBaseBoard) kennt.
        /// </summary>
        public UsbFn(IBaseBoard board, int ProductId)
        {
            // The as cast yields null for boards that are not BaseBoard; iboard is set in this
            // constructor, so SetActiveSyncConnection uses it instead.
            this.board = board as BaseBoard;
            this.iboard = board;
            this.ComPortUSB = board.ComPortUSBSerial;
            this.ProcuctId = ProductId;
        }

        /// <summary>
        /// Returns true only when the auto-connect value is 1 and at least one of the two
        /// function-driver keys has the expected idProduct. Any registry error counts as false for
        /// the part it occurs in; a missing Comm key makes the whole result false.
        /// </summary>
        public static bool isActiveSyncActive()
        {
            bool lf;

            lf = false;
            bool b = false;
            try
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(REGKEY_ActSync);
                lf = Convert.ToInt32(rk.GetValue(REGKEY_ActSyncOn)) == 1;

                RegistryKey serialKey = Registry.LocalMachine.OpenSubKey(@"\Drivers\USB\FunctionDrivers\USBSER_Class", false);
                if (serialKey != null)
                {
                    int idp = Convert.ToInt32(serialKey.GetValue(ID_PRODUCT, "0"));
                    b |= idp == 206;
                }
            }
            catch { }
            // A separate try block, so a failure in the first block does not stop this check.
            try
            {
                RegistryKey serialKey = Registry.LocalMachine.OpenSubKey(@"\Drivers\USB\FunctionDrivers\Serial_Class", false);
                if (serialKey != null)
                {
                    int idp = Convert.ToInt32(serialKey.GetValue(ID_PRODUCT));
                    b |= idp == 206;
                }
            }
            catch { }

            return (b) && (lf);
        }

        public void SetActiveSyncConnection(Boolean bActivated,string ProductName)
        {
            RegistryKey _rk;
            _rk = Registry.CurrentUser.OpenSubKey(REGKEY_ActSync, true);

            // A missing key only shows a message; the board registry update below still runs.
            if (_rk == null)
            {
                MessageBox1.Show("rk1 ist null");
            }
            else
            {
                // Written as a DWORD 1 or 0, the form isActiveSyncActive reads back.
                _rk.SetValue(REGKEY_ActSyncOn, bActivated ? 1 : 0,RegistryValueKind.DWord);

                _rk.Close();
            }

           // The IBaseBoard path takes precedence whenever the second constructor was used.
           if (iboard != null)
               iboard.SetRegistry4ActiveSync(bActivated, ProductName, ComPortUSB, ProcuctId);
           else
               board.SetRegistry4ActiveSync(bActivated, ProductName, ComPortUSB, ProcuctId);
        }
    }
}
