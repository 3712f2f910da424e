/*
 * Multi-image variant of the preview panel. It keeps a native stage-manager pointer beside the
 * base viewer. ClearImage nulls that pointer, then makes a native viewer call with a null argument
 * and refreshes. Disposal goes through Cleanup to ClearImage before the base disposal runs, so the
 * viewer pointer is used before PreviewPanelBase's ReleaseViewer step.
 */
using System.Runtime.InteropServices;


namespace TelveLix
{
    public partial class MultiImagePreviewPanel : TelveLix.PreviewPanelBase
    {
        /// <summary>
        /// Returns the native call's result code, or 0 when there is no viewer. The stage-manager
        /// field is nulled in both cases.
        /// </summary>
        protected override unsafe uint ClearImage()
        {
            uint rc = 0;
            m_pImageStageManager = null;

            if (m_pViewer != null)
            {
                rc = TelveLix.RasterViewer.PInvoke.bwa((LTIMultiImageStageViewer*)m_pViewer, null);
                UpdateViewer();
            }
            return rc;
        }

        /// <summary>
        /// Casts the shared viewer pointer to the multi-image viewer type and returns the native
        /// call's pointer as is.
        /// </summary>
        public unsafe LTIRStarTree* GetRTree()
        {
            return TelveLix.RasterViewer.PInvoke.bwf((LTIMultiImageStageViewer*)m_pViewer);
        }

        public unsafe MultiImagePreviewPanel()
            : base()
        {
            // Initializing stays true until the field setup finishes. If that setup throws, the
            // finally block disposes the half-built panel before the exception leaves.
            bool Initializing = true;
            try
            {
                m_pImageStageManager = null;

                Initializing = false;
            }
            finally
            {
                if (Initializing == true)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Native work happens only on the disposing path; the finalizer path goes straight to base
        /// disposal. The finally block keeps base disposal running if Cleanup throws.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Cleanup();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }

        private void Cleanup()
        {
            this.ClearImage();
        }

        protected unsafe LTIViewerImageStageManager* m_pImageStageManager;
    }
}
