/*
 * Single-image variant of the preview panel, holding one native image-stage pointer. ClearImage
 * nulls that pointer, passes two null arguments to the single-image viewer's native call and
 * refreshes. Disposal cleanup makes the same native call but skips the refresh. It nulls the field
 * only when a viewer exists.
 */
using System.Runtime.InteropServices;

namespace TelveLix
{
    public partial class SingleImagePreviewPanel : TelveLix.PreviewPanelBase
    {
        /// <summary>
        /// The field is nulled even without a viewer. The result is 0 in that case, otherwise the
        /// native result code.
        /// </summary>
        protected override unsafe uint ClearImage()
        {
            uint rc = 0;
            m_pImageStage = null;

            if (m_pViewer != null)
            {
                rc = TelveLix.RasterViewer.PInvoke.bvt((LTISingleImageStageViewer*)m_pViewer, null, null);
                UpdateViewer();
            }
            return rc;
        }

        public unsafe SingleImagePreviewPanel()
            : base()
        {
            // Same guard as the base constructor: if setup throws, the finally block disposes the
            // partly built panel.
            bool Initializing = true;
            try
            {
                m_pImageStage = null;

                Initializing = false;
            }
            finally
            {
                if (Initializing == true)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// The finally block keeps base disposal, which reaches PreviewPanelBase's ReleaseViewer,
        /// running even if Cleanup throws. The finalizer path skips native calls.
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

        /// <summary>
        /// Calls the native function directly instead of ClearImage, so disposal triggers no
        /// UpdateViewer refresh.
        /// </summary>
        private unsafe void Cleanup()
        {
            if (m_pViewer != null)
            {
                TelveLix.RasterViewer.PInvoke.bvt((LTISingleImageStageViewer*)m_pViewer, null, null);
                m_pImageStage = null;
            }
        }


        protected unsafe LTIImageStage* m_pImageStage;
    }
}
