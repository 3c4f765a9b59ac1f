/*
 * Turns text lines into progress events through Loader.OnProgress, skipping null or empty text;
 * ShowFLParameter formats the fields of a strLoaderInfo this way.
 */
using System;
using System.Windows.Forms;

namespace Peldetix.Device.Driver.Flash
{
    public class ShowData
    {

        public void OnEventProgress(string progress)
        {
            Loader.OnProgress(this, new ProgressEventArgs(progress));
        }

        public int BlocksPerLine = 32;  /* Size in Blocks */	

        public ShowData()
        {
        }

        public void Add(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            OnEventProgress(text);
        }

        public void ShowFLParameter(strLoaderInfo Info)
        {
            Add(string.Format("Name:     {0}", Info.cName));
            // ToString(2) prints only major and minor, e.g. 1.2.
            Add(string.Format("Version:  {0}", Info.Vers.ToString(2)));
            Add(string.Format("Baudrate: {0} Baud", Info.Baudrate));
            // QuartzFreq is divided by one million and printed with three decimals: 20000000 shows
            // as 20.000 MHz.
            Add(string.Format("Quarz:    {0:F3} MHz", Info.QuartzFreq / 1000000.0f));
            Add(string.Format("Offset:   {0:X4}", Info.Offset));
            Add(string.Format("NoProg:   {0:X}", Info.NoProg));
        }
    }
}
