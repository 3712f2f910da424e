/*
 * Keeps the native file-metadata pointer in its own field and passes null, with the ownership
 * flag, to the security handle base, whose getImp this one hides.
 */
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using TelveLix;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public abstract class NitfFileMetadataParamsBase : MNITFSecurityMetadataParams
    {
        private unsafe NITFFileMetadataParams* m_imp;

        public unsafe NITFFileMetadataParams* getImp() => m_imp;

        protected unsafe NitfFileMetadataParamsBase(NITFFileMetadataParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base(null, ownimp)
        {
            m_imp = imp;
        }
    }
}
