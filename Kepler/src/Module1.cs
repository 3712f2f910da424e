/*
 * Gathers static helpers for an image-encoding settings UI and for native-layout structures
 * handled through raw pointers. The pointer helpers treat the first 64-bit word of a structure
 * either as a GCHandle slot, which is allocated, retargeted or read, and finally freed in that
 * order, or as an owned value that is released and zeroed; other helpers reinterpret a pointer's
 * type and forward it to short-named routines. The UI helpers map between enumerations or integer
 * keys and the state of checkboxes and combo boxes, using localized Kepler.Strings text both as
 * display text and as lookup keys. Several pairs must stay in step as inverses:
 * SelectProgressionOrder and GetProgressionOrder share combo positions, GetDynamicRangeName and
 * ParseDynamicRange share integer keys, and UpdateColorSpaceOptions builds the bitmask that
 * PopulateColorSpaces reads. ValidateOutputFormat checks a target format against the current
 * selection and reports the first conflict in a message box.
 */
using System;
using System.Windows.Forms;
using TelveLix.LidarAppSupport;
using TelveLix;
using GeoEngineCLR;
using System.IO;
using System.Security;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Kepler;
using OutputFormatENUM = TelveLix.EncodeProps.OutputFormatENUM;

internal partial class Module1
{
    /// <summary>
    /// Returns at once; nothing at a is read or changed.
    /// </summary>
    internal static unsafe void DisposeBe(std.be* a)
    {
        return;
    }

    /// <summary>
    /// Returns at once; nothing at a is read or changed.
    /// </summary>
    internal static unsafe void DisposeBxty(std.bg._Bxty* a)
    {
        return;
    }

    /// <summary>
    /// Reinterprets the non-uniform parameter block as its Params base with no address change, so
    /// the struct must begin with the Params layout before bim receives it.
    /// </summary>
    internal static unsafe void ApplyNonUniformColorBalance(TelveLix.NonUniformColorBalancingParams* a)
    {
        TelveLix.Params* p = (TelveLix.Params*)a;
        bim(p);
        return;
    }

    /// <summary>
    /// Same reinterpretation as the non-uniform variant: the uniform block must begin with the
    /// Params layout for bim to read it correctly.
    /// </summary>
    internal static unsafe void ApplyUniformColorBalance(TelveLix.UniformColorBalancingParams* a)
    {
        TelveLix.Params* p = (TelveLix.Params*)a;
        bim(p);
        return;
    }

    /// <summary>
    /// Reinterprets the rectangle parameters as CroppingParams without any offset, so that layout
    /// must sit at the start of the struct before bjn receives it.
    /// </summary>
    internal static unsafe void ApplyRectangleCropping(TelveLix.RectangleCroppingParams* a)
    {
        TelveLix.CroppingParams* p = (TelveLix.CroppingParams*)a;
        bjn(p);
        return;
    }

    /// <summary>
    /// Reads the 64-bit word at a as a GCHandle value and replaces that handle's target with t,
    /// returning a so calls can be chained. The word must hold a live handle allocated the way
    /// AllocateEmptyHandle does it; a zero word makes the IntPtr-to-GCHandle conversion throw
    /// InvalidOperationException.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe NativeWord01* SetShapefileCroppingTarget(NativeWord01* a, MShapefileCroppingParams t)
    {
        IntPtr ptr = new IntPtr(*(long *)a);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = (object)t;
        return a;
    }

    /// <summary>
    /// Reads the handle stored in the word at a and casts its target. A handle whose target was
    /// never set yields null, and a target of any other type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ManagedColorBalanceDelegate GetColorBalanceDelegate(NativeWord02* a)
    {
        IntPtr ptr = new IntPtr(*(long *)a);
        GCHandle handle = ((GCHandle)ptr);
        return (ManagedColorBalanceDelegate)handle.Target;
    }

    /// <summary>
    /// Frees the handle stored in the word at a and then writes 0 there. Any later Get or Set on
    /// the same slot then fails in the conversion instead of reaching a freed handle, so this must
    /// be the last call for that slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeHandle(NativeWord02* a)
    {
        IntPtr ptr = new IntPtr(*(long*)a);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(long *)a = 0L;
    }

    /// <summary>
    /// Allocates a Normal handle with a null target and stores its raw value in the word at a,
    /// overwriting whatever was there. This is the first step for a slot: GetColorBalanceDelegate
    /// returns null until SetColorBalanceDelegate gives the handle a target, and FreeHandle must
    /// release it afterwards.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe NativeWord02* AllocateEmptyHandle(NativeWord02* a)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
        *(long *)a = (long)ptr.ToPointer();
        return a;
    }

    /// <summary>
    /// Ignores both arguments and returns at once.
    /// </summary>
    internal static unsafe void delete(void* A_0, void* A_1)
    {
        return;
    }

    /// <summary>
    /// Reinterprets the histogram pointer as a pixel pointer for bkf and narrows bkf's result to a
    /// 16-bit short.
    /// </summary>
    internal static unsafe short GetHistogramValue(TelveLix.LTIHistogram* a)
    {
        return (short)bkf((TelveLix.LTIPixel *)a);
    }

    internal static unsafe void* DestroySceneBuffer(TelveLix.LTISceneBuffer * a, uint flags)
    {
        // The scene buffer is cleaned up first. Bit 0 of flags then decides whether its 64-byte
        // storage is also released, which follows the scalar deleting-destructor convention.
        blx(a);
        if ((flags & 1) != 0)
        {
            delete(a, (ulong)64L);
        }
        return a;
    }

    /// <summary>
    /// Stores bko's result in the first 64-bit word of a and returns a for chaining.
    /// </summary>
    internal static unsafe TelveLix.ej* InitEjValue(TelveLix.ej* a)
    {
        *(long * )a = bko();
        return a;
    }

    /// <summary>
    /// Follows the same slot rules as SetShapefileCroppingTarget: the word at a must hold a live
    /// handle, and t replaces any earlier target without allocating or freeing a handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe NativeWord02* SetColorBalanceDelegate(NativeWord02* a, ManagedColorBalanceDelegate t)
    {
        IntPtr ptr = new IntPtr(*(long *)a);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = (object)t;
        return a;
    }

    /// <summary>
    /// Copies only the leading 64-bit word of a into e and returns e; CopyAnPointer and
    /// CopyAoPointer below do the same for their own types.
    /// </summary>
    internal static unsafe std.eo* CopyEnPointer(std.en* a, std.eo* e)
    {
        *(long*)e = *(long*)a;
        return e;
    }

    internal static unsafe std.ep* CopyAnPointer(std.an* a, std.ep* e)
    {
        *(long*)e = *(long*)a;
        return e;
    }

    internal static unsafe std.eq* CopyAoPointer(std.ao* a, std.eq* e)
    {
        *(long*)e = *(long*)a;
        return e;
    }

    /// <summary>
    /// Forwards a to alm and returns nothing.
    /// </summary>
    internal static unsafe void ClearAo(std.ao* a)
    {
        alm(a);
        return;
    }

    /// <summary>
    /// Skips the call when a and _Right are the same address; otherwise passes start 0 and count
    /// ulong.MaxValue to aiy. Returns a in both cases so assignments can be chained.
    /// </summary>
    internal static unsafe std.ak* AssignAk(std.ak* a, std.ak* _Right)
    {
        if (a != _Right)
        {
            aiy(a, _Right, (ulong)0, ulong.MaxValue);
        }
        return a;
    }

    /// <summary>
    /// Treats the first 64-bit word of a as a pointer and passes it to aik with count 1 and size
    /// 40. FreeEuNodeAt does the same for an explicit node pointer, and DeallocateEvNodes does it
    /// for _Count nodes of that size.
    /// </summary>
    internal static unsafe void FreeEuNode(std.eu* a)
    {
        aik((void *)*(long*)a, (ulong)1, (ulong)40);
        return;
    }

    /// <summary>
    /// a is not read; only _Ptr, _Count and a fixed size of 32 reach aik.
    /// </summary>
    internal static unsafe void DeallocateBmArray(std.bm* a, TelveLix.UniformColorBalancingParams* _Ptr, ulong _Count)
    {
        aik((void *)_Ptr, _Count, (ulong)32);
        return;
    }

    /// <summary>
    /// Reinterprets the pointer's type without changing its address.
    /// </summary>
    internal static unsafe std.bm* CastToBm(std.bl* a)
    {
        return (std.bm*)a;
    }

    /// <summary>
    /// Stores only _Pnode in the first word of a; _Plist is ignored.
    /// </summary>
    internal static unsafe std.er* InitEr(std.er* a, std.es* _Pnode, std.et* _Plist)
    {
        *(long *)a = (long)_Pnode;
        return a;
    }

    /// <summary>
    /// a is not read; the node pointer, _Count and the same fixed size of 40 that FreeEuNode uses
    /// are passed to aik.
    /// </summary>
    internal static unsafe void DeallocateEvNodes(std.ev* a, std.es* _Ptr, ulong _Count)
    {
        aik((void *)_Ptr, _Count, (ulong)40);
        return;
    }

    /// <summary>
    /// Reinterprets the pointer's type without changing its address.
    /// </summary>
    internal static unsafe std.ev* CastToEv(std.eu* a)
    {
        return (std.ev*)a;
    }

    /// <summary>
    /// Ignores both arguments and returns at once.
    /// </summary>
    internal static unsafe void ResetEn(std.en* a, std._Nil A_0)
    {
        return;
    }

    /// <summary>
    /// Frees the single node at _Pnode with the same count and size that FreeEuNode uses; a is not
    /// read.
    /// </summary>
    internal static unsafe void FreeEuNodeAt(std.eu* a, std.es* _Pnode)
    {
        aik((void *)_Pnode, (ulong)1, (ulong)40);
        return;
    }

    /// <summary>
    /// Like the other base Overlay pointer, paint and wheel handlers below, this one ignores its
    /// arguments and returns false, marshalled as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool OnOverlayPointerMove(TelveLix.LTIViewer.Overlay* a, TelveLix.dp* viewerPos, uint flags)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool OnOverlayPointerDown(TelveLix.LTIViewer.Overlay* a, TelveLix.dp* viewerPos, uint flags)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool OnOverlayPointerUp(TelveLix.LTIViewer.Overlay* a, TelveLix.dp* viewerPos, uint flags)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool OnOverlayPointerEnter(TelveLix.LTIViewer.Overlay* a, TelveLix.dp* viewerPos, uint flags)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool OnOverlayPointerLeave(TelveLix.LTIViewer.Overlay* a, TelveLix.dp* viewerPos, uint flags)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool OnOverlayPaint(TelveLix.LTIViewer.Overlay* a, TelveLix.dp* viewerPos, uint flags)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool OnOverlayWheel(TelveLix.LTIViewer.Overlay* a, TelveLix.dp* viewerPos, uint flags)
    {
        return false;
    }

    /// <summary>
    /// Both base key handlers return false, whereas the CroppingOverlay key handlers further down
    /// return true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool OnOverlayKeyDown(TelveLix.LTIViewer.Overlay* a, TelveLix.dp* viewerPos, uint flags, int key)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool OnOverlayKeyUp(TelveLix.LTIViewer.Overlay* a, TelveLix.dp* viewerPos, uint flags, int key)
    {
        return false;
    }

    /// <summary>
    /// Ignores the new rectangle and returns at once.
    /// </summary>
    internal static unsafe void OnOverlayBoundsChanged(TelveLix.LTIViewer.Overlay* a, TelveLix.dr* viewerRect)
    {
        return;
    }

    /// <summary>
    /// Unlike the base Overlay key handlers, both CroppingOverlay key handlers return true whatever
    /// the key or flags.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool OnCroppingOverlayKeyDown(TelveLix.CroppingOverlay* a, TelveLix.dp* viewerPos, uint flags, int key)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool OnCroppingOverlayKeyUp(TelveLix.CroppingOverlay* a, TelveLix.dp* viewerPos, uint flags, int key)
    {
        return true;
    }

    /// <summary>
    /// Returns at once; the size at a is left unchanged.
    /// </summary>
    internal static unsafe void ResetIntSize(IntSize * a)
    {
        return;
    }

    /// <summary>
    /// Ignores the range and the allocator and returns at once.
    /// </summary>
    internal static unsafe void DeallocateIntSizeRange(IntSize * _First, IntSize * _Last, std.bn* _Al)
    {
        return;
    }

    /// <summary>
    /// Entries in this mapping that are not recognised fall back to Identical, so the checkbox stays
    /// enabled and shows bValue.
    /// </summary>
    internal static void ApplyCheckBoxState(CheckBox checkbox, Kepler.MultiStateENUM eiState, [MarshalAs(UnmanagedType.I1)] bool bValue)
    {
        MultiState ms;
        switch (eiState)
        {
            case Kepler.MultiStateENUM.MST_SAME:
                ms = MultiState.Identical;
                break;
            case Kepler.MultiStateENUM.MULTI_VARY:
                ms = MultiState.Mixed;
                break;
            // MULTI_NOVALUE maps to Consistent, which the other overload shows as a disabled,
            // unchecked box whatever bValue is.
            case Kepler.MultiStateENUM.MULTI_NOVALUE:
                ms = MultiState.Consistent;
                break;
            default:
                ms = MultiState.Identical;
                break;
        }
        ApplyCheckBoxState(checkbox, ms, bValue);
    }

    /// <summary>
    /// A null checkbox is ignored. Otherwise Enabled and CheckState are both written on every call,
    /// so no earlier state survives; an unrecognised state leaves the box disabled and unchecked.
    /// </summary>
    internal static void ApplyCheckBoxState(CheckBox checkbox, MultiState eiState, [MarshalAs(UnmanagedType.I1)] bool bValue)
    {
        if (checkbox != null)
        {
            bool bEnabled = false;
            CheckState chkState = CheckState.Unchecked;
            switch (eiState)
            {
                case MultiState.Identical:
                    bEnabled = true;
                    // Only the Identical state lets bValue decide the check mark. Mixed always
                    // shows the mixed mark, whatever bValue is.
                    chkState = bValue == true ? CheckState.Checked : CheckState.Unchecked;
                    break;
                case MultiState.Mixed:
                    bEnabled = true;
                    chkState = CheckState.Indeterminate;
                    break;
                case MultiState.Consistent:
                    bEnabled = false;
                    chkState = CheckState.Unchecked;
                    break;
                default:
                    bEnabled = false;
                    break;
            }

            checkbox.Enabled = bEnabled;
            checkbox.CheckState = chkState;
        }
    }

    /// <summary>
    /// Combo positions 0 to 4 must hold LRCP, RLCP, RPCL, PCRL and CPRL in that order to match
    /// GetProgressionOrder. INVALID_ORDER and unknown values set -1, which clears the selection.
    /// The ref parameter is never reassigned, and a combo with fewer than five items throws
    /// ArgumentOutOfRangeException for the higher orders.
    /// </summary>
    internal static void SelectProgressionOrder(ref ComboBox combo, TelveLix.J2KProgressionOrder eiValue)
    {        
        int iSelected;
        if (combo != null)
        {
            switch (eiValue)
            {
                case TelveLix.J2KProgressionOrder.INVALID_ORDER:
                    iSelected = -1;
                    break;
                case TelveLix.J2KProgressionOrder.LRCP:
                    iSelected = 0;
                    break;
                case TelveLix.J2KProgressionOrder.RLCP:
                    iSelected = 1;
                    break;
                case TelveLix.J2KProgressionOrder.RPCL:
                    iSelected = 2;
                    break;
                case TelveLix.J2KProgressionOrder.PCRL:
                    iSelected = 3;
                    break;
                case TelveLix.J2KProgressionOrder.CPRL:
                    iSelected = 4;
                    break;
                default:
                    iSelected = -1;
                    break;
            }
            combo.SelectedIndex = iSelected;
        }

        return;
    }

    /// <summary>
    /// Inverse of SelectProgressionOrder: for example, index 2 gives RPCL. No selection (-1), any
    /// index above 4 or a null combo give INVALID_ORDER.
    /// </summary>
    internal static TelveLix.J2KProgressionOrder GetProgressionOrder(ComboBox combo)
    {
        TelveLix.J2KProgressionOrder order;
        if (combo != null)
        {
            int index = combo.SelectedIndex;
            if (index == 0)
            {
                order = TelveLix.J2KProgressionOrder.LRCP;
            }
            else if (index == 1)
            {
                order = TelveLix.J2KProgressionOrder.RLCP;
            }
            else if (index == 2)
            {
                order = TelveLix.J2KProgressionOrder.RPCL;
            }
            else if (index == 3)
            {
                order = TelveLix.J2KProgressionOrder.PCRL;
            }
            else if (index == 4)
            {
                order = TelveLix.J2KProgressionOrder.CPRL;
            }
            else
            {
                order = TelveLix.J2KProgressionOrder.INVALID_ORDER;
            }
        }
        else
        {
            order = TelveLix.J2KProgressionOrder.INVALID_ORDER;
        }
        return order;
    }

    /// <summary>
    /// Enables each tile-part checkbox only when bof reports that its flag is allowed for the order
    /// selected in comboPOrder. A null order combo leaves all three boxes untouched, and a null
    /// checkbox is skipped.
    /// </summary>
    internal static void UpdateTilePartCheckBoxes(ComboBox comboPOrder, CheckBox chkR, CheckBox chkL, CheckBox chkC, [MarshalAs(UnmanagedType.I1)] bool bForceValues)
    {
        if (comboPOrder != null)
        {
            bool bResponsiveEnabled;
            bool bLocationEnabled;
            bool bComponentEnabled;

            bResponsiveEnabled = false;
            bLocationEnabled = false;
            bComponentEnabled = false;
            TelveLix.J2KProgressionOrder eiSelectedOrder;
            eiSelectedOrder = GetProgressionOrder(comboPOrder);
            // A disabled order combo counts as having no order, so all three flags stay false and
            // every box is disabled.
            if (comboPOrder.Enabled == true && eiSelectedOrder != TelveLix.J2KProgressionOrder.INVALID_ORDER)
            {
                bResponsiveEnabled = bof(eiSelectedOrder, TelveLix.J2KTilePartFlags.TILEPART_RESPONSIVE);
                bLocationEnabled = bof(eiSelectedOrder, TelveLix.J2KTilePartFlags.TILEPART_LOCATION);
                bComponentEnabled = bof(eiSelectedOrder, TelveLix.J2KTilePartFlags.TILEPART_COMPONENT);
            }

            if (chkR != null)
            {
                chkR.Enabled = bResponsiveEnabled;
                // With bForceValues false a disabled box keeps its checked value; with true it is
                // also unchecked. The same rule applies to chkL and chkC below.
                if (bForceValues == true && bResponsiveEnabled == false)
                    chkR.Checked = false;
            }
            if (chkL != null)
            {
                chkL.Enabled = bLocationEnabled;
                if (bForceValues == true && bLocationEnabled == false)
                    chkL.Checked = false;
            }
            if (chkC != null)
            {
                chkC.Enabled = bComponentEnabled;
                if (bForceValues == true && bComponentEnabled == false)
                    chkC.Checked = false;
            }
        }
        return;
    }

    /// <summary>
    /// Returns false without any message when selection is null; settings is not read. Otherwise it
    /// returns false as soon as a rule fails, after showing that rule's localized warning.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal static bool ValidateOutputFormat(TelveLix.EncodeProps.OutputFormatENUM eiFormat, Kepler.EncodeSettings settings, Kepler.SelectionProperties selection)
    {
        if (selection == null)
        {
            return false;
        }
        // Checks run in a fixed order and stop at the first conflict, so the user sees at most one
        // compatibility warning per call. For example, an MG2 target with both reprojection and
        // color balancing shows only the reprojection message.
        if (eiFormat == OutputFormatENUM.OutputFormat_MG2)
        {
            if (selection.bHasAreaOfInterest == true)
            {
                MessageBox.Show(Kepler.Strings.GetString("VAL_CHANGETOMG2_AOI_WARNING"), Kepler.Strings.GetString("VAL_OUTPUTFORMATCOMPATIBILITY_LABEL"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (selection.bHasReprojection == true)
            {
                MessageBox.Show(Kepler.Strings.GetString("VAL_CHANGETOMG2_REPROJECTION_WARNING"), Kepler.Strings.GetString("VAL_OUTPUTFORMATCOMPATIBILITY_LABEL"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (selection.bHasColorBalancing == true)
            {
                MessageBox.Show(Kepler.Strings.GetString("VAL_CHANGETOMG2_COLORBALANCE_WARNING"), Kepler.Strings.GetString("VAL_OUTPUTFORMATCOMPATIBILITY_LABEL"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }
        else if (eiFormat == OutputFormatENUM.OutputFormat_GeoTIFF)
        {
            // GeoTIFF repeats the three MG2 checks and adds a fourth check for user metadata.
            if (selection.bHasAreaOfInterest == true)
            {
                MessageBox.Show(Kepler.Strings.GetString("VAL_CHANGETOGEOTIFF_AOI_WARNING"), Kepler.Strings.GetString("VAL_OUTPUTFORMATCOMPATIBILITY_LABEL"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (selection.bHasReprojection == true)
            {
                MessageBox.Show(Kepler.Strings.GetString("VAL_CHANGETOGEOTIFF_REPROJECTION_WARNING"), Kepler.Strings.GetString("VAL_OUTPUTFORMATCOMPATIBILITY_LABEL"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (selection.bHasColorBalancing == true)
            {
                MessageBox.Show(Kepler.Strings.GetString("VAL_CHANGETOGEOTIFF_COLORBALANCE_WARNING"), Kepler.Strings.GetString("VAL_OUTPUTFORMATCOMPATIBILITY_LABEL"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (selection.bHasUserMetadata == true)
            {
                MessageBox.Show(Kepler.Strings.GetString("VAL_CHANGETOGEOTIFF_METADATA_WARNING"), Kepler.Strings.GetString("VAL_OUTPUTFORMATCOMPATIBILITY_LABEL"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }
        else if (eiFormat == OutputFormatENUM.OutputFormat_NITF)
        {
            // NITF conflicts only with user metadata; every format without a branch here, NITFJP2
            // included, goes straight to the area-of-interest question.
            if (selection.bHasUserMetadata == true)
            {
                MessageBox.Show(Kepler.Strings.GetString("VAL_CHANGETONITFRAW_METADATA_WARNING"), Kepler.Strings.GetString("VAL_OUTPUTFORMATCOMPATIBILITY_LABEL"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        // Reached only when no format rule failed. MG2 and GeoTIFF have already rejected an area
        // of interest, so this Yes/No prompt appears only for other formats, and answering No
        // rejects the change.
        bool bHasAOI = selection.bHasAreaOfInterest;
        if (bHasAOI)
        {
            var result = MessageBox.Show(Kepler.Strings.GetString("OUTPUT_FORMAT_AOI_WARNING"), Kepler.Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No)
                return false;
        }
        return true;
    }    

    /// <summary>
    /// Suppresses only letters by marking the key press handled. Digits, punctuation and control
    /// characters still reach the control.
    /// </summary>
    internal static void BlockLetterKeys(object sender, KeyPressEventArgs e)
    {        
        if (char.IsLetter(e.KeyChar) == true && e.KeyChar != 8)
            e.Handled = true;
        return;
    }

    /// <summary>
    /// Lets through digits and the control codes 8, 24, 3 and 22; every other character is
    /// suppressed. For example, '-' or '.' is blocked, so only non-negative integers can be typed.
    /// </summary>
    internal static void AllowOnlyDigitKeys(object sender, KeyPressEventArgs e)
    {        
        if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8 && e.KeyChar != 24 /* Cut */ && e.KeyChar != 3 /* Copy */ && e.KeyChar != 22 /* Paste */)
            e.Handled = true;
        return;
    }

    /// <summary>
    /// A list holding a single empty entry returns the localized auto label whatever index is.
    /// Otherwise index must be within bands and the entry must contain '@': the text between the
    /// first and any second '@' is returned, so "x@8" gives "8" and "a@b@c" gives "b".
    /// </summary>
    internal static string ExtractBandSuffix(string[] bands, int index)
    {
        if (bands.Length == 1 && string.IsNullOrEmpty(bands[0]))
        {
            return Kepler.Strings.GetString("LIST_QUANTIZATION_AUTO");
        }

        string[] splitBand = bands[index].Split(new char[] { '@' });
        return splitBand[1];
    }

    /// <summary>
    /// Builds the result from four independent bit tests on _Mode. Bit 1 chooses 0 or 4 as the
    /// base, a clear bit 2 adds 2, bit 8 adds 8 and bit 4 adds 16. For example, _Mode 1 gives 2,
    /// _Mode 0 gives 6, and _Mode 14 (2|4|8) gives 4|8|16 = 28. a is not read.
    /// </summary>
    internal static unsafe int ConvertOpenMode(std.ax* a, int _Mode)
    {
        int iCode = 0;
        if ((_Mode & 1) != 0)
        {
            iCode = 0;
        }
        else
        {
            iCode = 4;
        }
        if ((_Mode & 2) == 0)
        {
            iCode |= 2;
        }
        if ((_Mode & 8) != 0)
        {
            iCode |= 8;
        }
        if ((_Mode & 4) != 0)
        {
            iCode |= 16;
        }
        return iCode;
    }

    /// <summary>
    /// Same handle-slot rules as SetShapefileCroppingTarget: the word at a must hold a live handle,
    /// and t replaces its target.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe NativeWord03* SetPublishProgressTarget(NativeWord03* a, ManagedPublishProgress t)
    {
        IntPtr ptr = new IntPtr(*(long *)a);
        GCHandle handle = (GCHandle)((GCHandle)ptr);
        handle.Target = (object)t;
        return a;
    }

    /// <summary>
    /// Looks up settings.iJobID in the shared Globals.JOBQUEUE; settings must not be null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal static bool IsJobQueued(Kepler.EncodeSettings settings)
    {
        int iJobID = settings.iJobID;
        return Kepler.Globals.JOBQUEUE.IsJobInQueue(iJobID);
    }

    /// <summary>
    /// a is not read, which lets HasMissingSourceFiles pass null. Returns true at the first source
    /// whose FirstPath does not exist, so later sources are not checked; a job with zero sources
    /// gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool FindMissingSourceFile(d.__l2.fs * a, Kepler.EncodeSettings settings)
    {
        int numSources = settings.EncodeJob.DataSource.NumSources;
        for (int i = 0; i < numSources; i++)
        {
            if (!File.Exists(settings.EncodeJob.DataSource.getSource(i).FirstPath))
                return true;
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal static unsafe bool HasMissingSourceFiles(Kepler.EncodeSettings settings)
    {
        return FindMissingSourceFile(null, settings);
    }

    /// <summary>
    /// Negation of MDataSource.IsKnownAuxiliaryFile for the same path.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal static bool IsNotAuxiliaryFile(string path)
    {
        return MDataSource.IsKnownAuxiliaryFile(path) == false;
    }

    /// <summary>
    /// Zeroes the first word before asm runs, so the release check in the functions below starts
    /// from a defined value.
    /// </summary>
    internal static unsafe Kepler.GraphingHistogram* InitGraphingHistogram(Kepler.GraphingHistogram* a)
    {
        *(long *)a = 0L;
        asm(a);
        return a;
    }

    /// <summary>
    /// A non-zero word is passed to biq and then cleared, so a second call finds 0 and does
    /// nothing.
    /// </summary>
    internal static unsafe void ReleaseGraphingHistogram(Kepler.GraphingHistogram* a)
    {
        ulong num = (ulong) * (long *)a;
        if (num != 0UL)
        {
            biq(num);
            *(long *)a = 0L;
        }
    }

    /// <summary>
    /// Uses the same release-then-reinitialise steps as ResetGraphingHistogram, then copies from
    /// source with asn; returns a for chaining.
    /// </summary>
    internal static unsafe Kepler.GraphingHistogram* AssignGraphingHistogram(Kepler.GraphingHistogram* a, Kepler.GraphingHistogram* source)
    {
        ulong num = (ulong) * (long *)a;
        if (num != 0UL)
        {
            biq(num);
            *(long *)a = 0L;
        }
        // The target is released and reinitialised before copying from source. Assigning a histogram
        // to itself would therefore clear it before the copy.
        asm(a);
        asn(a, source);
        return a;
    }

    /// <summary>
    /// Releases any held value as ReleaseGraphingHistogram does, then runs asm again so the
    /// histogram can be reused.
    /// </summary>
    internal static unsafe void ResetGraphingHistogram(Kepler.GraphingHistogram* a)
    {
        ulong num = (ulong) * (long *)a;
        if (num != 0L)
        {
            biq(num);
            *(long *)a = 0L;
        }
        asm(a);
        return;
    }

    /// <summary>
    /// Fixed at 256 and independent of any histogram's contents.
    /// </summary>
    internal static int GetHistogramBinCount()
    {
        return 256;
    }

    /// <summary>
    /// Passes true to asg; GetHistogramMinBin is the same call with false.
    /// </summary>
    internal static unsafe long GetHistogramMaxBin(Kepler.GraphingHistogram* a)
    {
        return asg(a, true);
    }

    internal static unsafe long GetHistogramMinBin(Kepler.GraphingHistogram* a)
    {
        return asg(a, false);
    }

    /// <summary>
    /// Evaluates to 1 - (-1) = 2 and stores the result in tf.
    /// </summary>
    internal static void InitLogScaleFactor()
    {
        tf = Math.Log10(10D) - Math.Log10(0.1D);
    }

    internal static unsafe std.bj* CastToBj(std.bi* a)
    {
        return (std.bj*)a;
    }

    internal static void ResetIdentifyFileTypeDialog()
    {
        Kepler.IdentifyFileTypeDlg.Reset();
    }

    /// <summary>
    /// Maps the three MrSID-style formats, the two JPEG 2000 formats and the two NITF formats to
    /// one shared localized extension per group. GeoTIFF has its own extension, and any other
    /// format returns an empty string.
    /// </summary>
    internal static string GetOutputFileExtension(OutputFormatENUM eiOutput)
    {
        string str = "";
        switch (eiOutput)
        {
            case OutputFormatENUM.OutputFormat_MG2:
            case OutputFormatENUM.OutputFormat_MG3:
            case OutputFormatENUM.OutputFormat_MG4R:
                str = Kepler.Strings.GetString("MRSID_EXTENSION");
                break;
            case OutputFormatENUM.JPEG2000:
            case OutputFormatENUM.OutputFormat_GMLJP2:
                str = Kepler.Strings.GetString("JPEG2000_EXTENSION");
                break;
            case OutputFormatENUM.OutputFormat_NITF:
            case OutputFormatENUM.OutputFormat_NITFJP2:
                str = Kepler.Strings.GetString("NITF_EXTENSION");
                break;
            case OutputFormatENUM.OutputFormat_GeoTIFF:
                str = Kepler.Strings.GetString("GEOTIFF_EXTENSION");
                break;
        }
        return str;
    }

    /// <summary>
    /// Does nothing for a null combo or one with fewer than two items. Items are matched by their
    /// ToString text against the localized name from GetDynamicRangeName, so the combo must list
    /// exactly those strings.
    /// </summary>
    internal static void SelectDynamicRangeItem(ComboBox combo, int bDynamicRange)
    {
        if (combo != null && combo.Items.Count >= 2)
        {
            int num;
            int num2;
            num2 = -1;
            string dynamicRangeFromInt = GetDynamicRangeName(bDynamicRange);
            for (num = 0; num < combo.Items.Count; num++)
            {
                if (dynamicRangeFromInt.CompareTo(combo.Items[num].ToString()) == 0)
                {
                    num2 = num;
                    break;
                }
            }
            if (num2 != -1)
            {
                combo.SelectedIndex = num2;
                return;
            }
            // On a miss, retries once with bit 8 cleared. For example, 11 falls back to 3 (band
            // snap) and 9 falls back to 1 (band); a key without that bit, or a second miss, clears
            // the selection with -1.
            if ((bDynamicRange & 8) != 0)
            {
                SelectDynamicRangeItem(combo, (bDynamicRange & -9));
            }
            else
            {
                combo.SelectedIndex = -1;
            }
        }
    }

    /// <summary>
    /// A null combo or an empty selection goes through ParseDynamicRange(null) and therefore
    /// returns 0.
    /// </summary>
    internal static int GetSelectedDynamicRange(ComboBox combo)
    {
        int iKey = 0;
        if (combo != null && combo.SelectedIndex != -1)
        {
            iKey = ParseDynamicRange(combo.Items[combo.SelectedIndex].ToString());
        }
        else
        {
            iKey = ParseDynamicRange(null);
        }
        return iKey;
    }

    /// <summary>
    /// Inverse of GetDynamicRangeName: each localized name maps to 1, 3, 5, 7, 9 or 11, with each
    /// _SNAP name giving its plain counterpart plus 2. Null, empty or unrecognised text, including
    /// the NONE name, gives 0.
    /// </summary>
    internal static int ParseDynamicRange(string name)
    {
        int iKey = 0;
        if (string.IsNullOrEmpty(name) == true)
        {
            iKey = 0;
        }
        else
        {
            if (name.CompareTo(Kepler.Strings.GetString("DYNAMICRANGE_RGB_SNAP")) == 0)
            {
                iKey = 0x0b;


            }
            else
            {
                if (name.CompareTo(Kepler.Strings.GetString("DYNAMICRANGE_RGB")) == 0)
                {
                    iKey = 9;


                }
                else
                {
                    if (name.CompareTo(Kepler.Strings.GetString("DYNAMICRANGE_MERGE_SNAP")) == 0)
                    {
                        iKey = 7;


                    }
                    else
                    {
                        if (name.CompareTo(Kepler.Strings.GetString("DYNAMICRANGE_MERGE")) == 0)
                        {
                            iKey = 5;


                        }
                        else
                        {
                            if (name.CompareTo(Kepler.Strings.GetString("DYNAMICRANGE_BAND_SNAP")) == 0)
                            {
                                iKey = 3;

                            }
                            else
                            {
                                if (name.CompareTo(Kepler.Strings.GetString("DYNAMICRANGE_BAND")) == 0)
                                {
                                    iKey = 1;
                                }
                                else
                                {
                                    iKey = 0;
                                }
                            }
                        }
                    }
                }
            }

        }
        return iKey;
    }

    /// <summary>
    /// Any key not in the six listed cases, 0 included, returns the NONE name, so ParseDynamicRange
    /// turns that name back into 0.
    /// </summary>
    internal static string GetDynamicRangeName(int value)
    {
        string displayString;
        switch (value)
        {
            case 1:
                displayString = Kepler.Strings.GetString("DYNAMICRANGE_BAND");
                break;
            case 3:
                displayString = Kepler.Strings.GetString("DYNAMICRANGE_BAND_SNAP");
                break;
            case 5:
                displayString = Kepler.Strings.GetString("DYNAMICRANGE_MERGE");
                break;
            case 7:
                displayString = Kepler.Strings.GetString("DYNAMICRANGE_MERGE_SNAP");
                break;
            case 9:
                displayString = Kepler.Strings.GetString("DYNAMICRANGE_RGB");
                break;
            case 11:
                displayString = Kepler.Strings.GetString("DYNAMICRANGE_RGB_SNAP");
                break;
            default:
                displayString = Kepler.Strings.GetString("DYNAMICRANGE_NONE");
                break;
        }
        return displayString;
    }

    /// <summary>
    /// Clears the combo and re-adds one item for each bit set in iFormats, always in this order:
    /// 0x10 same as source, 0x01 grayscale, 0x02 RGB, 0x04 CMYK, 0x08 multispectral. For example,
    /// 0x13 lists same as source, grayscale and RGB. Clearing also drops the current selection.
    /// </summary>
    internal static void PopulateColorSpaces(ComboBox combo, int iFormats)
    {
        if (combo != null)
        {
            combo.Items.Clear();

            if ((iFormats & 0x10) != 0)
            {
                AddColorSpaceItem(combo, Kepler.Strings.GetString("COLORSPACE_SAMEASSOURCE"), TargetColorSpaceENUM.SAMEASSOURCE);
            }

            if ((iFormats & 0x01) != 0)
            {
                AddColorSpaceItem(combo, Kepler.Strings.GetString("COLORSPACE_GRAYSCALE"), TargetColorSpaceENUM.GRAYSCALE);
            }

            if ((iFormats & 0x02) != 0)
            {
                AddColorSpaceItem(combo, Kepler.Strings.GetString("COLORSPACE_RGB"), TargetColorSpaceENUM.RGB);
            }

            if ((iFormats & 0x04) != 0)
            {
                AddColorSpaceItem(combo, Kepler.Strings.GetString("COLORSPACE_CMYK"), TargetColorSpaceENUM.CMYK);
            }

            if ((iFormats & 0x08) != 0)
            {
                AddColorSpaceItem(combo, Kepler.Strings.GetString("COLORSPACE_MULTISPECTRAL"), TargetColorSpaceENUM.MULTISPECTRAL);
            }
        }
    }

    /// <summary>
    /// Works out which target color spaces the selected jobs allow and rebuilds the combo only when
    /// that set changes. Nothing happens for a null combo, a null selection or zero selected jobs.
    /// </summary>
    internal static void UpdateColorSpaceOptions(ComboBox combo, Kepler.SelectionProperties selection)
    {
        if (combo != null && selection != null && selection.iSelectedJobs != 0)
        {
            bool bGrayEnabled = true;
            bool bRGBEnabled = true;
            bool bCMYKEnabled = true;
            bool bMultiEnabled = false;
            bool bSameEnabled = true;

            int iOption = 0;
            // Grayscale and CMYK are switched off when there are no RGB, CMYK or multiband images,
            // so for example a grayscale-only selection still offers RGB and same as source.
            if (selection.bHasRGBImages == false && selection.bHasCMYKImages == false && selection.bHasMultibandImages == false)
            {
                bGrayEnabled = false;
                bCMYKEnabled = false;
            }
            if (selection.bHasCMYKImages == true)
            {
                bRGBEnabled = false;
            }
            if (selection.bHasRGBImages == true || selection.bHasCMYKImages == true || selection.bHasJP2Jobs == true || selection.bHasGMLJP2Jobs == true
                || selection.bHasNITFJobs == true || selection.bHasNITFJP2Jobs == true || selection.bHasMG4Jobs == true)
            {
                bCMYKEnabled = false;
            }
            // Multispectral becomes available only for MG4-only jobs whose multiband inputs all
            // have the same band count and whose selection includes no grayscale, RGB or CMYK
            // images.
            if (selection.HasOnlyMG4Jobs() == true && selection.bHasMultibandImages == true && selection.bAllInputsHaveSameNumberOfBands)
            {
                if (selection.bHasGrayscaleImages == false && selection.bHasRGBImages == false && selection.bHasCMYKImages == false)
                {
                    bMultiEnabled = true;
                }
            }
            if (selection.bHasCMYKImages == true)
            {
                if (selection.bHasJP2Jobs == true || selection.bHasGMLJP2Jobs == true || selection.bHasNITFJobs == true || selection.bHasNITFJP2Jobs == true)
                {
                    bSameEnabled = false;
                }
            }
            if (selection.bHasAlphaBandImages == true || selection.bHasMultibandImages == true)
            {
                if (selection.bHasMG2Jobs == true || selection.bHasMG3Jobs == true)
                {
                    bSameEnabled = false;
                }
            }
            // The mask uses the same bit layout that PopulateColorSpaces reads. For example, RGB
            // images in JP2 jobs give grayscale, RGB and same as source, which is 0x01|0x02|0x10 =
            // 0x13.
            if (bGrayEnabled == true)
            {
                iOption |= 0x01;
            }
            if (bRGBEnabled == true)
            {
                iOption |= 0x02;
            }
            if (bCMYKEnabled == true)
            {
                iOption |= 0x04;
            }
            if (bMultiEnabled == true)
            {
                iOption |= 0x08;
            }
            if (bSameEnabled == true)
            {
                iOption |= 0x10;
            }
            // Rebuilding clears the items and the selection, so it runs only when an option's
            // presence differs from its enabled flag; an unchanged set keeps the user's choice.
            bool bUpdateOptions = false;
            if (ContainsColorSpace(combo, TargetColorSpaceENUM.GRAYSCALE) != bGrayEnabled ||
                ContainsColorSpace(combo, TargetColorSpaceENUM.RGB) != bRGBEnabled ||
                ContainsColorSpace(combo, TargetColorSpaceENUM.CMYK) != bCMYKEnabled ||
                ContainsColorSpace(combo, TargetColorSpaceENUM.MULTISPECTRAL) != bMultiEnabled ||
                ContainsColorSpace(combo, TargetColorSpaceENUM.SAMEASSOURCE) != bSameEnabled)
            {
                bUpdateOptions = true;
            }

            if (bUpdateOptions == true)
            {
                PopulateColorSpaces(combo, iOption);
            }
        }
    }

    /// <summary>
    /// Adds nothing when combo or stFormat is null. Each item stores its display text and enum
    /// value together, and the lookup functions below read them back by casting.
    /// </summary>
    internal static void AddColorSpaceItem(ComboBox combo, string stFormat, TargetColorSpaceENUM eiColorSpace)
    {
        if (combo != null && stFormat != null)
        {
            TargetColorSpaceObject obj = new TargetColorSpaceObject();
            obj.stColorSpace = string.Copy(stFormat);
            obj.eiColorSpace = eiColorSpace;

            combo.Items.Add(obj);
        }
    }

    /// <summary>
    /// Every item must be a TargetColorSpaceObject, or the cast throws InvalidCastException.
    /// Selects the first item with a matching enum and returns true; INVALID or no match clears the
    /// selection and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal static bool SelectColorSpace(ComboBox combo, TargetColorSpaceENUM eiColorSpace)
    {
        if (combo == null)
        {
            return false;
        }
        if (eiColorSpace == TargetColorSpaceENUM.INVALID)
        {
            combo.SelectedIndex = -1;
            return false;
        }
        int n;
        int count = combo.Items.Count;
        for (n = 0; n < count; n++) {
            TargetColorSpaceObject obj = (TargetColorSpaceObject)combo.Items[n];
            if (obj.eiColorSpace == eiColorSpace)
            { 
                combo.SelectedItem = obj;
                return true;
            }
        }
        combo.SelectedIndex = -1;
        return false;
    }

    /// <summary>
    /// Returns INVALID for a null combo or when nothing is selected; the selected item must be a
    /// TargetColorSpaceObject.
    /// </summary>
    internal static TargetColorSpaceENUM GetSelectedColorSpace(ComboBox combo)
    {
        if (combo == null)
        {
            return TargetColorSpaceENUM.INVALID;
        }

        TargetColorSpaceENUM result = TargetColorSpaceENUM.INVALID;

        TargetColorSpaceObject obj = (TargetColorSpaceObject)combo.SelectedItem;
        if (obj != null)
        {
            result = obj.eiColorSpace;
        }

        return result;
    }

    /// <summary>
    /// Scans the items in order and returns true at the first TargetColorSpaceObject with a
    /// matching enum value; a null or empty combo gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal static bool ContainsColorSpace(ComboBox combo, TargetColorSpaceENUM eiColorSpace)
    {
        if (combo == null)
        {
            return false;
        }
        int n;
        int count = combo.Items.Count;
        for (n = 0; n < count; n++) {
            TargetColorSpaceObject obj;
            obj = (TargetColorSpaceObject)combo.Items[n];
            if (obj.eiColorSpace == eiColorSpace)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Forwards the image size, thumbnail setting and format unchanged to bsp and returns its
    /// result.
    /// </summary>
    internal static int GetThumbnailWidth(int iWidth, int iHeight, int iThumbnail, OutputFormatENUM eiFormat)
    {
        return bsp(iWidth, iHeight, iThumbnail, eiFormat);
    }

    /// <summary>
    /// Forwards to bsq, which receives the two output pointers; both must point to writable ints.
    /// </summary>
    internal static unsafe void CalculateThumbnailDimensions(int iWidth, int iHeight, int iZoom, int* iThumbWidth, int* iThumbHeight)
    {
        bsq(iWidth, iHeight, iZoom, iThumbWidth, iThumbHeight);
        return;
    }

    /// <summary>
    /// Forwards the image size and format to bsr and returns its result.
    /// </summary>
    internal static int GetMaxThumbnailDimension(int iWidth, int iHeight, OutputFormatENUM eiFormat)
    {
        return bsr(iWidth, iHeight, eiFormat);
    }
}
