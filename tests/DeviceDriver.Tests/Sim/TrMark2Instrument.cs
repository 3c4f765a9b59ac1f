using System;

namespace DeviceDriver.Tests.Sim
{
    /// <summary>
    /// TR Mark II (TRSpy) serial protocol as the 021 driver and the 035 tool speak it: "*0 ok"
    /// replies, "?d.." data records ("?dta,index,..."), lists closed by "*0 ok".
    /// </summary>
    internal sealed class TrMark2Instrument : Instrument
    {
        protected override void Answer(string c)
        {
            string cmd = c.ToLowerInvariant();
            switch (cmd)
            {
                case "gv 2":
                    Reply("TRSpy 2.10.0.3");
                    return;
                case "gs":
                    Reply("GS 4711");
                    return;
                case "?tg":
                    Reply("?tg,0,0,0,0,0");
                    return;
                case "?di":
                    Reply("?di,1,99");
                    return;
                case "?dta":
                    Reply("?dta,0,YN:yn-0,10,2,1", "*0 ok");
                    return;
                case "?dra":
                    Reply("?dra,0,T,10.0,10.0,20,2,1,1,1.5,0,0,1.5", "*0 ok");
                    return;
                case "?dga":
                    Reply("?dga,0,0,150323,0930,1", "*0 ok");
                    return;
                case "?daa":
                    Reply("?daa,0,\"T1\",\"SN1\",\"Op\",\"Loc\",\"Rem\"", "*0 ok");
                    return;
                case "?dm 0":
                    Reply("?dm,0,1,10.01,0.05,1.5,10.02,0.04,1.4,10.03,0.06,1.6", "?dm,0,2,11.01,0.05,1.5,11.02,0.04,1.4,11.03,0.06,1.6", "*0 ok");
                    return;
                case "ma":
                    // the driver handles each line on its own task: the lines are spaced out
                    Reply("*6 Wait");
                    ReplyLater(150, "MA,10.00,0.10,1.50", "MA,10.01,0.05,1.50", "*0 ok");
                    return;
            }

            Reply("*0 ok");
        }
    }
}
