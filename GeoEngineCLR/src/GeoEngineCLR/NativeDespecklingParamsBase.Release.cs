namespace GeoEngineCLR
{
    public partial class NativeDespecklingParamsBase
    {
        /// <summary>
        /// Dispose path: frees the owned native parameters (32 bytes, as allocated in create).
        /// </summary>
        private unsafe void hpe()
        {
            if (m_ownimp)
                Module1.delete((void*)m_imp, 32UL);
            m_imp = null;
        }

        /// <summary>
        /// Finalizer path: the same release.
        /// </summary>
        private void hpf()
        {
            hpe();
        }
    }
}
