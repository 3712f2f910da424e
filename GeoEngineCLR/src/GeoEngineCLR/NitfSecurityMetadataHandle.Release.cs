namespace GeoEngineCLR
{
    public partial class NitfSecurityMetadataHandle
    {
        /// <summary>
        /// Dispose path: frees the owned native parameters (520 bytes, as allocated in create).
        /// </summary>
        private unsafe void hqc()
        {
            if (m_ownimp)
                Module1.delete((void*)m_imp, 520UL);
            m_imp = null;
        }

        /// <summary>
        /// Finalizer path: the same release.
        /// </summary>
        private void hqd()
        {
            hqc();
        }
    }
}
