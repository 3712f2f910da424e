/*
 * Wraps a native reprojector object behind a managed handle and forwards distance queries between
 * two points to native code. Disposal destroys the native reprojector, frees its memory and then
 * clears the handle, so a later disposal does nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace TelveLix.RasterViewer
{
    public class LTIReprojectPointToMGRS : System.IDisposable
    {
        protected unsafe TelveLix.LTIReprojectPointToMGRS* NativeHandle;
        /// <summary>
        /// The reprojector is destroyed before its 72-byte block is freed, and a null handle skips
        /// both steps.
        /// </summary>
        private unsafe void FinalizeNative () { TelveLix.LTIReprojectPointToMGRS *_this = NativeHandle; if (_this != null) { Module1.DestroyReprojector( _this ); Module1.delete( (void *)_this, 72); } NativeHandle = null; }
        private unsafe void DisposeNative () { TelveLix.LTIReprojectPointToMGRS *_this = NativeHandle; if (_this != null) { Module1.DestroyReprojector( _this ); Module1.delete( (void *)_this, 72); } NativeHandle = null; }
        /// <summary>
        /// Each point's x and y are passed as separate doubles along with the handle.
        /// </summary>
        public unsafe double distance( TelveLix.Types.LTIGeomDblPoint pt1, TelveLix.Types.LTIGeomDblPoint pt2 ) { return Module1.distance( NativeHandle, pt1.x, pt1.y, pt2.x, pt2.y ); }
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose( [MarshalAs(UnmanagedType.U1)] bool disposing ) { if (disposing) { DisposeNative(); } else { FinalizeNative(); } }
        public void Dispose() { Dispose( true ); System.GC.SuppressFinalize(this); }
    }
}
