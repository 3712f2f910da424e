/*
 * Owns one natively allocated TelveLix.AOIParams block and exposes it through the public aoi
 * pointer. Both constructors get a 56-byte block from Module1.@new, pass it to Module1.ajk (with
 * or without a source pointer) and keep what ajk returns. Disposing hands the block to ceq, which
 * frees it with the same size.
 */
using System;
using System.Runtime.InteropServices;

namespace Kepler
{
    public partial class AreaOfInterestObject : IDisposable
    {
        public unsafe TelveLix.AOIParams *aoi;

        // ***********************************************************************
        public unsafe AreaOfInterestObject()
        {
            TelveLix.AOIParams* memory = (TelveLix.AOIParams *)global::Module1.@new(56uL);
            // This stays false if ajk throws. The finally block then returns the new block to
            // Module1.delete before the exception propagates, so a failed construction does not
            // keep the memory.
            bool constructed = false;
            TelveLix.AOIParams* result;
            try
            {
                // When @new yields null, ajk is skipped and aoi ends up null, which ceq accepts.
                result = (memory != null) ? global::Module1.ajk(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    global::Module1.delete(memory, 56uL);
                }
            }
            aoi = result;
        }

        // ***********************************************************************
        public unsafe AreaOfInterestObject(TelveLix.AOIParams *a)
        {
            // A null source takes the same path as the parameterless constructor, so ajk is never
            // handed a null a.
            if (a != null)
            {
                TelveLix.AOIParams* memory = (TelveLix.AOIParams *)global::Module1.@new(56uL);
                bool constructed = false;
                TelveLix.AOIParams* result;
                try
                {
                    // Here ajk also receives the caller's pointer a. This object never frees a;
                    // only the block from @new becomes aoi.
                    result = (memory != null) ? global::Module1.ajk(memory, a) : null;
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        global::Module1.delete(memory, 56uL);
                    }
                }
                aoi = result;
            }
            else
            {
                TelveLix.AOIParams* memory = (TelveLix.AOIParams *)global::Module1.@new(56uL);
                bool constructed = false;
                TelveLix.AOIParams* result;
                try
                {
                    result = (memory != null) ? global::Module1.ajk(memory) : null;
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        global::Module1.delete(memory, 56uL);
                    }
                }
                aoi = result;
            }
        }

        // ***********************************************************************
        public override string ToString()
        {
            return "Area of Interest";
        }

        // ***********************************************************************
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Only the disposing path frees aoi. Dispose(false) leaves the native block
                // untouched.
                ceq();
            }
        }

        // ***********************************************************************
        // Frees the native parameters (and their 56-byte block); a second call finds null.
        private unsafe void ceq()
        {
            if (aoi != null)
            {
                global::Module1.delete(aoi, 56uL);
                aoi = null;
            }
        }

        // ***********************************************************************
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
