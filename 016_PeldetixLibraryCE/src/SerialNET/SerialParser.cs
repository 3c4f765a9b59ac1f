using System;
using System.Text;

namespace SerialNET
{
    /// <summary>
    /// Zerlegt die empfangenen Zeichen in Nachrichten. Mit EndTrigger endet eine Nachricht nach
    /// dem EndTrigger (Zeichen vor einem gesetzten StartTrigger werden verworfen, eine Nachricht
    /// länger als BufferSize ebenfalls); ohne EndTrigger ist eine Nachricht alles Empfangene, höchstens
    /// BufferSize Zeichen (0 = unbegrenzt).
    /// </summary>
    internal partial class SerialParser
    {
        private readonly StringBuilder m_buffer = new StringBuilder();

        public int BufferSize;
        public string StartTrigger;
        public string EndTrigger;

        internal SerialParser()
        {
        }

        public void Write(string data)
        {
            if (data != null)
                m_buffer.Append(data);
        }

        public void Reset()
        {
            m_buffer.Length = 0;
        }

        /// <summary>
        /// Die nächste vollständige Nachricht, oder null.
        /// </summary>
        public string Parse()
        {
            if (m_buffer.Length == 0)
                return null;

            string buf = m_buffer.ToString();
            if (string.IsNullOrEmpty(EndTrigger))
            {
                int n = (BufferSize > 0) ? Math.Min(BufferSize, buf.Length) : buf.Length;
                m_buffer.Remove(0, n);
                return buf.Substring(0, n);
            }

            if (!string.IsNullOrEmpty(StartTrigger))
            {
                int start = buf.IndexOf(StartTrigger, StringComparison.Ordinal);
                if (start < 0)
                {
                    // Nur ein möglicher Anfang des StartTriggers bleibt stehen.
                    int keep = Math.Min(buf.Length, StartTrigger.Length - 1);
                    m_buffer.Remove(0, buf.Length - keep);
                    return null;
                }
                m_buffer.Remove(0, start);
                buf = buf.Substring(start);
            }

            int end = buf.IndexOf(EndTrigger, StringComparison.Ordinal);
            if (end < 0)
            {
                if (BufferSize > 0 && buf.Length > BufferSize)
                    m_buffer.Length = 0;
                return null;
            }

            int len = end + EndTrigger.Length;
            m_buffer.Remove(0, len);
            if (BufferSize > 0 && len > BufferSize)
                return Parse();
            return buf.Substring(0, len);
        }
    }
}
