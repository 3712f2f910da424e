using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xaml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Environment = System.Environment;
using File = System.IO.File;

namespace Kepler
{
	/// <summary>
	/// This object holds pProfile and its associated display name.
	/// </summary>
	public class ProfileObject : IDisposable
	{
		public unsafe Profile* pProfile;
		public string stDisplayName;

		public unsafe ProfileObject()
		{
			// If the call below throws, num stays false and the finally block frees this 944-byte
			// block, so nothing leaks; on success the block belongs to this object.
			Profile* ptr = (Profile*)Module1.@new(944uL);
			Profile* result;
			bool num = false;
			try
			{
				if (ptr == null)
				{
					result = null;
					num = true;
				}
				else
				{
					result = Module1.bnh(ptr);
					num = true;
				}
			}
			finally
			{
				if (!num)
				{
					Module1.delete(ptr, 944uL);
				}
			}
			// Stays null when allocation returned null; FreeProfile and CopyTo both check for
			// that.
			pProfile = result;
			stDisplayName = "";
		}

		private unsafe void FreeProfile()
		{
			if (pProfile != null)
			{
				Profile* ptr = pProfile;
				Module1.bni(ptr);
				// The size must match the 944 bytes allocated in the constructor.
				Module1.delete(ptr, 944uL);
				// Clearing the pointer makes a second Dispose a no-op instead of freeing the block
				// twice.
				pProfile = null;
			}
			stDisplayName = null;
		}

		public unsafe void CopyTo(ref ProfileObject target)
		{
			target.stDisplayName = string.Copy(stDisplayName);
			// The display name is always copied, but the profile is copied only when both objects
			// hold one.
			if (target.pProfile != null && pProfile != null)
			{
				Module1.bnj(target.pProfile, pProfile);
			}
		}

		public override string ToString()
		{
			return stDisplayName;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				FreeProfile();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// This class displays the summary data after encoding operation is completed, 
	/// along with support for log file and print
	/// </summary>
	public class EncodeResults : System.IDisposable
	{
		public LogFileText logFile;
		bool m_bInitialized;
		bool m_bEnableLogging;
		float m_fLineCounter;

		public EncodeResults()
		{
			m_bInitialized = false;
			m_bEnableLogging = true;
			logFile = null;
			m_fLineCounter = 0f;
		}

		private void FreeLogFile()
		{
			LogFileText logFileText = logFile;
			if (logFileText != null)
			{
				((IDisposable)logFileText).Dispose();
			}
		}
		/// <summary>
		///  init
		/// </summary>
        public void Initialize()
		{
			LogFileText logFileText = new LogFileText(LogTypeENUM.Encode);
			// logFile is kept even when Initialize fails, so Dispose still releases it.
			logFile = logFileText;
			if (logFileText.Initialize())
			{
				m_bInitialized = true;
				logFile.SessionLogHeader();
			}
		}
		/// <summary>
		/// print summary data
		/// </summary>
		/// <returns></returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool PrintSessionLog()
		{
			try
			{
				// Reset so each print job starts counting lines from the top.
				m_fLineCounter = 0f;
				PrintDocument printDocument = new PrintDocument();
				printDocument.PrintPage += new PrintPageEventHandler(PrintPage);
				printDocument.Print();
				if (printDocument != null)
				{
					printDocument.Dispose();
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// enable job log
		/// </summary>
		/// <param name="bEnable"></param>
		public void EnableLogging([MarshalAs(UnmanagedType.U1)] bool bEnable)
		{
			m_bEnableLogging = bEnable;
		}

		/// <summary>
		/// get job log
		/// </summary>
		/// <returns></returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetEnableLogging()
		{
			return m_bEnableLogging;
		}

		/// <summary>
		/// Prints the session log from the line m_fLineCounter on, as many lines as fit the page,
		/// and asks for another page while lines are left.
		/// </summary>
		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			string[] arrLines = new string[0];
			if (logFile != null && File.Exists(logFile.GetSessionLogFilePath()))
			{
				// The log stays open for writing while it is printed.
				using (FileStream fs = new FileStream(logFile.GetSessionLogFilePath(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				using (StreamReader reader = new StreamReader(fs))
				{
					arrLines = reader.ReadToEnd().Replace("\r\n", "\n").Split('\n');
				}
			}
			using (System.Drawing.Font font = new System.Drawing.Font(LogFileText.stDEFAULTTYPEFACE, 8f))
			{
				float fLineHeight = font.GetHeight(e.Graphics);
				float fTop = e.MarginBounds.Top;
				while ((int)m_fLineCounter < arrLines.Length && fTop + fLineHeight <= e.MarginBounds.Bottom)
				{
					e.Graphics.DrawString(arrLines[(int)m_fLineCounter].Replace("\t", "  "), font, System.Drawing.Brushes.Black, e.MarginBounds.Left, fTop);
					fTop += fLineHeight;
					m_fLineCounter += 1f;
				}
			}
			e.HasMorePages = (int)m_fLineCounter < arrLines.Length;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				FreeLogFile();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
