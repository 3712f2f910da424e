// Stand-in for the native engine (not the engine itself): the memory and handle plumbing that the
// stand-in's native types share. A native block holds one pointer-sized GCHandle at offset 0 that
// points to a managed state object; every native struct of the stand-in is laid out that way.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace NativeEngine
{
    public static unsafe class NativeHeap
    {
        /// <summary>A zeroed unmanaged block of at least one pointer.</summary>
        public static void* Allocate(ulong size)
        {
            int n = (int)Math.Max(size, (ulong)IntPtr.Size);
            IntPtr p = Marshal.AllocHGlobal(n);
            byte* b = (byte*)p;
            for (int i = 0; i < n; i++)
                b[i] = 0;
            return (void*)p;
        }

        /// <summary>Attaches a state object to a block, replacing (and freeing) one already there.</summary>
        public static void* Attach(void* block, object state)
        {
            if (block == null)
                return null;
            Detach(block);
            *(IntPtr*)block = GCHandle.ToIntPtr(GCHandle.Alloc(state));
            return block;
        }

        public static object State(void* block)
        {
            if (block == null || *(IntPtr*)block == IntPtr.Zero)
                return null;
            return GCHandle.FromIntPtr(*(IntPtr*)block).Target;
        }

        public static T State<T>(void* block) where T : class
        {
            return State(block) as T;
        }

        /// <summary>The block's state, attaching a new one when the block has none yet.</summary>
        public static T Get<T>(void* block) where T : class, new()
        {
            T s = State<T>(block);
            if (s == null && block != null)
                Attach(block, s = new T());
            return s;
        }

        public static void Detach(void* block)
        {
            if (block == null || *(IntPtr*)block == IntPtr.Zero)
                return;
            GCHandle.FromIntPtr(*(IntPtr*)block).Free();
            *(IntPtr*)block = IntPtr.Zero;
        }

        /// <summary>Frees the state handle and the block.</summary>
        public static void Free(void* block)
        {
            if (block == null)
                return;
            Detach(block);
            Marshal.FreeHGlobal((IntPtr)block);
        }

        /// <summary>Gives dst a copy of src's state.</summary>
        public static void* Copy(void* dst, void* src)
        {
            object s = State(src);
            if (s == null)
            {
                Detach(dst);
                return dst;
            }
            return Attach(dst, Clone(s));
        }

        public static object Clone(object s)
        {
            if (s is ICloneable c)
                return c.Clone();
            MethodInfo mwc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return mwc.Invoke(s, null);
        }

        /// <summary>Native operator== of two blocks: equal states, or both empty.</summary>
        public static bool SameState(void* a, void* b)
        {
            if (a == b)
                return true;
            if (a == null || b == null)
                return false;
            return Equals(State(a), State(b));
        }
    }
}
