/*
 * Wraps a native raster source pointer held by the base handle and exposes its output image
 * description to managed code. DataType, NumBands and OutputImageProps first ask the native side
 * for the output image props. When there are none they return INVALID, 0 or null instead of
 * touching the image. createPreviewerModel builds a native previewer stage manager bound to this
 * source, and the IntPtr wrap converts the address and calls the typed overload.
 */
using System.Reflection;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public abstract partial class MRasterSource : NativeHandleBase
    {
        private double _wgs84PixelResolution;

        public unsafe MRasterSource(TelveLix.RasterSource* imp, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ownimp)
          : base(imp, ownimp)
        {
        }

        public unsafe System.IntPtr getIntPtrImp()
        {
            // Uses the base getImp, so the address has the RasterSource type even on subclasses
            // that hide getImp with their own typed pointer.
            return new System.IntPtr((void*) this.getImp());
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // Any argument that is not an MRasterSource reaches the native comparison as null
            // through the as cast.
            return Module1.RasterSourceEquals(this, obj as MRasterSource);
        }

        public unsafe PixelDataTypeENUM DataType
        {
            get
            {
                // A null props pointer means no output image is available, so the image is only
                // read once props exist.
                if (Module1.RasterSourceGetOutputImageProps(this.getImp()) == null)
                    return PixelDataTypeENUM.INVALID;
                return (PixelDataTypeENUM) Module1.ImageGetDataType((TelveLix.LTIImage*) Module1.RasterSourceGetOutputImage(this.getImp()));
            }
        }

        public unsafe int NumBands
        {
            get
            {
                if (Module1.RasterSourceGetOutputImageProps(this.getImp()) == null)
                    return 0;
                return Module1.ImageGetNumBands((TelveLix.LTIImage*) Module1.RasterSourceGetOutputImage(this.getImp()));
            }
        }

        public unsafe MImageProps OutputImageProps
        {
            get
            {
                if (Module1.RasterSourceGetOutputImageProps(this.getImp()) != null)
                    return new MImageProps(Module1.RasterSourceGetOutputImageProps(this.getImp()));
                return null;
            }
        }

        public unsafe MPreviewerImageStageManager createPreviewerModel(
          MDataSource.FlagsType flags)
        {
            PreviewerImageStageManager* previewerImageStageManagerPtr = Module1.NewPreviewerImageStageManager();
            // Null is returned both when allocation fails and when initialization reports a
            // nonzero status; the flags go through as their raw uint value.
            if (previewerImageStageManagerPtr == null || Module1.InitializeRasterSourceImageStageManager((TelveLix.RasterSourceImageStageManager*) previewerImageStageManagerPtr, this.getImp(), false, (uint) flags) != 0U)
                return null;
            return MPreviewerImageStageManager.wrap(previewerImageStageManagerPtr);
        }

        public static unsafe MRasterSource wrap(
          System.IntPtr imp,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ownimp)
        {
            return MRasterSource.wrap((TelveLix.RasterSource*) imp.ToPointer(), ownimp);
        }
    }
}
