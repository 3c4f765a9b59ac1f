/*
 * Checks a transformer record for missing vector groups, winding systems, per-winding taps and
 * trafo checks, repairs the gaps when fix is set, and returns one code. Each failing check
 * overwrites errType, so only the last failure shows: 3 outranks -2, then 5, -4, 4 and 1.
 */
using Peldetix.DataAdapter;
using Peldetix.Library.CE.Misc;

namespace Peldetix.Firmware.TR.MeasurementData
{
    /// <summary>
    /// 提取出来的部分静态方法，参考Archive.cs
    /// </summary>
    public static class Archive2
    {
        /// <summary>
        /// 检车可能损坏的资料，如果损坏则重建
        /// </summary>
        /// <returns>损坏的类型：
        /// 0正常；
        /// 1=VectorGroups损坏；
        /// 3没有数据；
        /// 4WindingSystems损坏；
        /// 5VectorGroups损坏；
        /// -2TrafoChecks缺失；
        /// -4可插接的分接缺失；
        /// </returns>
        public static int CheckTrafo(Transformer trafo, bool fix)
        {
            Zeitmessung t = new Zeitmessung();
            int errType = 0;
            bool badVectorGroup = false;

            #region VectorGroups
            if (trafo.VectorGroups == null || trafo.VectorGroups.Length == 0)
            {
                errType = 1;
                badVectorGroup = true;
            }
            t.Capture(1);
            #endregion

            #region WindingSystems
            if (trafo.WindingSystems == null || trafo.WindingSystems.Length == 0)
            {
                errType = 4;
                badVectorGroup = true;  //全部资料重建
            }
            // The null guard lets a missing WindingSystems skip the per-winding loop. Each winding
            // without taps gets AddTaps(ws, 1, 1) when fix is set, and it still reports -4.
            if (trafo.WindingSystems != null)
            foreach (TrafoProfilStructure.WindingSystemRow ws in trafo.WindingSystems)
            {
                if (trafo.GetTaps(ws).Length == 0)
                {
                    if (fix)
                    {
                        trafo.AddTaps(ws, 1, 1);
                    }
                    errType = -4;
                }
            }
            #endregion

            #region VectorGroups反正损坏了那么全部重建
            // Repeats the first test, so a VectorGroups that is still empty here reports 5 and
            // overwrites the earlier 1.
            if (trafo.VectorGroups == null || trafo.VectorGroups.Length == 0)
            {
                errType  = 5;
                badVectorGroup = true;
            }
            #endregion
            t.Capture(2);

            #region 重建填充损坏数据
            // Runs when fix is set and either the vector groups or the winding systems were found
            // missing.
            if (fix & badVectorGroup)
            {
                Archive.CreateDefaultTransformer();
            }
            #endregion

            #region TrafoChecks缺失
            if (trafo.TrafoChecks == null || trafo.TrafoChecks.Length == 0)
            {
                if (fix)
                {
                    Archive.AddMeasurement(trafo);
                }
                errType = -2;
            }
            #endregion

            #region 数据已经损坏形成孤立关系
            // This is tested last, so an empty measurement list reports 3 over any earlier code,
            // even after the repairs above.
            if (trafo.GetMeasurementsTR().Length == 0) 
            {
                errType = 3;
            }
            #endregion
            t.Capture(3);
            #region 其他项
            t.Capture(4);
            #endregion
            return errType;
        }
    }
}
