/*
 * Supplies fixed settings: each property getter returns a constant path, device name or port name,
 * setters discard the value, and Save does nothing.
 */
using System;
using System.Windows.Forms;

namespace TinyFlashLoaderDev
{
    class Settings
    {
        public Settings()
        {
           
 
        }

        public string A20Filename
        {
            get { return "\\FFSDISK\\tlf1_bl.a20"; }
            set { }
        }

        public String Device
        {
            get { return "WR14"; }
            set { }
        }

        public String ComPort
        {
            get { return "Com1"; }
            set { }
        }


        public void Save()
        {
            
        }

    }
}
