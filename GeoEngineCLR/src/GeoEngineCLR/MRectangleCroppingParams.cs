/*
 * Wraps a native rectangle-cropping object: each edge, the height range and the display mode are
 * read and written by name through Get and Set, so no value is kept on the managed side. create is
 * the way to obtain an owned instance, and the centre values are worked out from the edges on
 * every read.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// Cropping to a rectangle in ground coordinates (and a height range for LiDAR).
    /// </summary>
    [DefaultMember("Item")]
    public class MRectangleCroppingParams : MCroppingParams
    {
        /// <summary>
        /// How the cropping dialog shows the rectangle: corners or centre and size, in ground
        /// units or pixels.
        /// </summary>
        public enum PreferredVisualization
        {
            cornerPoint,
            cornerPointPixels,
            centerPoint,
            centerPointPixels
        }

        /// <summary>
        /// The pointer goes to the base as its general CroppingParams view, and ownimp is passed on
        /// unchanged.
        /// </summary>
        public unsafe MRectangleCroppingParams(TelveLix.RectangleCroppingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.CroppingParams*)imp, ownimp)
        {
        }

        /// <summary>
        /// The cast back holds because the pointer given to the constructor was of the rectangle
        /// type.
        /// </summary>
        public new unsafe TelveLix.RectangleCroppingParams* getImp()
        {
            return (TelveLix.RectangleCroppingParams*)base.getImp();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.RectangleCroppingParamsSame(this, obj as MRectangleCroppingParams);
        }

        public static unsafe MRectangleCroppingParams create()
        {
            // 72 bytes are requested for the native object; the same size is given to delete on
            // failure, so the two numbers must change together.
            TelveLix.RectangleCroppingParams* memory = (TelveLix.RectangleCroppingParams*)Module1.AllocateMemory(72UL);
            // Stays false until ConstructNativeObject returns, so if construction throws, the
            // finally block frees the raw block.
            bool constructed = false;
            try
            {
                TelveLix.RectangleCroppingParams* imp = memory == null ? null : (TelveLix.RectangleCroppingParams*)Module1.ConstructNativeObject(memory, "RectangleCroppingParams");
                constructed = true;
                // From here the wrapper holds the object with ownimp true and this method no
                // longer frees the memory.
                return new MRectangleCroppingParams(imp, true);
            }
            finally
            {
                if (!constructed)
                    Module1.delete((void*)memory, 72UL);
            }
        }

        public double Left
        {
            get { return Get<double>("Left"); }
            set { Set("Left", value); }
        }

        public double Right
        {
            get { return Get<double>("Right"); }
            set { Set("Right", value); }
        }

        public double Top
        {
            get { return Get<double>("Top"); }
            set { Set("Top", value); }
        }

        public double Bottom
        {
            get { return Get<double>("Bottom"); }
            set { Set("Bottom", value); }
        }

        public double ZMin
        {
            get { return Get<double>("ZMin"); }
            set { Set("ZMin", value); }
        }

        public double ZMax
        {
            get { return Get<double>("ZMax"); }
            set { Set("ZMax", value); }
        }

        public double CenterX
        {
            // Recomputed on each read and has no setter: Left 100 and Right 300 give 200.
            get { return (Left + Right) / 2; }
        }

        public double CenterY
        {
            get { return (Top + Bottom) / 2; }
        }

        public PreferredVisualization Visualization
        {
            // Held natively as an int in enum order, cornerPoint being 0 and centerPointPixels 3,
            // so reordering the enum changes the meaning of stored values.
            get { return (PreferredVisualization)Get<int>("Visualization"); }
            set { Set("Visualization", (int)value); }
        }
    }
}
