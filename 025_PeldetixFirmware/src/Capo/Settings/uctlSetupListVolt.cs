using System;

using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Controls.SIPTR;
using Peldetix.Library.CTD.Devices;
using Peldetix.Firmware.Res;

namespace Peldetix.Firmware.Capo.Settings
{
/// <summary>
/// Settings list for the ten sweep voltage lists; the first list is the 2.5 kV one (0a) or, on a
/// CAPO 12, the 12 kV one (0b). Values are entered as whole volts up to the device maximum.
/// </summary>
public class uctlSetupListVolt: uctlSetupList
{
    Config cfg;

    public uctlSetupListVolt()
    {
            cfg = Config.GetInstance;

            Item[] Limits = new Item[] 
            {
                new Item("List1", Capo25.isCAPO12 ? cfg.VoltSweepValues0b : cfg.VoltSweepValues0a),
                new Item("List2", cfg.VoltSweepValues1),
                new Item("List3", cfg.VoltSweepValues2),
                new Item("List4", cfg.VoltSweepValues3),
                new Item("List5", cfg.VoltSweepValues4),
                new Item("List6", cfg.VoltSweepValues5),
                new Item("List7", cfg.VoltSweepValues6),
                new Item("List8", cfg.VoltSweepValues7),
                new Item("List9", cfg.VoltSweepValues8),
                new Item("List10", cfg.VoltSweepValues9)
             };

             LoadData(Limits, cfg.VoltSweepSelect, "Volt[V]");
    }

    public override float TextEditor()
    {
        string volt = NumericInput.Input(MainRes.SetupTextEditorAddValue, null, false, SipEnums.eNegPos.posOnly, 10, Capo25.CAPO_UMAX, true);
        if (string.IsNullOrEmpty(volt)) return float.NaN;
        try
        {
            return (float)Math.Round(float.Parse(volt), 0);
        }
        catch{}
        return float.NaN;
    }
}
}
