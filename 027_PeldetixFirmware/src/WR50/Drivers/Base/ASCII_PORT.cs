/*
 * Holds output-related enums for ports, printer paper, colour, emulation, fill and units. Callers
 * cast these values to and from integers, so the explicit numbers matter more than the names.
 */
namespace Peldetix.Firmware.WR50.Drivers.Base
{
        /// <summary>
        /// COM9 to COM12 follow FILE and NET, so their numbers do not match their names. COM9 is
        /// 11, not 9.
        /// </summary>
        public enum ASCII_PORT
        {
            ASCII_IR = 0,
            ASCII_COM1 = 1,
            ASCII_COM2 = 2,
            ASCII_COM3 = 3,
            ASCII_COM4 = 4,
            ASCII_COM5 = 5,
            ASCII_COM6 = 6,
            ASCII_COM7 = 7,
            ASCII_COM8 = 8,
            ASCII_FILE = 9,
            ASCII_NET = 10,
            ASCII_COM9 = 11,
            ASCII_COM10 = 12,
            ASCII_COM11 = 13,
            ASCII_COM12 = 14,
        }

        /// <summary>
        /// CANONPaper and EpsonPaper share one numbering. The other paper enums use their own
        /// numbering.
        /// </summary>
        public enum CANONPaper
        {
            A4 = 0,
            A5 = 1,
            B5 = 2,
            Letter = 3,
            Legal = 4,
            Executive = 5,
            Custom = 6,
        }

        public enum ColorMode
        {
            Mono = 0,
            CMYK = 1,
            CMY = 2,
        }


        public enum Emulation
        {
            HPPCL = 0,
            EscP2 = 1,
            EpsStylus = 2,
            PocketJetII = 3,
            PocketJet200 = 4,
            BJ300 = 5,
            BJ360 = 6,
            CPOS = 7,
            LX300 = 8,
            PDF = 9,
            PortiW40 = 10,
            BJ600 = 11,
            M1POS = 12,
        }


        public enum EpsonPaper
        {
            A4 = 0,
            A5 = 1,
            B5 = 2,
            Letter = 3,
            Legal = 4,
            Executive = 5,
            Custom = 6,
        }

        public enum FillStyle
        {
            Transparent = 0,
            Opaque = 1,
        }


        /// <summary>
        /// This enum has no B5, so Letter is 2 here but 3 in CANONPaper. A raw paper value cannot
        /// be moved between printer families.
        /// </summary>
        public enum HPPCLPaper
        {
            A4 = 0,
            A5 = 1,
            Letter = 2,
            Legal = 3,
            Executive = 4,
            Custom = 5,
        }


        public enum MeasureUnit
        {
            kPixels = 0,
            kInches = 1,
            kMillimeters = 2,
            kCentimeters = 3,
            kPoints = 4,
        }


        /// <summary>
        /// This family offers only four sizes, so Custom is 3.
        /// </summary>
        public enum PJETPaper
        {
            A4 = 0,
            Letter = 1,
            Legal = 2,
            Custom = 3,
        }

}
