using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using TelveLix.Types;
using System.Runtime.ExceptionServices;

namespace TelveLix.RasterViewer
{
    public unsafe partial class LTIControl : FrameworkElement, IDisposable
    {
        protected LTIControlImp* m_imp;
        protected LTIViewer m_viewer;
         protected System.Windows.Shapes.Rectangle m_selection;
        protected WriteableBitmap m_wbmp;

        /// <summary>
        /// Occurs when the size of the control is changed.  This happens when the control is initialized to its parent control... Not when the size is
        /// explicitly set in C#.
        /// </summary>
        /// <remarks>
        /// NOTE: We always need to keep the size of our LTIControl and LTIControlImp in sync.  The m_imp object below does all the real
        /// rendering and validation of pixels. (See m_imp->onSizeChanged(...) call below.)
        /// </remarks>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.Windows.SizeChangedEventArgs"/> instance containing the event data.</param>
        protected void OnSizeChanged(object sender, SizeChangedEventArgs args)
        {
            // Width and Height are copied from the new size. The native side then receives them
            // truncated to int, e.g. 640.6 becomes 640.
            this.Width = args.NewSize.Width;
            this.Height = args.NewSize.Height;

            // current set up requires that the size to be set here and in the LTIControlImpl object underneath.
            this.m_imp->onSizeChanged((int)this.Width,(int)this.Height);
            // Marking the pixels dirty after a resize makes the next render redraw the whole area
            // at the new size.
            this.m_imp->markPixelsDirty();
        }

        public LTIViewer Viewer
        {
            get
            {
                return m_viewer;
            }
            set
            {
                m_viewer = value;
            }
        }

         public System.Windows.Shapes.Rectangle Selection
        {
            get
            {
                return m_selection;
            }
            set
            {
                m_selection = value;
                // Value must be non-null or this line throws. Turning off hit testing keeps the
                // selection rectangle from taking mouse input away from the control.
                value.IsHitTestVisible = false;
            }
        }

        public void markPixelsDirty()
        {
            m_imp->markPixelsDirty();
        }

        public void markPixelsClean()
        {
            m_imp->markPixelsClean();
        }

        /// <summary>
        /// pRect is ignored, and the whole control is invalidated.
        /// </summary>
        public uint invalidateRect(ValueType pRect)
        {
            return invalidateFromThread();
        }
        /// <summary>
        /// This can be called from any thread. Off the UI thread, InvalidateVisual is queued
        /// asynchronously. The return value is always 0.
        /// </summary>
        public uint invalidateFromThread()
        {
            if (this.Dispatcher.CheckAccess())
            {
                InvalidateVisual();
            }
            else
            {
                // invoke the method on the dispatcher thread async (fast)
                Dispatcher.BeginInvoke(new Action(InvalidateVisual), new object[] { });
            }
            return 0;
        }

        public LTIControlImp* getImp()
        {
            return m_imp;
        }

        /// <summary>
        /// The parent must be a Canvas. Any other parent throws InvalidCastException, and no parent
        /// throws NullReferenceException.
        /// </summary>
        public void OnInitialized(object sender, EventArgs e)
        {
            ((Canvas)Parent).SizeChanged += OnSizeChanged;
        }

        ~LTIControl()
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
}
