using System.Collections.Generic;
using System.Threading;
using Peldetix.Library.CE.DeviceControl;
using Xunit;

namespace LibraryCE.Tests
{
    public class DeviceControlTests
    {
        /// <summary>
        /// BoolFlag/BoolFlagGroup lesen die vier Flag-Zeichen des Geräts, ExecAsync wartet auf das
        /// Ende einer Aufgabe eines anderen Threads, StateGroup wechselt Zustände mit ihren
        /// Ereignissen.
        /// </summary>
        [Fact]
        public void Flags_AsyncTasks_AndStates()
        {
            // Byte 0 Bit 5: Fehler; Byte 1 Bit 2: Info; Byte 3 Bit 5: CT1-Baugruppe mit Fehlernachricht.
            var err = new BoolFlag(0, 5, "IIC Fail", BoolFlag.ErrorClass.Fehler);
            var info = new BoolFlag(1, 2, "Running", BoolFlag.ErrorClass.Info);
            var trafo = new BoolFlag(3, 5, "TrafoOverTemp", BoolFlag.ErrorClass.TRAFO, DCMessage.Error);
            var changed = new List<string>();
            info.OnChange = bf => changed.Add(bf.Name);
            var grp = new BoolFlagGroup(new[] { err, info, trafo });

            // Jedes Zeichen trägt Bit 6 (0x40) als Marke.
            Assert.Equal(BoolFlagGroup.eScanResponse.ok, grp.ScanBits(new[] { (char)0x40, (char)(0x40 | 4), (char)0x40, (char)0x40 }));
            Assert.True(info.Value);
            Assert.False(err.Value);
            Assert.Equal(new[] { "Running" }, changed);

            Assert.Equal(BoolFlagGroup.eScanResponse.Error, grp.ScanBits(new[] { (char)(0x40 | 0x20), (char)0x40, (char)0x40, (char)(0x40 | 0x20) }));
            Assert.True(trafo.IsErrorFlag);
            Assert.Equal(BoolFlagGroup.eScanResponse.ResetError, BoolFlagGroup.eScanResponse.Error);
            Assert.Equal(err.Mask | trafo.Mask, grp.ErrorResetCode());
            Assert.Equal("`@@`", BoolFlagGroup.uint2DataBit(err.Mask | trafo.Mask));
            Assert.Equal(BoolFlagGroup.eScanResponse.InvalidData, grp.ScanBits("ABC\u0001".ToCharArray()));

            // ExecAsync: ein Arbeiter übernimmt die Aufgabe und meldet das Ende.
            var task = new ExecAsync();
            var worker = new Thread(() =>
            {
                while (!task.isGoAndRun()) Thread.Sleep(5);
                Thread.Sleep(50);
                task.FINISH();
            });
            worker.Start();
            Assert.Equal(ExecAsync.eResp.Finished, task.GOandWAIT(2000, 7, false));
            Assert.Equal(7, task.Parameter);
            worker.Join();
            // Niemand übernimmt: nach der Wartezeit kommt Timeout (= NoRequest).
            var lonely = new ExecAsync();
            Assert.Equal(ExecAsync.eResp.NoRequest, lonely.GOandWAIT(100, 0, false));
            // Der Arbeiter meldet das Ende mit Fehler: der Wartende bekommt Error, nicht Ok.
            var failing = new ExecAsync();
            failing.OnGo += () => failing.FINISH(true);
            Assert.Equal(ExecAsync.eResp.Error, failing.GOandWAIT(100, 0));
            Assert.Equal(ExecAsync.eResp.Error, failing.GOandWAIT(100, 0, false));

            // StateGroup: Off -> On -> Measuring (Unterzustand) und zurück.
            var off = new StateItem("Off");
            var on = new StateItem("On");
            var idle = new StateItem("Idle");
            var measuring = new StateItem("Measuring");
            var main = new StateGroup("Main", null, off, on);
            var sub = new StateGroup("OnSub", on, idle, measuring);
            var log = new List<string>();
            main.StateChange += (o, n) => log.Add((o == null ? "-" : o.Name) + ">" + n.Name);
            on.EnteringState += (o, n) => log.Add("enter On");
            main.NewState(off);
            main.NewState(on);
            Assert.Same(idle, sub.Actual);
            sub.NewState(measuring);
            Assert.True(main.isAllowed(off));
            Assert.False(main.isAllowed(measuring));
            Assert.Throws<System.NotImplementedException>(() => main.NewState(measuring));
            Assert.Equal(new[] { "->Off", "Off>On", "enter On" }, log);
        }

        /// <summary>
        /// Ein Oberzustand ohne eigene Aktion führt die Aktion seines aktiven Unterzustands aus.
        /// </summary>
        [Fact]
        public void Exec_RunsTheSubStateOfAParentWithoutOwnAction()
        {
            var on = new StateItem("On");
            var measuring = new StateItem("Measuring");
            var main = new StateGroup("Main", null, on);
            new StateGroup("OnSub", on, measuring);
            int runs = 0;
            measuring.ExecState += () => runs++;
            main.NewState(on);
            on.Exec();
            Assert.Equal(1, runs);
        }

        /// <summary>
        /// Die Meldungsliste der Firmware (DebugMessages2) schreibt jede Meldung mit dem Namen ihrer
        /// Kategorie (DCMessage.ToCatName): Error, Warning, Info, keine weiteren Namen der Firmwares.
        /// </summary>
        [Fact]
        public void Messages_AreListedWithTheirCategoryNames()
        {
            var msg = new DCMessage();
            var lines = new List<string>();
            msg.MessageHandler += d => lines.Add(d.ToString());
            msg.SendMessage(DCMessage.ErrRange, DCMessage.eMessageCat.Error, null, 5);
            msg.SendMessage(DCMessage.Warning, DCMessage.eMessageCat.Warning, null, "Hot");
            msg.SendMessage(DCMessage.InfoCalibData, DCMessage.eMessageCat.Info, null);
            Assert.Equal(new[] { "Error|Range|Range,5", "Warning||Hot", "Info|Calibration data|Calibration data" }, lines);
        }

        /// <summary>
        /// Die gleitenden Mittelwerte folgen den Messwerten auch mit eingeschaltetem Filter
        /// (Vorgabe-Koeffizient 1); ein leerer Puffer gibt den Mittelwert 0.
        /// </summary>
        [Fact]
        public void MovingAverages_FollowTheReadings()
        {
            var dbl = new DC_MovAvg_dbl(8);
            Assert.Equal(0.0, dbl.Average());
            dbl.FilterOn = true;
            foreach (double v in new double[] { 10, 20, 30, 40 }) dbl.NewValue(v);
            Assert.Equal(25.0, dbl.Average(), 9);

            var flt = new DC_MovAvg_flt(8);
            flt.AvgDataSize = 4;
            flt.FilterOn = true;
            foreach (float v in new float[] { 10, 20, 30, 40 }) flt.NewValue(v);
            Assert.Equal(25f, flt.Average());
        }
    }
}
