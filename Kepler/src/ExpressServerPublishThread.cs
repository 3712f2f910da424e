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

		/// <summary>
		/// Publishes the files one after the other, showing progress in the parent dialog and
		/// logging each result. Cancel All stops before the next file; Cancel Current stops the
		/// running upload only. Runs on the publish thread.
		/// </summary>
		public unsafe void Run()
		{
			LogFileText log = this.m_pParent.GetLogFile();
			int num = this.m_pSourceFiles.Count;
			this.m_pParent.SetAllJobsRange(num);
			using (ExpressServerGUIPublisherWrapper publisher = new ExpressServerGUIPublisherWrapper(this.m_pProps, this.m_pCredentials, this.m_targetSRID, this.m_uploadLimit))
			{
				for (int i = 0; i < num && !PublishImagesDlg.bCANCELALLJOBS; i++)
				{
					string text = (string)this.m_pSourceFiles[i];
					string stError = "";
					PublishImagesDlg.bCANCELCURRENTJOB = false;
					this.m_pParent.SetAllJobsProgress(i);
					this.m_pParent.SetCurrentJobName(text);
					this.m_pParent.SetCurrentJobProgress(0f);
					bool flag = publisher.Publish(text, new ManagedPublishProgress(this.m_pParent.SetCurrentJobProgress), ref stError);
					// The log numbers the files from 1.
					if (PublishImagesDlg.bCANCELCURRENTJOB)
					{
						log.PublishCancelled(i + 1, text);
					}
					else if (flag)
					{
						log.PublishToExpressServerSummary(i + 1, text, this.m_pProps);
					}
					else
					{
						log.PublishToExpressServerErrorSummary(i + 1, text, stError);
					}
				}
			}
			this.m_pParent.PublishFinished();
		}

		/// <summary>
		/// Frees the copy of the server settings; the file list and parent belong to the caller.
		/// </summary>
		protected unsafe void Cleanup()
		{
			if (this.m_pProps != null)
			{
				Module1.@delete((void*)this.m_pProps, 152uL);
			}
			this.m_pProps = null;
			this.m_pCredentials = null;
			this.m_pSourceFiles = null;
			this.m_pParent = null;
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
