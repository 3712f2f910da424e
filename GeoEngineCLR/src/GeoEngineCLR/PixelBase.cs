namespace GeoEngineCLR
{
    public unsafe partial class PixelBase
    {
        /// <summary>
        /// Dispose path: frees the owned native pixel (24 bytes, as allocated in MPixel.create).
        /// </summary>
        private void DestroyImp()
        {
            if (m_ownimp)
                Module1.delete(m_imp, 24);
            m_imp = null;
        }

        private void FinalizeImp()
        {
            DestroyImp();
        }
    }
}
