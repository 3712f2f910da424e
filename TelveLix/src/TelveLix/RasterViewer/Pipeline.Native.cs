using System;
using System.Runtime.InteropServices;
using NativeEngine;

namespace TelveLix.RasterViewer
{
    public unsafe partial class Pipeline
    {
        public delegate UInt32 InterruptDelegate();
        public delegate UInt32 ProgressDelegate(float progress);
        public delegate void ErrorDelegate(UInt32 layerId, UInt32 code);

        /// <summary>
        /// Gives the native side one callback object per handler. Each managed delegate is held by a
        /// GCHandle until Clear, so its function pointer stays valid.
        /// </summary>
        protected void initalizeDelagates()
        {
            InterruptDelegate interrupt = getInterruptStatusDelegate;
            m_delegateGch = GCHandle.Alloc(interrupt);
            m_interruptDelegate = PipelineInterruptDelegate.create(Marshal.GetFunctionPointerForDelegate(interrupt));

            ProgressDelegate progress = getProgressStatusDelegate;
            m_progressDelegateGch = GCHandle.Alloc(progress);
            m_progressDelegate = PipelineProgressDelegate.create(Marshal.GetFunctionPointerForDelegate(progress));

            ErrorDelegate error = getErrorDelegate;
            m_errorDelegateGch = GCHandle.Alloc(error);
            m_errorDelegate = PipelineErrorDelegate.create(Marshal.GetFunctionPointerForDelegate(error));
        }

        public void setInterruptDelegate(InterruptDelegate interrupt)
        {
            m_getInterruptStatus = interrupt;
        }

        public void setProgressDelegate(ProgressDelegate progress)
        {
            m_setProgress = progress;
        }

        /// <summary>
        /// Makes reader the bottom of the pipeline and its top stage. The pipeline owns it from now on.
        /// </summary>
        public void PushImageReader(LTIImageStage* reader)
        {
            m_imageReader = reader;
            m_imageStage = reader;
        }

        /// <summary>
        /// Puts a drawing filter on top of the current stage; the specs added later are drawn by it.
        /// </summary>
        protected void PushDrawFilter()
        {
            TelveLix.lf holder;
            Module1.CreateDrawingFilter(&holder);
            m_drawFilter = Module1.GetDrawingFilter(&holder);
            m_drawFilter->initialize(m_imageStage);
            m_imageStage = (LTIImageStage*)m_drawFilter;
        }

        /// <summary>
        /// Frees every stage the pipeline owns and the callback objects; safe to call twice.
        /// </summary>
        protected void Clear()
        {
            LTIImageStage*[] stages = { (LTIImageStage*)m_drawFilter, m_gradientRangeFilter, m_colorizeFilter,
                                        m_reprojectFilter, (LTIImageStage*)m_streaming, m_imageReader };
            for (int i = 0; i < stages.Length; i++)
            {
                bool freed = stages[i] == null;
                for (int j = 0; j < i && !freed; j++)
                    freed = stages[j] == stages[i];
                if (!freed)
                    NativeHeap.Free(stages[i]);
            }
            m_drawFilter = null;
            m_gradientRangeFilter = null;
            m_colorizeFilter = null;
            m_reprojectFilter = null;
            m_streaming = null;
            m_imageReader = null;
            m_imageStage = null;
            m_imageStageManager = null;

            NativeHeap.Free(m_interruptDelegate);
            NativeHeap.Free(m_progressDelegate);
            NativeHeap.Free(m_errorDelegate);
            m_interruptDelegate = null;
            m_progressDelegate = null;
            m_errorDelegate = null;
            if (m_delegateGch.IsAllocated) m_delegateGch.Free();
            if (m_progressDelegateGch.IsAllocated) m_progressDelegateGch.Free();
            if (m_errorDelegateGch.IsAllocated) m_errorDelegateGch.Free();
        }
    }
}
