/*
 * An exception that can carry, besides its message, the command involved and the text sent and
 * received, so a catcher can report the exchange.
 */
using System;
using Peldetix.Firmware.CT1.BaseCommands;

namespace Peldetix.Firmware.CT1.Commands
{
    public class CommandException: Exception
    {
        private BaseCommand _BaseCommand;
        private string _Sent;
        private string _Received;

        /// <summary>
        /// These three constructors leave Command, Sent and Received null.
        /// </summary>
        public CommandException(){}
        public CommandException(string cmd):base(cmd){}
        public CommandException(string cmd, Exception exp):base(cmd, exp){}
        /// <summary>
        /// Here Sent and Received are set to empty strings rather than null, so callers can tell
        /// this case apart.
        /// </summary>
        public CommandException(string message, BaseCommand cmd):base(message)
        {
            _BaseCommand = cmd;
            _Sent = string.Empty;
            _Received = string.Empty;
        }

        public CommandException(string message, BaseCommand cmd, string sent, string received):base(message)
        {
            _BaseCommand = cmd;
            _Sent = sent;
            _Received = received;
        }

        public BaseCommand Command
        {
            get{return _BaseCommand;}
        }

        public string Sent
        {
            get { return _Sent; }
        }

        public string Received
        {
            get { return _Received; }
        }

    }
}
