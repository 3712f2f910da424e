namespace TelveLix
{
    public partial class MultiImagePreviewPanel
    {
        // The manager whose stages the viewer shows; held so it lives as long as they are shown.
        private TelveLix.RasterViewer.LTIViewerImageStageManager m_imageStageManager;

        /// <summary>
        /// A viewer of several image stages with the cropping, outline, mosaic-tile, shape-file and
        /// status overlays.
        /// </summary>
        protected override unsafe uint CreateViewer()
        {
            m_pViewer = (LTIThreadedViewer*)LTIMultiImageStageViewer.create();
            m_pCroppingOverlay = CroppingOverlay.create();
            m_pCroppingOutlineOverlay = CroppingOutlineOverlay.create();
            m_pMosaicTileOverlay = MosaicTileOverlay.create();
            m_pShapeFileOverlay = ShapeFileOverlay.create();
            m_pStatusOverlay = StatusOverlay.create();
            return (m_pViewer != null) ? 0u : 1u;
        }

        public override unsafe bool HasContent()
        {
            return m_pViewer != null && m_pImageStageManager != null;
        }

        /// <summary>
        /// Shows the stages of the manager from the home view; returns the viewer's status.
        /// </summary>
        public unsafe uint SetImage(TelveLix.RasterViewer.LTIViewerImageStageManager manager)
        {
            if (m_pViewer == null)
                return 1;

            if (m_decode != null)
                m_decode(true);
            m_imageStageManager = manager;
            m_pImageStageManager = (manager != null) ? manager.getImp() : null;
            uint rc = TelveLix.RasterViewer.PInvoke.bwa((LTIMultiImageStageViewer*)m_pViewer, m_pImageStageManager);
            if (rc != 0)
            {
                m_pImageStageManager = null;
                m_imageStageManager = null;
                if (m_decodeError != null)
                    m_decodeError(rc);
            }
            onHomeMsg();
            if (m_decode != null)
                m_decode(false);
            return rc;
        }

        /// <summary>
        /// Reads the tile again after its image segment changed.
        /// </summary>
        public unsafe void RebuildImageSegments(int iTileId)
        {
            if (HasContent())
                SetImage(m_imageStageManager);
        }

        public unsafe void ResetCropRect()
        {
            if (m_pCroppingOverlay != null)
                TelveLix.RasterViewer.PInvoke.clearCropRect(m_pCroppingOverlay);
        }

        public unsafe void EnableShapeFileOverlay(bool bEnable)
        {
            if (m_pShapeFileOverlay != null)
                TelveLix.RasterViewer.PInvoke.showShapeFileOverlay(m_pShapeFileOverlay, bEnable);
        }

        /// <summary>
        /// True when the shape file holds areas (polygons) that can be filled or masked.
        /// </summary>
        public unsafe bool GetShapeFileMaskable()
        {
            if (m_pShapeFileOverlay != null)
                return TelveLix.RasterViewer.PInvoke.isShapeFileMaskable(m_pShapeFileOverlay);
            return false;
        }

        /// <summary>
        /// Shows the bands the display props choose (RGB or one gray band, or the image's own).
        /// </summary>
        public unsafe void SetBandMap(Kepler.DisplayProps props)
        {
            if (m_pViewer != null && props != null)
            {
                TelveLix.RasterViewer.PInvoke.setBandMap((LTIMultiImageStageViewer*)m_pViewer, (int)props.GetDisplayCS(),
                    props.GetRedBand(), props.GetGreenBand(), props.GetBlueBand(), props.GetGrayBand());
            }
        }
    }
}
