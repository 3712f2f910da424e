namespace GeoEngineCLR
{
    public partial class NativeWarpParamsBase
    {
        /// <summary>
        /// Dispose path: frees the owned native parameters (48 bytes, as allocated in create).
        /// </summary>
        private unsafe void hpg()
        {
            if (m_ownimp)
                Module1.delete((void*)m_imp, 48UL);
            m_imp = null;
        }

        /// <summary>
        /// Finalizer path: the same release.
        /// </summary>
        private void hph()
        {
            hpg();
        }
    }
}
