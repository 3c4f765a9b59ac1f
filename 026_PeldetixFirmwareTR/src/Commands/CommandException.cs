/*
 * An exception that can carry the failing BaseCommand and the text sent and received, exposed
 * through read-only properties.
 */
using System;

using Peldetix.Firmware.TR.BaseCommands;

namespace Peldetix.Firmware.TR.Commands
{
    public class CommandException : Exception
    {
        private BaseCommand _BaseCommand;
        private string _Sent;
        private string _Received;

        /// <summary>
        /// The three constructors without a BaseCommand leave Command, Sent and Received null.
        /// </summary>
        public CommandException() :
        base()
        {
        }

        public CommandException(string cmd) :
        base(cmd)
        {
        }

        public CommandException(string cmd, Exception exp) :
        base(cmd, exp)
        {
        }

        /// <summary>
        /// Sent and Received are set to empty strings here rather than null, so readers get "" when
        /// no exchange text was supplied.
        /// </summary>
        public CommandException(string message, BaseCommand cmd) :
        base(message)
        {
            _BaseCommand = cmd;
            _Sent = string.Empty;
            _Received = string.Empty;
        }

        public CommandException(string message, BaseCommand cmd, string sent, string received) :
            base(message)
        {
            _BaseCommand = cmd;
            _Sent = sent;
            _Received = received;
        }

        /// <summary>
        /// Read-only, because only a constructor sets the command.
        /// </summary>
        public BaseCommand Command
        {
            get { return _BaseCommand; }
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
