/*
 * Draws a native viewer's scene into the panel from a centre point and a magnification, and uses
 * the same two values to turn panel pixels into image coordinates for the mouse callbacks the
 * owner registers. Initialize builds the viewer once through the derived panel's CreateViewer. The
 * derived SetImage then calls onHomeMsg, which resets the centre and goes through SetMag, where
 * the magnification is stored and m_setScene is told. ReleaseViewer frees the viewer and overlay
 * blocks and drops every callback, after which Initialize can build them again.
 */
using System;
using System.Windows.Forms;

namespace TelveLix
{
    public abstract partial class PreviewPanelBase
    {
        // Scene shown: its centre (image coordinates) and magnification (2 = zoomed in twice).
        private GeoPoint m_ptCenter;
        /// <summary>
        /// Starts at 1, and SetMag accepts only positive values, so GeoX, GeoY and GetCurNLev never
        /// divide by zero or take the logarithm of zero.
        /// </summary>
        private double m_dMag = 1.0;

        // Callbacks of the owner; the panel's mouse events are reported through them.
        private ViewerOverlayMouseUpDelegate m_mouseUp;
        private ViewerOverlayMouseDownDelegate m_mouseDown;
        private ViewerOverlayMouseMoveDelegate m_mouseMove;
        private ViewerOverlayMouseDragDelegate m_mouseDrag;
        private ViewerOverlayMouseEnterDelegate m_mouseEnter;
        private ViewerOverlayMouseLeaveDelegate m_mouseLeave;
        private ViewerOverlayMouseWheelDelegate m_mouseWheel;
        /// <summary>
        /// These two are protected because the derived panels' SetImage calls them: m_decode(true)
        /// before loading, m_decode(false) after, and m_decodeError with a non-zero status.
        /// </summary>
        protected ViewerOverlayDecodeDelegate m_decode;
        private ViewerOverlayDownloadDelegate m_download;
        private ViewerOverlaySetSceneDelegate m_setScene;
        protected ViewerOverlayDecodeErrorDelegate m_decodeError;
        private ViewerOverlayDownloadErrorDelegate m_downloadError;

        /// <summary>
        /// True while the viewer shows an image.
        /// </summary>
        public abstract bool HasContent();

        /// <summary>
        /// Creates the viewer and its overlays once; later calls do nothing.
        /// </summary>
        public void Initialize(int iFlags)
        {
            // m_bInit becomes true only when CreateViewer returns 0, so after a failed creation
            // the next call tries again.
            if (!m_bInit)
                m_bInit = (CreateViewer() == 0);
        }

        public unsafe void UpdateViewer()
        {
            if (m_pViewer != null)
            {
                // Invalidate marks the panel for repainting and Update paints it at once, so the
                // scene is redrawn before this returns.
                Invalidate();
                Update();
            }
        }

        /// <summary>
        /// The level of the scene: 0 at 1:1, -n zoomed in 2^n times, +n zoomed out 2^n times.
        /// </summary>
        public int GetCurNLev()
        {
            // For example, a magnification of 4 gives -2 and 0.25 gives +2, while 3 gives -1.58,
            // which rounds to -2.
            return (int)Math.Round(-Math.Log(m_dMag, 2.0));
        }

        /// <summary>
        /// Zooms about the centre of the scene.
        /// </summary>
        public unsafe void SetMag(double dMag)
        {
            if (dMag <= 0.0)
                return;
            // SetGeoCenter takes an address, and a local copy can be addressed without pinning the
            // field; the magnification is stored and m_setScene is told only when the call returns
            // 0.
            GeoPoint ptCenter = m_ptCenter;
            if (SetGeoCenter(&ptCenter, dMag) == 0)
            {
                m_dMag = dMag;
                if (m_setScene != null)
                    m_setScene(m_dMag);
            }
        }

        /// <summary>
        /// Back to the whole view at 1:1, its upper-left corner at the panel's.
        /// </summary>
        public unsafe void onHomeMsg()
        {
            // With the centre at half the client size and a magnification of 1, GeoX(0) = W/2 + (0
            // - W/2) / 1 = 0, so image point (0, 0) lies at the panel's upper-left corner.
            m_ptCenter.x = ClientSize.Width / 2.0;
            m_ptCenter.y = ClientSize.Height / 2.0;
            SetMag(1.0);
        }

        public void SetOverlayMouseUpDelegate(ViewerOverlayMouseUpDelegate d) { m_mouseUp = d; }
        public void SetOverlayMouseDownDelegate(ViewerOverlayMouseDownDelegate d) { m_mouseDown = d; }
        public void SetOverlayMouseMoveDelegate(ViewerOverlayMouseMoveDelegate d) { m_mouseMove = d; }
        public void SetOverlayMouseDragDelegate(ViewerOverlayMouseDragDelegate d) { m_mouseDrag = d; }
        public void SetOverlayMouseEnterDelegate(ViewerOverlayMouseEnterDelegate d) { m_mouseEnter = d; }
        public void SetOverlayMouseLeaveDelegate(ViewerOverlayMouseLeaveDelegate d) { m_mouseLeave = d; }
        public void SetOverlayMouseWheelDelegate(ViewerOverlayMouseWheelDelegate d) { m_mouseWheel = d; }
        public void SetOverlayDecodeDelegate(ViewerOverlayDecodeDelegate d) { m_decode = d; }
        public void SetOverlayDownloadDelegate(ViewerOverlayDownloadDelegate d) { m_download = d; }
        public void SetOverlaySetSceneDelegate(ViewerOverlaySetSceneDelegate d) { m_setScene = d; }
        public void SetOverlayDecodeErrorDelegate(ViewerOverlayDecodeErrorDelegate d) { m_decodeError = d; }
        public void SetOverlayDownloadErrorDelegate(ViewerOverlayDownloadErrorDelegate d) { m_downloadError = d; }

        // Image coordinates under a point of the panel.
        private double GeoX(int x) { return m_ptCenter.x + (x - ClientSize.Width / 2.0) / m_dMag; }
        /// <summary>
        /// Example for both: an 800-pixel-wide panel centred on x = 400 at magnification 2 maps
        /// panel x 500 to 400 + (500 - 400) / 2 = 450.
        /// </summary>
        private double GeoY(int y) { return m_ptCenter.y + (y - ClientSize.Height / 2.0) / m_dMag; }

        /// <summary>
        /// The viewer draws its scene into the panel.
        /// </summary>
        protected override unsafe void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Painting is skipped until an image is shown; the native paint gets the same centre
            // and magnification that GeoX and GeoY use.
            if (m_pViewer != null && HasContent())
                TelveLix.RasterViewer.PInvoke.paint((LTIViewer*)m_pViewer, e.Graphics, ClientSize.Width, ClientSize.Height, m_ptCenter.x, m_ptCenter.y, m_dMag);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // With a button held, the drag callback gets the event; when no drag callback is set,
            // the move callback gets it instead, whether or not a button is held.
            if (e.Button != MouseButtons.None && m_mouseDrag != null)
                m_mouseDrag(e.X, e.Y, GeoX(e.X), GeoY(e.Y));
            else if (m_mouseMove != null)
                m_mouseMove(e.X, e.Y, GeoX(e.X), GeoY(e.Y));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (m_mouseDown != null)
                m_mouseDown(e.X, e.Y, GeoX(e.X), GeoY(e.Y));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (m_mouseUp != null)
                m_mouseUp(e.X, e.Y, GeoX(e.X), GeoY(e.Y), (uint)e.Button);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // The wheel delta is cast to uint, so a downward notch of -120 arrives as 4294967176.
            if (m_mouseWheel != null)
                m_mouseWheel(e.X, e.Y, GeoX(e.X), GeoY(e.Y), (uint)e.Delta);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (m_mouseEnter != null)
                m_mouseEnter();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (m_mouseLeave != null)
                m_mouseLeave();
        }

        /// <summary>
        /// Releases the viewer and its overlays (the blocks CreateViewer made).
        /// </summary>
        private unsafe void ReleaseViewer()
        {
            // ResetOverlays runs while the overlay blocks still exist. Each pointer is then
            // nulled, so a second call frees nothing twice and HasContent reports false, and
            // clearing m_bInit lets Initialize build a new viewer.
            ResetOverlays();
            FreeBlock(m_pCroppingOverlay);
            FreeBlock(m_pCroppingOutlineOverlay);
            FreeBlock(m_pMosaicTileOverlay);
            FreeBlock(m_pShapeFileOverlay);
            FreeBlock(m_pStatusOverlay);
            FreeBlock(m_pViewer);
            m_pCroppingOverlay = null;
            m_pCroppingOutlineOverlay = null;
            m_pMosaicTileOverlay = null;
            m_pShapeFileOverlay = null;
            m_pStatusOverlay = null;
            m_pViewer = null;
            m_bInit = false;

            // With the callbacks dropped, no later mouse or decode event reaches the owner.
            m_mouseUp = null;
            m_mouseDown = null;
            m_mouseMove = null;
            m_mouseDrag = null;
            m_mouseEnter = null;
            m_mouseLeave = null;
            m_mouseWheel = null;
            m_decode = null;
            m_download = null;
            m_setScene = null;
            m_decodeError = null;
            m_downloadError = null;
        }

        private static unsafe void FreeBlock(void* p)
        {
            if (p != null)
                global::Module1.delete(p, 8uL);
        }
    }
}
