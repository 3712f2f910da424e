using TelveLix;
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Kepler
{
	public partial class ExpressServerPublishThread : IDisposable
	{
		protected unsafe ExpressServerParams* m_pProps;

		protected ExpressServerCredentials m_pCredentials;

		protected int m_targetSRID;

		protected int m_uploadLimit;

		protected ArrayList m_pSourceFiles;

		protected PublishImagesDlg m_pParent;

		public unsafe ExpressServerPublishThread(ExpressServerParams* pProps, ExpressServerCredentials pCredentials, int targetSRID, int uploadLimit, ArrayList pFiles, PublishImagesDlg pParent)
		{
			this.m_pProps = null;
			// A null pProps leaves m_pProps null. Otherwise the settings are copied into a native
			// block this object owns.
			if (pProps != null)
			{
				ExpressServerParams* ptr = (ExpressServerParams*)Module1.@new(152uL);
				bool flag = false;
				ExpressServerParams* @object;
				// If the copy throws, the block is freed here, since it is not yet stored.
				try
				{
					if (ptr != null)
					{
						@object = Module1.CopyExpressServerParams(ptr, pProps);
						flag = true;
					}
					else
					{
						@object = null;
						flag = true;
					}
				}
				finally
				{
					if (!flag)
					{
						Module1.@delete((void*)ptr, 152uL);
					}
				}
				this.m_pProps = @object;
			}
			this.m_targetSRID = targetSRID;
			this.m_uploadLimit = uploadLimit;
			this.m_pCredentials = pCredentials;
			// The file list and parent are kept by reference, not copied.
			this.m_pSourceFiles = pFiles;
			this.m_pParent = pParent;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Cleanup();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
