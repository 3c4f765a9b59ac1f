/*
 * Holds loader parameters as a value type whose Vers and cName properties replace a null backing
 * field with a default on first read, so a default-constructed instance can be formatted without
 * null checks.
 */
using System;

namespace Peldetix.Device.Driver.Flash
{
    public struct strLoaderInfo
    {
        private System.Version _Vers;
        private string _cName;
        public Int32 Offset;
        public Byte NoProg;
        public Int32 QuartzFreq;
        public Int32 Baudrate;
        public Byte b1;
        public Byte b2;
        public Byte b3;
        public Byte b4;
        public System.Version Vers
        {
            get
            {
                // A default struct has a null _Vers, so reading Vers on it
                // returns an empty version (0.0).
                if (_Vers == null) _Vers = new System.Version();
                return _Vers;
            }
            set
            {
                _Vers = value;
            }
        }
        public string cName
        {
            get
            {
                // A null or never-set name reads as an empty string, and the field keeps that
                // value afterward.
                if (_cName == null) _cName = string.Empty;
                return _cName;
            }
            set
            {
                _cName = value;
            }
        }
    }
}
