/*
 * Wraps a native viewer for managed code: LTIViewer holds the native pointer, the managed control
 * it renders into, a paused flag and lists for observers and overlays, and forwards calls such as
 * cancelClickAction straight to the native object. The nested Observer and Overlay classes each
 * hold their own native pointer and expose virtual callbacks that are empty or return false, for
 * subclasses to override. Property changes are announced through INotifyPropertyChanged and are
 * always raised on the control's dispatcher thread when a control is attached. Disposal follows
 * the usual pattern, where Dispose(true) runs OnDispose and the nested classes' finalizers run
 * OnFinalize instead.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;
using System.Runtime.ExceptionServices;
using TelveLix.Types;

namespace TelveLix.RasterViewer
{
    public unsafe partial class LTIViewer : INotifyPropertyChanged, IDisposable
    {
        public partial class Observer : IDisposable
        {
            /// <summary>
            /// Native counterpart of this observer, returned as-is by getImp; as a field it starts
            /// null until something assigns it.
            /// </summary>
            protected TelveLix.LTIViewer.Observer* m_imp;

            public TelveLix.LTIViewer.Observer* getImp()
            {
                return m_imp;
            }

            /// <summary>
            /// Every callback below is an empty virtual method, so an observer only reacts to the
            /// events its subclass overrides.
            /// </summary>
            public virtual void onContentChanged(IntPtr content) { }
            public virtual void onControlChanged(IntPtr control) { }
            public virtual void onActionChanged(TelveLix.Types.LTIViewerAction action) { }
            public virtual void onSceneChanged(TelveLix.Types.LTIGeomDblPoint center, Double mag) { }
            public virtual void onSizeChanged(TelveLix.Types.LTIGeomIntPoint pos, TelveLix.Types.LTIGeomIntDim size) { }
            public virtual void onDecodeTileBegin(LTIImageStage* imageStage, LTIScene* scene) { }
            public virtual void onDecodeTileEnd(LTIImageStage* imageStage, LTIScene* scene, UInt32 sts) { }
            public virtual void onUpdatePixels(LTIScene* scene, LTISceneBuffer* buffer, UInt32 sts) { }

            /// <summary>
            /// Finalizer path: passing false makes Dispose run OnFinalize rather than OnDispose.
            /// </summary>
            ~Observer()
            {
                Dispose(false);
            }

            [HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    OnDispose();
                }
                else
                {
                    OnFinalize();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                // Stops the finalizer after an explicit Dispose, so OnFinalize does not also run
                // after OnDispose has already released things.
                GC.SuppressFinalize(this);
            }
        }

        public partial class Overlay : IDisposable
        {
            /// <summary>
            /// Native counterpart of this overlay, handed out unchanged by getImp.
            /// </summary>
            protected TelveLix.LTIViewer.Overlay* m_imp;

            public TelveLix.LTIViewer.Overlay* getImp()
            {
                return m_imp;
            }

            /// <summary>
            /// Each mouse and key handler here does nothing and returns false; subclasses override
            /// only the ones they need.
            /// </summary>
            public virtual bool onMouseDown(TelveLix.Types.LTIGeomIntPoint viewerPos,
                TelveLix.Types.LTIMouseKey flags)
            {
                return false;
            }

            public virtual bool onMouseDragged(TelveLix.Types.LTIGeomIntPoint viewerPos,
                TelveLix.Types.LTIMouseKey flags)
            {
                return false;
            }

            public virtual bool onMouseUp(TelveLix.Types.LTIGeomIntPoint viewerPos,
                TelveLix.Types.LTIMouseKey flags)
            {
                return false;
            }

            public virtual bool onMouseMoved(TelveLix.Types.LTIGeomIntPoint viewerPos,
                TelveLix.Types.LTIMouseKey flags)
            {
                return false;
            }

            public virtual bool onMouseEntered(TelveLix.Types.LTIGeomIntPoint viewerPos,
                TelveLix.Types.LTIMouseKey flags)
            {
                return false;
            }

            public virtual bool onMouseExited(TelveLix.Types.LTIGeomIntPoint viewerPos,
                TelveLix.Types.LTIMouseKey flags)
            {
                return false;
            }

            public virtual bool onKeyDown(TelveLix.Types.LTIGeomIntPoint viewerPos,
                TelveLix.Types.LTIMouseKey flags, int key)
            {
                return false;
            }

            public virtual bool onKeyUp(TelveLix.Types.LTIGeomIntPoint viewerPos,
                TelveLix.Types.LTIMouseKey flags, int key)
            {
                return false;
            }

            public virtual void onDraw(TelveLix.Types.LTIGeomIntRect viewerRect) { }

            ~Overlay()
            {
                Dispose(false);
            }

            [HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    OnDispose();
                }
                else
                {
                    OnFinalize();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Native viewer, left null by the constructor, so useContentsBackgroundPixel,
        /// cancelClickAction and any other m_imp call need it set first.
        /// </summary>
        protected TelveLix.LTIViewer* m_imp;
        protected LTIControl m_control;
        protected bool m_paused;
        /// <summary>
        /// Both lists are created empty in the constructor, so they are never null even before any
        /// observer or overlay is added.
        /// </summary>
        protected ArrayList m_observers;
        protected ArrayList m_overlayes;

        protected LTIViewer()
            : base()
        {
            m_imp = null;
            m_control = null;
            m_paused = false;
            m_observers = new ArrayList();
            m_overlayes = new ArrayList();
        }

        public LTIControl Control
        {
            get
            {
                return m_control;
            }
        }
        public bool RenderingPaused
        {
            get
            {
                return m_paused;
            }

            set
            {
                // Work happens only on an actual change, so setting the same value twice raises no
                // PropertyChanged and requests no redraw.
                if (value != m_paused)
                {
                    m_paused = value;
                    // Without a control only the flag and the event change; with one, the
                    // control's Paused is updated and a repaint is requested so the new state
                    // shows at once.
                    if (m_control != null)
                    {
                        m_control.Paused = value;
                        m_control.invalidateFromThread();
                    }
                    RaisePropertyChangedEvent("RenderingPaused");
                }
            }
        }
        public UInt32 useContentsBackgroundPixel()
        {
            return m_imp->useContentsBackgroundPixel();
        }

        public void cancelClickAction()
        {
            m_imp->cancelClickAction();
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;

        public TelveLix.LTIViewer* getImp()
        {
            return m_imp;
        }
        /// <summary>
        /// Called off the UI thread, this queues itself on the control's dispatcher and returns at
        /// once; the queued call then passes CheckAccess and takes the else branch. With no control
        /// attached, the event is raised on whatever thread calls.
        /// </summary>
        internal void RaisePropertyChangedEvent(string tag)
        {
            // we want to be sure to raise the event on the dispatcher's thread
            if (m_control != null && !m_control.Dispatcher.CheckAccess())
            {
                // invoke the method on the dispatcher thread async (fast)
                m_control.Dispatcher.BeginInvoke(
                   new Action<string>(RaisePropertyChangedEvent),
                   new object[] { tag }
                   );
            }
            else
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(tag));
                }
            }
        }

        /// <summary>
        /// With disposing false nothing is released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnDispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
