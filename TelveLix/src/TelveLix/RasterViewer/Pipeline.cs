/*
 * Holds the native image stages of one rendering pipeline (reader, streaming imagelet,
 * reprojection, colorize and gradient-range filters, and the current stage) plus a drawing filter
 * for annotations. Managed interrupt, progress and error callbacks are reached through small
 * wrapper methods that supply defaults when no callback is set. The Add methods take blocks from
 * the native heap, build draw specs in them and hand them to the drawing filter, pushing that
 * filter first if it is not there yet; AddScale combines several such specs into a scale legend.
 * Explicit disposal and finalization both end in Clear.
 */
using System;
using TelveLix.Types;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace TelveLix.RasterViewer
{
    public unsafe partial class Pipeline : IDisposable
    {
        protected LTIImageStageManager* m_imageStageManager;
        protected LTIImageStage* m_imageReader;
        protected LTIImagelet* m_streaming;
        /// <summary>
        /// Every stage pointer starts null in the constructor; NumBands, ColorSpace, DataType and
        /// the size properties dereference m_imageStage, so they are valid only after it has been
        /// set.
        /// </summary>
        protected LTIImageStage* m_imageStage;
        protected LTIImageStage* m_reprojectFilter;
        protected LTIImageStage* m_colorizeFilter;
        protected LTIImageStage* m_gradientRangeFilter;
        protected PipelineInterruptDelegate* m_interruptDelegate;
        protected System.Runtime.InteropServices.GCHandle m_delegateGch;
        protected PipelineProgressDelegate* m_progressDelegate;
        protected System.Runtime.InteropServices.GCHandle m_progressDelegateGch;
        protected PipelineErrorDelegate* m_errorDelegate;
        protected System.Runtime.InteropServices.GCHandle m_errorDelegateGch;

        /// <summary>
        /// Managed callbacks wrapped by the three methods below; any of them may be null.
        /// </summary>
        protected InterruptDelegate m_getInterruptStatus;
        protected ProgressDelegate m_setProgress;
        protected ErrorDelegate m_jpipErrorDelegate;

        public delegate void HistogramHandler(TelveLix.Types.ImageHistogram[] histogram);
        protected LTIDrawingFilter* m_drawFilter;

        /// <summary>
        /// With no callback set this returns 1, which the inline note reads as true, so a missing
        /// interrupt callback reports true rather than false.
        /// </summary>
        protected UInt32 getInterruptStatusDelegate()
        {
            if (m_getInterruptStatus == null)
            {
                return 1;  // true
            }
            return m_getInterruptStatus();
        }

        /// <summary>
        /// With no callback the progress report returns 0 (false); otherwise the callback's own
        /// return value is passed through unchanged.
        /// </summary>
        protected UInt32 getProgressStatusDelegate(float progress)
        {
            if (m_setProgress == null)
            {
                return 0;  // false
            }
            return m_setProgress(progress);
        }

        /// <summary>
        /// Errors are dropped silently when no error callback is set.
        /// </summary>
        protected void getErrorDelegate(UInt32 layerId, UInt32 code)
        {
            if (m_jpipErrorDelegate != null)
            {
                m_jpipErrorDelegate(layerId, code);
            }
        }

        public Pipeline()
            : base()
        {
            m_imageStageManager = null;
            m_imageReader = null;
            m_streaming = null;
            m_imageStage = null;
            m_reprojectFilter = null;
            m_colorizeFilter = null;
            m_gradientRangeFilter = null;
            m_interruptDelegate = null;
            m_progressDelegate = null;
            m_getInterruptStatus = null;
            m_drawFilter = null;
            initalizeDelagates();
        }

        ~Pipeline()
        {
            Dispose(false);
        }

        private void OnDispose()
        {
            Clear();
        }

        private void OnFinalize()
        {
            Clear();
        }

        /// <summary>
        /// disposing is true when called from Dispose() and false from the finalizer. Both branches end
        /// in Clear.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnDispose();
            }
            else
            {
                OnFinalize();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Inside an instance method this is never null, so the result reduces to other being
        /// non-null and sharing the same native image stage pointer; pipelines with different
        /// readers but one m_imageStage compare equal.
        /// </summary>
        public bool Equals(Pipeline other)
        {
            return
            (this != null)
              == ((other != null)
            && (m_imageStage == other.m_imageStage));
        }

        public LTIImageStage* ImageReader
        {
            get
            {
                return m_imageReader;
            }
        }

        public LTIImageStage* ImageStage
        {
            get
            {
                return m_imageStage;
            }
        }

        public LTIImagelet* Streaming
        {
            get
            {
                return m_streaming;
            }
        }

        public UInt16 NumBands
        {
            get
            {
                return m_imageStage->getNumBands();
            }
        }

        public TelveLix.Types.LTIColorSpace ColorSpace
        {
            get
            {
                // The cast keeps the numeric value, so the managed enum's numbering has to match
                // the native one.
                return (TelveLix.Types.LTIColorSpace)m_imageStage->getColorSpace();
            }
        }

        public TelveLix.Types.LTIDataType DataType
        {
            get
            {
                return (TelveLix.Types.LTIDataType)m_imageStage->getDataType();
            }
        }

        public Int64 NominalImageSizeWithAlpha
        {
            get
            {
                return m_imageStage->getNominalImageSizeWithAlpha();
            }
        }

        public Int64 NominalImageSizeWithoutAlpha
        {
            get
            {
                return m_imageStage->getNominalImageSizeWithoutAlpha();
            }
        }

        /// <summary>
        /// Pushes the drawing filter on first use; addSpec at the end dereferences m_drawFilter, so
        /// PushDrawFilter must leave it set.
        /// </summary>
        public void AddTextToImage(String str, int ulX, int ulY, String fontName, int fontSize)
        {
            if (m_drawFilter == null)
            {
                PushDrawFilter();
            }

            LTITextSpec* textSpec = null;
            sbyte* pStr;
            // Both strings are copied as ANSI into unmanaged memory, and the spec receives raw
            // pointers to those copies.
            System.IntPtr parmPtr3 = Marshal.StringToHGlobalAnsi(str);
            pStr = (SByte*)parmPtr3.ToPointer();
            sbyte* pFontName;
            System.IntPtr parmPtr4 = Marshal.StringToHGlobalAnsi(fontName);
            pFontName = (SByte*)parmPtr4.ToPointer();
            // A 64-byte native block is taken for the spec, and Text builds the spec inside it and
            // returns the spec pointer.
            LTITextSpec* textMem = (LTITextSpec*)NativeEngine.NativeHeap.Allocate(64);
            bool flag = false;
            // flag is set in both branches, so the finally frees the block only when Text throws
            // before flag is reached.
            try
            {
                if (textMem != null)
                {
                    textSpec = textMem->Text(pStr, (UInt32)str.Length,
                               (UInt32)ulX, (UInt32)ulY, pFontName, (UInt32)fontSize);
                    flag = true;
                }
                else
                {
                    textSpec = (LTITextSpec*)null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    // Frees the block, passing its size, when construction did not complete, so a
                    // throwing Text call does not hold native memory.
                    textMem->DeletingDestructor((uint)64);
                }
            }

            m_drawFilter->addSpec((LTIDrawSpec*)textSpec);
        }

        public void AddLineToImage(int x1, int y1, int x2, int y2,
                                   byte rColor, byte gColor, byte bColor, int thickness)
        {
            if (m_drawFilter == null)
            {
                PushDrawFilter();
            }

            LTILineSpec* lineSpec = null;
            // Same pattern as the text case with a 56-byte block; the finally releases it only if
            // Line throws.
            LTILineSpec* lineMem = (LTILineSpec*)NativeEngine.NativeHeap.Allocate(56);
            bool flag = false;
            try
            {
                if (lineMem != null)
                {
                    lineSpec = lineMem->Line(x1, y1, x2, y2, (UInt32)thickness,
                                             rColor, gColor, bColor);
                    flag = true;
                }
                else
                {
                    lineSpec = (LTILineSpec*)null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    lineMem->DeletingDestructor((uint)56);
                }
            }

            m_drawFilter->addSpec((LTIDrawSpec*)lineSpec);
        }

        public void AddRectangleToImage(int x, int y, uint w, uint h, byte fillR, byte fillG, byte fillB,
                                        byte borderR, byte borderG, byte borderB)
        {
            if (m_drawFilter == null)
            {
                PushDrawFilter();
            }

            LTIRectangleSpec* rectangleSpec = null;
            // Rectangle specs also use 56-byte blocks; fill and border colors are passed as
            // separate red, green and blue bytes.
            LTIRectangleSpec* rectangleMem = (LTIRectangleSpec*)NativeEngine.NativeHeap.Allocate(56);
            bool flag = false;
            try
            {
                if (rectangleMem != null)
                {
                    rectangleSpec = rectangleMem->Rectangle(x, y, w, h, fillR, fillG, fillB, borderR, borderG, borderB);
                    flag = true;
                }
                else
                {
                    rectangleSpec = (LTIRectangleSpec*)null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    rectangleMem->DeletingDestructor((uint)56);
                }
            }
            m_drawFilter->addSpec((LTIDrawSpec*)rectangleSpec);
        }

        /// <summary>
        /// Draws a scale legend in image coordinates: scene values are divided by the
        /// magnification, so with ulY 200, height 600 and magnification 2, startY is 100 and endY
        /// is 400, the bottom edge of the visible area.
        /// </summary>
        public void AddScale(TelveLix.Types.LTIScene scene, double resolution, String unitName)
        {
            int scaleLowerX = 25;
            int scaleWidth = 100;
            int scaleHeight = 7;
            int scaleUpperY = 100;
            double screenMag = scene.magnification;

            double startY = scene.ulY / screenMag;
            double endY = scene.height / screenMag + startY;
            // The label value is resolution per screen pixel times 100, matching the 100-pixel
            // bar; resolution 0.5 at magnification 2 gives 25, printed as 25.00.
            double res = resolution / screenMag * 100.0;

            // draw legend background
            if (m_drawFilter == null)
            {
                PushDrawFilter();
            }
            LTIRectangleSpec* scaleBackground = null;
            LTIRectangleSpec* backgroundMem = (LTIRectangleSpec*)NativeEngine.NativeHeap.Allocate(56);
            bool flag = false;
            try
            {
                if (backgroundMem != null)
                {
                    // White 300 by 200 box with a near-black border anchored to the bottom edge;
                    // with endY 400 it spans y 200 to 400 starting at x 0.
                    scaleBackground = backgroundMem->Rectangle(0, (int)endY - 200, (uint)300, (uint)200, 255, 255, 255, 1, 1, 1);
                    flag = true;
                }
                else
                {
                    scaleBackground = (LTIRectangleSpec*)null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    backgroundMem->DeletingDestructor((uint)56);
                }
            }

            m_drawFilter->addSpec((LTIDrawSpec*)scaleBackground);

            // endY is truncated once, and the later y values are offsets from it: in the running
            // example scaleMiddleY is 400 - 100 = 300 and scaleTextY is 350.
            int startYInt = (int)endY;
            int scaleMiddleY = startYInt - scaleUpperY;
            int scaleTextY = startYInt - 50;

            // Title at x 75 and, with endY 400, at y 210, near the top of the box.
            AddTextToImage("Scale", scaleWidth - 25, startYInt - 190, "Arial Black", 24);

            // scale background
            if (m_drawFilter == null)
            {
                PushDrawFilter();
            }
            LTIRectangleSpec* rectangleSpec = null;
            LTIRectangleSpec* rectangleMem = (LTIRectangleSpec*)NativeEngine.NativeHeap.Allocate(56);
            flag = false;
            try
            {
                if (rectangleMem != null)
                {
                    // Dark bar 100 by 7 at x 25 with its top at 299, one row above scaleMiddleY.
                    rectangleSpec = rectangleMem->Rectangle(scaleLowerX, startYInt - scaleUpperY - 1, (uint)scaleWidth, (uint)scaleHeight, 1, 1, 1, 1, 1, 1);
                    flag = true;
                }
                else
                {
                    rectangleSpec = (LTIRectangleSpec*)null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    rectangleMem->DeletingDestructor((uint)56);
                }
            }
            m_drawFilter->addSpec((LTIDrawSpec*)rectangleSpec);

            // bounding line at end of scale

            if (m_drawFilter == null)
            {
                PushDrawFilter();
            }
            LTILineSpec* scaleLine = null;
            LTILineSpec* lineMem = (LTILineSpec*)NativeEngine.NativeHeap.Allocate(56);
            flag = false;
            try
            {
                if (lineMem != null)
                {
                    // Thin white line through the bar's middle: scaleHeight / 2 is integer
                    // division giving 3, so with endY 400 it runs at y 303 from x 25 to 125; the
                    // hard-coded +100 equals scaleWidth.
                    scaleLine = lineMem->Line(scaleLowerX, startYInt - scaleUpperY + scaleHeight / 2, scaleLowerX + 100, startYInt - scaleUpperY + scaleHeight / 2, 1, 255, 255, 255);
                    flag = true;
                }
                else
                {
                    scaleLine = (LTILineSpec*)null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    lineMem->DeletingDestructor((uint)56);
                }
            }
            m_drawFilter->addSpec((LTIDrawSpec*)scaleLine);

            // left-hand black bound

            if (m_drawFilter == null)
            {
                PushDrawFilter();
            }
            LTILineSpec* boundingLine = null;
            LTILineSpec* boundMem = (LTILineSpec*)NativeEngine.NativeHeap.Allocate(56);
            flag = false;
            try
            {
                if (boundMem != null)
                {
                    // Vertical tick of thickness 2 at x 25 from scaleMiddleY - 10 to scaleMiddleY
                    // + 5, that is y 290 to 305 in the example.
                    boundingLine = boundMem->Line(scaleLowerX, scaleMiddleY - 10, scaleLowerX, scaleMiddleY + 5, 2, 1, 1, 1);
                    flag = true;
                }
                else
                {
                    boundingLine = (LTILineSpec*)null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    boundMem->DeletingDestructor((uint)56);
                }
            }
            m_drawFilter->addSpec((LTIDrawSpec*)boundingLine);

            // right hand black bound

            if (m_drawFilter == null)
            {
                PushDrawFilter();
            }
            LTILineSpec* boundingLine2 = null;
            LTILineSpec* bound2Mem = (LTILineSpec*)NativeEngine.NativeHeap.Allocate(56);
            flag = false;
            try
            {
                if (bound2Mem != null)
                {
                    // Matching tick at the bar's right end, x 125.
                    boundingLine2 = bound2Mem->Line(scaleLowerX + scaleWidth, scaleMiddleY - 10, scaleLowerX + scaleWidth, scaleMiddleY + 5, 2, 1, 1, 1);
                    flag = true;
                }
                else
                {
                    boundingLine2 = (LTILineSpec*)null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    bound2Mem->DeletingDestructor((uint)56);
                }
            }
            m_drawFilter->addSpec((LTIDrawSpec*)boundingLine2);

            // resolution text
            AddTextToImage(res.ToString("F2") + " " + unitName, scaleLowerX, scaleTextY, "Arial Black", 24);
        }
    }
}
