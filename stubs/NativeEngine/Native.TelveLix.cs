// Stand-in for the native engine (not the engine itself): the native types that TelveLix.dll names.
// Types only passed around as pointers are empty structs; types the stand-in builds hold one handle to a
// managed state object (NativeHeap). Image stages, drawing filters and draw specs are in ImageStage.cs,
// the C++/CLI start-up types in CrtStartup.cs.
using System;
using System.Collections.Generic;
using System.Threading;
using NativeEngine;

// ---- global pointer-only / slot types of TelveLix.dll's Module1 (each slot holds one GCHandle or pointer) ----
public struct LanguageSupport { public IntPtr handle; }
public struct ErrorMessageRoot { public IntPtr handle; }
public struct StageManagerRoot { public IntPtr handle; }
public struct NotificationCallbackRoot { public IntPtr handle; }
public struct nx { public IntPtr handle; }
public struct nw { public IntPtr handle; }
public struct lw { public IntPtr handle; }
public struct kp { public IntPtr handle; }
public struct jv { public IntPtr handle; }
public struct ju { public IntPtr handle; }
public struct ct { public IntPtr handle; }
public struct pl { public IntPtr handle; }

namespace NativeEngine
{
    public class SceneState
    {
        public double X, Y, Width, Height, Mag;
    }

    public class SceneBufferState
    {
        public int Width, Height;
    }

    public class GeoCoordState
    {
        public double XUL, YUL, XRes, YRes, XRot, YRot;
        /// <summary>ANSI copy of the WKT (null when there is none).</summary>
        public IntPtr Wkt;
    }

    public class SampleState
    {
        public int DataType;
        public int Color;
        public double Value;
    }

    public class PixelState
    {
        /// <summary>One LTISample block per band.</summary>
        public List<IntPtr> Samples = new List<IntPtr>();
    }

    public class ReprojectorState
    {
        /// <summary>Metres per unit of the coordinates given to distance.</summary>
        public double MetersPerUnit = 1.0;
    }

    public class ViewerState
    {
        public int NumThreads;
        public LTIResampleMethod Resample;
        public TelveLix.LTIViewerAction Action = TelveLix.LTIViewerAction.Pan;
        public byte[] Background = { 255, 255, 255 };
        public bool UseContentsBackground;
        /// <summary>Start of a click action (zoom box, drag) in progress, if any.</summary>
        public double[] ClickStart;
        public double SceneX, SceneY, SceneWidth, SceneHeight, SceneMag = 1.0;
    }

    public class ControlImpState
    {
        public int Width, Height;
        public bool Dirty = true;
    }
}

namespace std
{
    public struct bi { }
    public struct ch { }
    /// <summary>std::string: its state is the managed string.</summary>
    public struct ci { public IntPtr handle; }
    public struct cj { }
    public struct ec { }
    public struct eg { }
    public struct ek { public struct _Bxty { } }
    public struct ep { }
    public struct fg { }
}

namespace msclr.interop.details
{
    public struct dh { public IntPtr handle; }
}

namespace TelveLix
{
    public enum LTIViewerAction { Pan, ZoomIn2, ZoomOut2, CenterAndZoomRect }

    public enum GeoreferencingOverride { }

    // pointer-only types
    public struct LTIControl { }
    public struct LTIImagelet { }
    public struct LTIImageStageManager { }
    public struct LTISwitchFilter { }
    public struct LTIHistogramFilter { }
    public struct LTIGDALWarpFilter { }
    public struct LTIMultiResFilter { }
    public struct LTIEmbeddedImage { }
    public struct LTITiledDelegate { }
    public struct LTIWmsDelegate { }
    public struct Jpeg2000ReaderManager { }
    public struct LTIImageletReader { }
    public struct LTIImageServerDelegate { }
    public struct LTIRPCWarpFilter { }
    public struct ViewerImagerReader { }
    public struct GeoTIFFImageWriter { public IntPtr handle; }
    public struct TIFFImageWriter { public IntPtr handle; }
    public struct u { }
    public struct z { }
    public struct aa { }
    public struct ab { }

    /// <summary>A box of doubles as the engine lays it out.</summary>
    public struct ae { public double xMin, yMin, xMax, yMax; }

    // holder slots: one pointer each
    public struct ko { public IntPtr handle; }
    public struct pk { public IntPtr handle; }
    public struct lf { public IntPtr handle; }
    public struct lg { public IntPtr handle; }
    public struct lh { public IntPtr handle; }
    public struct li { public IntPtr handle; }
    public struct lj { public IntPtr handle; }
    public struct lk { public IntPtr handle; }
    public struct ll { public IntPtr handle; }
    public struct lm { public IntPtr handle; }
    public struct ln { public IntPtr handle; }
    public struct lo { public IntPtr handle; }
    public struct lp { public IntPtr handle; }
    public struct lq { public IntPtr handle; }
    public struct lr { public IntPtr handle; }
    public struct ls { public IntPtr handle; }
    public struct lt { public IntPtr handle; }
    public struct lu { public IntPtr handle; }
    public struct lv { public IntPtr handle; }
    public struct NativeHandleHolder { public IntPtr handle; }
    public struct LTUtilMutexMonitor { public IntPtr handle; }

    /// <summary>A mutex: its state is the object locked on.</summary>
    public unsafe struct LTUtilMutex
    {
        public IntPtr handle;

        public void @lock()
        {
            fixed (LTUtilMutex* p = &this)
                Monitor.Enter(NativeHeap.Get<object>(p));
        }

        public void unlock()
        {
            fixed (LTUtilMutex* p = &this)
                Monitor.Exit(NativeHeap.Get<object>(p));
        }
    }

    public unsafe struct LTIScene
    {
        public IntPtr handle;

        public void construct(double x, double y, double width, double height, double mag)
        {
            fixed (LTIScene* p = &this)
                NativeHeap.Attach(p, new SceneState { X = x, Y = y, Width = width, Height = height, Mag = mag });
        }

        private SceneState S { get { fixed (LTIScene* p = &this) return NativeHeap.Get<SceneState>(p); } }
        public double getUpperLeftCol() { return S.X; }
        public double getUpperLeftRow() { return S.Y; }
        public double getWidth() { return S.Width; }
        public double getHeight() { return S.Height; }
        public double getMag() { return S.Mag; }
    }

    public unsafe struct LTISceneBuffer
    {
        public IntPtr handle;

        private SceneBufferState S { get { fixed (LTISceneBuffer* p = &this) return NativeHeap.Get<SceneBufferState>(p); } }
        public int getNumCols() { return S.Width; }
        public int getNumRows() { return S.Height; }

        public void Destructor()
        {
            fixed (LTISceneBuffer* p = &this)
                NativeHeap.Detach(p);
        }
    }

    public unsafe struct LTIGeoCoord
    {
        public IntPtr handle;

        private GeoCoordState S { get { fixed (LTIGeoCoord* p = &this) return NativeHeap.Get<GeoCoordState>(p); } }
        public double getX_UL() { return S.XUL; }
        public double getY_UL() { return S.YUL; }
        public double getX_Res() { return S.XRes; }
        public double getY_Res() { return S.YRes; }
        public double getX_Rot() { return S.XRot; }
        public double getY_Rot() { return S.YRot; }
        public sbyte* getWKT() { return (sbyte*)S.Wkt; }
    }

    public unsafe partial struct LTISample
    {
        private SampleState S { get { fixed (LTISample* p = &this) return NativeHeap.Get<SampleState>(p); } }
        public int getDataType() { return S.DataType; }
        public int getColor() { return S.Color; }
        public double getValue() { return S.Value; }
    }

    public unsafe partial struct LTIPixel
    {
        private PixelState S { get { fixed (LTIPixel* p = &this) return NativeHeap.Get<PixelState>(p); } }
        public ushort getNumBands() { return (ushort)S.Samples.Count; }
        public LTISample* getSample(ushort band) { return (LTISample*)S.Samples[band]; }
    }

    public unsafe struct LTIReprojectPointToMGRS
    {
        public IntPtr handle;

        /// <summary>Straight-line distance between two points, in metres.</summary>
        public double distance(double x1, double y1, double x2, double y2)
        {
            ReprojectorState s;
            fixed (LTIReprojectPointToMGRS* p = &this)
                s = NativeHeap.Get<ReprojectorState>(p);
            double dx = x2 - x1, dy = y2 - y1;
            return Math.Sqrt(dx * dx + dy * dy) * s.MetersPerUnit;
        }

        public void Destructor()
        {
            fixed (LTIReprojectPointToMGRS* p = &this)
                NativeHeap.Detach(p);
        }
    }

    /// <summary>The native viewer: action, background, scene and click state.</summary>
    public unsafe struct LTIViewer
    {
        public IntPtr handle;

        public struct Observer { public IntPtr handle; }
        public struct Overlay { public IntPtr handle; }

        public static LTIViewer* create(int numThreads, LTIResampleMethod resample)
        {
            LTIViewer* p = (LTIViewer*)NativeHeap.Allocate(8);
            NativeHeap.Attach(p, new ViewerState { NumThreads = numThreads, Resample = resample });
            return p;
        }

        private ViewerState S { get { fixed (LTIViewer* p = &this) return NativeHeap.Get<ViewerState>(p); } }

        public void init(int numThreads, LTIResampleMethod resample)
        {
            S.NumThreads = numThreads;
            S.Resample = resample;
        }

        public LTIViewerAction getAction() { return S.Action; }

        /// <summary>Changing the action ends any click action in progress.</summary>
        public void setAction(LTIViewerAction action)
        {
            if (S.Action != action)
                cancelClickAction();
            S.Action = action;
        }

        public void cancelClickAction() { S.ClickStart = null; }

        public byte[] getBackgroundPixel() { return (byte[])S.Background.Clone(); }

        public void setBackgroundPixel(byte r, byte g, byte b)
        {
            S.Background = new[] { r, g, b };
            S.UseContentsBackground = false;
        }

        /// <summary>From now on the background is that of the contents. Returns the status (0).</summary>
        public uint useContentsBackgroundPixel()
        {
            S.UseContentsBackground = true;
            return 0;
        }

        public void setScene(double x, double y, double width, double height, double mag)
        {
            ViewerState s = S;
            s.SceneX = x; s.SceneY = y; s.SceneWidth = width; s.SceneHeight = height; s.SceneMag = mag;
        }
    }
}

namespace TelveLix.RasterViewer
{
    /// <summary>The native side of the WPF render surface: its size and whether its pixels need redrawing.</summary>
    public unsafe struct LTIControlImp
    {
        public IntPtr handle;

        public static LTIControlImp* create()
        {
            LTIControlImp* p = (LTIControlImp*)NativeHeap.Allocate(8);
            NativeHeap.Attach(p, new ControlImpState());
            return p;
        }

        private ControlImpState S { get { fixed (LTIControlImp* p = &this) return NativeHeap.Get<ControlImpState>(p); } }
        public void onSizeChanged(int width, int height) { S.Width = width; S.Height = height; }
        public int getWidth() { return S.Width; }
        public int getHeight() { return S.Height; }
        public void markPixelsDirty() { S.Dirty = true; }
        public void markPixelsClean() { S.Dirty = false; }
    }

    public struct SearchBBoxCallbackImp { public IntPtr handle; }
    public struct SearchPointCallbackImp { public IntPtr handle; }

    /// <summary>Native callback objects of a pipeline: each holds the function pointer of a managed delegate.</summary>
    public unsafe struct PipelineInterruptDelegate
    {
        public IntPtr handle;
        public static PipelineInterruptDelegate* create(IntPtr function) { return (PipelineInterruptDelegate*)NativeHeap.Attach(NativeHeap.Allocate(8), function); }
    }

    public unsafe struct PipelineProgressDelegate
    {
        public IntPtr handle;
        public static PipelineProgressDelegate* create(IntPtr function) { return (PipelineProgressDelegate*)NativeHeap.Attach(NativeHeap.Allocate(8), function); }
    }

    public unsafe struct PipelineErrorDelegate
    {
        public IntPtr handle;
        public static PipelineErrorDelegate* create(IntPtr function) { return (PipelineErrorDelegate*)NativeHeap.Attach(NativeHeap.Allocate(8), function); }
    }
}
