/*
 * Managed wrapper for a native NITFFileMetadataParams pointer, which NitfFileMetadataParamsBase
 * stores. create allocates and initializes a native block and gives it to a new wrapper flagged as
 * owner, while wrap adopts an existing pointer with the caller's ownership flag.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using TelveLix;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public class MNITFFileMetadataParams : NitfFileMetadataParamsBase
    {
        public unsafe MNITFFileMetadataParams(NITFFileMetadataParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base(imp, ownimp)
        {
        }

        public unsafe nint getIntPtrImp()
        {
            // getImp binds to NitfFileMetadataParamsBase's version, so this returns the file
            // pointer rather than the null one held by the security handle base.
            return new IntPtr(getImp());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.NitfFileMetadataParamsEquals(this, obj as MNITFFileMetadataParams);
        }

        public static unsafe MNITFFileMetadataParams create()
        {
            NITFFileMetadataParams* ptr = (NITFFileMetadataParams*)Module1.AllocateMemory(680uL);
            NITFFileMetadataParams* imp;
            bool flag = false;
            try
            {
                imp = (ptr != null) ? Module1.gum(ptr) : null;
                flag = true;
            }
            finally
            {
                // flag stays false only if Module1.gum throws; the raw block is then freed and the
                // exception propagates, while a null allocation yields a wrapper around null.
                if (!flag)
                {
                    Module1.delete(ptr, 680uL);
                }
            }

            return new MNITFFileMetadataParams(imp, ownimp: true);
        }

        public static unsafe MNITFFileMetadataParams wrap(NITFFileMetadataParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            return new MNITFFileMetadataParams(imp, ownimp);
        }
    }
}
