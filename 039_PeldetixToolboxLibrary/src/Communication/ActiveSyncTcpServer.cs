/*
 * Listens on the loopback address for one client and exchanges text frames with it. Each frame is
 * a 4-byte Int32 length, in BitConverter byte order, followed by the text. WaitForClient must
 * succeed before Send is used. Send reports errors by returning false and keeping the exception in
 * LastException. Dispose sends a closing control frame, then closes the client and stops the
 * listener.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;

namespace Peldetix.Toolbox.Library.Communication
{
	internal class ActiveSyncTcpServer : IDisposable
	{
		TcpListener _listener;
		int Timeout = 1;
		readonly IPAddress IP_ADDRESS = IPAddress.Parse("127.0.0.1");
		Socket _remoteClient;
		bool _disposed;
		Exception _lastException;

		public ActiveSyncTcpServer(int port)
		{
			_listener = new TcpListener(IP_ADDRESS, port);
			_listener.Start();
		}

		public Exception LastException
		{
			get { return _lastException; }
		}

		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Polls for a pending connection until the deadline instead of blocking, keeping the UI
		/// responsive. With nTimeout 500 it gives up after about half a second. A new accepted
		/// client replaces _remoteClient.
		/// </summary>
		public bool WaitForClient(int nTimeout)
		{
			DateTime endTime = DateTime.Now.AddMilliseconds(nTimeout);
			do
			{
				if (_listener.Pending())
				{
					_remoteClient = _listener.AcceptSocket();
					return true;
				}
				Application.DoEvents();
			} while (DateTime.Now < endTime);

			return false;
		}

		public bool Send(string message, bool waitForAnswer, out string answer)
		{
			try
			{
				byte[] buffer;

				// Unread bytes are drained so that stale data cannot be taken as the answer's
				// length header.
				if (_remoteClient.Available > 0)
				{
					buffer = new byte[_remoteClient.Available];
					_remoteClient.Receive(buffer);
				}

				// For "ping", the header holds 4 and the buffer is 8 bytes.
				int nLength = message.Length;
				buffer = new byte[4 + nLength];

				BitConverter.GetBytes(nLength).CopyTo(buffer, 0);
				System.Text.Encoding.Default.GetBytes(message).CopyTo(buffer, 4);

				if (_remoteClient.Send(buffer) != buffer.Length)
					throw new Exception("Send failed.");

				if (waitForAnswer)
				{
					// Waits with no time limit until the 4-byte length header of the answer has
					// arrived. A socket that is readable with no bytes means the client has closed
					// the connection, which ends the wait as a failure.
					do
					{
						Application.DoEvents();
						if (_remoteClient.Poll(0, SelectMode.SelectRead) && _remoteClient.Available == 0)
							throw new Exception("Receive failed.");
					} while (_remoteClient.Available < 4);

					buffer = new byte[4];
					_remoteClient.Receive(buffer);
					nLength = BitConverter.ToInt32(buffer, 0);
					// Receive may return fewer bytes than asked for, so the loop keeps reading
					// until nLength bytes are in. A read of zero means the peer closed the
					// connection.
					buffer = new byte[nLength];
					int nRead = 0;
					while (nRead < nLength)
					{
						int nReceived = _remoteClient.Receive(buffer, nRead, nLength - nRead, SocketFlags.None);
						if (nReceived == 0)
							throw new Exception("Receive failed.");
						nRead += nReceived;
					}
					answer = System.Text.Encoding.Default.GetString(buffer);
					return true;
				}
				else
				{
					answer = string.Empty;
					return true;
				}
			}
			catch (Exception ex)
			{
				_lastException = ex;
				answer = string.Empty;
				return false;
			}
		}

		/// <summary>
		/// Writes 0 in the length field instead of the text's length, followed by the ASCII text.
		/// Any exception is swallowed so that disposal continues.
		/// </summary>
		void SendControlMessage(string controlMessage)
		{
			int nLength = controlMessage.Length;
			byte[] buffer = new byte[4 + nLength];

			BitConverter.GetBytes(0).CopyTo(buffer, 0);
			System.Text.Encoding.ASCII.GetBytes(controlMessage).CopyTo(buffer, 4);

			try
			{
				_remoteClient.Send(buffer);
			}
			catch { }
		}

		void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					SendControlMessage("Closing");
					if (_remoteClient != null)
						_remoteClient.Close();
					_listener.Stop();
				}
			}

			// Once this is set, later Dispose calls do nothing further.
			_disposed = true;
		}
	}
}
