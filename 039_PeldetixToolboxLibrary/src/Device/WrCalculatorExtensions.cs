/*
 * Applies temperature correction to a stored WR result. CalculateRcorrValue asks
 * CheckTempCorrIsValid whether every enabled temperature channel holds a usable reading, and
 * receives their mean through the out parameter. When the check passes, it rescales the raw
 * resistance from that mean to the profile's reference temperature and formats the result.
 * Otherwise it clears the corrected value and its text.
 */
using System;
using Peldetix.DataAdapter.Format;
using Peldetix.Device.Driver.WRxx;

namespace Peldetix.Toolbox.Library.Device
{
    public static class WrCalculatorExtensions
    {
        public static void CalculateRcorrValue(this Peldetix.Toolbox.Database.Entities.WRResult result, Peldetix.Toolbox.Database.Entities.WRHeader header, Peldetix.Toolbox.Database.Entities.Profile profile, Peldetix.Toolbox.Database.Entities.WindingSystem ws)
        {
            float TempNorm;
            // The material constant must have a value; it is read before the validity check, so a
            // missing value throws even when no correction would follow.
            var TempAverage = ws.TCMaterial.Value;
            var TCBase = profile.WRTCRef;

            // On success TempNorm receives the mean of the usable temperature readings.
            var VarUsed = CheckTempCorrIsValid(out TempNorm, result, header);

            if (VarUsed)
            {
                // Worked example: RPreValue 10, WRTCRef 75, TCMaterial 235 and a mean reading of
                // 20 give 10 × 310 / 255 ≈ 12.157.
                result.RValue = result.RPreValue.Value * (TCBase + TempAverage) / (TempNorm + TempAverage);

                //Formatting the actual result for this specific test
                bool isWR14 = header.DeviceName.Contains("WR14");
                result.R = FormatWR.FormatWRxx(isWR14).FormatResult(result.I.Value, result.RValue.Value, result.IRange.Value);
            }
            else
            {
                // Without a usable temperature the corrected value and its text are cleared rather
                // than keeping any previous content.
                result.RValue = null;
                result.R = string.Empty;
            }
        }

        /// <summary>
        /// Returns false at once when correction is disabled. Otherwise each enabled channel either
        /// marks an error or adds its reading to the sum, and the result is true only with no error
        /// and at least one usable channel. Example: channels 1 and 3 enabled with readings 20 and
        /// 24 give true and a mean of 22; also enabling channel 2 with no reading makes the result
        /// false.
        /// </summary>
        private static bool CheckTempCorrIsValid(out float fTempAverage, Peldetix.Toolbox.Database.Entities.WRResult result, Peldetix.Toolbox.Database.Entities.WRHeader header)
        {
            var ReturnValue = false;
            fTempAverage = 0;

            if (header.TCTEnable == false)
                return false;

            int ActiveTempChannels = 0;

            if (header.TCT1Enable)
            {
                // A reading of exactly -30 is accepted; anything lower counts as an error, the
                // same as a missing or NaN value.
                if (result.Temp1 == null || float.IsNaN(result.Temp1.Value) || (result.Temp1 < -30))
                    ReturnValue = true;
                else
                {
                    fTempAverage += result.Temp1.Value;
                    ActiveTempChannels++;
                }
            }
            if (header.TCT2Enable)
            {
                if (result.Temp2 == null || float.IsNaN(result.Temp2.Value) || (result.Temp2 < -30))
                    ReturnValue = true;
                else
                {
                    fTempAverage += result.Temp2.Value;
                    ActiveTempChannels++;
                }
            }
            if (header.TCT3Enable)
            {
                if (result.Temp3 == null || float.IsNaN(result.Temp3.Value) || (result.Temp3 < -30))
                    ReturnValue = true;
                else
                {
                    fTempAverage += result.Temp3.Value;
                    ActiveTempChannels++;
                }
            }
            if (header.TCT4Enable)
            {
                if (result.Temp4 == null || float.IsNaN(result.Temp4.Value) || (result.Temp4 < -30))
                    ReturnValue = true;
                else
                {
                    fTempAverage += result.Temp4.Value;
                    ActiveTempChannels++;
                }
            }
            if (header.TCT5Enable)
            {
                if (result.Temp5 == null || float.IsNaN(result.Temp5.Value) || (result.Temp5 < -30))
                    ReturnValue = true;
                else
                {
                    fTempAverage += result.Temp5.Value;
                    ActiveTempChannels++;
                }
            }
            if (header.TCT6Enable)
            {
                if (result.Temp6 == null || float.IsNaN(result.Temp6.Value) || (result.Temp6 < -30))
                    ReturnValue = true;
                else
                {
                    fTempAverage += result.Temp6.Value;
                    ActiveTempChannels++;
                }
            }
            // The external sensor is averaged on equal terms with the six numbered channels.
            if (header.TCTExtEnable)
            {
                if (result.TempExt == null || float.IsNaN(result.TempExt.Value) || (result.TempExt < -30))
                    ReturnValue = true;
                else
                {
                    fTempAverage += result.TempExt.Value;
                    ActiveTempChannels++;
                }
            }

            //If any temp. channel has error then show invalid results for TCT correction
            if (ReturnValue == true || ActiveTempChannels == 0)
                return false;

            //Every valid channels divier 
            fTempAverage = fTempAverage / ActiveTempChannels;
            return true;
        }


    }
}
