/*
 * Holders that own native memory and release it on Dispose or in the finalizer.
 * HGlobalStringMarshaler copies a string into unmanaged UTF-16 memory and writes a pointer to it
 * into the caller's slot. NativePointerHolder hands its pointer to NativeMethods.Delete. In both,
 * Dispose calls GC.SuppressFinalize, so an explicitly disposed object is not released again by the
 * finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        public static bool _Needs_Context = true;
    }

    internal class NativePointerHolder : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        ~NativePointerHolder()
        {
            Dispose(false);
        }

        private unsafe void _dispose()
        {
            NativeMethods.Delete(_ptr);
        }

        protected virtual void Dispose(bool disposing)
        {
            _dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class HGlobalStringMarshaler : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// The pointer written to _to_object aliases _ip, so callers must stop using it once this
        /// object is disposed.
        /// </summary>
        public unsafe HGlobalStringMarshaler(char** _to_object, string _from_object)
        {
            IntPtr tmp = Marshal.StringToHGlobalUni(_from_object);
            _ip = tmp;
            *_to_object = (char*)_ip.ToPointer();
        }

        ~HGlobalStringMarshaler()
        {
            Dispose(false);
        }

        private void _dispose()
        {
            // Marshal.StringToHGlobalUni returns IntPtr.Zero for a null string, and this check
            // skips freeing in that case.
            if (_ip != IntPtr.Zero) Marshal.FreeHGlobal(_ip);
        }

        protected virtual void Dispose(bool disposing)
        {
            _dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
