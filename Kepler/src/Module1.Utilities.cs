/*
 * Gathers static helpers: resource-based name and parse tables for output formats, pipe filters,
 * file generation modes, stream models and booleans; WinForms message boxes, focus and combo
 * sizing; mosaic child lists and source paths for the data-source classes; and thin wrappers over
 * native memory and GC handles. Most names come from Strings.GetString, so a Get...Name and
 * Parse... pair only agree as far as their resource text and case handling match. The delegate
 * setters rebind a GCHandle whose value sits in native memory, and FreeGcHandle releases that
 * value and zeros the slot.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using GeoEngineCLR;
using Kepler;
using gxcommon_wpf;
using TelveLix;
using std;

internal unsafe partial class Module1
{
	
///<summary>
/// Builds the full path of the help documentation file.
///</summary>
internal static string BuildDocumentationPath()
{
	// The path is assembled as pdir, separator, docs dir, separator, GUI dir, separator, file
	// name, so exactly three DIRECTORY_SEPARATOR texts follow the application folder.
	string pdir = Strings.JustPath( GxUtils.GetGeoAppDir() );
	string dsep = Strings.GetString("DIRECTORY_SEPARATOR");
	
	var helpDocPath = pdir;
	helpDocPath += dsep;
	helpDocPath += new string( pszHELP_DOCSDIR );
	helpDocPath += dsep;
	helpDocPath += new string( pszHELP_GUIDIR );
	helpDocPath += dsep;
	helpDocPath += new string( pszHELP_FILENAME );

	return helpDocPath;
}

///<summary>
/// Returns half of the smaller dimension, clamped to the allowed size range.
///</summary>
internal static int ComputeClampedHalfSize(int iWidth, int iHeight)
{
	// Integer division rounds odd sizes down: 801x600 takes the height and gives 300, and a 7x7
	// square gives 3 from the width branch.
	var res = ( iWidth / 2 );
	if ( iWidth > iHeight )
		res = ( iHeight / 2 );
	// The lower bound is tested first; only a value not below aej is then capped at aev.
	if ( res < aej )
		res = aej;
	else
		res = ( res > aev )?( aev ):( res );
	return res;
}

///<summary>
/// Get data range for given LTIDataType
///</summary>
internal static void GetDataTypeRange(LTIDataType eiType, double* dMin, double* dMax)
{ switch ( eiType ) {
	case LTIDataType.LTI_DATATYPE_UINT8 : *dMin =0.0; *dMax =255.0;
		break;
	case LTIDataType.LTI_DATATYPE_SINT8 : *dMin =-128.0; *dMax =127.0;
		break;
	case LTIDataType.LTI_DATATYPE_UINT16 : *dMin =0.0; *dMax =65535.0;
		break;
	case LTIDataType.LTI_DATATYPE_SINT16 : *dMin =-32768.0; *dMax =32767.0;
		break;
	case LTIDataType.LTI_DATATYPE_UINT32 : *dMin =0.0; *dMax =4.29496729500e9;
		break;
	case LTIDataType.LTI_DATATYPE_SINT32 : *dMin =-2.147483648e9; *dMax =2.147483647e9;
		break;
	case LTIDataType.LTI_DATATYPE_FLOAT32 : *dMin =-3.4028234663852886e38; *dMax =3.4028234663852886e38;
		break;
	case LTIDataType.LTI_DATATYPE_FLOAT64 : *dMin =0.0; *dMax =0.0;
		break;
	// Any type not listed writes 0 to both outputs.
	default: *dMin =0.0; *dMax =0.0;
		break;
	}
}

///<summary>
/// Warns the user when the GDAL data cannot be found.
///</summary>
internal static bool ShowGdalDataWarningIfMissing()
{
	// A nonzero code from bsl is treated as the missing-data case: the warning has no owner window
	// and the method returns false. Zero returns true without showing anything.
	var rc = bsl();
	if ( rc != 0 ) {
		MessageBox.Show( (IWin32Window)null,
			Strings.GetString("GDAL_DATA_WARNING"),
			Strings.GetString("MSGBOX_TITLE") );
		return false;
	}
	return true;
}

///<summary>
/// Returns a description of the given code that includes the code itself.
///</summary>
internal static string DescribeErrorCode(uint iCode)
{
	// With no native text from bsj, the result is just the decimal code.
	bool flag = true;
	var res = Convert.ToString((int)iCode);
	string desc;
	sbyte* ptr = bsj( iCode );
	if ( ptr != null ) {
		desc = new string( ptr );
		// This is a substring test: text that already holds the code's digits is returned as is.
		// Otherwise the code is appended in brackets, e.g. text "Open failed" with code 12 becomes
		// "Open failed [12]".
		if ( desc.Contains( Convert.ToString(iCode) ) == flag )
			res = string.Copy( desc );
		else
			res = string.Format(  "{0} [{1}]",
				(object)desc,
				(object)iCode );
	}
	return res;
}

///<summary>
/// Returns true if the key is one of the navigation keys.
///</summary>
internal static bool IsNavigationKey(KeyEventArgs args)
{
	// Null args count as not a navigation key. Only KeyCode is checked, which excludes modifier
	// bits, so Shift+Down or Ctrl+End also return true; Prior and Next are the Page Up and Page
	// Down keys.
	if ( args == null ) return false;
	if ( args.KeyCode != Keys.Down &&
	     args.KeyCode != Keys.Up &&
	     args.KeyCode != Keys.Home &&
	     args.KeyCode != Keys.End &&
	     args.KeyCode != Keys.Prior &&
	     args.KeyCode != Keys.Next ) return false;
	return true;
}

///<summary>
/// Shows a MessageBox on the screen
///</summary>
internal static void ShowMessage(string stMsg, bool bError)
{
	// Null or empty text shows no box. Errors get the Hand (stop) icon and other messages get no
	// icon; the caption is always MSGBOX_TITLE.
	if ((stMsg != null) && (stMsg.Length > 0))
	{
		MessageBoxIcon mb = (bError == true) ? (MessageBoxIcon.Hand) : (MessageBoxIcon.None);
		MessageBox.Show(stMsg, Strings.GetString("MSGBOX_TITLE"), 
			MessageBoxButtons.OK, mb);
	}
}

///<summary>
/// Shows an error message box with the given caption, or the default title.
///</summary>
internal static void ShowMessageBoxWithLabel(string stMessage, string stLabel)
{
	// Only a null message is skipped, so an empty message still opens a box. A null or empty
	// caption is replaced with MSGBOX_TITLE before Globals.ShowMessageBox is called.
	if ((stMessage != null) )
	{
		bool flag = true;
		if ( string.IsNullOrEmpty(stLabel) == flag )
			stLabel = Strings.GetString("MSGBOX_TITLE");
		Globals.ShowMessageBox(stMessage, stLabel,
			MessageBoxButtons.OK,
			 MessageBoxIcon.Hand );

	}
}

///<summary>
/// Shows an error message and then sets the focus to the given text box.
///</summary>
internal static void ShowErrorAndFocus(string stMessage, string stLabel, TextBox textBox)
{
	// The message and the text box must both be non-null, or neither the box nor the timer is set
	// up.
	if ((stMessage != null) && ( textBox != null) )
	{
		ShowMessageBoxWithLabel(stMessage, stLabel);

		// set up timer to set focus to the text box after this function returns and the timer ticks
		System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer();
		// TimerHandler receives the same message, caption and text box, and its
		// ShowErrorAndSetFocus method becomes the tick handler.
		tmr.Tick += new EventHandler(new TimerHandler(stMessage, stLabel, textBox).ShowErrorAndSetFocus);
		// The timer is created only after the message box above has closed. Forms timer ticks
		// arrive through the UI message loop, so even a 1 ms interval ticks after this method has
		// returned.
		tmr.Interval = 1;
		tmr.Start();
	}
}

///<summary>
/// Return the byte count of given file, or 0 if it cannot be read
///</summary>
internal static long GetFileSize(string stFile)
{
	// A path that does not exist gives 0, and so does a null path, since File.Exists returns false
	// for it. Any exception from FileInfo is swallowed and also gives 0, so a 0 result cannot be
	// told apart from an empty file.
	bool flag = true;
	long iCount = 0L;
	
	if (File.Exists(stFile) == flag)
	{
		try
		{
			FileInfo fi = new FileInfo(stFile);
			iCount = fi.Length;
		}
		catch (Exception)
		{
		}
	}
	return iCount;
}

///<summary>
/// Widens the drop-down list so that every item fits.
///</summary>
internal static void AdjustDropDownWidth(ref ComboBox combo)
{
	
	// The combo's own width is the starting value, so the drop-down never becomes narrower than
	// the box.
	ComboBox tmpCombo = combo;
	if (tmpCombo != null)
	{
		Graphics myGraphics = tmpCombo.CreateGraphics();

		if ( myGraphics != null)
		{
			int width = combo.Width;
			int cnt = combo.Items.Count;
			// Each item's ToString text is measured in the combo's font and the widest width wins,
			// rounded by Convert.ToInt32. For example, a 120-pixel box with items measuring 90.4
			// and 150.6 gets a 151-pixel drop-down.
			for (int i = 0; i < cnt; i++)
			{
				string s = combo.Items[i].ToString();
				SizeF size = myGraphics.MeasureString(s, combo.Font);
				int newWidth = Convert.ToInt32(size.Width);
				width =  (newWidth > width)?( newWidth ):( width );
			}
			combo.DropDownWidth = width;
			((IDisposable)myGraphics).Dispose();
		}
	}

}

///<summary>
/// Shows the dialog that lets the user identify the type of a file.
///</summary>
internal static DialogResult ShowIdentifyFileTypeDialog(string fileName, bool areMultiple, ref MDataSource.FileFormat format)
{
	// When the dialog's apply-to-all state is set, no dialog opens: the last chosen file type is
	// written to format and OK is returned, so later files reuse the earlier choice.
	bool flag = true;
	IdentifyFileTypeDlg dlg = null;
	var hold = IdentifyFileTypeDlg.GetApplyToAll();
	if ( hold == flag ) {
		format = IdentifyFileTypeDlg.GetLastFileType();
		return DialogResult.OK;
	}
	
	var tmpDlg = new IdentifyFileTypeDlg( Strings.JustExt( fileName ), areMultiple );
	try {
		dlg = tmpDlg;
		DialogResult result = dlg.ShowDialog();
		// On Cancel the format argument keeps the value the caller passed in; it is only
		// overwritten for a result other than Cancel.
		if ( result == DialogResult.Cancel ) {
			((IDisposable)tmpDlg).Dispose();
			return result;
		}
		format = dlg.GetFileType();
		((IDisposable)tmpDlg).Dispose();
		return result;
	} catch {
		((IDisposable)tmpDlg).Dispose();
		throw;
	}
}

internal static void DisposeStdBufferHandle(StdBufferHandle* buffer)
{
}

internal static void DisposeStdBufferType(StdBufferBase.StdBufferType* buffer)
{
}

///<summary>
/// Replaces the children of the mosaic with the raster sources of the tiles.
///</summary>
internal static void SetMosaicRasterSources(MRasterSource dst, TileNode[] tiles)
{
	// Nothing changes unless dst is an MMosaicRasterSource. Otherwise its current children are
	// cleared first, so the result holds only the tiles passed in.
	MMosaicRasterSource morst = dst as MMosaicRasterSource;
	if (morst != null)
	{
		morst.clear();
		int cnt = tiles.Length;
		// Tiles are walked from last to first, so tiles A, B, C are pushed as C, B, A. A tile
		// whose DataSource is not an MRasterSource is skipped. The tiles array and its entries
		// must be non-null whenever dst is a mosaic.
		while (cnt > 0)
		{
			--cnt;
			MRasterSource child = tiles[cnt].DataSource as MRasterSource;
			if (child != null)
				morst.push(child);
		}
	}
}

///<summary>
/// Replaces the children of the mosaic with the lidar sources of the tiles.
///</summary>
internal static void SetMosaicLidarSources(MLidarSource dst, TileNode[] tiles)
{
	// Follows the same clear-then-push-in-reverse order as SetMosaicRasterSources, keeping only
	// MLidarSource children. It also needs non-null tiles when dst is a lidar mosaic.
	MMosaicLidarSource morsl = dst as MMosaicLidarSource;
	if (morsl != null)
	{
		morsl.clear();
		int cnt = tiles.Length;
		while (cnt > 0)
		{
			--cnt;
			MLidarSource child = tiles[cnt].DataSource as MLidarSource;
			if (child != null)
				morsl.push(child);
		}
	}
}

///<summary>
/// Returns the path of the first single raster or lidar source in the chain.
///</summary>
internal static string GetSourcePath(MDataSource source)
{
	// The chain is followed through getChild(0) only, so for a mosaic the path comes from its
	// first child or that child's first child. The loop ends with null once getChild(0) gives null
	// without a single source being found.
	while (source != null)
	{
		if (source is MSingleRasterSource)
		   return ((MSingleRasterSource)source).Path;
		else if (source is MSingleLidarSource)
		   return ((MSingleLidarSource)source).Path;
		
		source = source.getChild(0);
	}
	return null;
}

///<summary>
/// Returns "Multiple CRS's" if the child CRS's are not all the same.
///</summary>
internal static string GetMosaicRasterCrs(MMosaicRasterSource mosaic)
{
	// mosaic must be non-null. When all tiles share one CRS, child 0's CRS text stands for all of
	// them. The fallback text is a fixed English literal, not a resource string.
	if (mosaic.TilesHaveOneCRS()) 
		return ((MDataSource)mosaic).getChild(0).SourceCRS.ToString();
	return "Multiple CRS's";
}

///<summary>
/// Returns "Multiple CRS's" if the child CRS's are not all the same.
///</summary>
internal static string GetMosaicLidarCrs(MMosaicLidarSource mosaic)
{
	// Uses the same rule as GetMosaicRasterCrs, applied to a lidar mosaic.
	if (mosaic.TilesHaveOneCRS()) 
		return ((MDataSource)mosaic).getChild(0).SourceCRS.ToString();
	return "Multiple CRS's";
}

///<summary>
/// NITF files support multiple segments, all others have only one.
/// So we add as many combo box entries as the NITF file needs.
///</summary>
internal static void AddImageSegment(ComboBox imageSegments,
	EncodeSettings settings, MRasterSource raster, int imageIndex)
{
	string name;
	ImageSegmentObject tnso;
	MNITFRasterSource nitfRaster = raster as MNITFRasterSource;
	// Only an MNITFRasterSource with a non-negative imageIndex takes this branch. It adds one
	// combo entry per segment, each tagged with the image index and the 0-based segment index.
	if ( nitfRaster != null && imageIndex >= 0 ) {
		
		int cnt = nitfRaster.NumSegments;
		for ( int i = 0; i < cnt; i++ ) {
			MNITFSegment seg = nitfRaster.GetSegment(i);
			tnso = new ImageSegmentObject();
			tnso.iImageIndex = imageIndex;
			tnso.iSegmentIndex = i;
			// An unnamed segment takes the file name from FirstPath, or the display name when
			// there is no path. With more than one segment the 1-based number is appended, e.g.
			// a.ntf, the SEGMENT text, then 2 for i = 1. A lone segment gets the bare name.
			if ( string.IsNullOrEmpty(seg.Name) == true ) {
				name = raster.FirstPath;
				if ( string.IsNullOrEmpty(name) == true ) {
					name = settings.stDisplayName;
				} else {
					name = Strings.JustFileNamePlusExt(name);
				}
				if (cnt == 1)
					tnso.stName = name;
				else
					tnso.stName = string.Format("{0}, {1} {2}", name, Strings.GetString("SEGMENT"), i+1);
			} else
				tnso.stName = seg.Name;
			imageSegments.Items.Add(tnso);
		}
	} else  {
		// Non-NITF rasters, and NITF rasters with a negative imageIndex, get exactly one entry
		// whose name follows the same FirstPath-or-display-name rule.
		tnso = new ImageSegmentObject();
		tnso.iImageIndex = imageIndex;
		tnso.iSegmentIndex = -1;		// segment attribute will be ignored
		name = raster.FirstPath;
		if ( string.IsNullOrEmpty(name) == true )
			tnso.stName = settings.stDisplayName;
		else
			tnso.stName = Strings.JustFileNamePlusExt(name);
		imageSegments.Items.Add(tnso);
	}
}

internal static void DestroyAllocatorBase(StdAllocatorBase* allocator)
{
	awl(allocator);
}

internal static StdTileDescriptorAllocator* CastAllocatorPointer(StdAllocatorPointer* allocator)
{
	return ((StdTileDescriptorAllocator*) allocator);
}

internal static void DeallocateTileDescriptors(StdTileDescriptorAllocator* allocator, MosaicTileDescriptor* _Ptr, ulong _Count)
{
	aik( (void*) _Ptr, _Count, 80ul );
}

internal static MosaicTileDescriptor* GetTileDescriptorPointer(MosaicTileDescriptor* _Ptr)
{
	return (_Ptr);
}

internal static void CopyTileDescriptorRange(StdTileDescriptorIterator* iterator, MosaicTileDescriptor* _Ptr, MosaicTileDescriptor* _Val)
{
	var ptr = _Ptr;
	try {
		if ( _Ptr != null )
			avj( _Ptr, _Val );
	} catch {
		delete( (void*) ptr, (void*) _Ptr );
		throw;
	}
}

/// <summary>
/// The interrupt argument is not read. The method returns 1 while NonUniformCBProgressDlg.bCANCEL
/// is set and 0 otherwise, the same convention IsPublishInterrupted uses.
/// </summary>
internal static uint GetCancelFlag(NonUniformCBInterrupt* interrupt)
{
	bool flag = true;
	return ( NonUniformCBProgressDlg.bCANCEL == flag)?((uint) 1):((uint) 0);
}

///<summary>
/// Return true if "index" is in the band index list.
///</summary>
internal static bool ContainsBandIndex(int index, PerBandObject[] list)
{
	// This is a linear scan over iSrcBandIndex that stops at the first match. A null list gives
	// false, and a null entry in the list throws.
	bool flag = false;
	if (list != null)
	{
		for (int i = 0; i < list.Length; i++)
		{
			PerBandObject pbo = list[i];
			if (index == pbo.iSrcBandIndex)
			{
				flag = true;
				break;
			}
		}
	}
	return flag;
}

internal static void ReleaseMutexMonitor(LTUtilMutexMonitor* monitor)
{
	// The monitor's first 8 bytes are read as a value, and bvv is called only when that value is
	// nonzero, so a monitor whose slot holds 0 is left alone.
	var ptr = (ulong)(*(long*) monitor);
	if ( ptr != 0 )
		bvv( ptr );
}

internal static void FreeGcHandleHolder(GcHandleHolder* holder)
{
	FreeGcHandle(holder);
}

[SecurityCritical]
[DebuggerStepThrough]
internal static NativeWord07* SetDownloadErrorDelegate(NativeWord07* Destination, ViewerOverlayDownloadErrorDelegate delFunc)
{
	// Destination's first 8 bytes must hold the IntPtr of a live GCHandle. FromIntPtr recovers the
	// handle and Target swaps in the new delegate, so the native slot keeps its value while the
	// object it refers to changes. A zero slot makes FromIntPtr throw.
	var handle = GCHandle.FromIntPtr(new IntPtr(*(long*) Destination));
	handle.Target = delFunc;
	// The pointer it was given is returned, and each of the setters below does the same.
	return Destination;
}

[SecurityCritical]
[DebuggerStepThrough]
internal static NativeWord05* SetDecodeErrorDelegate(NativeWord05* Destination, ViewerOverlayDecodeErrorDelegate delFunc)
{
	// This setter rebinds the handle in the same way as SetDownloadErrorDelegate, here for the
	// decode-error delegate slot.
	var handle = GCHandle.FromIntPtr(new IntPtr(*(long*) Destination));
	handle.Target = delFunc;
	return Destination;
}

[SecurityCritical]
[DebuggerStepThrough]
internal static NativeWord15* SetSceneDelegate(NativeWord15* Destination, ViewerOverlaySetSceneDelegate delFunc)
{
	var handle = GCHandle.FromIntPtr(new IntPtr(*(long*) Destination));
	handle.Target = delFunc;
	return Destination;
}

[SecurityCritical]
[DebuggerStepThrough]
internal static NativeWord06* SetDownloadDelegate(NativeWord06* Destination, ViewerOverlayDownloadDelegate delFunc)
{
	var handle = GCHandle.FromIntPtr(new IntPtr(*(long*) Destination));
	handle.Target = delFunc;
	return Destination;
}

[SecurityCritical]
[DebuggerStepThrough]
internal static NativeWord04* SetDecodeDelegate(NativeWord04* Destination, ViewerOverlayDecodeDelegate delFunc)
{
	// The decode slot must also already hold a handle; the delegate is never wrapped in a new
	// GCHandle here.
	var handle = GCHandle.FromIntPtr(new IntPtr(*(long*) Destination));
	handle.Target = delFunc;
	return Destination;
}

[SecurityCritical]
[DebuggerStepThrough]
internal static NativeWord11* SetMouseLeaveDelegate(NativeWord11* Destination, ViewerOverlayMouseLeaveDelegate delFunc)
{
	// The mouse setters from here down share one pattern, and each expects its own slot type, so a
	// pointer to the wrong slot still compiles only through a cast.
	var handle = GCHandle.FromIntPtr(new IntPtr(*(long*) Destination));
	handle.Target = delFunc;
	return Destination;
}

[SecurityCritical]
[DebuggerStepThrough]
internal static NativeWord10* SetMouseEnterDelegate(NativeWord10* Destination, ViewerOverlayMouseEnterDelegate delFunc)
{
	var handle = GCHandle.FromIntPtr(new IntPtr(*(long*) Destination));
	handle.Target = delFunc;
	return Destination;
}

[SecurityCritical]
[DebuggerStepThrough]
internal static NativeWord09* SetMouseDragDelegate(NativeWord09* Destination, ViewerOverlayMouseDragDelegate delFunc)
{
	var handle = GCHandle.FromIntPtr(new IntPtr(*(long*) Destination));
	handle.Target = delFunc;
	return Destination;
}

[SecurityCritical]
[DebuggerStepThrough]
internal static NativeWord12* SetMouseMoveDelegate(NativeWord12* Destination, ViewerOverlayMouseMoveDelegate delFunc)
{
	var handle = GCHandle.FromIntPtr(new IntPtr(*(long*) Destination));
	handle.Target = delFunc;
	return Destination;
}

[SecurityCritical]
[DebuggerStepThrough]
internal static NativeWord08* SetMouseDownDelegate(NativeWord08* Destination, ViewerOverlayMouseDownDelegate delFunc)
{
	var handle = GCHandle.FromIntPtr(new IntPtr(*(long*) Destination));
	handle.Target = delFunc;
	return Destination;
}

[SecurityCritical]
[DebuggerStepThrough]
internal static NativeWord14* SetMouseWheelDelegate(NativeWord14* Destination, ViewerOverlayMouseWheelDelegate delFunc)
{
	var handle = GCHandle.FromIntPtr(new IntPtr(*(long*) Destination));
	handle.Target = delFunc;
	return Destination;
}

[SecurityCritical]
[DebuggerStepThrough]
internal static NativeWord13* SetMouseUpDelegate(NativeWord13* Destination, ViewerOverlayMouseUpDelegate delFunc)
{
	var handle = GCHandle.FromIntPtr(new IntPtr(*(long*) Destination));
	handle.Target = delFunc;
	return Destination;
}

internal static void FreeGcHandle(GcHandleHolder* holder)
{
	// biq receives the stored handle value, and the slot is then zeroed. After this, any delegate
	// setter pointed at the same slot throws, because FromIntPtr rejects zero.
	biq( *(long*) holder );
	*(long*) holder =0L;
}

///<summary>
/// Builds the name of the preview file for the given output format.
///</summary>
internal static string BuildPreviewFileName(TelveLix.EncodeProps.OutputFormatENUM eiFormat)
{
	// The application data folder, the preview base name and a format-chosen extension are joined
	// through Strings.AssembleFileName.
	var dataDir = GxUtils.GetApplicationDataDir();
	var previewFileName = new string( pszPREVIEW_FILENAME );
	string extStr = "";
	switch ( eiFormat ) 
	{
	case EncodeProps.OutputFormatENUM.OutputFormat_MG2 :
	case EncodeProps.OutputFormatENUM.OutputFormat_MG3 :
	case EncodeProps.OutputFormatENUM.OutputFormat_MG4R :
		extStr = Strings.GetString("MRSID_EXTENSION");
	break;
	case EncodeProps.OutputFormatENUM.JPEG2000 :
	case EncodeProps.OutputFormatENUM.OutputFormat_GMLJP2 :
		extStr = Strings.GetString("JPEG2000_EXTENSION");
	break;
	case EncodeProps.OutputFormatENUM.OutputFormat_NITF :
	case EncodeProps.OutputFormatENUM.OutputFormat_NITFJP2 :
		extStr = Strings.GetString("JPEG2000_EXTENSION");
	break;
	// GeoTIFF, and every format not listed, leaves extStr empty, so AssembleFileName receives an
	// empty extension.
	case EncodeProps.OutputFormatENUM.OutputFormat_GeoTIFF :
		break;
	}
	string stPreviewFile = Strings.AssembleFileName(dataDir, previewFileName, extStr);
	return stPreviewFile;
}

internal static StdCopyTarget* CopyStdLongValue(StdCopySource* source, StdCopyTarget* _Left)
{
	*(long*) _Left =*(long*) source;
	return (_Left);
}

internal static void ReleaseXmlParserHandle(XmlParserHandle* parser)
{
}

internal static StdCopyTargetLong* CopyLongValue(StdCopySourceLong* source, StdCopyTargetLong* _Left)
{
	*(long*) _Left =*(long*) source;
	return (_Left);
}

internal static void DeallocateEncodeJobPointers(StdEncodeJobAllocator* allocator, EncodeJob** _Ptr, ulong _Count)
{
	aik( (void*) _Ptr, _Count, 8ul );
}

internal static StdEncodeJobAllocator* CastEncodeJobAllocator(StdEncodeJobAllocatorBase* allocator)
{
	return ((StdEncodeJobAllocator*) allocator);
}

internal static StdCopyTargetAlt* CopyLongValue(StdCopySourceLong* source, StdCopyTargetAlt* _Left)
{
	*(long*) _Left =*(long*) source;
	return (_Left);
}

internal static void DisposeXmlParserHandle(XmlParserHandle* parser)
{
	bxm( (XMLParser*) parser );
}

internal static EncodeJob** GetEncodeJobPointer(EncodeJob** _Ptr)
{
	return (_Ptr);
}

internal static void ReleaseEncodeJobHolder(StdEncodeJobAllocator* allocator, EncodeJob** _Ptr)
{
}

internal static void DisposeXmlParserHolder(XmlParserHolder* parser)
{
	bxm( (XMLParser*) parser );
}

internal static void AssignEncodeJobPointer(StdEncodeJobHolder* holder, EncodeJob** _Ptr, EncodeJob** _Val)
{
	// A null target is skipped. Otherwise the 8-byte pointer value is copied from _Val, which must
	// be readable.
	if (_Ptr != null)
		*(long*) _Ptr =*(long*) _Val;
}

///<summary>
/// Returns the short name of the output format.
///</summary>
internal static string GetOutputFormatName(TelveLix.EncodeProps.OutputFormatENUM eiFormat)
{
	// MG4R maps to the MG4 key. Every unlisted format, including MG4L, LAS, LAZ and BPF, returns
	// the empty string.
	switch ( eiFormat ) {
	case EncodeProps.OutputFormatENUM.OutputFormat_MG2 :
		return Strings.GetString("MG2");
	case EncodeProps.OutputFormatENUM.OutputFormat_MG3 :
		return Strings.GetString("MG3");
	case EncodeProps.OutputFormatENUM.JPEG2000 :
		return Strings.GetString("JP2");
	case EncodeProps.OutputFormatENUM.OutputFormat_GMLJP2 :
		return Strings.GetString("GMLJP2");
	case EncodeProps.OutputFormatENUM.OutputFormat_NITF :
		return Strings.GetString("NITF");
	case EncodeProps.OutputFormatENUM.OutputFormat_NITFJP2 :
		return Strings.GetString("NITFJP2");
	case EncodeProps.OutputFormatENUM.OutputFormat_GeoTIFF :
		return Strings.GetString("GEOTIFF");
	case EncodeProps.OutputFormatENUM.OutputFormat_MG4R :
		return Strings.GetString("MG4");
	default:
		return "";
	}
}

///<summary>
/// Parses the short name of an output format.
///</summary>
internal static TelveLix.EncodeProps.OutputFormatENUM ParseOutputFormat(string stFormat)
{
	EncodeProps.OutputFormatENUM eiRes;
	// A null stFormat throws here. The input is upper-cased but the resource text is compared as
	// stored with a case-sensitive compare, so "mg3" becomes "MG3" and matches only if the MG3
	// resource is in that same case.
	string temp = stFormat.ToUpper();
	
	// Text that matches no name gives OUTPUT_NOTSET.
	eiRes = EncodeProps.OutputFormatENUM.OUTPUT_NOTSET;
	if ( string.Compare( temp, Strings.GetString("MG2") ) ==0 )
		eiRes = EncodeProps.OutputFormatENUM.OutputFormat_MG2 ;
	else if ( string.Compare( temp, Strings.GetString("MG3") ) ==0 )
		eiRes =EncodeProps.OutputFormatENUM.OutputFormat_MG3 ;
	else if ( string.Compare( temp, Strings.GetString("MG4") ) ==0 )
		eiRes =EncodeProps.OutputFormatENUM.OutputFormat_MG4R ;
	else if ( string.Compare( temp, Strings.GetString("JP2") ) ==0 )
		eiRes =EncodeProps.OutputFormatENUM.JPEG2000 ;
	else if ( string.Compare( temp, Strings.GetString("GMLJP2") ) ==0 )
		eiRes =EncodeProps.OutputFormatENUM.OutputFormat_GMLJP2 ;
	else if ( string.Compare( temp, Strings.GetString("NITF") ) ==0 )
		eiRes =EncodeProps.OutputFormatENUM.OutputFormat_NITF ;
	else if ( string.Compare( temp, Strings.GetString("NITFJP2") ) ==0 )
		eiRes =EncodeProps.OutputFormatENUM.OutputFormat_NITFJP2 ;
	else if ( string.Compare( temp, Strings.GetString("GEOTIFF") ) ==0 )
		eiRes =EncodeProps.OutputFormatENUM.OutputFormat_GeoTIFF ; 
	else if ( string.Compare( temp, "J2K" ) == 0 )
		eiRes = EncodeProps.OutputFormatENUM.OutputFormat_GMLJP2;
	return eiRes;
}

///<summary>
/// Returns the display name of the output format.
///</summary>
internal static string GetOutputFormatDisplayName(TelveLix.EncodeProps.OutputFormatENUM eiFormat)
{
	// Unlike GetOutputFormatName, this table also names MG4L and the LAS, LAZ and BPF lidar
	// formats, and MG4R and MG4L share one display text.
	switch ( eiFormat ) {
	case EncodeProps.OutputFormatENUM.OutputFormat_MG2 :
		return Strings.GetString("MRSID_GENERATION_2");
	case EncodeProps.OutputFormatENUM.OutputFormat_MG3 :
		return Strings.GetString("MRSID_GENERATION_3");
	case EncodeProps.OutputFormatENUM.JPEG2000 :
		return Strings.GetString("JP2DISPLAY");
	case EncodeProps.OutputFormatENUM.OutputFormat_GMLJP2 :
		return Strings.GetString("GMLJP2DISPLAY");
	case EncodeProps.OutputFormatENUM.OutputFormat_NITF :
		return Strings.GetString("NITFDISPLAY");
	case EncodeProps.OutputFormatENUM.OutputFormat_NITFJP2 :
		return Strings.GetString("NITFJP2DISPLAY");
	case EncodeProps.OutputFormatENUM.OutputFormat_GeoTIFF :
		return Strings.GetString("GEOTIFFDISPLAY");
	case EncodeProps.OutputFormatENUM.OutputFormat_MG4R :
	case EncodeProps.OutputFormatENUM.OutputFormat_MG4L :
		return Strings.GetString("MRSID_GENERATION_4");
	case EncodeProps.OutputFormatENUM.OutputFormat_LAS :
		return Strings.GetString("LAS_LIDAR_DISPLAY");
	case EncodeProps.OutputFormatENUM.OutputFormat_LAZ :
		return Strings.GetString("LAZ_LIDAR_DISPLAY");
	case EncodeProps.OutputFormatENUM.OutputFormat_BPF :
		return Strings.GetString("BPF_LIDAR_DISPLAY");
	default:
		return "";
	}
}

///<summary>
/// Returns the text for the given boolean value.
///</summary>
internal static string GetBoolString(bool bValue)
{
	// The returned fields are the same ones ParseBool compares against after lower-casing its
	// input, so the two round-trip only when those fields are lower case.
	bool flag = true;
	if (bValue == flag)
		return Strings.stBOOL_TRUE;
	return Strings.stBOOL_FALSE;
}

///<summary>
/// Parses a boolean value; unknown text gives false.
///</summary>
internal static bool ParseBool(string stValue)
{
	string temp;
	bool res = false;
	
	// A null stValue throws at ToLower. Any text outside both word lists, e.g. "2" or "", gives
	// false, the same result as an explicit false word.
	temp = stValue.ToLower();
	if ((string.Compare(temp, Strings.stBOOL_TRUE) == 0)
            || (string.Compare(temp, Strings.stBOOL_ON) == 0)
            || (string.Compare(temp, Strings.stBOOL_YES) == 0)
            || (string.Compare(temp, "1") == 0))
	{
		res = true;
	}
    else
	{
		if ((string.Compare( temp, Strings.stBOOL_FALSE ) == 0)
			|| (string.Compare(temp, Strings.stBOOL_OFF) == 0)
			|| (string.Compare(temp, Strings.stBOOL_NO) == 0)
			|| (string.Compare(temp, "0") == 0))
		{
			res = false;
		}
	}
	return res;
}

///<summary>
/// Returns the name of the pipe filter.
///</summary>
internal static string GetPipeFilterName(PipeFilterENUM eiPipeFilter)
{
	// Only ONEPASS and TWOPASS have names here; any other value, including PF_NOT_REQ, gives the
	// empty string.
	string strValue = "";
	switch ( eiPipeFilter ) 
	{
	case PipeFilterENUM.PF_ONEPASS :
		strValue = Strings.GetString("ONEPASS");
		break;
	case PipeFilterENUM.PF_TWOPASS :
		strValue = Strings.GetString("TWOPASS");
		break;
	}
	return strValue;
}

///<summary>
/// Parses the name of a pipe filter.
///</summary>
internal static PipeFilterENUM ParsePipeFilter(string stPipeFilter)
{
	PipeFilterENUM eiRes;
	// A null stPipeFilter throws at ToLower. Text that matches neither resource falls through to
	// PF_NOT_REQ.
	string temp = stPipeFilter.ToLower();
	
	eiRes = PipeFilterENUM.PF_NOT_REQ;
	if ( string.Compare( temp, Strings.GetString("ONEPASS") ) ==0 )
		eiRes =PipeFilterENUM.PF_ONEPASS ;
	else if ( string.Compare( temp, Strings.GetString("TWOPASS") ) ==0 )
		eiRes =PipeFilterENUM.PF_TWOPASS ;
	return eiRes;
}

///<summary>
/// Returns the name of the file generation mode.
///</summary>
internal static string GetFileGenerationName(FileGenerationENUM eiFileGen)
{
	// Only the three listed modes have names, so SID_FILE_GEN_ILLEGAL and any other value give the
	// empty string.
	string strValue = "";
	switch ( eiFileGen ) 
	{
	case FileGenerationENUM.SID_FILE_GEN_UNIQUE_FILE_NAME :
		strValue = Strings.GetString("FILEGEN_UNIQUE");
		break;
	case FileGenerationENUM.SID_FILE_GEN_PROMPT :
		strValue = Strings.GetString("FILEGEN_PROMPT");
		break;
	case FileGenerationENUM.SID_FILE_GEN_OVERWRITE :
		strValue = Strings.GetString("FILEGEN_OVERWRITE");
		break;
	}
	return strValue;
}

///<summary>
/// Parses the name of a file generation mode.
///</summary>
internal static FileGenerationENUM ParseFileGeneration(string stFileGen)
{
	FileGenerationENUM eiRes;
	string temp = stFileGen.ToLower();
	
	// Unmatched text gives ILLEGAL here, unlike the other parsers, which return OUTPUT_NOTSET,
	// PF_NOT_REQ or SM_NOT_REQ.
	eiRes = FileGenerationENUM.SID_FILE_GEN_ILLEGAL;
	// Both sides are lower-cased before comparing, so matching ignores case here: input in any
	// case matches the FILEGEN_OVERWRITE text.
	if ( string.Compare( temp, Strings.GetString("FILEGEN_UNIQUE").ToLower() ) ==0 )
		eiRes =FileGenerationENUM.SID_FILE_GEN_UNIQUE_FILE_NAME ;
	else if ( string.Compare( temp, Strings.GetString("FILEGEN_OVERWRITE").ToLower() ) ==0 )
		eiRes =FileGenerationENUM.SID_FILE_GEN_OVERWRITE ;
	else if ( string.Compare( temp, Strings.GetString("FILEGEN_PROMPT").ToLower() ) ==0 )
		eiRes =FileGenerationENUM.SID_FILE_GEN_PROMPT ;
	return eiRes;
}

/// <summary>
/// Returns the name of the stream model.
/// </summary>
internal static string GetStreamModelName(StreamModelENUM eiStreamModel)
{
	// SM_NOT_REQ and any other unlisted value give the empty string.
	string strValue = "";
	switch ( eiStreamModel ) 
	{
	case StreamModelENUM.SM_32_BIT :
		strValue = Strings.GetString("STREAM_32");
		break;
	case StreamModelENUM.SM_64_BIT :
		strValue = Strings.GetString("STREAM_64");
		break;
	case StreamModelENUM.SM_BESTGUESS :
		strValue = Strings.GetString("STREAM_BESTGUESS");
		break;
	}
	return strValue;
}

///<summary>
/// Parses the name of a stream model.
///</summary>
internal static StreamModelENUM ParseStreamModel(string stStreamModel)
{
	StreamModelENUM eiRes;
	string temp = stStreamModel.ToLower();
	
	eiRes = StreamModelENUM.SM_NOT_REQ;
	// As in ParseFileGeneration, both sides are lower-cased, so case does not matter. Unmatched
	// text gives SM_NOT_REQ and a null argument throws.
	if ( string.Compare( temp, Strings.GetString("STREAM_32").ToLower() ) ==0 )
		eiRes =StreamModelENUM.SM_32_BIT ;
	else if ( string.Compare( temp, Strings.GetString("STREAM_64").ToLower() ) ==0 )
		eiRes =StreamModelENUM.SM_64_BIT ;
	else if ( string.Compare( temp, Strings.GetString("STREAM_BESTGUESS").ToLower() ) ==0 )
		eiRes =StreamModelENUM.SM_BESTGUESS ;
	return eiRes;
}

///<summary>
/// Returns the log message for the given encode operation.
///</summary>
internal static string GetEncodeOperationLogMessage(TelveLix.EncodeProps.EncodeOperationENUM eiType, TelveLix.EncodeProps.OutputFormatENUM eiFormat)
{
	string strValue = "";
	switch ( eiType ) 
	{
	case EncodeProps.EncodeOperationENUM.ENCODE_OP_ENCODE :
		// For a plain encode, a GeoTIFF output picks the LOG_DECODEIMAGE text and every other
		// format the LOG_ENCODEIMAGE text. The format is ignored for all other operations.
		if (EncodeProps.OutputFormatENUM.OutputFormat_GeoTIFF == eiFormat)
			strValue = Strings.GetString("LOG_DECODEIMAGE");
		else
			strValue = Strings.GetString("LOG_ENCODEIMAGE");

		break;
	case EncodeProps.EncodeOperationENUM.Encode_ImageMosaic :
		strValue = Strings.GetString("LOG_ENCODEMOSAIC");
		break;
	case EncodeProps.EncodeOperationENUM.ENCODE_OP_COMPOSITE :
		strValue = Strings.GetString("LOG_ENCODEMRSIDMOSAIC");
		break;
	case EncodeProps.EncodeOperationENUM.Encode_UpdateBaseTile :
		strValue = Strings.GetString("LOG_ENCODEUPDATEBASETILE");
		break;
	case EncodeProps.EncodeOperationENUM.Encode_FlattenMosaic :
		strValue = Strings.GetString("LOG_ENCODEFLATTEN");
		break;
	case EncodeProps.EncodeOperationENUM.OPTIMIZE :
		strValue = Strings.GetString("LOG_ENCODEOPTIMIZE");
		break;
	case EncodeProps.EncodeOperationENUM.METADATA :
		strValue = Strings.GetString("LOG_EDITMETADATA");
		break;
	case EncodeProps.EncodeOperationENUM.DESPECKLE :
		strValue = Strings.GetString("LOG_DESPECKLE");
		break;
	}
	// Operations not listed in the switch give the empty string.
	return strValue;
}

/// <summary>
/// Reads the next XML node and returns its text, or an empty
/// string if the node is not a text node.
/// </summary>
internal static string ReadXmlTextValue(ref XmlTextReader reader)
{
	string stValue = string.Empty;
	// The reader moves exactly one node and stays on it. Whitespace, CDATA, an element or the end
	// of the input (Read returning false) all give the empty string.
	if ( reader.Read() ) {
		if ( reader.NodeType == XmlNodeType.Text )
			stValue = reader.Value;
	}
	return stValue;
}

/// <summary>
/// Convert the NITF format token into an output format.
/// The strings that the compare is done against are not localized,
/// because the untranslated terms are saved to the macro file across locales.
/// </summary>
internal static TelveLix.EncodeProps.OutputFormatENUM ParseOutputFormatFromXml(string stValue)
{
	// Null and unknown tokens both give OUTPUT_NOTSET.
	if ( stValue == null )
		return EncodeProps.OutputFormatENUM.OUTPUT_NOTSET;
	// The compare ignores case, so "RAW", "Raw" and "raw" all give plain NITF, and any casing of
	// "jp2" gives NITF JP2.
	if ( string.Compare(stValue, "raw", true) == 0 )
		return EncodeProps.OutputFormatENUM.OutputFormat_NITF;
	if ( string.Compare(stValue, "jp2", true) == 0 )
		return EncodeProps.OutputFormatENUM.OutputFormat_NITFJP2;
	return EncodeProps.OutputFormatENUM.OUTPUT_NOTSET;
}

}
