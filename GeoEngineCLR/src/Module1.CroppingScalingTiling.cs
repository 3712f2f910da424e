internal partial class Module1 {
    /// <summary>
    /// Allocates a 216-byte block, builds a record in it from source with ConstructNativeRecord,
    /// passes the result to FinishNativeRecord and returns the pointer. AllocateMemory and delete
    /// are given the same byte count, so the two must be changed together.
    /// </summary>
    internal static unsafe GeoEngineCLR.NativeRecord* CopyToNative(GeoEngineCLR.NativeRecord* source) {
        GeoEngineCLR.NativeRecord* result;
        GeoEngineCLR.NativeRecord* memory = (GeoEngineCLR.NativeRecord*)AllocateMemory(216ul);
        // This is set only after ConstructNativeRecord returns normally. If construction throws,
        // it stays false and the finally block releases the raw block before the exception
        // propagates, so a half-built record is not left allocated.
        bool constructed = false;
        try {
            // When AllocateMemory returns null, construction is skipped and result is null. That
            // null still goes on to FinishNativeRecord and is returned as it is.
            result = memory != null ? ConstructNativeRecord(memory, source) : null;
            constructed = true;
        } finally {
            if (!constructed) {
                // Memory is released only on this failure path. On success the block lives on
                // behind the returned pointer.
                delete((void*)memory, 216ul);
            }
        }
        // This call sits after the try/finally, so an exception raised here does not release the
        // block.
        FinishNativeRecord(result);
        return result;
    }
    /// <summary>
    /// Writes through dst only when the stored value differs, and returns whether a write happened,
    /// as a one-byte boolean for native callers. Equality follows IEEE rules. Storing -0.0 over 0.0
    /// returns false and keeps the old sign, because the two compare equal.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetDoubleIfChanged(double* dst, double value) {
        // NaN never equals anything, including NaN. Storing NaN over NaN therefore rewrites memory
        // and returns true each time.
        if (*dst != value) {
            *dst = value;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Null-aware equality. Two nulls are equal and exactly one null is unequal. Only when both
    /// exist are the native objects from getImp compared by CroppingParamsEqual. Example: (null,
    /// null) gives true, and (x, null) gives false without touching x.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CroppingParamsSame(GeoEngineCLR.MCroppingParams left, GeoEngineCLR.MCroppingParams right) {
        // Both references must be tested first, because calling getImp on a null argument would
        // throw.
        if (left != null && right != null) {
            return CroppingParamsEqual(left.getImp(), right.getImp());
        }
        return left == null && right == null;
    }
    /// <summary>
    /// Native-to-managed half of the flag pair. It copies unconditionally and reports nothing,
    /// while SetCroppingFlagPtr covers the managed-to-native direction and reports change.
    /// </summary>
    internal static unsafe void AssignCroppingFlag(TelveLix.CroppingParams* obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool src, ref bool dst) {
        dst = src;
    }
    /// <summary>
    /// Returns true only when the stored flag actually changes. Writing true over false gives true.
    /// Writing true over true leaves memory untouched and gives false. Both the argument and the
    /// return travel as one-byte booleans.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetCroppingFlagPtr(TelveLix.CroppingParams* obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool src, bool* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Plain copy into the managed target with no comparison, so equal values are simply
    /// overwritten.
    /// </summary>
    internal static unsafe void AssignCroppingDouble(TelveLix.CroppingParams* obj, double src, ref double dst) {
        dst = src;
    }
    /// <summary>
    /// Same change-detection rule as SetDoubleIfChanged, including the NaN and signed-zero cases,
    /// applied to a field inside a native CroppingParams.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetCroppingDoublePtr(TelveLix.CroppingParams* obj, double src, double* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same null rules as CroppingParamsSame. Only two non-null wrappers reach
    /// RectangleCroppingParamsEqual.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool RectangleCroppingParamsSame(GeoEngineCLR.MRectangleCroppingParams left, GeoEngineCLR.MRectangleCroppingParams right) {
        if (left != null && right != null) {
            return RectangleCroppingParamsEqual(left.getImp(), right.getImp());
        }
        return left == null && right == null;
    }
    /// <summary>
    /// Copies a native double into a managed field without change tracking.
    /// </summary>
    internal static unsafe void AssignRectangleDouble(TelveLix.RectangleCroppingParams* obj, double src, ref double dst) {
        dst = src;
    }
    /// <summary>
    /// Writes only when the stored double differs. For example, 10.5 over 10.5 returns false and
    /// 10.5 over 10.0 returns true.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetRectangleDoublePtr(TelveLix.RectangleCroppingParams* obj, double src, double* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// The cast keeps the underlying integer, so the native and managed enums are linked only by
    /// their numbering. A native value with no named managed member still arrives as its bare
    /// number.
    /// </summary>
    internal static unsafe void AssignRectanglePreferredVisualization(TelveLix.RectangleCroppingParams* obj, TelveLix.RectangleCroppingParams.PreferredVisualization src, ref GeoEngineCLR.MRectangleCroppingParams.PreferredVisualization dst) {
        dst = (GeoEngineCLR.MRectangleCroppingParams.PreferredVisualization)src;
    }
    /// <summary>
    /// Both sides are compared as int because they are different enum types. The store happens only
    /// when the numbers differ, and it again casts by number.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetRectanglePreferredVisualizationPtr(TelveLix.RectangleCroppingParams* obj, GeoEngineCLR.MRectangleCroppingParams.PreferredVisualization src, TelveLix.RectangleCroppingParams.PreferredVisualization* dst) {
        if ((int)*dst != (int)src) {
            *dst = (TelveLix.RectangleCroppingParams.PreferredVisualization)src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Two null wrappers are equal. Otherwise both must be non-null and agree under
    /// ShapefileCroppingParamsEqual.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ShapefileCroppingParamsSame(GeoEngineCLR.MShapefileCroppingParams left, GeoEngineCLR.MShapefileCroppingParams right) {
        if (left != null && right != null) {
            return ShapefileCroppingParamsEqual(left.getImp(), right.getImp());
        }
        return left == null && right == null;
    }
    /// <summary>
    /// The string is produced by ConvertFileSpecToString, which receives dst by reference and can
    /// replace the managed string outright.
    /// </summary>
    internal static unsafe void AssignShapefileFileSpec(TelveLix.ShapefileCroppingParams* obj, TelveLix.LTFileSpec* src, ref string dst) {
        ConvertFileSpecToString(src, ref dst);
    }
    /// <summary>
    /// Unlike the scalar setters, the comparison is not done here. The changed flag is whatever
    /// WriteStringToFileSpec returns.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WriteShapefileFileSpec(TelveLix.ShapefileCroppingParams* obj, string src, TelveLix.LTFileSpec* dst) {
        return WriteStringToFileSpec(src, dst);
    }
    /// <summary>
    /// Copies an int field outward with no change tracking.
    /// </summary>
    internal static unsafe void AssignShapefileInt(TelveLix.ShapefileCroppingParams* obj, int src, ref int dst) {
        dst = src;
    }
    /// <summary>
    /// Exact integer comparison. Storing 0 over 0 returns false and leaves memory untouched.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetShapefileIntPtr(TelveLix.ShapefileCroppingParams* obj, int src, int* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// CopyFrameBlockToArray gets the managed array by reference, so it may hand back a different
    /// array instance rather than filling the old one.
    /// </summary>
    internal static unsafe void AssignShapefileIntArray(TelveLix.ShapefileCroppingParams* obj, std.FrameBlock* src, ref int[] dst) {
        CopyFrameBlockToArray(src, ref dst);
    }
    /// <summary>
    /// Change reporting is delegated to WriteArrayToFrameBlock, so the returned flag comes from
    /// that helper.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WriteShapefileIntArray(TelveLix.ShapefileCroppingParams* obj, int[] src, std.FrameBlock* dst) {
        return WriteArrayToFrameBlock(src, dst);
    }
    /// <summary>
    /// Cross-enum cast by number, the same rule as the rectangle visualization mapping.
    /// </summary>
    internal static unsafe void AssignShapefileCropMode(TelveLix.ShapefileCroppingParams* obj, TelveLix.ShapefileCroppingParams.CropMode src, ref GeoEngineCLR.MShapefileCroppingParams.CropMode dst) {
        dst = (GeoEngineCLR.MShapefileCroppingParams.CropMode)src;
    }
    /// <summary>
    /// Compares by integer value and writes the cast value only on a difference, returning true in
    /// that case.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetShapefileCropModePtr(TelveLix.ShapefileCroppingParams* obj, GeoEngineCLR.MShapefileCroppingParams.CropMode src, TelveLix.ShapefileCroppingParams.CropMode* dst) {
        if ((int)*dst != (int)src) {
            *dst = (TelveLix.ShapefileCroppingParams.CropMode)src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Copies a one-byte native flag into the managed field.
    /// </summary>
    internal static unsafe void AssignShapefileFlag(TelveLix.ShapefileCroppingParams* obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool src, ref bool dst) {
        dst = src;
    }
    /// <summary>
    /// Same flag rule as SetCroppingFlagPtr, aimed at a field of a ShapefileCroppingParams.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetShapefileFlagPtr(TelveLix.ShapefileCroppingParams* obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool src, bool* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Null-aware equality. Both null gives true, one null gives false, and otherwise
    /// ScalingParamsEqual decides on the native objects.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ScalingParamsSame(GeoEngineCLR.MScalingParams left, GeoEngineCLR.MScalingParams right) {
        if (left != null && right != null) {
            return ScalingParamsEqual(left.getImp(), right.getImp());
        }
        return left == null && right == null;
    }
    /// <summary>
    /// The managed MethodType value is the native one reinterpreted by number.
    /// </summary>
    internal static unsafe void AssignScalingMethodType(TelveLix.ScalingParams* obj, TelveLix.ScalingParams.MethodType src, ref GeoEngineCLR.MScalingParams.MethodType dst) {
        dst = (GeoEngineCLR.MScalingParams.MethodType)src;
    }
    /// <summary>
    /// Returns true and stores only when the numeric method values differ.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetScalingMethodTypePtr(TelveLix.ScalingParams* obj, GeoEngineCLR.MScalingParams.MethodType src, TelveLix.ScalingParams.MethodType* dst) {
        if ((int)*dst != (int)src) {
            *dst = (TelveLix.ScalingParams.MethodType)src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Unconditional copy of a native double into the managed target.
    /// </summary>
    internal static unsafe void AssignScalingDouble(TelveLix.ScalingParams* obj, double src, ref double dst) {
        dst = src;
    }
    /// <summary>
    /// The double comparison follows IEEE rules, so a NaN source always counts as a change.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetScalingDoublePtr(TelveLix.ScalingParams* obj, double src, double* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Copies an unsigned value outward. No range conversion happens because both sides are uint.
    /// </summary>
    internal static unsafe void AssignScalingUInt(TelveLix.ScalingParams* obj, uint src, ref uint dst) {
        dst = src;
    }
    /// <summary>
    /// Exact uint comparison. For example, 256 over 256 returns false and 256 over 255 returns
    /// true.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetScalingUIntPtr(TelveLix.ScalingParams* obj, uint src, uint* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same three-way null handling, with TilingParamsEqual deciding only for two live wrappers.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TilingParamsSame(GeoEngineCLR.MTilingParams left, GeoEngineCLR.MTilingParams right) {
        if (left != null && right != null) {
            return TilingParamsEqual(left.getImp(), right.getImp());
        }
        return left == null && right == null;
    }
    /// <summary>
    /// Numeric reinterpretation between the native and managed tiling MethodType enums.
    /// </summary>
    internal static unsafe void AssignTilingMethodType(TelveLix.TilingParams* obj, TelveLix.TilingParams.MethodType src, ref GeoEngineCLR.MTilingParams.MethodType dst) {
        dst = (GeoEngineCLR.MTilingParams.MethodType)src;
    }
    /// <summary>
    /// Integer comparison across the two enum types, storing only on a difference.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetTilingMethodTypePtr(TelveLix.TilingParams* obj, GeoEngineCLR.MTilingParams.MethodType src, TelveLix.TilingParams.MethodType* dst) {
        if ((int)*dst != (int)src) {
            *dst = (TelveLix.TilingParams.MethodType)src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Copies an unsigned tiling value without tracking change.
    /// </summary>
    internal static unsafe void AssignTilingUInt(TelveLix.TilingParams* obj, uint src, ref uint dst) {
        dst = src;
    }
    /// <summary>
    /// Writes and returns true only when the stored uint differs from src.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetTilingUIntPtr(TelveLix.TilingParams* obj, uint src, uint* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Copies a native tiling double into the managed field.
    /// </summary>
    internal static unsafe void AssignTilingDouble(TelveLix.TilingParams* obj, double src, ref double dst) {
        dst = src;
    }
    /// <summary>
    /// Change-detecting double store. Writing NaN reports a change even over NaN.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetTilingDoublePtr(TelveLix.TilingParams* obj, double src, double* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Both null means equal and one null means unequal. For two live wrappers the answer comes
    /// from AoiParamsEqual.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AOIParamsSame(GeoEngineCLR.MAOIParams left, GeoEngineCLR.MAOIParams right) {
        if (left != null && right != null) {
            return AoiParamsEqual(left.getImp(), right.getImp());
        }
        return left == null && right == null;
    }
    /// <summary>
    /// A null native sub-object becomes a null managed reference. Otherwise the pointer is wrapped
    /// through MCroppingParams.wrap with false as its second argument.
    /// </summary>
    internal static unsafe void AssignAoiCroppingParams(TelveLix.AOIParams* obj, TelveLix.CroppingParams* src, ref GeoEngineCLR.MCroppingParams dst) {
        if (src != null) {
            dst = GeoEngineCLR.MCroppingParams.wrap(src, false);
        } else {
            dst = null;
        }
    }
    /// <summary>
    /// The managed AOI method value is the native one cast by number.
    /// </summary>
    internal static unsafe void AssignAoiMethodType(TelveLix.AOIParams* obj, TelveLix.AOIParams.MethodType src, ref GeoEngineCLR.MAOIParams.MethodType dst) {
        dst = (GeoEngineCLR.MAOIParams.MethodType)src;
    }
    /// <summary>
    /// Stores the cast method value only when its integer differs from what is stored.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetAoiMethodTypePtr(TelveLix.AOIParams* obj, GeoEngineCLR.MAOIParams.MethodType src, TelveLix.AOIParams.MethodType* dst) {
        if ((int)*dst != (int)src) {
            *dst = (TelveLix.AOIParams.MethodType)src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// The mask color enum is mapped between the two sides purely by numeric value.
    /// </summary>
    internal static unsafe void AssignAoiMaskColorType(TelveLix.AOIParams* obj, TelveLix.AOIParams.MaskColorType src, ref GeoEngineCLR.MAOIParams.MaskColorType dst) {
        dst = (GeoEngineCLR.MAOIParams.MaskColorType)src;
    }
    /// <summary>
    /// Compares as int and writes only on a difference, reporting whether it wrote.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetAoiMaskColorTypePtr(TelveLix.AOIParams* obj, GeoEngineCLR.MAOIParams.MaskColorType src, TelveLix.AOIParams.MaskColorType* dst) {
        if ((int)*dst != (int)src) {
            *dst = (TelveLix.AOIParams.MaskColorType)src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Null stays null. A non-null pointer gets a fresh MPixel built with false as its second
    /// argument, so each call yields a new managed object.
    /// </summary>
    internal static unsafe void AssignAoiPixel(TelveLix.AOIParams* obj, TelveLix.LTIPixel* src, ref GeoEngineCLR.MPixel dst) {
        if (src != null) {
            dst = new GeoEngineCLR.MPixel(src, false);
        } else {
            dst = null;
        }
    }
    /// <summary>
    /// Copies a native float outward without comparison.
    /// </summary>
    internal static unsafe void AssignAoiFloat(TelveLix.AOIParams* obj, float src, ref float dst) {
        dst = src;
    }
    /// <summary>
    /// Float comparison follows the same IEEE rules as the double setters. NaN always counts as
    /// changed, and -0.0f over 0.0f does not.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetAoiFloatPtr(TelveLix.AOIParams* obj, float src, float* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Copies an AOI flag into the managed field.
    /// </summary>
    internal static unsafe void AssignAoiFlag(TelveLix.AOIParams* obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool src, ref bool dst) {
        dst = src;
    }
    /// <summary>
    /// Writes the one-byte flag only when it differs and returns whether it did.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetAoiFlagPtr(TelveLix.AOIParams* obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool src, bool* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Copies an AOI int outward unconditionally.
    /// </summary>
    internal static unsafe void AssignAoiInt(TelveLix.AOIParams* obj, int src, ref int dst) {
        dst = src;
    }
    /// <summary>
    /// Exact int comparison. Storing -1 over -1 returns false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetAoiIntPtr(TelveLix.AOIParams* obj, int src, int* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Null-aware equality with DespecklingParamsEqual comparing the native sides.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DespecklingParamsSame(GeoEngineCLR.MDespecklingParams left, GeoEngineCLR.MDespecklingParams right) {
        if (left != null && right != null) {
            return DespecklingParamsEqual(left.getImp(), right.getImp());
        }
        return left == null && right == null;
    }
    /// <summary>
    /// The native Format and managed DespecklingFormat enums have different names but are matched
    /// by number through this cast.
    /// </summary>
    internal static unsafe void AssignDespecklingFormat(TelveLix.DespecklingParams* obj, TelveLix.DespecklingParams.Format src, ref GeoEngineCLR.MDespecklingParams.DespecklingFormat dst) {
        dst = (GeoEngineCLR.MDespecklingParams.DespecklingFormat)src;
    }
    /// <summary>
    /// Writes the numerically cast format only when the integers differ.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetDespecklingFormatPtr(TelveLix.DespecklingParams* obj, GeoEngineCLR.MDespecklingParams.DespecklingFormat src, TelveLix.DespecklingParams.Format* dst) {
        if ((int)*dst != (int)src) {
            *dst = (TelveLix.DespecklingParams.Format)src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Unconditional copy of a despeckling double.
    /// </summary>
    internal static unsafe void AssignDespecklingDouble(TelveLix.DespecklingParams* obj, double src, ref double dst) {
        dst = src;
    }
    /// <summary>
    /// Change-detecting double store with the usual NaN and signed-zero behaviour.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetDespecklingDoublePtr(TelveLix.DespecklingParams* obj, double src, double* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Copies an unsigned despeckling value outward.
    /// </summary>
    internal static unsafe void AssignDespecklingUInt(TelveLix.DespecklingParams* obj, uint src, ref uint dst) {
        dst = src;
    }
    /// <summary>
    /// Stores and returns true only when the uint changes.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetDespecklingUIntPtr(TelveLix.DespecklingParams* obj, uint src, uint* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Two nulls are equal and one null is unequal. Otherwise EncodePropsEqual compares the native
    /// objects.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool EncodePropsSame(GeoEngineCLR.MEncodeProps left, GeoEngineCLR.MEncodeProps right) {
        if (left != null && right != null) {
            return EncodePropsEqual(left.getImp(), right.getImp());
        }
        return left == null && right == null;
    }
    /// <summary>
    /// The native output format is mapped into Kepler.OutputFormatENUM by number, so that enum's
    /// numbering must line up with the native one.
    /// </summary>
    internal static unsafe void AssignEncodeOutputFormat(TelveLix.EncodeProps* obj, TelveLix.EncodeProps.OutputFormatENUM src, ref Kepler.OutputFormatENUM dst) {
        dst = (Kepler.OutputFormatENUM)src;
    }
    /// <summary>
    /// Integer comparison across the two output-format enums, writing only on a difference.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetEncodeOutputFormatPtr(TelveLix.EncodeProps* obj, Kepler.OutputFormatENUM src, TelveLix.EncodeProps.OutputFormatENUM* dst) {
        if ((int)*dst != (int)src) {
            *dst = (TelveLix.EncodeProps.OutputFormatENUM)src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// The encode operation enum crosses sides by numeric value.
    /// </summary>
    internal static unsafe void AssignEncodeOperation(TelveLix.EncodeProps* obj, TelveLix.EncodeProps.EncodeOperationENUM src, ref GeoEngineCLR.EncodeOperationENUM dst) {
        dst = (GeoEngineCLR.EncodeOperationENUM)src;
    }
    /// <summary>
    /// Stores the cast operation only when its number differs.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetEncodeOperationPtr(TelveLix.EncodeProps* obj, GeoEngineCLR.EncodeOperationENUM src, TelveLix.EncodeProps.EncodeOperationENUM* dst) {
        if ((int)*dst != (int)src) {
            *dst = (TelveLix.EncodeProps.EncodeOperationENUM)src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// The zoom level enum is mapped by number.
    /// </summary>
    internal static unsafe void AssignEncodeZoomLevel(TelveLix.EncodeProps* obj, TelveLix.EncodeProps.ZoomLevelENUM src, ref GeoEngineCLR.ZoomLevelENUM dst) {
        dst = (GeoEngineCLR.ZoomLevelENUM)src;
    }
    /// <summary>
    /// Writes the cast zoom level only when the integers differ.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetEncodeZoomLevelPtr(TelveLix.EncodeProps* obj, GeoEngineCLR.ZoomLevelENUM src, TelveLix.EncodeProps.ZoomLevelENUM* dst) {
        if ((int)*dst != (int)src) {
            *dst = (TelveLix.EncodeProps.ZoomLevelENUM)src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Builds a new wrapper on every call, so repeated reads give distinct managed objects over the
    /// same native pointer.
    /// </summary>
    internal static unsafe void AssignEncodeCompressionRatio(TelveLix.EncodeProps* obj, TelveLix.CompressionRatioParams* src, ref GeoEngineCLR.MCompressionRatioParams dst) {
        dst = new GeoEngineCLR.MCompressionRatioParams(src, false);
    }
    /// <summary>
    /// Always returns true, so callers treat the write as a change even when the copied values were
    /// identical. src is dereferenced through getImp and must not be null.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WriteEncodeCompressionRatio(TelveLix.EncodeProps* obj, GeoEngineCLR.MCompressionRatioParams src, TelveLix.CompressionRatioParams* dst) {
        CopyCompressionRatioParams(dst, src.getImp());
        return true;
    }
    /// <summary>
    /// Each call creates a new MScalingParams over the native pointer, passing false as the second
    /// argument.
    /// </summary>
    internal static unsafe void AssignEncodeScaling(TelveLix.EncodeProps* obj, TelveLix.ScalingParams* src, ref GeoEngineCLR.MScalingParams dst) {
        dst = new GeoEngineCLR.MScalingParams(src, false);
    }
    /// <summary>
    /// Whether a change is reported depends on WriteScalingParams, not on a comparison here.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WriteEncodeScaling(TelveLix.EncodeProps* obj, GeoEngineCLR.MScalingParams src, TelveLix.ScalingParams* dst) {
        return WriteScalingParams(src, dst);
    }
    /// <summary>
    /// Creates a fresh tiling wrapper over the native pointer each time.
    /// </summary>
    internal static unsafe void AssignEncodeTiling(TelveLix.EncodeProps* obj, TelveLix.TilingParams* src, ref GeoEngineCLR.MTilingParams dst) {
        dst = new GeoEngineCLR.MTilingParams(src, false);
    }
    /// <summary>
    /// Copies all tiling params through CopyTilingParams and reports true unconditionally. It needs
    /// a non-null src because of the getImp call.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WriteEncodeTiling(TelveLix.EncodeProps* obj, GeoEngineCLR.MTilingParams src, TelveLix.TilingParams* dst) {
        CopyTilingParams(dst, src.getImp());
        return true;
    }
    /// <summary>
    /// Unlike the scaling and tiling readers, a null native AOI pointer is turned into a null
    /// managed reference here.
    /// </summary>
    internal static unsafe void AssignEncodeAoi(TelveLix.EncodeProps* obj, TelveLix.AOIParams* src, ref GeoEngineCLR.MAOIParams dst) {
        if (src != null) {
            dst = new GeoEngineCLR.MAOIParams(src, false);
        } else {
            dst = null;
        }
    }
    /// <summary>
    /// Copies an encode flag outward.
    /// </summary>
    internal static unsafe void AssignEncodeFlag(TelveLix.EncodeProps* obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool src, ref bool dst) {
        dst = src;
    }
    /// <summary>
    /// Returns true only when the stored one-byte flag is actually flipped.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetEncodeFlagPtr(TelveLix.EncodeProps* obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool src, bool* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Conversion to string is left to ConvertFileSpecToString, which may replace dst.
    /// </summary>
    internal static unsafe void AssignEncodeFileSpec(TelveLix.EncodeProps* obj, TelveLix.LTFileSpec* src, ref string dst) {
        ConvertFileSpecToString(src, ref dst);
    }
    /// <summary>
    /// The result is whatever WriteStringToFileSpec reports.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WriteEncodeFileSpec(TelveLix.EncodeProps* obj, string src, TelveLix.LTFileSpec* dst) {
        return WriteStringToFileSpec(src, dst);
    }
    /// <summary>
    /// Wraps the native despeckling params in a new managed object on each call.
    /// </summary>
    internal static unsafe void AssignEncodeDespeckling(TelveLix.EncodeProps* obj, TelveLix.DespecklingParams* src, ref GeoEngineCLR.MDespecklingParams dst) {
        dst = new GeoEngineCLR.MDespecklingParams(src, false);
    }
    /// <summary>
    /// Copies an encode int outward.
    /// </summary>
    internal static unsafe void AssignEncodeInt(TelveLix.EncodeProps* obj, int src, ref int dst) {
        dst = src;
    }
    /// <summary>
    /// Exact int comparison, writing only on a difference.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetEncodeIntPtr(TelveLix.EncodeProps* obj, int src, int* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Copies an encode float outward.
    /// </summary>
    internal static unsafe void AssignEncodeFloat(TelveLix.EncodeProps* obj, float src, ref float dst) {
        dst = src;
    }
    /// <summary>
    /// Float change detection. A NaN source always reports true.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetEncodeFloatPtr(TelveLix.EncodeProps* obj, float src, float* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Null-aware equality. WarpParamsEqual is reached only with two non-null wrappers.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WarpParamsSame(GeoEngineCLR.MWarpParams left, GeoEngineCLR.MWarpParams right) {
        if (left != null && right != null) {
            return WarpParamsEqual(left.getImp(), right.getImp());
        }
        return left == null && right == null;
    }
    /// <summary>
    /// Copies a warp double outward.
    /// </summary>
    internal static unsafe void AssignWarpDouble(TelveLix.WarpParams* obj, double src, ref double dst) {
        dst = src;
    }
    /// <summary>
    /// Writes only on an IEEE inequality. 0.0 and -0.0 count as the same.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetWarpDoublePtr(TelveLix.WarpParams* obj, double src, double* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// The native LTIResampleMethod is cast by number into ResampleMethodType, so the two enums
    /// must share numbering.
    /// </summary>
    internal static unsafe void AssignWarpResampleMethod(TelveLix.WarpParams* obj, LTIResampleMethod src, ref GeoEngineCLR.ResampleMethodType dst) {
        dst = (GeoEngineCLR.ResampleMethodType)src;
    }
    /// <summary>
    /// Compares resample methods as integers and stores the cast value only when they differ.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetWarpResampleMethodPtr(TelveLix.WarpParams* obj, GeoEngineCLR.ResampleMethodType src, LTIResampleMethod* dst) {
        if ((int)*dst != (int)src) {
            *dst = (LTIResampleMethod)src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Copies a warp flag outward.
    /// </summary>
    internal static unsafe void AssignWarpFlag(TelveLix.WarpParams* obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool src, ref bool dst) {
        dst = src;
    }
    /// <summary>
    /// Stores the flag and returns true only when it changes.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetWarpFlagPtr(TelveLix.WarpParams* obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool src, bool* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same null rules, with RowCacheParamsEqual comparing the native objects.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool RowCacheParamsSame(GeoEngineCLR.MRowCacheParams left, GeoEngineCLR.MRowCacheParams right) {
        if (left != null && right != null) {
            return RowCacheParamsEqual(left.getImp(), right.getImp());
        }
        return left == null && right == null;
    }
    /// <summary>
    /// Copies a row-cache int outward.
    /// </summary>
    internal static unsafe void AssignRowCacheInt(TelveLix.RowCacheParams* obj, int src, ref int dst) {
        dst = src;
    }
    /// <summary>
    /// Exact int comparison. For example, 64 over 32 returns true and 64 over 64 returns false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetRowCacheIntPtr(TelveLix.RowCacheParams* obj, int src, int* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Copies a row-cache flag outward.
    /// </summary>
    internal static unsafe void AssignRowCacheFlag(TelveLix.RowCacheParams* obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool src, ref bool dst) {
        dst = src;
    }
    /// <summary>
    /// Writes the one-byte flag only on a difference.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetRowCacheFlagPtr(TelveLix.RowCacheParams* obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool src, bool* dst) {
        if (*dst != src) {
            *dst = src;
            return true;
        }
        return false;
    }
    /// <summary>
    /// The file spec becomes a managed string through ConvertFileSpecToString.
    /// </summary>
    internal static unsafe void AssignRowCacheFileSpec(TelveLix.RowCacheParams* obj, TelveLix.LTFileSpec* src, ref string dst) {
        ConvertFileSpecToString(src, ref dst);
    }
    /// <summary>
    /// Change reporting comes from WriteStringToFileSpec.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WriteRowCacheFileSpec(TelveLix.RowCacheParams* obj, string src, TelveLix.LTFileSpec* dst) {
        return WriteStringToFileSpec(src, dst);
    }
    /// <summary>
    /// Two null wrappers are equal, one null is unequal, and otherwise PixelParamsEqual decides.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool PixelParamsSame(GeoEngineCLR.MPixelParams left, GeoEngineCLR.MPixelParams right) {
        if (left != null && right != null) {
            return PixelParamsEqual(left.getImp(), right.getImp());
        }
        return left == null && right == null;
    }
    /// <summary>
    /// Reads a BufferBlock rather than the FrameBlock used by the shapefile array reader. The
    /// helper gets dst by reference and may replace the array.
    /// </summary>
    internal static unsafe void AssignPixelIntArray(TelveLix.PixelParams* obj, std.BufferBlock* src, ref int[] dst) {
        CopyBufferBlockToArray(src, ref dst);
    }
    /// <summary>
    /// The returned flag is whatever WriteArrayToBufferBlock reports for the array write.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WritePixelIntArray(TelveLix.PixelParams* obj, int[] src, std.BufferBlock* dst) {
        return WriteArrayToBufferBlock(src, dst);
    }
}
