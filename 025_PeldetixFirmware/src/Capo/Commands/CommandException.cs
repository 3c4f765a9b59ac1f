/*
 * Exception that carries the BaseCommand which failed, plus the sent and received strings, all
 * read-only once built; every constructor passes its first string to Exception as the message.
 */
using System;

using Peldetix.Firmware.Capo.BaseCommands;

namespace Peldetix.Firmware.Capo.Commands
{
    public class CommandException : Exception
    {
        private BaseCommand _BaseCommand;
        /// <summary>
        /// Null unless a BaseCommand constructor ran, so callers reading Sent or Received must
        /// handle both null and empty.
        /// </summary>
        private string _Sent = null;
        private string _Received = null;

        public CommandException()
            : base()
        { }

        public CommandException(string cmd)
            : base(cmd)
        { }

        public CommandException(string cmd, Exception exp)
            : base(cmd, exp)
        { }

        /// <summary>
        /// Sent and Received are set to empty here, while the three constructors above leave them
        /// and Command at its default.
        /// </summary>
        public CommandException(string message, BaseCommand cmd)
            : base(message)
        {
            _BaseCommand = cmd;
            _Sent = String.Empty;
            _Received = String.Empty;
        }

        /// <summary>
        /// Stores sent and received exactly as given, so either can still be null if the caller
        /// passes null.
        /// </summary>
        public CommandException(string message, BaseCommand cmd, string sent, string received)
            : base(message)
        {
            _BaseCommand = cmd;
            _Sent = sent;
            _Received = received;
        }

        /// <summary>
        /// Null when built by any of the first three constructors.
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
