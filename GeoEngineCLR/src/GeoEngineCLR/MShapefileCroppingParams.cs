/*
 * Wraps a native shapefile cropping parameter block so managed code can create one and read or
 * write its fields. The create method allocates 72 bytes, constructs the native object in place
 * and hands it to a wrapper that owns it. The properties read and write named native fields
 * through Get and Set.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// Cropping to the polygons of a shapefile: which rows, and whether they make one output or
    /// one per polygon.
    /// </summary>
    [DefaultMember("Item")]
    public class MShapefileCroppingParams : MCroppingParams
    {
        public enum CropMode
        {
            one_file,
            separate_file
        }

        public unsafe MShapefileCroppingParams(TelveLix.ShapefileCroppingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.CroppingParams*)imp, ownimp)
        {
        }

        public new unsafe TelveLix.ShapefileCroppingParams* getImp()
        {
            // The base keeps the pointer typed as CroppingParams; the cast back is sound because
            // the constructor only accepts a ShapefileCroppingParams pointer.
            return (TelveLix.ShapefileCroppingParams*)base.getImp();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // A non-matching obj reaches the comparison as null.
            return Module1.ShapefileCroppingParamsSame(this, obj as MShapefileCroppingParams);
        }

        public static unsafe MShapefileCroppingParams create()
        {
            TelveLix.ShapefileCroppingParams* memory = (TelveLix.ShapefileCroppingParams*)Module1.AllocateMemory(72UL);
            bool constructed = false;
            try
            {
                TelveLix.ShapefileCroppingParams* imp = memory == null ? null : (TelveLix.ShapefileCroppingParams*)Module1.ConstructNativeObject(memory, "ShapefileCroppingParams");
                // Set only after the native construction returns, so the finally block frees the
                // memory only when construction threw.
                constructed = true;
                return new MShapefileCroppingParams(imp, true);
            }
            finally
            {
                if (!constructed)
                    Module1.delete((void*)memory, 72UL);
            }
        }

        /// <summary>
        /// The attribute column that names each polygon.
        /// </summary>
        public int ColumnId
        {
            get { return Get<int>("ColumnId"); }
            set { Set("ColumnId", value); }
        }

        /// <summary>
        /// Whether pixels outside the polygons are masked.
        /// </summary>
        public bool Masked
        {
            get { return Get<bool>("Masked"); }
            set { Set("Masked", value); }
        }

        public CropMode Mode
        {
            // Stored natively as an int: one_file is 0 and separate_file is 1, following the
            // enum's declaration order.
            get { return (CropMode)Get<int>("Mode"); }
            set { Set("Mode", (int)value); }
        }

        public string Path
        {
            get { return Get<string>("Path"); }
            set { Set("Path", value); }
        }

        /// <summary>
        /// The shapefile rows (feature ids) to crop to.
        /// </summary>
        public int[] RowIds
        {
            get { return Get<int[]>("RowIds"); }
            set { Set("RowIds", value); }
        }
    }
}
