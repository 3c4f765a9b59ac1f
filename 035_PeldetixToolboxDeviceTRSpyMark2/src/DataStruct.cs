using System;
using System.Data;

namespace Peldetix.Toolbox.Device.TRSpyMark2
{
    /// <summary>
    /// Report data of the TR Mark II: dtHeader with one row per stored measurement (Id = record
    /// index on the device) and dtResults with one row per tap, linked by Header = Id. The columns
    /// are those of TRSpyDataAdapter's column lists plus the values it keeps for the calculation
    /// (FirstTap, InvalidNominalValues, Ratio_Meas_Value_A/B/C).
    /// </summary>
    public class DataStruct : DataSet
    {
        public DataStruct()
        {
            DataSetName = "DataStruct";

            DataTable header = Tables.Add("dtHeader");
            header.Columns.Add("Id", typeof(int));
            header.Columns.Add("MeasurementSet", typeof(int));
            foreach (string name in new[] { "Trafo_Type", "Serial_Transformer", "Nameplate_Primary", "Nameplate_Secondary", "Nameplate_Tertiary",
                "Manufacturer", "Trafo_Location", "Transformer_Rating" })
            {
                header.Columns.Add(name, typeof(string));
            }
            header.Columns.Add("Date_Test", typeof(DateTime));
            header.Columns.Add("Date_Report", typeof(DateTime));
            foreach (string name in new[] { "Taps", "FirstTap", "Operator", "Test_Voltage", "TapChangerSide", "RefTap", "TapStep", "RefTapStep2LL", "RefTapStep2UL",
                "TapStep2", "Relative_Humidity", "Max_Ratio_Deviation", "Standard", "Fak_VoltTurn_Ratio", "Voltage_Ratio", "Turn_Ratio",
                "Name_A", "Name_B", "Name_C", "RelaisConfig_A", "RelaisConfig_B", "RelaisConfig_C", "Serial_Device", "Remarks", "Firmware" })
            {
                header.Columns.Add(name, typeof(string));
            }
            header.Columns.Add("InvalidNominalValues", typeof(bool));

            DataTable results = Tables.Add("dtResults");
            DataColumn id = results.Columns.Add("Id", typeof(int));
            id.AutoIncrement = true;
            results.Columns.Add("Header", typeof(int));
            results.Columns.Add("Tap", typeof(int));
            foreach (string name in new[] { "Ratio_Meas_Value_A", "Ratio_Meas_Value_B", "Ratio_Meas_Value_C" })
            {
                results.Columns.Add(name, typeof(float));
            }
            foreach (string name in new[] { "Ratio_Meas_A", "Ratio_Meas_B", "Ratio_Meas_C", "Phase_A", "Phase_B", "Phase_C", "Current_A", "Current_B", "Current_C",
                "NomTurnRatio", "NomVoltRatio", "Volts_Primary", "Volts_Secondary", "Ratio_Dev_A", "Ratio_Dev_B", "Ratio_Dev_C" })
            {
                results.Columns.Add(name, typeof(string));
            }
        }
    }
}
