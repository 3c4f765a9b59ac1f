using System;

namespace Peldetix.Library.CE.BaseBoards
{
    /// <summary>
    /// Erkennung des Colibri-Moduls: zuerst über TdxLib (iMX6, T20, PXA270 mit neuem Image),
    /// sonst über den Prozessornamen aus SysInfoLib (PXA270, PXA320, T20). Das Ergebnis wird einmal
    /// bestimmt und gehalten. Ohne Modul ist die Familie Unknown.
    /// </summary>
    public static class Colibri
    {
        private static KernelInfo _kernelInfo;
        private static readonly object _lock = new object();

        public static KernelInfo GetKernelInfo
        {
            get
            {
                lock (_lock)
                {
                    if (_kernelInfo == null)
                        _kernelInfo = Detect();
                    return _kernelInfo;
                }
            }
        }

        /// <summary>
        /// True auf einem Colibri-Modul (jede erkannte Familie).
        /// </summary>
        public static bool isColibriPXA
        {
            get { return GetKernelInfo.Family != ColibriFamily.Unknown; }
        }

        private static KernelInfo Detect()
        {
            try
            {
                if (ColibriTdxLib.isIMX6CPU() || ColibriTdxLib.isT20CPU())
                    return ColibriTdxLib.GetKernelInfo;
            }
            catch (Exception)
            {
            }

            KernelInfo ki = new KernelInfo();
            try
            {
                SysInfoProcessor proc = new SysInfoProcessor();
                string name = (proc.szProcessorName ?? string.Empty).ToUpperInvariant();
                ki.Name = proc.szProcessCore ?? string.Empty;
                ki.Freq = proc.dwClockSpeed > 0 ? string.Format("{0} MHz", proc.dwClockSpeed / 1000000) : string.Empty;
                if (name.Contains("PXA270"))
                {
                    ki.CPUName = "PXA270";
                    ki.Family = ColibriFamily.PXA270;
                }
                else if (name.Contains("PXA3"))
                {
                    ki.CPUName = "PXA320";
                    ki.Family = ColibriFamily.PXA320;
                }
                else if (name.Contains("T20") || name.Contains("TEGRA"))
                {
                    ki.CPUName = "T20";
                    ki.Family = ColibriFamily.T20;
                }
                if (ki.Family != ColibriFamily.Unknown)
                {
                    SysInfoOS os = new SysInfoOS();
                    ki.Version = os.Version;
                    ki.Date = os.DateTime.ToString("yyyy-MM-dd");
                    ki.Time = os.DateTime.ToString("HH:mm:ss");
                }
            }
            catch (Exception)
            {
                // Keine SysInfoLib oder kein Modul: Familie bleibt Unknown.
            }
            return ki;
        }
    }
}
