/*
 * Shows ten frequency sweep lists from the shared configuration in the base setup list control,
 * preselects the one given by cfg.FreqSweepSelect and labels values in hertz. Values are displayed
 * with one decimal. New values the user types come back rounded to whole numbers, or as NaN when
 * nothing usable was entered.
 */
using System;


using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Controls.SIPTR;

using Peldetix.Library.CE;

using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;

using Peldetix.Firmware.Res;

using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.Capo.Settings
{
public class uctlSetupListFreq: uctlSetupList
{
    Config cfg;

    public uctlSetupListFreq()
    {
            cfg = Config.GetInstance;

            // The array order is the order handed to LoadData together with cfg.FreqSweepSelect,
            // so reordering these entries changes which list that setting refers to.
            Item[] Limits = new Item[] 
            {
                new Item("List1", cfg.FreqSweepValues0a),
                new Item("List2", cfg.FreqSweepValues1a),
                new Item("List3", cfg.FreqSweepValues2),
                new Item("List4", cfg.FreqSweepValues3),
                new Item("List5", cfg.FreqSweepValues4),
                new Item("List6", cfg.FreqSweepValues5),
                new Item("List7", cfg.FreqSweepValues6),
                new Item("List8", cfg.FreqSweepValues7),
                new Item("List9", cfg.FreqSweepValues8),
                new Item("List10", cfg.FreqSweepValues9)
             };

             LoadData(Limits, cfg.FreqSweepSelect, "Freq[Hz]");
             
    }

    public override string FormatValue(float f)
    {            
        return String.Format("{0:F1}", f);
        
    }

    public override float TextEditor()
    {
        string freq = NumericInput.Input(MainRes.SetupTextEditorAddValue, null, false, SipEnums.eNegPos.posOnly, 10, 400, true);
        // A null or empty entry returns NaN instead of throwing in float.Parse.
        if (string.IsNullOrEmpty(freq)) return float.NaN;
        try
        {

            float v = float.Parse(freq);
            // Rounds to a whole number, e.g. 123.6 becomes 124; Math.Round defaults to
            // round-half-to-even, so 12.5 becomes 12.
            v = (float)Math.Round(v, 0);

            return v;
        }
        catch{}
        return float.NaN;
    }
}
}
