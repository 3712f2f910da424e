// Stand-in for the native C++ runtime call the marshalling helpers make (not the runtime itself):
// freeing a character buffer that AllocateCharBuffer gave out.
namespace msclr.interop
{
    internal static unsafe class NativeMethods
    {
        public static void Delete(sbyte* buffer)
        {
            if (buffer != null)
                System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)buffer);
        }
    }
}
