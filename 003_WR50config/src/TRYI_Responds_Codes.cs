using Peldetix.Library.SerialDriver;

namespace WR50.config
{
    /// <summary>
    /// Replies to the ready query of Wait4NewData, as constants for case labels on
    /// GALDAVIK_Responds.Code; the same codes ClModuleIU.Wait4NewData tests as numbers: 1 new data
    /// ready, 2 no new data yet, 15 no reply in time.
    /// </summary>
    public static class TRYI_Responds_Codes
    {
        public const byte DataReady = GALDAVIK_Responds.GALDAVIK_Ok;
        public const byte NoCommunication = GALDAVIK_Responds.GALDAVIK_Fail;
        public const byte AnswerCharOcurred = GALDAVIK_Responds.GALDAVIK_Error;
    }
}
