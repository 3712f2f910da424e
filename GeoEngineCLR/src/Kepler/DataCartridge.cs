/*
 * Wraps a native cartridge object held through a raw pointer to a 56-byte block. The constructor
 * allocates and initializes the block, freeing it if initialization throws. The unit queries check
 * the pointer and a readiness call before reading, and fall back to fixed values otherwise.
 * Dispose releases the block and nulls the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Kepler
{
    public partial class DataCartridge : IDisposable
    {
        /// <summary>
        /// Null after failed allocation or after release; every method tests it before native
        /// calls.
        /// </summary>
        public unsafe SIDEngDataCartridge* m_pDataCart;

        private unsafe void ReleaseCartridge()
        {
            SIDEngDataCartridge* ptr = m_pDataCart;
            // This check makes a second release do nothing.
            if (ptr != (void*)0)
            {
                Module1.gyd(ptr);
                // The size must match the 56 bytes allocated in the constructor.
                Module1.delete(ptr, 56uL);
            }
            m_pDataCart = null;
        }

        public unsafe DataCartridge()
        {
            SIDEngDataCartridge* ptr = (SIDEngDataCartridge*)Module1.AllocateMemory(56uL);
            SIDEngDataCartridge* result;
            try
            {
                if (ptr != (void*)0)
                {
                    result = Module1.gyc(ptr);
                }
                else
                {
                    result = null;
                }
            }
            catch
            {
                // Frees the block when initialization throws, then rethrows, so no half-built
                // pointer is stored.
                Module1.delete(ptr, 56uL);
                throw;
            }
            m_pDataCart = result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsInitialized()
        {
            return m_pDataCart != (void*)0 && Module1.gyg(m_pDataCart);
        }

        public unsafe long GetAvailableUnits()
        {
            if (m_pDataCart != (void*)0 && Module1.gyg(m_pDataCart))
            {
                return Module1.gyh(m_pDataCart);
            }
            // Without a ready cartridge this returns zero available units, while GetMaxUnits
            // returns -1.
            return 0L;
        }

        public unsafe long GetMaxUnits()
        {
            if (m_pDataCart != (void*)0 && Module1.gyg(m_pDataCart))
            {
                return Module1.gyi(m_pDataCart);
            }
            return -1L;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Native memory is freed only on this path; a call with false releases nothing.
            if (disposing)
            {
                ReleaseCartridge();
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
