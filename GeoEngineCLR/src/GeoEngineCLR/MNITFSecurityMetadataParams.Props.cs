/*
 * Exposes the NITF security fields as string properties. Every getter and setter goes through
 * SecurityFields to choose which native object holds the fields. Setters raise PropertyChanged,
 * using the field's own name, when the native write reports true. Getters pass string.Empty as the
 * default, so an unset field reads as an empty string rather than null.
 */
using System.ComponentModel;

namespace GeoEngineCLR
{
    /// <summary>
    /// The NITF security fields (classification, control and downgrade markings), each a string.
    /// </summary>
    public unsafe partial class MNITFSecurityMetadataParams
    {
        /// <summary>
        /// The native object holding the fields: the file metadata for file-level params, else the
        /// security metadata.
        /// </summary>
        private unsafe void* SecurityFields
        {
            get
            {
                // The cast picks the derived getImp when this instance is a
                // NitfFileMetadataParamsBase; any other instance falls back to this class's own
                // pointer.
                NitfFileMetadataParamsBase file = this as NitfFileMetadataParamsBase;
                return file != null ? (void*)file.getImp() : (void*)getImp();
            }
        }

        /// <summary>
        /// The name is used both as the native field key and as the PropertyChanged name, so it
        /// must match the property.
        /// </summary>
        private unsafe void SetSecurityField(string name, string value)
        {
            // No notice is raised when SetNativeValue returns false. Unlike the segment and pixel
            // wrappers, no ValidateEx listeners are called here.
            if (Module1.SetNativeValue(SecurityFields, name, value))
                raise_PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        public string SCLAS
        {
            // Reads are not cached: each one resolves SecurityFields again and queries the native
            // object.
            get { return Module1.GetNativeValue<string>(SecurityFields, "SCLAS", string.Empty); }
            // This name must match the getter's, or the write and the read would reach different
            // native fields.
            set { SetSecurityField("SCLAS", value); }
        }

        public string SCLSY
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SCLSY", string.Empty); }
            set { SetSecurityField("SCLSY", value); }
        }

        public string SCODE
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SCODE", string.Empty); }
            set { SetSecurityField("SCODE", value); }
        }

        public string SCTLH
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SCTLH", string.Empty); }
            set { SetSecurityField("SCTLH", value); }
        }

        public string SREL
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SREL", string.Empty); }
            set { SetSecurityField("SREL", value); }
        }

        public string SDCTP
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SDCTP", string.Empty); }
            set { SetSecurityField("SDCTP", value); }
        }

        public string SDCDT
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SDCDT", string.Empty); }
            set { SetSecurityField("SDCDT", value); }
        }

        public string SDCXM
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SDCXM", string.Empty); }
            set { SetSecurityField("SDCXM", value); }
        }

        public string SDG
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SDG", string.Empty); }
            set { SetSecurityField("SDG", value); }
        }

        public string SDGDT
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SDGDT", string.Empty); }
            set { SetSecurityField("SDGDT", value); }
        }

        public string SCLTX
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SCLTX", string.Empty); }
            set { SetSecurityField("SCLTX", value); }
        }

        public string SCATP
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SCATP", string.Empty); }
            set { SetSecurityField("SCATP", value); }
        }

        public string SCAUT
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SCAUT", string.Empty); }
            set { SetSecurityField("SCAUT", value); }
        }

        public string SCRSN
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SCRSN", string.Empty); }
            set { SetSecurityField("SCRSN", value); }
        }

        public string SSRDT
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SSRDT", string.Empty); }
            set { SetSecurityField("SSRDT", value); }
        }

        public string SCTLN
        {
            get { return Module1.GetNativeValue<string>(SecurityFields, "SCTLN", string.Empty); }
            // SCTLN follows the same read-with-empty-default, notify-on-true pattern as every
            // field above.
            set { SetSecurityField("SCTLN", value); }
        }
    }
}
