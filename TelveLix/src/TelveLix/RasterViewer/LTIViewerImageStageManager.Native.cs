using System;
using NativeEngine;

namespace TelveLix.RasterViewer
{
    public unsafe abstract partial class LTIViewerImageStageManager
    {
        /// <summary>
        /// The native manager is freed only when this object owns it.
        /// </summary>
        private void OnDispose()
        {
            if (m_ownimp && m_imp != null)
            {
                NativeHeap.Free(m_imp);
            }
            m_imp = null;
        }

        private void OnFinalize()
        {
            OnDispose();
        }
    }
}
