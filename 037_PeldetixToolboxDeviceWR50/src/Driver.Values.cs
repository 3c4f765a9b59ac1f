/*
 * Reads the device's current readings. Outside simulation it sends "?gres2" and turns the first
 * answer field into a DeviceStatus and the next seven, via ToFloat, into range, three resistances
 * and three temperatures. In simulation it builds fixed values from the simulated status and
 * range.
 */
using System;

namespace Peldetix.Toolbox.Device.WR50
{
    public partial class Driver
    {
        /// <summary>
        /// Liefert die aktuellen Messwerte
        /// </summary>
        /// <returns></returns>
        public DeviceValues GetValues()
        {
            if (!Simulation)
            {
                string[] sValues = Execute("?gres2").AnswerAsStringArray;            
                              
                // Any failure here falls through to the fallback below, for example an answer with
                // fewer than eight fields or a field ToFloat cannot convert.
                try
                {
                    DeviceStatus status = (DeviceStatus)Convert.ToInt32(sValues[0]);
                    float range = ToFloat(sValues[1]);
                    float r1 = ToFloat(sValues[2]);
                    float r2 = ToFloat(sValues[3]);
                    float r3 = ToFloat(sValues[4]);
                    float t1 = ToFloat(sValues[5]);
                    float t2 = ToFloat(sValues[6]);
                    float t3 = ToFloat(sValues[7]);

                    return new DeviceValues(status, range, r1, r2, r3, t1, t2, t3); 
                }
                catch { }

                // The fallback has Unknown status, zero range and resistances, and -100 for each
                // temperature, the value MeasurementDetail treats as an absent temperature.
                return new DeviceValues(DeviceStatus.Unknown, 0, 0, 0, 0, -100, -100, -100);                
            }
            else
            {
                // The simulated range is 98% of the set range; for the default 5 this gives 4.9.
                return new DeviceValues(_deviceStatusSimulation, (float)(_fRangeSimulation * 0.98), 112.59f, 110.49f, 111.53f, 21.0f, 21.5f, 21.9f);                
            }
        }
    }
}
