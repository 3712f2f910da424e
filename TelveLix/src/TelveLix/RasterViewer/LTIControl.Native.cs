using System;
using NativeEngine;

namespace TelveLix.RasterViewer
{
    public unsafe partial class LTIControl
    {
        protected bool m_paused;

        /// <summary>
        /// Creates the native render surface; the size is taken from the parent Canvas once the
        /// control is initialized.
        /// </summary>
        public LTIControl()
            : base()
        {
            m_imp = LTIControlImp.create();
            m_paused = false;
            Initialized += OnInitialized;
        }

        /// <summary>
        /// While paused nothing is rendered; resuming marks the pixels dirty so they are redrawn.
        /// </summary>
        public bool Paused
        {
            get
            {
                return m_paused;
            }
            set
            {
                m_paused = value;
                if (!value && m_imp != null)
                {
                    m_imp->markPixelsDirty();
                }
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

        private void OnFinalize()
        {
            OnDispose();
        }
    }
}
