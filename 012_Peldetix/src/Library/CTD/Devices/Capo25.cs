/*
 * Describes one measuring device to the rest of the program through IDevice. It supplies display
 * and printer names, update file masks, a voltage ceiling, selectable test voltages, test modes
 * and frequencies, and formatter objects that turn measurement results into text. The constructor
 * writes the model and voltage-limit flags into static fields, so every instance and every static
 * member (CAPO_UMAX, Umax, GetAllTestvoltages) follows whichever instance was constructed last. It
 * then builds the formatters through InitFormat and pushes matching limits into
 * CapoTestVoltageBase. The *_auto helpers use Calc_Is_Inductive to classify a result as inductive
 * or capacitive and pick the matching formatter or value.
 */
using System;
using System.Reflection;
using Peldetix.Library.CE;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.DataAdapter;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.CAPO;
using System.Drawing;
using Peldetix.Device.Driver.CAPO.Format;

namespace Peldetix.Library.CTD.Devices
{
    public class Capo25 : IDevice
    {
        /// <summary>
        /// Set only by the constructor. It selects the 12000 branch of CAPO_UMAX, the CAPO 12 names
        /// and the _testvoltages12000 table, and because it is static all instances share it.
        /// </summary>
        public static bool isCAPO12;
        /// <summary>
        /// After construction this is never true together with Limit250V, because the constructor
        /// clears limit500V when limit250 is set.
        /// </summary>
        public static bool Limit500V;
        public static bool Limit250V;

        /// <summary>
        /// Checks the flags in a fixed order: isCAPO12 wins over both limits, then Limit250V over
        /// Limit500V, and with no flag set the ceiling is 2500. For example, isCAPO12 false,
        /// Limit250V false and Limit500V true gives 500.
        /// </summary>
        public static int CAPO_UMAX { 
            get {
                if (!isCAPO12)
                    if (!Limit250V)
                        if (!Limit500V)
                            return 2500;
                        else
                            return 500;
                    else
                        return 250;
                else
                    return 12000;
            } 
        }

        /// <summary>
        /// CAPO 2.5 without voltage limit (simulation).
        /// </summary>
        public Capo25() : this(false, false, false) { }

        /// <summary>
        /// Writes the static flags first, because InitFormat's callers and every later read of
        /// CAPO_UMAX or GetAllTestvoltages depend on them. Constructing a second instance changes
        /// the flags seen through the first one.
        /// </summary>
        public Capo25(bool capo12, bool limit500V, bool limit250)
        {
            isCAPO12 = capo12;
            // Gives the 250 V limit priority: passing both limits as true ends with Limit250V true
            // and Limit500V false, the same order CAPO_UMAX uses.
            if (limit250)
                limit500V = false;
            Limit500V = limit500V;
            Limit250V = limit250;
            // Must run before any Format* property or MoreResolution is used, because until then
            // those properties are still null.
            InitFormat();

            // Passes three limits per variant to CapoTestVoltageBase, a static configuration that
            // all test voltages share. The branch order matches CAPO_UMAX, so the configured
            // limits and the reported ceiling always come from the same flag.
            if (isCAPO12)
                CapoTestVoltageBase.ConfigCapoTestVoltage(14000, 12500, 3000);
            else if (Limit250V)
                CapoTestVoltageBase.ConfigCapoTestVoltage(250, 450, 200);
            else if (Limit500V)
                CapoTestVoltageBase.ConfigCapoTestVoltage(500, 700, 500);
            else
                CapoTestVoltageBase.ConfigCapoTestVoltage(2800, 2500, 600);

        }

        /// <summary>
        /// Reads the static isCAPO12, so the name follows the last constructed instance rather than
        /// this one.
        /// </summary>
        public virtual string DeviceName
        {
            get
            {
                if (!isCAPO12)
                    return "CAPO 2.5";
                else return "CAPO 12";
            }
        }

        public string DeviceNameShort
        {
            get { return "CAPO"; }
        }

        /// <summary>
        /// Builds a new array on each call, so a caller may change the returned array without
        /// affecting later calls. The three entries are wildcard file masks.
        /// </summary>
        public virtual string[] FirmwareUpdateSerachPattern
        {
            get
            {
                return new string[] { "Peldetix.Firmware.Capo.Update.*.zip", "Peldetix.FW.CAPO.Update.*.zip", "80063.FW.*.zip" };
            }
        }

        public virtual string RX210UpdateSearchPatternMain
        {
            get { return "80059-*.mot"; }
        }

        public virtual string RX210UpdateSearchPatternOOC
        {
            get { return "80061-*.mot"; }
        }

        public virtual string DeviceNamePrinter
        {
            get
            {
                if (!isCAPO12)
                    return "Peldetix CAPO 2.5";
                else
                    return "Peldetix CAPO12";
            }
        }

        /// <summary>
        /// Returns the same array instance on every call, so any change a caller makes to it shows
        /// up in later prints from this instance.
        /// </summary>
        public virtual byte[] PrintLogo
        {
            get { return PrintLogoCAPO25; }
        }

        /// <summary>
        /// An instance field, so each Capo25 holds its own copy of this byte sequence. PrintLogo
        /// passes it out unchanged.
        /// </summary>
        private readonly byte[] PrintLogoCAPO25 = {
            0x1B, (byte)'m', 0x02, 
            0x1b,(byte)'g',0x08,0xee,0,0,0x08,    0xfe,0,0,0x04,
            0x1b,(byte)'g',0x08,0xee,0,0,0x1c,    0xfe,0,0,0x0e,
            0x1b,(byte)'g',0x08,0xee,0,0,0x1c,    0xfe,0,0,0x0e,
            0x1b,(byte)'g',0x08,0xee,0,0,0x3e,    0xfe,0,0,0x0f,
            0x1b,(byte)'g',0x08,0xee,0,0,0x3e,    0xfe,0,0,0x1f,
            0x1b,(byte)'g',0x09,0xee,0,0,0x7e,    0xfe,0,1,0x1f, 0x80,
            0x1b,(byte)'g',0x09,0xee,0,0,0x7e,    0xfe,0,1,0x1f, 0x80,
            0x1b,(byte)'g',0x09,0xee,0,0,0x7f,    0xfe,0,1,0x3f, 0x80,
            0x1b,(byte)'g',0x0a,0xee,0,1,0x7f, 0x80,0xff,0,1,0x3f, 0x80,
            0x1b,(byte)'g',0x0a,0xee,0,1,0x7f, 0x80,0xff,0,1,0x7f, 0x80,
            0x1b,(byte)'g',0x0a,0xee,0,1,0x7f, 0xc0,0xff,0,1,0xff, 0x80,
            0x1b,(byte)'g',0x09,0xee,0,5,0x7f, 0xe0,0,1,0xff, 0x80,
            0x1b,(byte)'g',0x09,0xee,0,5,0x7f, 0xf0,0,1,0xff, 0x80,
            0x1b,(byte)'g',0x09,0xee,0,5,0x7f, 0xf8,0,7,0xff, 0x80,
            0x1b,(byte)'g',0x1e,0xff,0xff,0,0x80,0xfd,0,0,7, 0xfe,0,0,0x1f, 0xf9,0xff,2, 0xfe,0, 0x1f, 0xf9, 0xff, 4, 0xfe, 0, 1, 0xff, 0xf0, 0xf7, 0,0,0x1c,
            0x1b,(byte)'g',0x1c,0xff,0xff,0,0x80,0xfd,0,0,7, 0xfe,0,0,0x3f, 0xf8, 0xff,1,  0x80,0x7f, 0xf8, 0xff, 3, 0, 1, 0xff, 0xfc, 0xf7, 0, 0,0x1c,
            0x1b,(byte)'g',0x18,0xff,0xff,0,0x80,0xfd,0,0,7, 0xfe,0,0,0x1f, 0xee,0xff,4,               0xfe, 0, 1, 0xff, 0xfe, 0xf7, 0, 0,0x1c,
            0x1b,(byte)'g',0x19,2,  0xe1,0xc3,0x80,0xfd,0,0,7, 0xfa,0,0,0x7f, 0xf5, 0xff,0, 0x80, 0xfc, 0, 1, 0x38,0x1e, 0xf7, 0,0,0x1c,
            0x1b,(byte)'g',0x17,2,  0xe1,0xc3, 0x80,0xfd,0,0,7, 0xfd, 0, 0xee, 0xff, 0, 0xc0, 0xff, 0, 1, 0x38, 7, 0xf7, 0, 0,0x1c,
            0x1b,(byte)'g',0x2b,8,  0xe1,0xc3, 0x80,0xfe, 0,0x1f, 0x98,0x3f,0xff, 0xfe, 0, 0,0x0f, 0xfb, 0xff, 4, 0xe0, 0x0f, 0xff, 0xfc, 1, 0xfb, 0xff, 0, 0xfe
            , 0xfe, 0,0xd,0x38, 7, 0,  0xfe,15,0xdf, 0xc0, 3,0xf8,3,0xf1, 0xe0, 0xff, 0xfc,
            0x1b,(byte)'g',0x2b,8,  0xe1,0xc3, 0x83, 0xff, 0x80,0x7f, 0xf8,0x3f,0xff, 0xfb, 0, 0, 7, 0xfe, 0xff, 4, 0xe0, 1, 0xff, 0xe0, 1, 0xfe, 0xff, 0, 0xf8,0xfb, 0, 0xd,0x38, 7, 3, 0xff,0x8f,0xff, 0xf0, 0xf, 0xfe, 3,0xf3, 0xf8, 0xff, 0xfc,
            0x1b,(byte)'g',0x2b,8,  0xe1,0xc3, 0x87, 0xff, 0xc0,0xff, 0xf8,0x3f,0xff, 0xfd, 0, 0,0x3f, 0xfc, 0xff, 4,0xc0, 0, 0x7f, 0x80, 0, 0xfb, 0xff, 0, 0x80,0xfe, 0, 0xd,0x38,0xf,7,0xff,0xcf,0xff, 0xf8,0x1f,0xff, 3,0xf7, 0xf8, 0xff, 0xfc,
            0x1b,(byte)'g',0x29,7,  1, 0xc0, 0xf,  0x83,0xe0, 0xf0, 0x38, 7,0xfc, 0, 0,0xf, 0xfc, 0xff, 4,0xe0, 0,0x1e, 0, 1, 0xfc, 0xff, 0, 0xfe, 0xfd, 0, 0xc,0x38,0x3e,0xf, 0x83,0xe1, 0xf8, 0x7c, 0x3e,  0xf,0x80,0x7f,0x38, 0x1c,
            0x1b,(byte)'g',0x29,7,  1, 0xc0, 0xe,  0,  0xf0, 0xe0, 0x18, 7,0xf9, 0, 0,0x7f, 0xff, 0xff, 4,0xe0, 0,0xc, 0, 1, 0xfe, 0xff, 0, 0x80,0xfb, 0, 0xc,0x3f,0xfe, 0xe, 0, 0xf1, 0xe0, 0x1c, 0x38, 3,0x80, 0x7c, 0, 0x1c,
            0x1b,(byte)'g',0x27,7,  1, 0xc0, 0x1c, 0,  0x70, 0xff, 0, 7,0xfb, 0, 0xfc, 0xff, 4,0xf0, 0x3c, 0x0c, 0xf, 3,0xfc, 0xff, 0, 0xc0, 0xfd, 0, 0xc,0x3f,0xf8, 0x1c, 0, 0x71, 0xe0, 0x1e, 0x70, 1,0xc0, 0x78, 0, 0x1c,
            0x1b,(byte)'g',0x28,7,  1, 0xc0, 0x1f, 0xff, 0xf0, 0x7f, 0xf0, 7,0xfb, 0, 0, 0x3f, 0xfd, 0xff, 0,0xf0, 0xff, 0x7f, 1, 0xbf, 0x83, 0xfc, 0xff, 0xfc, 0, 0xc,0x3f,0xf8, 0x1f, 0xff, 0xf1, 0xc0, 0xe,0x70, 1, 0xc0, 0x70, 0, 0x1c,
            0x1b,(byte)'g',0x29,7,  1,0xc0, 0x1f, 0xff, 0xf0, 0x1f, 0xf8, 7,0xf9, 0, 0,0xf, 0xff, 0xff, 0, 0xf8, 0xfe, 0xff, 0, 0xc7, 0xff, 0xff, 0, 0xfe, 0xfa, 0, 0xc,0x38,0x3c, 0x1f, 0xff, 0xf1,0xc0, 0xe,0x70, 1, 0xc0, 0x70, 0, 0x1c,
            0x1b,(byte)'g',0x29,2,  1,0xc0, 0x1c, 0xfe, 0,  0x1,0x7c, 7,0xfb, 0, 0,0xf,0xfd, 0xff, 4,0xfc, 0xe7,0xff, 0xf9, 0xcf, 0xfd, 0xff, 0,0xfc,0xfc, 0, 0xc,0x38,0x1e, 0x1c, 0,  1,0xc0, 0xe,0x70, 1, 0xc0, 0x70, 0, 0x1c,
            0x1b,(byte)'g',0x21,7,  1,0xc0, 0x1e, 0, 1, 0xc0, 0x1c, 7, 0xfb, 0, 0, 3, 0xf4, 0xff, 0, 0xf0, 0xfc, 0, 0xc,0x38,0xf, 0x1e, 0, 1, 0xe0, 0x1e, 0x38, 0x3, 0xc0, 0x70, 0, 0x1c,
            0x1b,(byte)'g',0x24,9,  1, 0xc0, 0xf, 0x80, 0xf1, 0xe0, 0x3c, 7, 1, 0xc0, 0xfb, 0, 0,7,0xf8, 0xff, 0, 0xfc, 0xfa, 0, 0xd,0x38,7, 0xf, 0x80, 0xf1, 0xf8, 0x7c, 0x3e, 0xf, 0x80, 0x70, 0, 0x1c, 7,
            0x1b,(byte)'g',0x25,9,  0x1f,0xfc, 7, 0xff, 0xf1, 0xff, 0xf8, 7,0xff, 0xc0, 0xfd, 0, 0, 1, 0xf4, 0xff, 0, 0xe0, 0xfd, 0, 0xe,1, 0xff,7, 0xe7, 0xff, 0xf1, 0xff, 0xf8, 0x1f, 0xff, 7, 0xff, 0xe0, 0x1f, 0xff,
            0x1b,(byte)'g',0x25,9,  0x1f,0xfc, 3, 0xff, 0xe1, 0xff, 0xf0, 3, 0xff, 0x80, 0xfd, 0, 0, 1, 0xf4, 0xff, 0, 0xe0, 0xfd, 0, 0xe,1, 0xff, 3, 0xe3, 0xff, 0xe1, 0xdf, 0xf0, 0xf, 0xfe, 7, 0xff, 0xe0, 0xf, 0xfe,
            0x1b,(byte)'g',0x22,8,  0x1f,0xfc, 0, 0xff, 1, 0xdf, 0xc0, 0, 0xfc, 0xfb, 0, 0xf4, 0xff, 0, 0xc0, 0xfd, 0, 0xe,1, 0xff, 1, 0xe0, 0xff, 1, 0xcf, 0xc0, 3, 0xf8, 7, 0xff, 0xe0, 3, 0xf0,
            0x1b,(byte)'g',0xb,0xed, 0,2, 0xf, 0xff, 0xfe, 0xf2, 0, 1, 1, 0xc0,
            0x1b,(byte)'g',0xa,0xec, 0,1, 0x7f, 0x80, 0xf2, 0, 1, 1, 0xc0,
            0x1b,(byte)'g',5, 0xdb, 0,1, 1,0xc0,
            0x1b,(byte)'g',5, 0xdb, 0,1, 1,0xc0,
            0x1b,(byte)'g',5, 0xdb, 0,1, 1,0xc0,
            0x1b,(byte)'g',0x1a,0xf6, 0,1, 3,0x80,0xfa, 0, 0xc,0x38,0, 0x7f, 0xbf, 0xe0, 0x3e, 7, 0xc0, 0,0xe0, 7, 0xff, 0xfe, 0xfc, 0, 1, 7, 0xf0,
            0x1b,(byte)'g', 0x20, 0xf6, 0, 4, 1, 0x80,0, 0xf, 0xe0, 0xff, 0, 8, 0x80, 0, 0x18, 0, 0x4c, 0x8c, 0x30, 0xe, 7, 0xff, 0,3,96, 1, 0x86, 0x18, 0xfc, 0, 1, 7, 0xf0,
            0x1b,(byte)'g',0x1a,0xf6, 0, 0xd, 1, 0x80,0, 6, 0x30, 0, 1, 0x80, 0, 0x18, 0, 0x4c, 0x8c, 0x30, 0xff, 0xb, 0xff, 0,3,96, 1, 0x86, 0x18,
            0x1b,(byte)'g',0x1b,0xf6, 0, 0xa, 1, 0x80,0, 6, 0x30, 0, 1, 0x80, 0, 0x18, 0, 0xff, 0xc,0, 0x30, 0xff, 0xb, 0xff, 0,3,96, 1, 0x86, 0x18,
            0x1b,(byte)'g',0x1b,0xf6, 0, 0xa, 1, 0xb9, 0xee, 6, 0x30, 0x73, 0xdf, 0xe3, 0x87, 0x9b, 0x80, 0xff, 0xc,0, 0x30, 0xff, 0xb, 5, 0xf,0x3b, 0x67,1, 0x86, 0x18,
            0x1b,(byte)'g',0x19,0xf6, 0, 0x15, 1, 0xdc, 0xc4, 6, 0x60, 0x99, 0x89, 0x8c, 0xc8, 0x9c, 0xc0, 0xc, 0xf, 0xe0, 9, 0x93, 0x19, 0x9d, 0x64,1, 0x86, 0x18,
            0x1b,(byte)'g',0x1a,0xf6, 0, 0xa, 1, 0x8c, 0xc4, 6, 0xc0, 0x19, 0x89, 0x8c, 0xd8, 0x98, 0xc0, 0xff, 0xc,8, 0xc0, 9, 0x93, 1, 0x98, 0x68,1, 0x86, 0x18,
            0x1b,(byte)'g',0x1a,0xf6, 0, 0xa, 1, 0x8c, 0x68, 6, 0x60, 0x78, 0xd1, 0x8f, 0xd8,0x18, 0xc0, 0xff, 0xc,8, 0x60, 9, 0xa3, 0xf,0x98, 0x78,1, 0x86, 0x18,
            0x1b,(byte)'g',0x1b,0xf6, 0, 7, 1, 0x8c, 104, 6, 0x61, 0x98, 0xd1, 0x8c, 0xff,0x18,0, 0xc0, 0xff, 0xc,8, 0x60, 8,0xe3, 0x19, 0x98, 108, 1, 0x86, 0x18,
            0x1b,(byte)'g',0x1a,0xf6, 0, 0xa, 1, 0x98, 0x30, 6, 0x31, 0x98, 0x61, 0x8e, 0x1c, 0x18, 0xc0, 0xff, 0xc,8, 0x30, 8, 0xc3, 0x19, 0x98, 0x66, 1, 0x86, 0x18,
            0x1b,(byte)'g',0x1a,0xf6, 0, 0xa, 1, 0xe0, 0x30, 0xf,0x1d, 0xfc, 0x61, 0xe7, 0x8f, 0xbc, 0xe0, 0xff, 0x3f,8, 0x3c,0x3e, 0x4f, 0xcf, 0xfc, 0xf7, 0x87, 0xff, 0xfe,
            0x1b,(byte)'g',8,0xf4, 0, 0, 0x20, 0xfe, 0, 0, 0x40,
            0x1b,(byte)'g',8,0xf4, 0, 0, 0x20, 0xfe, 0, 0, 0x40,
            0x1b,(byte)'g',8,0xf4, 0, 0, 0x20, 0xfe, 0, 0, 0x40,
            0x1b,(byte)'g',0xa,0xf5, 0, 2, 1, 0xc0, 0xf, 0xff, 0xff, 0, 0x80,
            0x1b,(byte)'g',2, 0xd1, 0,
            0x1b,(byte)'g',2, 0xd1, 0,
            0x1b,(byte)'g',2, 0xd1, 0
        };

        /// <summary>
        /// Fixed at false for this device; no state in the class changes it.
        /// </summary>
        public bool EnableWindingDetection
        {
            get
            {
                return false;
            }
        }

        // spezifische Einstellungen:

        // eine Pseudo-Testspannung
        public static readonly CapoTestVoltage Ut_12000V = new CapoTestVoltage(12000);
        /// <summary>
        /// Each test voltage exists once as a static instance and is shared by the voltage tables
        /// below, so a change to one of these objects shows in every table that lists it.
        /// </summary>
        public static readonly CapoTestVoltage Ut_10000V = new CapoTestVoltage(10000);
        public static readonly CapoTestVoltage Ut_7500V = new CapoTestVoltage(7500);
        public static readonly CapoTestVoltage Ut_5000V = new CapoTestVoltage(5000);
        public static readonly CapoTestVoltage Ut_2500V = new CapoTestVoltage(2500);
        public static readonly CapoTestVoltage Ut_2000V = new CapoTestVoltage(2000);
        public static readonly CapoTestVoltage Ut_1500V = new CapoTestVoltage(1500);
        public static readonly CapoTestVoltage Ut_1000V = new CapoTestVoltage(1000);
        public static readonly CapoTestVoltage Ut_500V = new CapoTestVoltage(500);
        public static readonly CapoTestVoltage Ut_250V = new CapoTestVoltage(250);
        public static readonly CapoTestVoltage Ut_200V = new CapoTestVoltage(200);
        public static readonly CapoTestVoltage Ut_150V = new CapoTestVoltage(150);
        public static readonly CapoTestVoltage Ut_100V = new CapoTestVoltage(100);
        public static readonly CapoTestVoltage Ut_50V = new CapoTestVoltage(50);
        public static readonly CapoTestVoltage Ut_0V = new CapoTestVoltage(0);

        /// <summary>
        /// Set once in InitFormat and read-only from outside the class; the getter returns null
        /// until InitFormat has run.
        /// </summary>
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Cx<GotResultEventArgs> FormatCx
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Lx<GotResultEventArgs> FormatLx
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Tand<GotResultEventArgs> FormatTand
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.TandPercent<GotResultEventArgs> FormatTandPercent
        {
            get;
            private set;
        }
        /// <summary>
        /// Chooses on each access, so toggling ShowTanPercent takes effect on the next call without
        /// rebuilding any formatter. Returning FormatTandPercent through the Tand type compiles
        /// because TandPercent is usable as a Tand.
        /// </summary>
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Tand<GotResultEventArgs> FormatTand_TandPercent
        {
            get
            {
                if (ShowTanPercent)
                    return FormatTandPercent;
                else
                    return FormatTand;
            }
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.PF<GotResultEventArgs> FormatPF
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Qind<GotResultEventArgs> FormatQind
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.I_NX<GotResultEventArgs> FormatInx
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.I_NX<GotResultEventArgs> FormatIx
        {
            get;
            private set;
        }
        /// <summary>
        /// Built in InitFormat with an extra true argument, and reachable only through FormatFreq_
        /// when MoreFreqResolution is set.
        /// </summary>
        private Peldetix.Device.Driver.CAPO.Format.FormatCapo.Freq<GotResultEventArgs> FormatFreqFull;
        /// <summary>
        /// Checks MoreFreqResolution on every access, like FormatTand_TandPercent.
        /// </summary>
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Freq<GotResultEventArgs> FormatFreq_
        {
            get { return MoreFreqResolution ? FormatFreqFull : FormatFreq; }
        }
        /// <summary>
        /// Independent of MoreResolution: the MoreResolution setter leaves both frequency
        /// formatters unchanged.
        /// </summary>
        public bool MoreFreqResolution { get; set; }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Freq<GotResultEventArgs> FormatFreq
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.I_T<GotResultEventArgs> FormatIt
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Temp<GotResultEventArgs> FormatTemp
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.MeasQ<GotResultEventArgs> FormatMQual
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Volt<GotResultEventArgs> FormatVolt
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Ratio<GotResultEventArgs> FormatRatio
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Ratio<GotResultEventArgs> FormatRatioRe
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Ratio<GotResultEventArgs> FormatRatioIm
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Pwr<GotResultEventArgs> FormatPwr
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Pwr_10k<GotResultEventArgs> FormatPwr10kV
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.RelTime<GotResultEventArgs> FormatTime
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Rs<GotResultEventArgs> FormatRs
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Rs<GotResultEventArgs> FormatRp
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.Cx<GotResultEventArgs> FormatCxi
        {
            get;
            private set;
        }
        public Peldetix.Device.Driver.CAPO.Format.FormatCapo.CorrectionFactor<GotResultEventArgs> FormatCorrFactor
        {
            get;
            private set;
        }

        /// <summary>
        /// Gives each formatter a lambda that pulls one field out of a GotResultEventArgs, so
        /// formatting a result object reads that field. Two pairs share a source field with
        /// different formatters: FormatTand and FormatTandPercent both read Tand, and FormatFreq
        /// and FormatFreqFull both read Freq.
        /// </summary>
        private void InitFormat()
        {
            FormatCx = new FormatCapo.Cx<GotResultEventArgs>((r) => { return r.Cxp; });
            FormatLx = new FormatCapo.Lx<GotResultEventArgs>((r) => { return r.Lxp; });
            FormatTand = new FormatCapo.Tand<GotResultEventArgs>((r) => { return r.Tand; });
            FormatTandPercent = new FormatCapo.TandPercent<GotResultEventArgs>((r) => { return r.Tand; });
            FormatPF = new FormatCapo.PF<GotResultEventArgs>((r) => { return r.PF; });
            FormatQind = new FormatCapo.Qind<GotResultEventArgs>((r) => { return r.Q_ind; });
            FormatInx = new FormatCapo.I_NX<GotResultEventArgs>((r) => { return r.In; });
            FormatIx = new FormatCapo.I_NX<GotResultEventArgs>((r) => { return r.Ix; });
            FormatIt = new FormatCapo.I_T<GotResultEventArgs>((r) => { return r.Itrms_mA; });
            FormatFreq = new FormatCapo.Freq<GotResultEventArgs>((r) => { return r.Freq; });
            FormatFreqFull = new FormatCapo.Freq<GotResultEventArgs>((r) => { return r.Freq; }, true);
            FormatTemp = new FormatCapo.Temp<GotResultEventArgs>((r) => { return r.Temp; });
            FormatMQual = new FormatCapo.MeasQ<GotResultEventArgs>((r) => { return r.RatioQual; });
            FormatVolt = new FormatCapo.Volt<GotResultEventArgs>((r) => { return r.Ux; });
            FormatRatio = new FormatCapo.Ratio<GotResultEventArgs>((r) => { return r.Ratio; });
            // Splits the complex ratio so that its real and imaginary parts each get their own
            // Ratio formatter, next to FormatRatio for the plain Ratio field.
            FormatRatioRe = new FormatCapo.Ratio<GotResultEventArgs>((r) => { return r.cRatio.Re; });
            FormatRatioIm = new FormatCapo.Ratio<GotResultEventArgs>((r) => { return r.cRatio.Im; });
            FormatPwr = new FormatCapo.Pwr<GotResultEventArgs>((r) => { return r.P; });
            FormatPwr10kV = new FormatCapo.Pwr_10k<GotResultEventArgs>((r) => { return r.P_at10kV; });
            FormatTime = new FormatCapo.RelTime<GotResultEventArgs>((r) => { return r.Time; });
            FormatRs = new FormatCapo.Rs<GotResultEventArgs>((r) => { return r.Rs; });
            // Reuses the Rs formatter type but reads the Rp field, so Rs and Rp are shown in the
            // same style.
            FormatRp = new FormatCapo.Rs<GotResultEventArgs>((r) => { return r.Rp; });
            FormatCxi = new FormatCapo.Cx<GotResultEventArgs>((r) => { return r.Cxpim; });
            FormatCorrFactor = new FormatCapo.CorrectionFactor<GotResultEventArgs>((r) => { return r.CorrectionFactor; });
        }


        /// <summary>
        /// Read once, when the class is first used, from the assembly that holds this code. Every
        /// instance returns the same Version object.
        /// </summary>
        private static Version _DriverVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

        public Version DriverVersion
        {
            get { return _DriverVersion; }
        }
        /// <summary>
        /// Chooses the number of decimals from the magnitude but rounds the signed value, which
        /// keeps roughly the same count of significant digits. For example, 12.345678 is below 100
        /// and rounds to 4 places, giving 12.3457, while -1234.567 has a magnitude of at least 1000
        /// and rounds to 2 places, giving -1234.57. Rounding happens in double before the cast back
        /// to float.
        /// </summary>
        public float RoundNomVoltage(float Voltage)
        {
            float f = Math.Abs(Voltage);
            if (f < 10f)
                return (float)Math.Round(Voltage, 5);
            if (f < 100f)
                return (float)Math.Round(Voltage, 4);
            if (f < 1000f)
                return (float)Math.Round(Voltage, 3);
            else
                return (float)Math.Round(Voltage, 2);
        }

        /// <summary>
        /// Works on the magnitude of Q: above 9 gives Transparent, 3 up to and including 9 gives
        /// Green, and anything below 3 gives Orange. For example, Q = -5 becomes 5 and returns
        /// Green. A NaN fails both comparisons and returns Orange.
        /// </summary>
        public Color QualtityColor(float Q)
        {
            Q = Math.Abs(Q);

            if (Q > 9.0f) return Color.Transparent;
            if (Q >= 3.0f) return Color.Green;
            else return Color.Orange;
        }

        // Maximal Ausgabespannung
        public float CAPO_Umax
        {
            // Returns the static ceiling converted to float, so it also follows the last
            // constructed instance.
            get { return CAPO_UMAX; }
        }

        /// <summary>
        /// Divides Cx by f before comparing, so the cutoff for Cx grows with frequency. At f = 50,
        /// Cx must be below -10 pF (50 × -200 fF) to count as inductive, while Cx = -1 pF gives -20
        /// fF and stays capacitive. For f = 0, a negative Cx gives negative infinity and counts as
        /// inductive, while Cx = 0 gives NaN and does not.
        /// </summary>
        public static bool Calc_Is_Inductive(double Cx, double f)
        {
            return (Cx / f < -200.0E-15);        // Werte kleiner -200.0 fF zählen als induktiv
        }

        public int MoreAverage
        {
            get;
            set;
        }
        /// <summary>
        /// The getter reports only FormatCx. The setter writes the same value to FormatCx,
        /// FormatLx, FormatTandPercent, FormatTand and FormatPF in one chained assignment, and
        /// every other formatter keeps its own setting.
        /// </summary>
        public bool MoreResolution
        {
            get
            {
                return FormatCx.MoreResolution;

            }
            set
            {
                FormatCx.MoreResolution = FormatLx.MoreResolution = FormatTandPercent.MoreResolution = FormatTand.MoreResolution = FormatPF.MoreResolution = value;
            }
        }
        /// <summary>
        /// Read on every access of FormatTand_TandPercent, so FormatTandQ_auto switches between its
        /// two outputs as soon as this changes.
        /// </summary>
        public bool ShowTanPercent
        {
            get;
            set;
        }
        /// <summary>
        /// Works on a live result and hands the whole object to the formatter, whose lambda reads
        /// Lxp or Cxp. The decision itself always uses Cxp and Freq.
        /// </summary>
        public string FormatCxLx_auto(GotResultEventArgs res)
        {
            if (Calc_Is_Inductive(res.Cxp, res.Freq))
                return FormatLx.Format(res);
            else
                return FormatCx.Format(res);
        }
        /// <summary>
        /// For an inductive row, formats the Qind value computed from the row. Otherwise it formats
        /// ftand through whichever of the two tan formatters ShowTanPercent selects.
        /// </summary>
        public string FormatTandQ_auto(TrafoProfilStructure.CAPOResultRow row)
        {
            if (Calc_Is_Inductive(row.fCx, row.Freq))
                return FormatQind.Format(GotResultEventArgs.Calc_Qind(row));
            else
                return FormatTand_TandPercent.Format(row.ftand);
        }
        /// <summary>
        /// Uses the same inductive test as FormatTandQ_auto, so both show Qind for the same rows.
        /// For capacitive rows, the PF is computed from ftand and formatted with a mask that has no
        /// space between its two placeholders.
        /// </summary>
        public string FormatPFQ_auto(TrafoProfilStructure.CAPOResultRow row)
        {
            if (Calc_Is_Inductive(row.fCx, row.Freq))
                return FormatQind.Format(GotResultEventArgs.Calc_Qind(row));
            else
                return FormatPF.Format(GotResultEventArgs.Calc_PF(row.ftand), "{0}{1}");
        }
        /// <summary>
        /// Uses a mask with a space between its two placeholders for both branches. The inductive
        /// branch formats the computed Lp, and the capacitive branch formats the stored fCx.
        /// </summary>
        public string FormatCxLx_auto(TrafoProfilStructure.CAPOResultRow row)
        {
            if (Calc_Is_Inductive(row.fCx, row.Freq))
                return FormatLx.Format(GotResultEventArgs.Calc_Lp(row), "{0} {1}");
            else
                return FormatCx.Format(row.fCx, "{0} {1}");
        }
        /// <summary>
        /// Returns either the computed Lp or the raw fCx, picked by the same test as
        /// FormatCxLx_auto(row), so the number matches the text shown for that row.
        /// </summary>
        public double CxLx_auto(TrafoProfilStructure.CAPOResultRow row)
        {
            if (Calc_Is_Inductive(row.fCx, row.Freq))
                return GotResultEventArgs.Calc_Lp(row);
            else
                return row.fCx;
        }

        /// <summary>
        /// Above 44 the result is CAPO_UMAX itself; at or below 44 the ceiling scales down
        /// linearly. With a 2500 ceiling, 22 gives (22 / 44) × 2500 = 1250, and the int cast
        /// truncates, so 10 gives 568 rather than 568.18. Both branches compute the same way; the
        /// model difference comes in through CAPO_UMAX.
        /// </summary>
        public static int Umax(CapoFrequency freq)
        {
            float f;
            if (!isCAPO12)
            {
                f = freq.As_Hz();
                if (f > 44.0f)
                    return CAPO_UMAX;
                else
                    return (int)((f / 44.0f) * CAPO_UMAX);
            }
            else
            {
                f = freq.As_Hz();
                if (f > 44.0f)
                    return CAPO_UMAX;
                else
                    return (int)((f / 44.0f) * CAPO_UMAX);
            }
        }


        // automatische Testspannungen:
        // 2500V: 50   1000  100  1500  200  2000  500  2500
        // 250V:  50    250  100   150  200
        // 500V:  50         100        200        500
        // 12kV: 100   2500  200  5000  500  7500 1000 10000 2000 12000

        public static CapoTestVoltage[] _testvoltages250 =
                           {
            Ut_50V, Ut_250V,        // 1-2
            Ut_100V, null,          // 3-4
            Ut_150V, null,          // 5-6
            Ut_200V, null           // 7-8
                        };

        /// <summary>
        /// Slots run in pairs, as the trailing numbers show, and null marks an empty slot, so code
        /// that reads these tables has to skip nulls. The arrays are public and static, so all
        /// instances share them.
        /// </summary>
        public static CapoTestVoltage[] _testvoltages500 =
                           {
            Ut_50V, null,           // 1-2
            Ut_100V, null,          // 3-4
            Ut_200V, null,          // 5-6
            Ut_500V, null           // 7-8
                        };

        /// <summary>
        /// Returned when no model or limit flag is set. Its Ut_2500V entry is the same instance
        /// GetDefaultTestvoltage returns.
        /// </summary>
        public static CapoTestVoltage[] _testvoltages2500 =
                           {
                Ut_50V , Ut_1000V,        // 1-2
                Ut_100V, Ut_1500V,        // 3-4
                Ut_200V, Ut_2000V,        // 5-6
                Ut_500V, Ut_2500V         // 7-8

                        };

        /// <summary>
        /// Holds ten slots instead of eight and contains no nulls. It is chosen whenever isCAPO12
        /// is set, whatever the limit flags say.
        /// </summary>
        public static CapoTestVoltage[] _testvoltages12000 =
                               {
                Ut_100V,Ut_2500V,       // 1-2
                Ut_200V,Ut_5000V,   	// 3-4
                Ut_500V,Ut_7500V,   	// 5-6
                Ut_1000V,Ut_10000V, 	// 7-8
                Ut_2000V,Ut_12000V  	// 9-10
                                };

        /// <summary>
        /// A test voltage with a whole-volt value held by the base class, optionally carrying a
        /// list of sweep values that also changes its caption.
        /// </summary>
        public class CapoTestVoltage : CapoTestVoltageBase
        {
            public bool Inc; // Includepflicht...

            /// <summary>
            /// Formats the value with no decimals, followed by a space and V, so 2500 shows as
            /// "2500 V".
            /// </summary>
            public override string FormatMask
            {
                get
                {
                    return "{0:F0} V";
                }
            }

            public CapoTestVoltage(int Ut)
                : base(Ut)
            {

            }

            public CapoTestVoltage(string ut)
                : base(ut)
            {
            }

            public CapoTestVoltage(string ut, bool Exc)
                : base(ut, Exc)
            {
            }

            /// <summary>
            /// Uses the first element as the base voltage and copies every element, truncated
            /// toward zero, into SweepValues, so 2499.9 becomes 2499. An empty array fails at
            /// Values[0] with an IndexOutOfRangeException before anything is stored.
            /// </summary>
            public CapoTestVoltage(float[] Values)
                : base((int)Values[0])
            {
                int[] ivals = new int[Values.Length];
                for (int i = 0; i < Values.Length; i++)
                {
                    ivals[i] = (int)Values[i];
                }
                SweepValues = ivals;
            }
            /// <summary>
            /// Copies into a new array rather than keeping the caller's, so later changes to the
            /// passed array do not alter SweepValues. As in the float version, the first element
            /// becomes the base voltage.
            /// </summary>
            public CapoTestVoltage(int[] Values)
                : base((int)Values[0])
            {
                int[] ivals = new int[Values.Length];
                for (int i = 0; i < Values.Length; i++)
                {
                    ivals[i] = (int)Values[i];
                }
                SweepValues = ivals;
            }

            /// <summary>
            /// Appends "..." whenever SweepValues is set, so a sweep shows as the base caption
            /// followed by an ellipsis, while a single voltage shows the base caption alone.
            /// </summary>
            public override string Caption
            {
                get
                {
                    if (SweepValues != null)
                    {
                        return base.Caption + "...";
                    }
                    else
                        return base.Caption;
                }
            }
        }

        /// <summary>
        /// Each setup pairs a label, a MeasureSetup value and a short text. Mode_open__ and
        /// Mode_Test are not listed in either mode table below, so GetCapoTestMode never returns
        /// them.
        /// </summary>
        public static readonly CapoTestSetup Mode_open__ = new CapoTestSetup("open   ", MeasureSetup.UST___, "C0");
        public static readonly CapoTestSetup Mode_UST_A_ = new CapoTestSetup("UST A  ", MeasureSetup.UST_A_, "Ca");
        public static readonly CapoTestSetup Mode_UST__B = new CapoTestSetup("UST B  ", MeasureSetup.UST__B, "Cb");
        public static readonly CapoTestSetup Mode_UST_AB = new CapoTestSetup("UST A+B", MeasureSetup.UST_AB, "Ca+Cb");
        public static readonly CapoTestSetup Mode_GST_AB = new CapoTestSetup("GST A+B", MeasureSetup.GST_AB, "Ca+Cb+Cg");
        public static readonly CapoTestSetup Mode_GSTgA_ = new CapoTestSetup("GSTg A ", MeasureSetup.GSTgA_, "Cb+Cg");
        public static readonly CapoTestSetup Mode_GSTg_B = new CapoTestSetup("GSTg B ", MeasureSetup.GSTg_B, "Ca+Cg");
        public static readonly CapoTestSetup Mode_GSTgAB = new CapoTestSetup("GSTg A+B", MeasureSetup.GSTgAB, "Cg");
        // Spezialsetup:
        public static readonly CapoTestSetup Mode_Test = new CapoTestSetup("test", MeasureSetup.TEST, "test");

        /// <summary>
        /// Returns the shared static array itself, so a caller that writes into it changes the list
        /// for every instance.
        /// </summary>
        public CapoTestSetup[] GetAllTestModes
        {
            get { return _GetAllTestModes; }
        }
        /// <summary>
        /// A second layout of the same setups, with a null in the fourth slot. From GST A+B on, its
        /// indices no longer line up with those returned by GetCapoTestModeIdx.
        /// </summary>
        public CapoTestSetup[] GetAllTestModesF
        {
            get { return _GetAllTestModesF; }
        }
        /// <summary>
        /// The index order matters: GetCapoTestModeIdx returns positions in this array and falls
        /// back to index 0, which is Mode_UST_A_.
        /// </summary>
        public static readonly CapoTestSetup[] _GetAllTestModes =
    {
        Mode_UST_A_, 
        Mode_UST__B, 
        Mode_UST_AB,
        Mode_GST_AB,
        Mode_GSTgA_,  
        Mode_GSTg_B,  
        Mode_GSTgAB  
    };
        /// <summary>
        /// Returns Ut_2500V whatever the flags are. That instance appears in the 2500 and 12000
        /// tables but not in the 250 or 500 tables.
        /// </summary>
        public CapoTestVoltageBase GetDefaultTestvoltage
        {
            get
            {
                return Ut_2500V;
            }
        }

        public static readonly CapoTestSetup[] _GetAllTestModesF =
        {
        Mode_UST_A_, 
        Mode_UST__B,  
        Mode_UST_AB, 
        null,
        Mode_GST_AB, 
        Mode_GSTgA_, 
        Mode_GSTg_B, 
        Mode_GSTgAB  
             
    };
        /// <summary>
        /// Uses the same precedence as CAPO_UMAX: isCAPO12 first, then Limit250V, then Limit500V,
        /// and otherwise the 2500 table.
        /// </summary>
        public CapoTestVoltageBase[] GetAllTestvoltages
        {
            get
            {
                if (isCAPO12)
                    return _testvoltages12000;
                if (Limit250V)
                    return _testvoltages250;
                if (Limit500V)
                    return _testvoltages500;
                return _testvoltages2500;
            }
        }


        /// <summary>
        /// Returns null when the index is -1, which happens only for an unknown mode with
        /// WithDefault false. The bounds check also keeps any other out-of-range index from
        /// throwing.
        /// </summary>
        public static CapoTestSetup GetCapoTestMode(string mode, bool WithDefault)
        {
            int cm = GetCapoTestModeIdx(mode, WithDefault);
            if (cm >= 0 && cm < _GetAllTestModes.Length)
                return _GetAllTestModes[cm];
            return null;
        }

        /// <summary>
        /// A linear search that compares each setup's Hash with mode; the first match wins. An
        /// unmatched mode gives -1, or 0 when WithDefault is true, and index 0 is the same setup
        /// GetDefaultTestmode returns.
        /// </summary>
        public static int GetCapoTestModeIdx(string mode, bool WithDefault)
        {
            int i;
            for (i = 0; i < _GetAllTestModes.Length; i++)
            {
                if (_GetAllTestModes[i].Hash == mode)
                    return i;
            }
            if (!WithDefault)
                return -1;
            return 0;
        }

        public CapoTestSetup GetDefaultTestmode
        {
            get
            {
                return Mode_UST_A_;
            }
        }


        /// <summary>
        /// A mutable static shared by all instances, unlike the readonly frequencies below.
        /// </summary>
        public static CapoUserFreq Freq_user = new CapoUserFreq();

        // vordefinierte Frequenzen
        public static readonly CapoFrequency Freq_10Hz = new CapoFrequency(10000);
        public static readonly CapoFrequency Freq_25Hz = new CapoFrequency(25000);
        public static readonly CapoFrequency Freq_30Hz = new CapoFrequency(30000);
        public static readonly CapoFrequency Freq_47Hz = new CapoFrequency(46900);
        public static readonly CapoFrequency Freq_50Hz = new CapoFrequency(50000);
        /// <summary>
        /// Takes three more arguments than the plain frequencies. The last two, 46900 and 53100,
        /// sit 3100 either side of 50000; the 60000 entry below uses 56900 and 63100 around its own
        /// value.
        /// </summary>
        public static readonly CapoFrequency Freq_50Hzpm6p = new CapoFrequency(50000, 6, 46900, 53100);
        public static readonly CapoFrequency Freq_60Hzpm5p = new CapoFrequency(60000, 5, 56900, 63100);
        public static readonly CapoFrequency Freq_53Hz = new CapoFrequency(53100);
        public static readonly CapoFrequency Freq_57Hz = new CapoFrequency(57000);
        public static readonly CapoFrequency Freq_60Hz = new CapoFrequency(60000);
        public static readonly CapoFrequency Freq_63Hz = new CapoFrequency(63000);
        public static readonly CapoFrequency Freq_100Hz = new CapoFrequency(100000);
        public static readonly CapoFrequency Freq_200Hz = new CapoFrequency(200000);
        public static readonly CapoFrequency Freq_400Hz = new CapoFrequency(400000);

        /// <summary>
        /// Each command pairs a label with a signed step. The step named 1Hz is 1000, the same
        /// ratio between name and value as Freq_10Hz with 10000.
        /// </summary>
        public static readonly CapoCommand Freq_M1Hz = new CapoCommand("-1Hz", -1000);
        public static readonly CapoCommand Freq_M10Hz = new CapoCommand("-10Hz", -10000);
        public static readonly CapoCommand Freq_P1Hz = new CapoCommand("+1Hz", 1000);
        public static readonly CapoCommand Freq_P10Hz = new CapoCommand("+10Hz", 10000);

        /// <summary>
        /// Twelve slots, with nulls at positions 7 to 9 as gaps. This is an instance field, but
        /// GetAllTestFreqs returns the array itself, so callers must skip the nulls, and any change
        /// they make shows for later callers on this instance.
        /// </summary>
        private CapoFrequency[] _TestFreqs = new CapoFrequency[] { 
            Freq_10Hz,
            Freq_100Hz,
            Freq_30Hz,
            Freq_200Hz,
            Freq_50Hz,
            Freq_400Hz,
            Freq_60Hz,
            null,null,null,
            Freq_50Hzpm6p,
            Freq_60Hzpm5p };
        public CapoFrequency[] GetAllTestFreqs
        {
            get { return _TestFreqs; }
        }

        /// <summary>
        /// Fixed at Freq_50Hz, which sits at index 4 of _TestFreqs.
        /// </summary>
        public CapoFrequency GetDefaultTestFreq
        {
            get { return Freq_50Hz; }
        }
    }
}
