namespace TelveLix
{
    public partial class SingleImagePreviewPanel
    {
        /// <summary>
        /// A viewer of one image stage with a status overlay.
        /// </summary>
        protected override unsafe uint CreateViewer()
        {
            m_pViewer = (LTIThreadedViewer*)LTISingleImageStageViewer.create();
            m_pStatusOverlay = StatusOverlay.create();
            return (m_pViewer != null) ? 0u : 1u;
        }

        public override unsafe bool HasContent()
        {
            return m_pViewer != null && m_pImageStage != null;
        }

        /// <summary>
        /// Shows the image stage from the home view; returns the viewer's status.
        /// </summary>
        public unsafe uint SetImage(LTIImageStage* image)
        {
            if (m_pViewer == null)
                return 1;

            if (m_decode != null)
                m_decode(true);
            m_pImageStage = image;
            uint rc = TelveLix.RasterViewer.PInvoke.bvt((LTISingleImageStageViewer*)m_pViewer, image, null);
            if (rc != 0)
            {
                m_pImageStage = null;
                if (m_decodeError != null)
                    m_decodeError(rc);
            }
            onHomeMsg();
            if (m_decode != null)
                m_decode(false);
            return rc;
        }
    }
}
