/*
 * Frees the native blocks behind a viewer and its nested Observer and Overlay wrappers. Each
 * OnDispose acts only while its pointer is set and then clears it, so OnFinalize after an earlier
 * dispose does nothing.
 */
using System;
using NativeEngine;

namespace TelveLix.RasterViewer
{
    public unsafe partial class LTIViewer
    {
        public partial class Observer
        {
            private void OnDispose()
            {
                if (m_imp != null)
                {
                    // The handle is released through Module1 before the block itself is freed.
                    Module1.FreeObserverHandle((nw*)m_imp);
                    NativeHeap.Free(m_imp);
                    m_imp = null;
                }
            }

            private void OnFinalize()
            {
                OnDispose();
            }
        }

        public partial class Overlay
        {
            private void OnDispose()
            {
                if (m_imp != null)
                {
                    Module1.FreeOverlayHandle((nx*)m_imp);
                    NativeHeap.Free(m_imp);
                    m_imp = null;
                }
            }

            private void OnFinalize()
            {
                OnDispose();
            }
        }

        private void OnDispose()
        {
            if (m_imp != null)
            {
                NativeHeap.Free(m_imp);
                m_imp = null;
            }
        }
    }
}
