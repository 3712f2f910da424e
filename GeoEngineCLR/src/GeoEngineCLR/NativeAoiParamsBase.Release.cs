namespace GeoEngineCLR
{
    public partial class NativeAoiParamsBase
    {
        /// <summary>
        /// Dispose path: frees the owned native parameters (56 bytes, as allocated in create).
        /// </summary>
        private unsafe void hpc()
        {
            if (m_ownimp)
                Module1.delete((void*)m_imp, 56UL);
            m_imp = null;
        }

        /// <summary>
        /// Finalizer path: the same release.
        /// </summary>
        private void hpd()
        {
            hpc();
        }
    }
}
