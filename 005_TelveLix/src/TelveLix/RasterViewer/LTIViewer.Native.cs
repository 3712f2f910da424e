using System;
using NativeEngine;

namespace TelveLix.RasterViewer
{
    public unsafe partial class LTIViewer
    {
        public partial class Observer
        {
            /// <summary>
            /// The native observer is a slot holding a GCHandle to this object, through which the
            /// engine calls back. The handle lives until Dispose.
            /// </summary>
            public Observer()
            {
                m_imp = (TelveLix.LTIViewer.Observer*)Module1.ConstructObserverHandle((nw*)NativeHeap.Allocate(8), this);
            }

            private void OnDispose()
            {
                if (m_imp != null)
                {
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
            public Overlay()
            {
                m_imp = (TelveLix.LTIViewer.Overlay*)Module1.ConstructOverlayHandle((nx*)NativeHeap.Allocate(8), this);
            }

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
