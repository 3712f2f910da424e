/*
 * Managed wrapper for a native NITFSecurityMetadataParams pointer, built like the file-metadata
 * wrapper: create allocates a native block, runs Module1.eki on it and hands the result to a
 * wrapper flagged as owner, while wrap adopts a pointer with whatever ownership the caller states.
 * Equals casts obj with as, so an object of another type reaches
 * Module1.NitfSecurityMetadataParamsEquals as null.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using TelveLix;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public partial class MNITFSecurityMetadataParams : NitfSecurityMetadataHandle
    {
        public unsafe MNITFSecurityMetadataParams(NITFSecurityMetadataParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base(imp, ownimp)
        {
        }

        public unsafe nint getIntPtrImp()
        {
            return new IntPtr(getImp());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.NitfSecurityMetadataParamsEquals(this, obj as MNITFSecurityMetadataParams);
        }

        public static unsafe MNITFSecurityMetadataParams create()
        {
            NITFSecurityMetadataParams* ptr = (NITFSecurityMetadataParams*)Module1.AllocateMemory(520uL);
            NITFSecurityMetadataParams* imp;
            bool flag = false;
            try
            {
                imp = (ptr != null) ? Module1.eki(ptr) : null;
                flag = true;
            }
            finally
            {
                // Only a throw from Module1.eki leaves flag false; the block is then freed with
                // the same size it was allocated with, and the exception continues upward.
                if (!flag)
                {
                    Module1.delete(ptr, 520uL);
                }
            }

            return new MNITFSecurityMetadataParams(imp, ownimp: true);
        }

        public static unsafe MNITFSecurityMetadataParams wrap(NITFSecurityMetadataParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            return new MNITFSecurityMetadataParams(imp, ownimp);
        }
    }
}
