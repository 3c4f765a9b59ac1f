using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Peldetix.Toolbox.Library.Communication
{
    /// <summary> 
    /// Have Information about a driver command execution
    /// </summary>
    public struct ExecutionData
    {
        /// <summary>
        /// Status code the driver uses for success; any other code counts as an error in HasErrors.
        /// </summary>
        private const int OK = 1;
        public static ExecutionData Empty
        {
            get
            {
                // Empty is a success with empty strings and no timeout, so it reports no errors.
                return new ExecutionData(OK, string.Empty, string.Empty);
            }
        }

        private string _strCommand;
        private int _nStatusCode;
        private string _strStatusMessage;
        private bool _bTimeout;
        private string _strAnswer;

        public ExecutionData(int statusCode, string command)
            : this(statusCode, string.Empty, command, string.Empty, false)
        {
        }

        /// <summary>
        /// The timeout argument is ignored: this constructor always sets the timeout flag and
        /// status code 0.
        /// </summary>
        public ExecutionData(string command, bool timeout)
            : this(0, string.Empty, command, string.Empty, true)
        {
        }

        public ExecutionData(int statusCode, string command, string answer)
            : this(statusCode, string.Empty, command, answer, false)
        {
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="statusCode">Status Code received in response from driver</param>
        /// <param name="statusMessage">Status Code message received in response from driver</param>
        /// <param name="command">Executed command name</param>
        /// <param name="answer">Driver answer</param>
        /// <param name="timeout">Indicates if command timedout</param>
        public ExecutionData(int statusCode, string statusMessage, string command, string answer, bool timeout)
        {
            this._strCommand = command;
            this._nStatusCode = statusCode;
            this._strStatusMessage = statusMessage;
            _bTimeout = timeout;
            this._strAnswer = answer;
        }

        /// <summary>
        /// Executed command
        /// </summary>
        public string Command
        {
            get
            {
                return _strCommand;
            }
        }

        /// <summary>
        /// Status Code
        /// </summary>
        public int StatusCode
        {
            get
            {
                return _nStatusCode;
            }
        }

        /// <summary>
        /// Status Code message
        /// </summary>
        public string StatusMessage
        {
            get
            {
                return _strStatusMessage;
            }
        }

        /// <summary>
        /// Indicates if command was timed out
        /// </summary>
        public bool Timeout
        {
            get
            {
                return _bTimeout;
            }
        }

        /// <summary>
        /// Command answer
        /// </summary>
        public string Answer
        {
            get
            {
                return _strAnswer;
            }
        }

        /// <summary>
        /// Returns the driver answer as a float value
        /// </summary>
        public float AnswerAsFloat
        {
            get
            {
                try
                {
                    // A fresh format with "." as decimal separator makes parsing independent of
                    // the current culture, for example "3.25 V" gives 3.25.
                    NumberFormatInfo f = new System.Globalization.NumberFormatInfo();
                    f.NumberDecimalSeparator = ".";
                    String[] strings = this.Answer.Split(' ');
                    // Split always returns at least one element, so the first token is what is
                    // converted; a leading space makes it empty and gives 0.
                    String stringToConvert = strings.Length == 0 ? Answer : strings[0];                    
                    return Convert.ToSingle(stringToConvert, f);
                }
                catch
                {
                    // Any parse failure or null answer is reported as 0, which cannot be told
                    // apart from a real zero.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns the driver answer as a int value
        /// </summary>
        public int AnswerAsInt
        {
            get
            {
                try
                {
                    NumberFormatInfo f = new System.Globalization.NumberFormatInfo();
                    f.NumberDecimalSeparator = ".";
                    String[] strings = this.Answer.Split(' ');
                    String stringToConvert = strings.Length == 0 ? Answer : strings[0];
                    // Decimal answers such as "3.5" fail integer conversion and also produce 0.
                    return Convert.ToInt32(stringToConvert, f);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns the driver answer as a String Array
        /// </summary>
        public string[] AnswerAsStringArray
        {
            get
            {
                List<String> p = new List<string>();
                // A null or empty answer gives an empty array instead of one empty element.
                if (!string.IsNullOrEmpty(Answer))
                {
                    // Items are comma separated and trimmed, so "a, b ,c" gives "a", "b", "c";
                    // empty items between commas are kept.
                    string[] val = Answer.Split(',');
                    if (val != null && val.Length > 0)
                    {
                        foreach (string s in val)
                        {
                            p.Add(s.Trim());
                        }
                    }
                }
                return p.ToArray();
            }
        }

        /// <summary>
        /// returns true if there is an error, timeout or StatusCode is different from OK
        /// (only if error or timeout is not false all other verifications are done)
        /// </summary>
        public bool HasErrors
        {
            get
            {
                // A timeout counts as an error whatever the status code.
                return this.Timeout || this.StatusCode != OK;
            }
        }
    }
}
