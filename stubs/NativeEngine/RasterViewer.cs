// Stand-in for the native preview viewer of the engine: the viewers and overlays that Kepler's preview
// panels (Kepler.exe's PreviewPanelBase, MultiImagePreviewPanel, SingleImagePreviewPanel) create and drive through
// TelveLix.RasterViewer.PInvoke. Each call stores the state it sets (images, crop rectangles, colours,
// modes, shape files, band maps) in the object's state, and the getters return it. paint draws the viewed
// image (one image stage, or the tiles of a stage manager) with System.Drawing at the given centre and
// magnification; overlays and band maps are kept as state and not drawn.
using System;
using System.Collections.Generic;
using System.IO;
using NativeEngine;
using TelveLix;

namespace NativeEngine
{
    /// <summary>A viewer showing one image stage or the image stages of a stage manager.</summary>
    public class ImageStageViewerState : ViewerState
    {
        public IntPtr Image, LookupTable, Manager, Tree;
        public int[] BandMap;
    }

    public class CroppingOverlayState
    {
        public bool Cropping, Visible = true, HasCrop;
        public GeoRect Crop, Full;
        public int[] Color = { 255, 0, 0 }, Highlight = { 0, 192, 0 };
        public int LineWidth = 1;
    }

    public class CroppingOutlineOverlayState
    {
        public bool HasRect;
        public GeoRect Rect;
    }

    public class MosaicTileOverlayState
    {
        public List<GeoRect> Tiles = new List<GeoRect>();
        public int HighlightTile;
        public int[] Color = { 255, 0, 0 }, Highlight = { 0, 192, 0 };
        public int LineWidth = 1;
        public bool DrawNumber, ShowSelection;
    }

    public class ShapeFileOverlayState
    {
        public string Path;
        public IntPtr Image;
        public int Layer;
        public int[] Color = { 255, 0, 0 }, Highlight = { 0, 192, 0 };
        public int LineWidth = 1;
        public bool Fill, Visible = true;
        public ShapeFileDrawDelegate.DrawFillENUM FillMode;
    }

    public class StatusOverlayState
    {
        public ViewerActionENUM Action;
        public string Status = "";
    }

    public class RStarTreeState
    {
        public List<GeoRect> Bounds = new List<GeoRect>();
    }
}

namespace TelveLix
{
    public enum ViewerActionENUM { OVERLAYDRAGPAN, OVERLAYDRAGZOOMIN, OVERLAYZOOMIN, OVERLAYZOOMOUT, OVERLAYDRAGCROP, OVERLAYFEATUREQUERY }

    public struct ShapeFileDrawDelegate
    {
        public enum DrawFillENUM { SOLID, MASK, MERGE, INVERSE }
    }

    public struct LTIThreadedViewer { public IntPtr handle; }
    public struct LTIHWNDControl { public IntPtr handle; }
    public struct LTIRStarTree { public IntPtr handle; }

    public unsafe struct LTIMultiImageStageViewer
    {
        public IntPtr handle;
        public static LTIMultiImageStageViewer* create() { return (LTIMultiImageStageViewer*)NativeHeap.Attach(NativeHeap.Allocate(8), new ImageStageViewerState()); }
    }

    public unsafe struct LTISingleImageStageViewer
    {
        public IntPtr handle;
        public static LTISingleImageStageViewer* create() { return (LTISingleImageStageViewer*)NativeHeap.Attach(NativeHeap.Allocate(8), new ImageStageViewerState()); }
    }

    public unsafe struct CroppingOverlay
    {
        public IntPtr handle;
        public static CroppingOverlay* create() { return (CroppingOverlay*)NativeHeap.Attach(NativeHeap.Allocate(8), new CroppingOverlayState()); }
    }

    public unsafe struct CroppingOutlineOverlay
    {
        public IntPtr handle;
        public static CroppingOutlineOverlay* create() { return (CroppingOutlineOverlay*)NativeHeap.Attach(NativeHeap.Allocate(8), new CroppingOutlineOverlayState()); }
    }

    public unsafe struct MosaicTileOverlay
    {
        public IntPtr handle;
        public static MosaicTileOverlay* create() { return (MosaicTileOverlay*)NativeHeap.Attach(NativeHeap.Allocate(8), new MosaicTileOverlayState()); }
    }

    public unsafe struct ShapeFileOverlay
    {
        public IntPtr handle;
        public static ShapeFileOverlay* create() { return (ShapeFileOverlay*)NativeHeap.Attach(NativeHeap.Allocate(8), new ShapeFileOverlayState()); }
    }

    public unsafe struct StatusOverlay
    {
        public IntPtr handle;
        public static StatusOverlay* create() { return (StatusOverlay*)NativeHeap.Attach(NativeHeap.Allocate(8), new StatusOverlayState()); }
    }
}

namespace TelveLix.RasterViewer
{
    /// <summary>The viewer and overlay calls of the preview panels (names as the panels call them).</summary>
    public static unsafe class PInvoke
    {
        private static CroppingOverlayState C(CroppingOverlay* o) { return NativeHeap.Get<CroppingOverlayState>(o); }
        private static CroppingOutlineOverlayState O(CroppingOutlineOverlay* o) { return NativeHeap.Get<CroppingOutlineOverlayState>(o); }
        private static MosaicTileOverlayState M(MosaicTileOverlay* o) { return NativeHeap.Get<MosaicTileOverlayState>(o); }
        private static ShapeFileOverlayState S(ShapeFileOverlay* o) { return NativeHeap.Get<ShapeFileOverlayState>(o); }
        private static StatusOverlayState St(StatusOverlay* o) { return NativeHeap.Get<StatusOverlayState>(o); }

        // ---- viewer ----

        /// <summary>Centres the scene on the point at the magnification, keeping its size.</summary>
        public static void bvw(LTIViewer* viewer, GeoPoint* center, double mag)
        {
            ViewerState s = NativeHeap.Get<ViewerState>(viewer);
            s.SceneX = center->x - s.SceneWidth / 2;
            s.SceneY = center->y - s.SceneHeight / 2;
            s.SceneMag = mag;
        }

        /// <summary>Shows the stages of the manager (none when null); returns the status.</summary>
        public static uint bwa(LTIMultiImageStageViewer* viewer, LTIViewerImageStageManager* manager)
        {
            ImageStageViewerState s = NativeHeap.Get<ImageStageViewerState>(viewer);
            s.Manager = (IntPtr)manager;
            if (s.Tree != IntPtr.Zero)
                NativeHeap.Get<RStarTreeState>((void*)s.Tree).Bounds.Clear();
            return StatusCodes.Success;
        }

        /// <summary>The viewer's spatial index of its images (one per viewer).</summary>
        public static LTIRStarTree* bwf(LTIMultiImageStageViewer* viewer)
        {
            ImageStageViewerState s = NativeHeap.Get<ImageStageViewerState>(viewer);
            if (s.Tree == IntPtr.Zero)
                s.Tree = (IntPtr)NativeHeap.Attach(NativeHeap.Allocate(8), new RStarTreeState());
            return (LTIRStarTree*)s.Tree;
        }

        /// <summary>Shows the image stage with the lookup table (none when null); returns the status.</summary>
        public static uint bvt(LTISingleImageStageViewer* viewer, LTIImageStage* image, LTIPixelLookupTable* lookupTable)
        {
            ImageStageViewerState s = NativeHeap.Get<ImageStageViewerState>(viewer);
            s.Image = (IntPtr)image;
            s.LookupTable = (IntPtr)lookupTable;
            return StatusCodes.Success;
        }

        // ---- status overlay ----

        public static void beo(StatusOverlay* overlay, ViewerActionENUM action) { St(overlay).Action = action; }
        public static void bep(StatusOverlay* overlay) { St(overlay).Status = ""; }

        // ---- cropping overlay ----

        public static void aoo(CroppingOverlay* overlay) { NativeHeap.Attach(overlay, new CroppingOverlayState()); }
        public static void aox(CroppingOverlay* overlay, bool cropping) { C(overlay).Cropping = cropping; }
        public static void aow(CroppingOverlay* overlay, bool show) { C(overlay).Visible = show; }

        /// <summary>The crop rectangle; false while none is set.</summary>
        public static bool aoq(CroppingOverlay* overlay, GeoRect* crop)
        {
            CroppingOverlayState s = C(overlay);
            if (!s.HasCrop || crop == null)
                return false;
            *crop = s.Crop;
            return true;
        }

        public static bool aor(CroppingOverlay* overlay, GeoRect* crop)
        {
            if (crop == null)
                return false;
            CroppingOverlayState s = C(overlay);
            s.Crop = *crop;
            s.HasCrop = true;
            return true;
        }

        public static void aos(CroppingOverlay* overlay, GeoRect* full) { if (full != null) C(overlay).Full = *full; }
        public static void aot(CroppingOverlay* overlay, int r, int g, int b) { C(overlay).Color = new[] { r, g, b }; }
        public static void aou(CroppingOverlay* overlay, int r, int g, int b) { C(overlay).Highlight = new[] { r, g, b }; }
        public static void aov(CroppingOverlay* overlay, int width) { C(overlay).LineWidth = width; }

        // ---- cropping outline overlay ----

        public static void aoa(CroppingOutlineOverlay* overlay) { NativeHeap.Attach(overlay, new CroppingOutlineOverlayState()); }

        public static void aob(CroppingOutlineOverlay* overlay, GeoRect* rect)
        {
            CroppingOutlineOverlayState s = O(overlay);
            s.HasRect = rect != null;
            if (rect != null)
                s.Rect = *rect;
        }

        // ---- mosaic tile overlay ----

        public static void avu(MosaicTileOverlay* overlay) { NativeHeap.Attach(overlay, new MosaicTileOverlayState()); }
        public static void avw(MosaicTileOverlay* overlay) { M(overlay).Tiles.Clear(); }
        public static void awa(MosaicTileOverlay* overlay) { M(overlay).HighlightTile = 0; }
        public static int awb(MosaicTileOverlay* overlay) { return M(overlay).HighlightTile; }
        public static void awc(MosaicTileOverlay* overlay, int r, int g, int b) { M(overlay).Color = new[] { r, g, b }; }
        public static void awd(MosaicTileOverlay* overlay, int r, int g, int b) { M(overlay).Highlight = new[] { r, g, b }; }
        public static void awe(MosaicTileOverlay* overlay, int width) { M(overlay).LineWidth = width; }
        public static void avx(MosaicTileOverlay* overlay, bool drawNumber) { M(overlay).DrawNumber = drawNumber; }
        public static void avy(MosaicTileOverlay* overlay, bool showSelection) { M(overlay).ShowSelection = showSelection; }

        // ---- shape-file overlay ----

        public static void bcy(ShapeFileOverlay* overlay) { NativeHeap.Attach(overlay, new ShapeFileOverlayState()); }

        /// <summary>Takes the shape file over the image; false (and nothing kept) when the file does not exist.</summary>
        public static bool bcz(ShapeFileOverlay* overlay, LTFileSpec* shapeFile, LTIImageStage* image)
        {
            string path = shapeFile != null ? shapeFile->getPath() : null;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return false;
            ShapeFileOverlayState s = S(overlay);
            s.Path = path;
            s.Image = (IntPtr)image;
            s.Layer = 0;
            return true;
        }

        public static void bda(ShapeFileOverlay* overlay) { ShapeFileOverlayState s = S(overlay); s.Path = null; s.Image = IntPtr.Zero; }
        public static void bdb(ShapeFileOverlay* overlay, int layer) { S(overlay).Layer = layer; }
        public static void bdc(ShapeFileOverlay* overlay, int r, int g, int b) { S(overlay).Color = new[] { r, g, b }; }
        public static void bdd(ShapeFileOverlay* overlay, int r, int g, int b) { S(overlay).Highlight = new[] { r, g, b }; }
        public static void bde(ShapeFileOverlay* overlay, int width) { S(overlay).LineWidth = width; }
        public static void bdf(ShapeFileOverlay* overlay, bool fill) { S(overlay).Fill = fill; }
        public static void bdg(ShapeFileOverlay* overlay, ShapeFileDrawDelegate.DrawFillENUM mode) { S(overlay).FillMode = mode; }
        public static ShapeFileDrawDelegate.DrawFillENUM bdh(ShapeFileOverlay* overlay) { return S(overlay).FillMode; }

        /// <summary>
        /// Draws the viewer's image (a single stage, or the tiles of its stage manager) into g: the
        /// image point (centerX, centerY) at the middle of a width x height area, at the magnification.
        /// </summary>
        public static void paint(LTIViewer* viewer, System.Drawing.Graphics g, int width, int height, double centerX, double centerY, double mag)
        {
            ImageStageViewerState s = NativeHeap.State<ImageStageViewerState>(viewer);
            if (s == null || mag <= 0)
                return;
            List<System.Drawing.Bitmap> images = new List<System.Drawing.Bitmap>();
            if (s.Image != IntPtr.Zero)
                images.Add(((LTIImageStage*)s.Image)->read());
            else if (s.Manager != IntPtr.Zero)
            {
                NativeState manager = NativeHeap.State<NativeState>((void*)s.Manager);
                foreach (string path in manager != null ? manager.Get<string[]>("TilePaths", new string[0]) : new string[0])
                {
                    try { images.Add(new System.Drawing.Bitmap(path)); }
                    catch (ArgumentException) { }
                }
            }
            foreach (System.Drawing.Bitmap image in images)
            {
                using (image)
                {
                    float x = (float)(width / 2.0 - centerX * mag);
                    float y = (float)(height / 2.0 - centerY * mag);
                    g.DrawImage(image, x, y, (float)(image.Width * mag), (float)(image.Height * mag));
                }
            }
        }

        public static void clearCropRect(CroppingOverlay* overlay) { C(overlay).HasCrop = false; }
        public static void showShapeFileOverlay(ShapeFileOverlay* overlay, bool show) { S(overlay).Visible = show; }

        /// <summary>True when the shape file holds polygons (shape type 5, 15, 25 or 31 at byte 32 of the .shp header).</summary>
        public static bool isShapeFileMaskable(ShapeFileOverlay* overlay)
        {
            string path = S(overlay).Path;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return false;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                if (reader.BaseStream.Length < 36)
                    return false;
                reader.BaseStream.Seek(32, SeekOrigin.Begin);
                int type = reader.ReadInt32();
                return type == 5 || type == 15 || type == 25 || type == 31;
            }
        }

        public static uint setBandMap(LTIMultiImageStageViewer* viewer, int displayCS, int red, int green, int blue, int gray)
        {
            NativeHeap.Get<ImageStageViewerState>(viewer).BandMap = new[] { displayCS, red, green, blue, gray };
            return StatusCodes.Success;
        }
    }
}
