/*
 * Bridges managed code and a native raster library, and manages the mixed-mode module's load and
 * unload bookkeeping. The marshal context types own unmanaged buffers and strings and release them
 * on Dispose. The geometry, scene, geo-coordinate and sample types copy field by field from native
 * pointers through Module1 accessors, and LTIScene can also write its values back. Module1 keeps
 * managed objects reachable from native structs by storing a GCHandle's IntPtr in the struct's
 * first eight bytes; Alloc must run before Store or Get, and Free zeroes the slot. Loading raises
 * the shared counter aws and unloading lowers it, and btb runs only when the count reaches zero.
 */
using CrtImplementationDetails;
using TelveLix.RasterViewer;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

namespace msclr
{
	namespace interop
	{

		/// <summary>
		/// Base class of UnmanagedBufferHandle and UnmanagedUnicodeString. Its only state is a
		/// static flag that every subclass shares.
		/// </summary>
		internal class context_node_base
		{
			public static bool _Needs_Context = true;

			public context_node_base()
			{
			}
		}
	}
}

namespace msclr
{
	namespace interop
	{

		/// <summary>
		/// Owns the objects placed in _clean_up_list and disposes them as a group when the context
		/// is disposed.
		/// </summary>
		internal class marshal_context : IDisposable
		{
			internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

			public marshal_context()
			{
			}

			/// <summary>
			/// Walks the list from its head and returns at once when the list is empty. Entries
			/// that are not IDisposable are skipped rather than treated as errors. The list is not
			/// cleared afterwards.
			/// </summary>
			private void cer()
			{
				IDisposable disposable;
				LinkedList<object>.Enumerator enumerator = this._clean_up_list.GetEnumerator();
				if (!enumerator.MoveNext())
					return;
				do
				{
					disposable = (enumerator.Current as IDisposable);
					if (disposable != null)
					{
						disposable.Dispose();
						continue;
					}
				}
				while (enumerator.MoveNext());
				return;
			}

			/// <summary>
			/// Only the disposing path releases the list entries; with false this method does
			/// nothing.
			/// </summary>
			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
				if (disposing)
				{
					this.cer();
				}
			}

			/// <summary>
			/// Runs the cleanup first and then suppresses finalization, so a finalizer cannot
			/// repeat the work.
			/// </summary>
			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
				return;
			}

			public class ReleaseToken
			{
				public ReleaseToken()
				{
				}
			}

			public class KeyToken
			{
				public KeyToken()
				{
				}
			}
		}
	}
}

namespace msclr
{
	namespace interop
	{

		/// <summary>
		/// Holds a raw byte pointer that each Dispose path passes to Module1.bvp.
		/// </summary>
		internal class UnmanagedBufferHandle : msclr.interop.context_node_base, IDisposable
		{
			private unsafe sbyte* _ptr;

			private unsafe void cet()
			{
				Module1.bvp(this._ptr);
			}

			private unsafe void ceu()
			{
				Module1.bvp(this._ptr);
			}

			/// <summary>
			/// Both branches pass the same pointer to Module1.bvp, one directly and one through
			/// ceu, so disposing and finalizing release the same buffer.
			/// </summary>
			[HandleProcessCorruptedStateExceptions]
			protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
				if (disposing)
				{
					Module1.bvp(this._ptr);
					return;
				}
				else
				{
					this.ceu();
					return;
				}
			}

			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
				return;
			}
		}
	}
}

namespace msclr
{
	namespace interop
	{

		/// <summary>
		/// Owns a UTF-16 copy of a managed string in global heap memory, and hands its address to
		/// the caller through _to_object.
		/// </summary>
		internal class UnmanagedUnicodeString : msclr.interop.context_node_base, IDisposable
		{
			private IntPtr _ip;

			public unsafe UnmanagedUnicodeString(char** _to_object, string _from_object)
			{
				// For a null string StringToHGlobalUni returns IntPtr.Zero, so the caller receives
				// a null char pointer and cew later skips the free.
				this._ip = Marshal.StringToHGlobalUni(_from_object);
				*_to_object = (char*)this._ip.ToPointer();
				return;
			}

			private void cev()
			{
				this.cew();
				return;
			}

			/// <summary>
			/// Frees only a non-zero pointer, which covers the null-string case above. _ip is not
			/// reset after the free.
			/// </summary>
			private void cew()
			{
				if (this._ip != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(this._ip);
				}
			}

			/// <summary>
			/// Both branches call cew, so disposing and finalizing release the buffer in the same
			/// way.
			/// </summary>
			[HandleProcessCorruptedStateExceptions]
			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
				if (disposing)
				{
					this.cew();
					return;
				}
				else
				{
					this.cew();
					return;
				}
			}

			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
				return;
			}
		}
	}
}

namespace TelveLix.Types
{

	public struct LTIGeomIntDim
	{
		public int width;
		public int height;

		public LTIGeomIntDim(int w, int h)
		{
			// Zeroes every field first, so the struct is fully assigned before the two fields are
			// set.
			this = new TelveLix.Types.LTIGeomIntDim();
			this.width = w;
			this.height = h;
			return;
		}
	}
}

namespace TelveLix.Types
{

	public struct LTIGeomDblDim
	{
		public double width;
		public double height;

		public LTIGeomDblDim(double w, double h)
		{
			this = new TelveLix.Types.LTIGeomDblDim();
			this.width = w;
			this.height = h;
			return;
		}
	}
}

namespace TelveLix.Types
{

	/// <summary>
	/// Managed copy of a native scene: upper-left corner, width, height and magnification.
	/// </summary>
	public class LTIScene
	{
		public double ulX;
		public double ulY;
		public double width;
		public double height;
		public double magnification;

		public LTIScene(double x, double y, double w, double h, double m)
		{
			this.ulX = x;
			this.ulY = y;
			this.width = w;
			this.height = h;
			this.magnification = m;
			return;
		}

		/// <summary>
		/// Reads each field through its own Module1 accessor. The pointer must be valid, because it
		/// is not checked for null.
		/// </summary>
		public unsafe LTIScene(TelveLix.LTIScene* scene)
		{
			this.ulX = Module1.bui(scene);
			this.ulY = Module1.buj(scene);
			this.width = Module1.buk(scene);
			this.height = Module1.bul(scene);
			this.magnification = Module1.buh(scene);
			return;
		}

		/// <summary>
		/// An instance method, not a static conversion. It writes this object's five values into
		/// the native scene the caller supplies and returns that same pointer, without allocating
		/// anything.
		/// </summary>
		[SpecialName]
		public unsafe TelveLix.LTIScene* op_Implicit(TelveLix.LTIScene* a)
		{
			Module1.bug(a, this.ulX, this.ulY, this.width, this.height, this.magnification);
			return a;
		}
	}
}

namespace TelveLix.Types
{

	public class LTIGeoCoord
	{
		public double m_xUL;
		public double m_yUL;
		public double m_xRes;
		public double m_yRes;
		public double m_xRot;
		public double m_yRot;
		public string m_wkt;

		/// <summary>
		/// Copies the six affine values and the WKT text out of a native geo-coordinate.
		/// </summary>
		public unsafe LTIGeoCoord(TelveLix.LTIGeoCoord* geo)
		{
			this.m_xUL = Module1.bvf(geo);
			this.m_yUL = Module1.bvg(geo);
			this.m_xRes = Module1.bvh(geo);
			this.m_yRes = Module1.bvi(geo);
			this.m_xRot = Module1.bvj(geo);
			this.m_yRot = Module1.bvk(geo);
			// A null WKT pointer becomes a null string instead of reaching the string constructor.
			// Otherwise the characters are copied up to the terminating null.
			if (Module1.bvl(geo) == null)
			{
				this.m_wkt = null;
			}
			else
			{
				this.m_wkt = new string(Module1.bvl(geo));
			}
			return;
		}

		public LTIGeoCoord(double xUL, double yUL, double xRes, double yRes, double xRot, double yRot, string wkt)
		{
			this.m_xUL = xUL;
			this.m_yUL = yUL;
			this.m_xRes = xRes;
			this.m_yRes = yRes;
			this.m_xRot = xRot;
			this.m_yRot = yRot;
			this.m_wkt = wkt;
			return;
		}
	}
}

namespace TelveLix.Types
{

	public struct LTISampleParams
	{
		public LTIColor Color;
		public LTIDataType DataType;
		public double Value;

		public LTISampleParams(LTIColor color, LTIDataType datatype, double value)
		{
			this = new TelveLix.Types.LTISampleParams();
			this.Color = color;
			this.DataType = datatype;
			this.Value = value;
			return;
		}

		/// <summary>
		/// Clone returns a new array of struct copies, so changing an element of the result leaves
		/// the source array untouched. A null input gives null.
		/// </summary>
		public static LTISampleParams[] Copy(LTISampleParams[] value)
		{
			if (value != null)
			{
				return ((LTISampleParams[])value.Clone());
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Builds one entry per native sample. The count comes from Module1.bwd and is read again
		/// on each loop test. For a three-band pixel, indices 0, 1 and 2 are read as ushort, and
		/// each entry takes that sample's data type, value and color. A zero count returns an empty
		/// array. The pointer must not be null; CreateFromNativePixel checks this.
		/// </summary>
		public static unsafe LTISampleParams[] create(TelveLix.LTIPixel* pixel)
		{
			uint num;
			LTISampleParams lTISampleParam;
			LTISampleParams[] lTISampleParamArray = new LTISampleParams[Module1.bwd(pixel)];
			num = 0;
			if ((ulong)num < Module1.bwd(pixel))
			{
				do
				{
					TelveLix.LTISample* lTISamplePointer = Module1.bvc(pixel, (ushort)num);
					LTIDataType lTIDataType = (LTIDataType)Module1.bwa(lTISamplePointer);
					double num1 = Module1.bwc(lTISamplePointer);
					LTIColor lTIColor = Module1.bwb(lTISamplePointer);
					lTISampleParam.Color = lTIColor;
					lTISampleParam.DataType = lTIDataType;
					lTISampleParam.Value = num1;
					lTISampleParamArray[num] = lTISampleParam;
					num = (uint)(num + 1);
				}
				while ((ulong)num < Module1.bwd(pixel));
			}
			return lTISampleParamArray;
		}

		/// <summary>
		/// Produces numBands identical entries with color Unknown. For example, numBands 3 gives
		/// three entries that all hold the given datatype and value. Zero bands gives an empty
		/// array.
		/// </summary>
		public static LTISampleParams[] create(ushort numBands, LTIDataType datatype, double value)
		{
			uint num;
			LTISampleParams lTISampleParam;
			LTISampleParams[] lTISampleParamArray = new LTISampleParams[numBands];
			num = 0;
			if ((ulong)num < numBands)
			{
				do
				{
					lTISampleParam.Color = LTIColor.Unknown;
					lTISampleParam.DataType = datatype;
					lTISampleParam.Value = value;
					lTISampleParamArray[num] = lTISampleParam;
					num = (uint)(num + 1);
				}
				while ((ulong)num < numBands);
			}
			return lTISampleParamArray;
		}

		public static unsafe LTISampleParams[] CreateFromNativePixel(TelveLix.LTIPixel* pixel)
		{
			// Null input yields null rather than an empty array.
			if (pixel != null)
			{
				return LTISampleParams.create(pixel);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Sets the signed integer types to their minimum (SInt16 becomes -32768) and every other
		/// data type to 0. Because this is a struct method it changes only the copy it is called
		/// on, so call it on an array element in place, not on a local copy.
		/// </summary>
		public void SetValueToMin()
		{
			LTIDataType dataType = this.DataType;
			if (dataType == LTIDataType.SInt8)
			{
				this.Value = -128;
				return;
			}
			else if (dataType == LTIDataType.SInt16)
			{
				this.Value = -32768;
				return;
			}
			else if (dataType == LTIDataType.SInt32)
			{
				this.Value = -2.147483648E+09;
				return;
			}
			else
			{
				this.Value = 0;
				return;
			}
		}
	}
}

namespace TelveLix.Types
{

	/// <summary>
	/// Wraps a native scene buffer pointer. The pointer is stored as given, and nothing here frees
	/// it.
	/// </summary>
	public class LTISceneBuffer
	{
		protected unsafe TelveLix.LTISceneBuffer* m_imp;

		public unsafe uint Width
		{
			get
			{
				TelveLix.LTISceneBuffer* imp = this.m_imp;
				int num;
				// A null wrapper reports 0 instead of calling into native code; the same holds for
				// Height.
				if (imp == null)
				{
					num = 0;
				}
				else
				{
					num = Module1.bwe(imp);
				}
				return (uint)num;
			}
		}

		public unsafe uint Height
		{
			get
			{
				TelveLix.LTISceneBuffer* imp = this.m_imp;
				int num;
				if (imp == null)
				{
					num = 0;
				}
				else
				{
					num = Module1.bwf(imp);
				}
				return (uint)num;
			}
		}

		public unsafe LTISceneBuffer(TelveLix.LTISceneBuffer* imp)
		{
			this.m_imp = imp;
			return;
		}

		public unsafe TelveLix.LTISceneBuffer* getImp()
		{
			return this.m_imp;
		}
	}
}

namespace TelveLix.RasterViewer
{

	public class PrintSetting
	{
		public short settingId;
		public string settingName;

		/// <summary>
		/// Returns settingName, so a list of settings shows the names. A null name returns null.
		/// </summary>
		public override string ToString()
		{
			return this.settingName;
		}
	}
}

namespace TelveLix.RasterViewer
{

	public class PrinterOptions
	{
		public string printerName;
		public PrintSetting[] orientations;
		public PrintSetting[] paperSizes;
		public int maxNumCopies;
		public Nullable<int> numCopies;
		public short orientation;
		public short paperSize;

		/// <summary>
		/// orientation and paperSize start at -1, and numCopies starts with no value.
		/// </summary>
		public PrinterOptions()
		{
			this.orientation = -1;
			this.paperSize = -1;
			Nullable<int> noCopies = new Nullable<int>();
			this.numCopies = noCopies;
			return;
		}
	}
}

namespace TelveLix.RasterViewer
{

	public class PrinterProperties
	{
		public int numPixelsX;
		public int numPixelsY;
		public int dpiX;
		public int dpiY;
	}
}

internal partial class Module1
{
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe StageManagerRoot* StoreStageManager(StageManagerRoot* a, LTIViewerImageStageManager t)
	{
		// Reads the handle stored in the root's first eight bytes and retargets it. No new handle
		// is made, so AllocStageManager must have run first.
		GCHandle gCHandle = (GCHandle)(*(IntPtr*)a);
		gCHandle.Target = t;
		return a;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeStageManager(StageManagerRoot* a)
	{
		// Frees the handle and zeroes the slot, so the root no longer holds the freed handle
		// value.
		GCHandle gCHandle = (GCHandle)(*(IntPtr*)a);
		gCHandle.Free();
		*(long*)a = 0;
	}

	internal static unsafe StageManagerRoot* AllocStageManager(StageManagerRoot* a, LTIViewerImageStageManager t)
	{
		// GCHandle.Alloc makes a normal handle, which keeps t alive until FreeStageManager is
		// called.
		GCHandle gCHandle = GCHandle.Alloc(t);
		*(long*)a = (long)(IntPtr)gCHandle;
		return a;
	}

	internal static unsafe void ReleaseNativeHandle(TelveLix.NativeHandleHolder* a)
	{
		// Passes the stored native pointer to Module1.bvp and then clears the slot.
		Module1.bvp(*(void**)a);
		*(long*)a = 0;
		return;
	}

	[SecuritySafeCritical]
	internal static unsafe ViewerNotificationCallback GetNotificationCallback(NotificationCallbackRoot* a)
	{
		// Recovers the callback delegate from the handle set by AllocNotificationCallback.
		GCHandle gCHandle = (GCHandle)(*(IntPtr*)a);
		return (ViewerNotificationCallback)gCHandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeNotificationCallback(NotificationCallbackRoot* a)
	{
		GCHandle gCHandle = (GCHandle)(*(IntPtr*)a);
		gCHandle.Free();
		*(long*)a = 0;
		return;
	}

	internal static unsafe NotificationCallbackRoot* AllocNotificationCallback(NotificationCallbackRoot* a, ViewerNotificationCallback t)
	{
		GCHandle gCHandle = GCHandle.Alloc(t);
		*(long*)a = (long)(IntPtr)gCHandle;
		return a;
	}

	internal static void DoNothing()
	{
	}

	internal static void ThrowNestedLoadException(Exception innerException, Exception nestedException)
	{
		// Keeps both the original load failure and the error raised during cleanup.
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterUnloadHandler(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
		return;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		int result;
		// Returns true only when __scrt_native_dllmain_reason is greater than 1; values 0 and 1
		// give false.
		if (__scrt_native_dllmain_reason > 1u)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	[SecuritySafeCritical]
	internal static unsafe int KeepAliveCookie(void* cookie)
	{
		// The cookie argument is ignored, and the method always returns 0.
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeStartupPending()
	{
		int result;
		// && binds tighter than ||, so the result is true when bsg() holds and awr is false, or
		// when bsh() holds, awx is false and the startup state is 0.
		if (bsg() && !awr || bsh() && !awx && (int)__scrt_current_native_startup_state == 0)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInitialized()
	{
		return awp;
	}

	internal static void ResetInitState()
	{
		Module1.InitState = 0;
		return;
	}

	internal static void ResetUnloadOnce()
	{
		Module1.UnloadOnceFlag = 0;
		return;
	}

	internal static void ResetHandlersRegistered()
	{
		Module1.HandlersRegistered = false;
		return;
	}

	internal static void ResetThreadProgress()
	{
		Module1.ThreadProgress = Progress.NotStarted;
		return;
	}

	internal static void ResetInitProgress()
	{
		Module1.InitProgress = Progress.NotStarted;
		return;
	}

	internal static void ResetExitProgress()
	{
		Module1.ExitProgress = Progress.NotStarted;
		return;
	}

	internal static void ResetShutdownProgress()
	{
		Module1.ShutdownProgress = Progress.NotStarted;
		return;
	}

	[SecuritySafeCritical]
	internal static unsafe void InitializeAppDomain(LanguageSupport* a)
	{
		// Setting the message before bsk means that, if bsk throws, LoadModuleOrThrow reports this
		// stage's message through GetErrorMessage.
		Module1.SetErrorMessage((ErrorMessageRoot*)a, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		Module1.bsk();
		return;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void RegisterUnloadEvents(LanguageSupport* a)
	{
		// Sets the stage message first for the same reason, then subscribes OnUnloadEvent.
		Module1.SetErrorMessage((ErrorMessageRoot*)a, "The C++ module failed to load during registration for the unload events.\n");
		Module1.RegisterUnloadHandler(new EventHandler(Module1.OnUnloadEvent));
		return;
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		Module1._app_exit_callback();
		return;
	}

	[SecurityCritical]
	internal static unsafe int RunExitCallbacks(void* cookie)
	{
		// Runs the exit callbacks and clears awr. _cexit runs and the native startup state resets
		// only when awu was set, and awu is then cleared. awx is cleared last.
		Module1._exit_callback();
		Module1.awr = false;
		if (Module1.awu)
		{
			Module1._cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			Module1.awu = false;
		}
		Module1.awx = false;
		return 0;
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnUnloadEvent(object sender, EventArgs e)
	{
		// Runs only when InitState is non-zero and UnloadOnceFlag was still 0.
		// Interlocked.Exchange lets exactly one caller through. That caller lowers aws, and btb
		// runs only when aws reaches zero; for example, a count of 1 drops to 0 and runs btb.
		if (Module1.InitState != 0 && Interlocked.Exchange(ref Module1.UnloadOnceFlag, 1) == 0)
		{
			bool lastUnload = Interlocked.Decrement(ref Module1.aws) == 0;
			Module1.RunAppExitCallback();
			if (lastUnload)
			{
				Module1.btb();
			}
		}
		return;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void CleanupOnLoadFailure(LanguageSupport* a, Exception innerException)
	{
		// Reverses the increment made in LoadModuleOrThrow. Any error raised here is thrown
		// together with the original failure.
		try
		{
			bool lastUnload = Interlocked.Decrement(ref Module1.aws) == 0;
			Module1.RunAppExitCallback();
			if (lastUnload)
			{
				Module1.btb();
			}
		}
		catch (Exception ex)
		{
			Module1.ThrowNestedLoadException(innerException, ex);
		}
		catch
		{
			Module1.ThrowNestedLoadException(innerException, null);
		}
		return;
	}

	[SecurityCritical]
	internal static unsafe LanguageSupport* InitErrorMessage(LanguageSupport* a)
	{
		Module1.AllocErrorMessage((ErrorMessageRoot*)a);
		return a;
	}

	[SecurityCritical]
	internal static unsafe void ReleaseErrorMessage(LanguageSupport* a)
	{
		Module1.FreeErrorMessageHandle((ErrorMessageRoot*)a);
		return;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void LoadModuleOrThrow(LanguageSupport* a)
	{
		bool flag = false;
		// The increment happens in the finally of an empty try inside a constrained region, so it
		// cannot be interrupted between raising aws and setting flag. The flag ensures that
		// cleanup lowers aws only if it was raised.
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			Module1.SetErrorMessage((ErrorMessageRoot*)a, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref Module1.aws);
				flag = true;
			}
			Module1.bsy(a);
		}
		catch (Exception ex)
		{
			if (flag)
			{
				Module1.CleanupOnLoadFailure(a, ex);
			}
			// Rethrows as ModuleLoadException carrying whichever stage message was set last, with
			// the original exception as the inner exception.
			Module1.ThrowModuleLoadException(Module1.GetErrorMessage((ErrorMessageRoot*)a), ex);
		}
		catch
		{
			if (flag)
			{
				Module1.CleanupOnLoadFailure(a, null);
			}
			Module1.ThrowModuleLoadException(Module1.GetErrorMessage((ErrorMessageRoot*)a), null);
		}
		return;
	}

	[SecuritySafeCritical]
	internal static unsafe string GetErrorMessage(ErrorMessageRoot* a)
	{
		GCHandle gCHandle = (GCHandle)(*(IntPtr*)a);
		// Reads the message text from the handle created by AllocErrorMessage.
		return (string)gCHandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe ErrorMessageRoot* SetErrorMessage(ErrorMessageRoot* a, string t)
	{
		GCHandle gCHandle = (GCHandle)(*(IntPtr*)a);
		gCHandle.Target = t;
		return a;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeErrorMessageHandle(ErrorMessageRoot* a)
	{
		GCHandle gCHandle = (GCHandle)(*(IntPtr*)a);
		gCHandle.Free();
		*(long*)a = 0;
		return;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ErrorMessageRoot* AllocErrorMessage(ErrorMessageRoot* a)
	{
		// Creates the handle with a null target; SetErrorMessage fills it in later.
		// FreeErrorMessageHandle must be called to release it.
		GCHandle gCHandle = GCHandle.Alloc(null);
		*(long*)a = (long)(IntPtr)gCHandle;
		return a;
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor)
	{
		// Widens count to ulong and forwards to the overload that takes four arguments.
		Module1.__ehvec_dtor(ptr, size, (ulong)count, destructor);
		return;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ValueType GetStoredValue()
	{
		// Returns null when no pointer is stored. Otherwise it rebuilds the GCHandle from the
		// stored pointer.
		if (Module1.StoredValue != null)
		{
			IntPtr intPtr = new IntPtr(Module1.StoredValue);
			return (ValueType)GCHandle.FromIntPtr(intPtr);
		}
		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void SetStoredValue(object value)
	{
		// Clears the stored pointer before passing value to Module1.bto.
		Module1.StoredValue = null;
		Module1.bto(value);
		return;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasStoredValue()
	{
		return (Module1.btp() != null);
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void IncrementInitDepth()
	{
		// On the first call no lock object exists yet, so one is created and the depth restarts at
		// 0; the first call therefore leaves the depth at 1. Nested calls raise it to 2, 3 and so
		// on.
		if (!Module1.HasStoredValue())
		{
			Module1.SetStoredValue(new object());
			Module1.InitDepth = 0;
		}
		Module1.InitDepth = Module1.InitDepth + 1;
		return;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void DecrementInitDepth()
	{
		Module1.InitDepth = Module1.InitDepth - 1;
		// When the outermost matching call brings the depth back to 0, Module1.btq runs.
		if (Module1.InitDepth == 0)
		{
			Module1.btq();
		}
		return;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void EnterStoredLock()
	{
		// Locks on the object returned by btp(). Under Monitor rules, ExitStoredLock must run on
		// the same thread.
		Monitor.Enter(Module1.btp());
		return;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ExitStoredLock()
	{
		Monitor.Exit(Module1.btp());
		return;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterStoredLock()
	{
		bool entered = false;
		// Locks only when a stored object exists. Callers should call TryExitStoredLock only after
		// this returned true.
		if (Module1.HasStoredValue())
		{
			Module1.EnterStoredLock();
			entered = true;
		}
		return entered;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitStoredLock()
	{
		bool exited = false;
		if (Module1.HasStoredValue())
		{
			Module1.ExitStoredLock();
			exited = true;
		}
		return exited;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool BeginStoredInit()
	{
		// Always raises the depth, then reports whether the lock object exists.
		Module1.IncrementInitDepth();
		return Module1.HasStoredValue();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void EndStoredInit()
	{
		Module1.DecrementInitDepth();
		return;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe int _initatexit_m()
	{
		bool flag1 = true;
		int num = 0;
		if (Module1.BeginStoredInit() == flag1)
		{
			// 256 bytes hold 32 eight-byte function pointers, which matches azc. azb and azf start
			// equal, so the table starts with no entries. The pointer is kept in encoded form.
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			Module1.azb = (delegate*<void>*)Module1.EncodePointer(intPtr.ToPointer());
			Module1.azf = Module1.azb;
			Module1.azc = 32UL;
			num = 1;
		}
		// Returns 1 only when BeginStoredInit succeeded; otherwise it returns 0 and allocates
		// nothing.
		return num;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe int _initatexit_app_domain()
	{
		bool flag1 = true;
		if (Module1.BeginStoredInit() == flag1)
		{
			// Builds the same 32-slot table for the app-domain exit list.
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			Module1.__onexitbegin_app_domain = (delegate*<void>*)Module1.EncodePointer(intPtr.ToPointer());
			Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
			Module1.__exit_list_size_app_domain = 32UL;
		}
		// Returns 1 even when BeginStoredInit failed and no table was allocated.
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		IntPtr intPtr;
		RuntimeMethodHandle runtimeMethodHandle;
		ModuleHandle moduleHandle = Module1.GetThisModuleHandle();
		// Treats the pointer's value as a 32-bit metadata token. The token is resolved in this
		// module, and the method's native entry point is returned.
		int num = (int)(nint)methodToken;
		runtimeMethodHandle = moduleHandle.ResolveMethodHandle(num);
		intPtr = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)intPtr.ToPointer();
	}
}
