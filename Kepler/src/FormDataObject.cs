/*
 * Holds one name/value pair for a multipart form field, with ToString showing it as "name:value"
 * and fields defaulting to empty strings.
 */
using System;
using System.Runtime.InteropServices;

namespace Kepler
{
	public class FormDataObject : IDisposable
	{
		public string stName;

		public string stValue;

		public FormDataObject()
		{
			string text = "";
			this.stName = text;
			this.stValue = text;
		}

		public override string ToString()
		{
			return string.Format("{0}:{1}", this.stName, this.stValue);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
