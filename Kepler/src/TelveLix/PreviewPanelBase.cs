/*
 * WinForms panel base that holds a pointer to a native threaded viewer and up to five native
 * overlays: cropping, cropping outline, mosaic tile, shape file and status. Its public methods
 * forward to native calls only when the pointer they need is non-null; otherwise they do nothing
 * or return false, 0 or 1. The mode handlers record an action on the status overlay and pass a
 * flag to the cropping overlay. Derived panels supply CreateViewer and ClearImage, and
 * SetNullImage calls ClearImage. Disposal runs ReleaseViewer before the Panel itself is disposed.
 */
using System.Runtime.InteropServices;

namespace TelveLix
{
    public abstract partial class PreviewPanelBase : System.Windows.Forms.Panel
    {
        protected abstract uint CreateViewer();
        /// <summary>
        /// SetNullImage passes the code returned here back to its caller unchanged.
        /// </summary>
        protected abstract uint ClearImage();

        /// <summary>
        /// Returns the raw pointer as is, null included.
        /// </summary>
        public unsafe LTIThreadedViewer* GetViewer()
        {
            return m_pViewer;
        }

        /// <summary>
        /// The return value is a status, not the native result. It is 0 whenever a viewer exists,
        /// because the native call's outcome is not read, and 1 when m_pViewer is null. The
        /// threaded-viewer pointer is cast to LTIViewer* for the call.
        /// </summary>
        public unsafe uint SetGeoCenter(GeoPoint* ptCenter, double dMag)
        {
            if (m_pViewer != null)
            {
                TelveLix.RasterViewer.PInvoke.bvw((LTIViewer*)m_pViewer, ptCenter, dMag);
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Each zoom and pan handler follows this pattern. It records its action on the status
        /// overlay, then passes false to the cropping overlay's aox call and refreshes. The refresh
        /// runs only when a cropping overlay exists, so a panel with only a status overlay changes
        /// mode without calling UpdateViewer.
        /// </summary>
        public unsafe void onZoomMsg()
        {
            if (m_pStatusOverlay != null)
                TelveLix.RasterViewer.PInvoke.beo(m_pStatusOverlay, ViewerActionENUM.OVERLAYDRAGZOOMIN);
            if (m_pCroppingOverlay != null)
            {
                TelveLix.RasterViewer.PInvoke.aox(m_pCroppingOverlay, false);
                UpdateViewer();
            }
        }

        public unsafe void onZoomInMsg()
        {
            if (m_pStatusOverlay != null)
                TelveLix.RasterViewer.PInvoke.beo(m_pStatusOverlay, ViewerActionENUM.OVERLAYZOOMIN);
            if (m_pCroppingOverlay != null)
            {
                TelveLix.RasterViewer.PInvoke.aox(m_pCroppingOverlay, false);
                UpdateViewer();
            }
        }

        public unsafe void onZoomOutMsg()
        {
            if (m_pStatusOverlay != null)
                TelveLix.RasterViewer.PInvoke.beo(m_pStatusOverlay, ViewerActionENUM.OVERLAYZOOMOUT);
            if (m_pCroppingOverlay != null)
            {
                TelveLix.RasterViewer.PInvoke.aox(m_pCroppingOverlay, false);
                UpdateViewer();
            }
        }

        /// <summary>
        /// Same pattern as the zoom handlers, using the drag-pan action.
        /// </summary>
        public unsafe void onPanMsg()
        {
            if (m_pStatusOverlay != null)
                TelveLix.RasterViewer.PInvoke.beo(m_pStatusOverlay, ViewerActionENUM.OVERLAYDRAGPAN);
            if (m_pCroppingOverlay != null)
            {
                TelveLix.RasterViewer.PInvoke.aox(m_pCroppingOverlay, false);
                UpdateViewer();
            }
        }

        /// <summary>
        /// Empty: calling it changes nothing in the viewer or overlays.
        /// </summary>
        public void onImagePropsMsg()
        {
        }

        /// <summary>
        /// This is the only handler that passes true to aox. Both overlays must exist; if either is
        /// null, nothing changes, not even the status overlay action.
        /// </summary>
        public unsafe void onCropMsg()
        {
            if ((m_pStatusOverlay != null) && (m_pCroppingOverlay != null))
            {
                TelveLix.RasterViewer.PInvoke.beo(m_pStatusOverlay, ViewerActionENUM.OVERLAYDRAGCROP);
                TelveLix.RasterViewer.PInvoke.aox(m_pCroppingOverlay, true);
                UpdateViewer();
            }
        }

        /// <summary>
        /// Like the other mode handlers this one checks m_pStatusOverlay for null before
        /// the native call.
        /// </summary>
        public unsafe void onFeatureSelectMsg()
        {
            // Unlike the zoom, pan and crop handlers, it leaves the cropping overlay alone and
            // does not call UpdateViewer.
            if (m_pStatusOverlay != null)
                TelveLix.RasterViewer.PInvoke.beo(m_pStatusOverlay, ViewerActionENUM.OVERLAYFEATUREQUERY);
        }

        /// <summary>
        /// Only the native call writes bbCrop. With no cropping overlay the method returns false
        /// and leaves bbCrop as the caller set it.
        /// </summary>
        public unsafe bool GetCropRect(GeoRect* bbCrop)
        {
            if (m_pCroppingOverlay != null)
                return TelveLix.RasterViewer.PInvoke.aoq(m_pCroppingOverlay, bbCrop);
            return false;
        }

        /// <summary>
        /// A false result can mean the native call failed or that there is no cropping overlay;
        /// callers cannot tell the two apart.
        /// </summary>
        public unsafe bool SetCropRect(GeoRect* bbCrop)
        {
            if (m_pCroppingOverlay != null)
                return TelveLix.RasterViewer.PInvoke.aor(m_pCroppingOverlay, bbCrop);
            return false;
        }

        /// <summary>
        /// Does nothing without a cropping overlay, and returns nothing, so the caller gets no sign
        /// of that.
        /// </summary>
        public unsafe void SetFullRect(GeoRect* bbFull)
        {
            if (m_pCroppingOverlay != null)
                TelveLix.RasterViewer.PInvoke.aos(m_pCroppingOverlay, bbFull);
        }

        /// <summary>
        /// The color and width setters pass the caller's values straight to native code, with no
        /// range check in this class.
        /// </summary>
        public unsafe void SetCropColor(int iRed, int iGreen, int iBlue)
        {
            if (m_pCroppingOverlay != null)
                TelveLix.RasterViewer.PInvoke.aot(m_pCroppingOverlay, iRed, iGreen, iBlue);
        }

        public unsafe void SetCropHighlightColor(int iRed, int iGreen, int iBlue)
        {
            if (m_pCroppingOverlay != null)
                TelveLix.RasterViewer.PInvoke.aou(m_pCroppingOverlay, iRed, iGreen, iBlue);
        }

        public unsafe void SetCropLineWidth(int iWidth)
        {
            if (m_pCroppingOverlay != null)
                TelveLix.RasterViewer.PInvoke.aov(m_pCroppingOverlay, iWidth);
        }

        public unsafe void ShowCroppingOverlay(bool bShow)
        {
            if (m_pCroppingOverlay != null)
                TelveLix.RasterViewer.PInvoke.aow(m_pCroppingOverlay, bShow);
        }

        /// <summary>
        /// Uses the separate outline overlay, not m_pCroppingOverlay, so it still acts when the
        /// cropping overlay is null.
        /// </summary>
        public unsafe void SetCropOutlineRect(GeoRect* bbCrop)
        {
            if (m_pCroppingOutlineOverlay != null)
                TelveLix.RasterViewer.PInvoke.aob(m_pCroppingOutlineOverlay, bbCrop);
        }

        /// <summary>
        /// Makes the avw call and then awa, which is the same call RemoveMosaicHighlightTile makes
        /// on its own.
        /// </summary>
        public unsafe void RemoveAllMosaicTiles()
        {
            if (m_pMosaicTileOverlay != null)
            {
                TelveLix.RasterViewer.PInvoke.avw(m_pMosaicTileOverlay);
                TelveLix.RasterViewer.PInvoke.awa(m_pMosaicTileOverlay);
            }
        }

        public unsafe void SetMosaicTileColor(int iRed, int iGreen, int iBlue)
        {
            if (m_pMosaicTileOverlay != null)
                TelveLix.RasterViewer.PInvoke.awc(m_pMosaicTileOverlay, iRed, iGreen, iBlue);
        }

        public unsafe void SetMosaicTileHighlightColor(int iRed, int iGreen, int iBlue)
        {
            if (m_pMosaicTileOverlay != null)
                TelveLix.RasterViewer.PInvoke.awd(m_pMosaicTileOverlay, iRed, iGreen, iBlue);
        }

        public unsafe void SetMosaicTileLineWidth(int iWidth)
        {
            if (m_pMosaicTileOverlay != null)
                TelveLix.RasterViewer.PInvoke.awe(m_pMosaicTileOverlay, iWidth);
        }

        public unsafe void SetMosaicTileDrawNumber(bool bEnable)
        {
            if (m_pMosaicTileOverlay != null)
                TelveLix.RasterViewer.PInvoke.avx(m_pMosaicTileOverlay, bEnable);
        }

        public unsafe void SetMosaicTileShowSelection(bool bShow)
        {
            if (m_pMosaicTileOverlay != null)
                TelveLix.RasterViewer.PInvoke.avy(m_pMosaicTileOverlay, bShow);
        }

        public unsafe void RemoveMosaicHighlightTile()
        {
            if (m_pMosaicTileOverlay != null)
                TelveLix.RasterViewer.PInvoke.awa(m_pMosaicTileOverlay);
        }

        /// <summary>
        /// Returns 0 when there is no mosaic overlay, the same value a native 0 would give.
        /// </summary>
        public unsafe int GetMosaicHighlightTileNumber()
        {
            if (m_pMosaicTileOverlay != null)
                return TelveLix.RasterViewer.PInvoke.awb(m_pMosaicTileOverlay);
            return 0;
        }

        /// <summary>
        /// Sets the active layer through bdb only after bcz reports success, so a failed load
        /// leaves the layer as it was. The result is bcz's, or false with no overlay. Calling the
        /// two-argument overload and then SetActiveShapeFileLayer would set the layer even after a
        /// failure.
        /// </summary>
        public unsafe bool SetShapeFile(LTFileSpec* fsShape, LTIImageStage* pImage, int iLayer)
        {
            if (m_pShapeFileOverlay != null)
            {
                bool bRslt = TelveLix.RasterViewer.PInvoke.bcz(m_pShapeFileOverlay, fsShape, pImage);
                if (bRslt == true)
                    TelveLix.RasterViewer.PInvoke.bdb(m_pShapeFileOverlay, iLayer);
                return bRslt;
            }
            return false;
        }

        public unsafe bool SetShapeFile(LTFileSpec* fsShape, LTIImageStage* pImage)
        {
            if (m_pShapeFileOverlay != null)
                return TelveLix.RasterViewer.PInvoke.bcz(m_pShapeFileOverlay, fsShape, pImage);
            return false;
        }

        public unsafe void RemoveShapeFile()
        {
            if (m_pShapeFileOverlay != null)
                TelveLix.RasterViewer.PInvoke.bda(m_pShapeFileOverlay);
        }

        public unsafe void SetActiveShapeFileLayer(int iLayer)
        {
            if (m_pShapeFileOverlay != null)
                TelveLix.RasterViewer.PInvoke.bdb(m_pShapeFileOverlay, iLayer);
        }

        public unsafe void SetShapeFileColor(int iRed, int iGreen, int iBlue)
        {
            if (m_pShapeFileOverlay != null)
                TelveLix.RasterViewer.PInvoke.bdc(m_pShapeFileOverlay, iRed, iGreen, iBlue);
        }

        public unsafe void SetShapeFileHighlightColor(int iRed, int iGreen, int iBlue)
        {
            if (m_pShapeFileOverlay != null)
                TelveLix.RasterViewer.PInvoke.bdd(m_pShapeFileOverlay, iRed, iGreen, iBlue);
        }

        public unsafe void SetShapeFileLineWidth(int iWidth)
        {
            if (m_pShapeFileOverlay != null)
                TelveLix.RasterViewer.PInvoke.bde(m_pShapeFileOverlay, iWidth);
        }

        public unsafe void SetShapeFileFill(bool bFill)
        {
            if (m_pShapeFileOverlay != null)
                TelveLix.RasterViewer.PInvoke.bdf(m_pShapeFileOverlay, bFill);
        }

        public unsafe void SetShapeFileFillMode(ShapeFileDrawDelegate.DrawFillENUM eiFillMode)
        {
            if (m_pShapeFileOverlay != null)
                TelveLix.RasterViewer.PInvoke.bdg(m_pShapeFileOverlay, eiFillMode);
        }

        /// <summary>
        /// With no shape-file overlay, iRval stays 0, so the result is the enum member whose value
        /// is 0. The native result is passed through int before the enum cast.
        /// </summary>
        public unsafe ShapeFileDrawDelegate.DrawFillENUM GetShapeFileFillMode()
        {
            int iRval = 0;

            if (m_pShapeFileOverlay != null)
                iRval = (int)TelveLix.RasterViewer.PInvoke.bdh(m_pShapeFileOverlay);

            return (ShapeFileDrawDelegate.DrawFillENUM)iRval;
        }

        /// <summary>
        /// Returns 1 when there is no viewer, and otherwise ClearImage's code. ClearImage runs
        /// first and bep on the status overlay second. bUpdate adds an UpdateViewer call after
        /// both, on top of the refresh each derived ClearImage already makes.
        /// </summary>
        public unsafe uint SetNullImage(bool bUpdate)
        {
            if (m_pViewer != null)
            {
                uint rc = ClearImage();

                if (m_pStatusOverlay != null)
                {
                    TelveLix.RasterViewer.PInvoke.bep(m_pStatusOverlay);
                }

                if (bUpdate == true)
                    UpdateViewer();
                return rc;
            }
            return 1;
        }

        protected unsafe PreviewPanelBase()
            : base()
        {
            // Initializing stays true until every field is set. If setup throws, the finally block
            // disposes the Panel base before the exception leaves.
            bool Initializing = true;

            try
            {
                // Every pointer starts null, so until one is assigned, each method here that
                // depends on it does nothing or returns false, 0 or 1.
                HwndControl = null;
                m_pViewer = null;
                m_pCroppingOverlay = null;
                m_pCroppingOutlineOverlay = null;
                m_pMosaicTileOverlay = null;
                m_pShapeFileOverlay = null;
                m_pStatusOverlay = null;

                m_bInit = false;

                Initializing = false;
            }
            finally
            {
                if (Initializing == true)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Acts only when a viewer exists. It then makes one native call on each cropping, outline,
        /// mosaic-tile and shape-file overlay that is present. The status overlay is left out, and
        /// no pointer is nulled.
        /// </summary>
        protected unsafe void ResetOverlays()
        {
            if (m_pViewer != null)
            {
                if (m_pCroppingOverlay != null)
                {
                    TelveLix.RasterViewer.PInvoke.aoo(m_pCroppingOverlay);
                }
                if (m_pCroppingOutlineOverlay != null)
                {
                    TelveLix.RasterViewer.PInvoke.aoa(m_pCroppingOutlineOverlay);
                }
                if (m_pMosaicTileOverlay != null)
                {
                    TelveLix.RasterViewer.PInvoke.avu(m_pMosaicTileOverlay);
                }
                if (m_pShapeFileOverlay != null)
                {
                    TelveLix.RasterViewer.PInvoke.bcy(m_pShapeFileOverlay);
                }
            }
        }

        /// <summary>
        /// ReleaseViewer runs only on the disposing path, inside try so the Panel base is still
        /// disposed if it throws. The finalizer path makes no native calls here.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseViewer();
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
        /// Derived panels cast this pointer to their own single- or multi-image viewer type, so it
        /// must point to a viewer of that type.
        /// </summary>
        protected unsafe LTIThreadedViewer* m_pViewer;
        protected unsafe LTIHWNDControl* HwndControl;
        /// <summary>
        /// Each method that uses an overlay pointer checks it for null first, so any subset of
        /// overlays may be present.
        /// </summary>
        protected unsafe CroppingOverlay* m_pCroppingOverlay;
        protected unsafe CroppingOutlineOverlay* m_pCroppingOutlineOverlay;
        protected unsafe MosaicTileOverlay* m_pMosaicTileOverlay;
        protected unsafe ShapeFileOverlay* m_pShapeFileOverlay;
        protected unsafe StatusOverlay* m_pStatusOverlay;

        protected bool m_bInit;
    }
}
