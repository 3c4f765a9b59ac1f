using System;
using System.Collections.Generic;
using System.Globalization;

namespace Peldetix.Device.Driver.Common
{
    /// <summary>
    /// Outcome of one command sent to a device, or one line the device sent on its own. A status
    /// line "*n text" gives StatusCode n and StatusMessage text; a data line is the Answer. Lists
    /// (ReceiveMode.Multiple, MultipleXml) are in MultipleAnswerList.
    /// </summary>
    public class ExecutionData
    {
        /// <summary>
        /// Status code of a command that got no reply within its timeout.
        /// </summary>
        public const int TimeoutStatusCode = -1;

        public ExecutionData(string command, int statusCode, string statusMessage, string answer)
        {
            Command = command ?? string.Empty;
            StatusCode = statusCode;
            StatusMessage = statusMessage ?? string.Empty;
            Answer = answer ?? string.Empty;
        }

        public ExecutionData(string command, int statusCode, string statusMessage, string answer, List<string> multipleAnswerList)
            : this(command, statusCode, statusMessage, answer)
        {
            MultipleAnswerList = multipleAnswerList;
        }

        /// <summary>
        /// A fresh instance with empty texts and status 0 on every read.
        /// </summary>
        public static ExecutionData Empty
        {
            get { return new ExecutionData(string.Empty, 0, string.Empty, string.Empty); }
        }

        public string Command { get; private set; }

        public int StatusCode { get; private set; }

        public string StatusMessage { get; private set; }

        public string Answer { get; private set; }

        /// <summary>
        /// Null for single replies.
        /// </summary>
        public List<string> MultipleAnswerList { get; private set; }

        public bool IsTimeout
        {
            get { return StatusCode == TimeoutStatusCode; }
        }

        /// <summary>
        /// The answer split at its commas, for example "TC,1" gives "TC" and "1".
        /// </summary>
        public string[] GetAnswerAsStringArray
        {
            get { return Answer.Split(','); }
        }

        /// <summary>
        /// The answer as an integer; 0 when it is not one.
        /// </summary>
        public int AnswerAsInt
        {
            get
            {
                int value;
                return int.TryParse(Answer.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} -> *{1} {2} {3}", Command, StatusCode, StatusMessage, Answer);
        }
    }
}
