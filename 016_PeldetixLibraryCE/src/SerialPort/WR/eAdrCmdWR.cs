/*
 * Names the byte codes used for serial-port commands and replies. The Wr entries cover A, B and C
 * in safe, unsafe, Prot, TR and Emerg forms, plus two lock codes. The Mx entries cover A to D in
 * Prot, Send, Ok, Fail and Range forms.
 */
namespace Peldetix.Library.CE.SerialPort.WR {
    public enum eAdrCmdWR : byte {
        /// <summary>
        /// ndef takes the value 0, being the first member without an explicit value.
        /// </summary>
        ndef,
        WrA_safe = 0x84,
        WrB_safe = 0x87,
        WrC_safe = 0x88,
        WrA_unsafe = 0x8D,
        WrB_unsafe = 0x8E,
        WrC_unsafe = 0x9C,
        WrA_Prot = 0xAC,
        WrB_Prot = 0xAF,
        WrC_Prot = 0xBD,
        WrA_TR = 0x81,
        WrB_TR = 0x82,
        WrC_TR = 0x95,
        WrA_Emerg = 0x8B,
        WrB_Emerg = 0x9F,
        WrC_Emerg = 0xBE,

        WrA_LockBC = 0x96,
        WrB_LockC = 0xA9,

        MxA_Prot = 0x99,
        MxB_Prot = 0x9A,
        MxC_Prot = 0xA5,
        MxD_Prot = 0xA6,
        /// <summary>
        /// Within each Mx group the A to D codes run consecutively, for example 0xC0 to 0xC3.
        /// </summary>
        MxA_Send = 0xC0,
        MxB_Send = 0xC1,
        MxC_Send = 0xC2,
        MxD_Send = 0xC3,
        MxA_Ok = 0xF0,
        MxB_Ok = 0xF1,
        MxC_Ok = 0xF2,
        MxD_Ok = 0xF3,
        Prt_Ok = 0xF9,
        MxA_Fail = 0xE0,
        MxB_Fail = 0xE1,
        MxC_Fail = 0xE2,
        MxD_Fail = 0xE3,
        MxA_Range = 0xD0,
        MxB_Range = 0xD1,
        MxC_Range = 0xD2,
        MxD_Range = 0xD3,

        frei = 0xAA
    }


}
