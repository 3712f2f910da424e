/*
 * Drives a native viewer over the tiles of an image stage manager. It forwards the manager, the
 * action and the background colour to the native object and tells each registered observer of
 * content, action and scene changes. After construction, init sets threads and resampling and
 * links the control the viewer draws into. goToHomeView opens every enabled tile through a
 * Pipeline carrying the interrupt and progress callbacks, sizes the scene from those tiles, fits
 * the magnification to the control, notifies observers and asks the control to redraw.
 */
using System;
using System.Windows.Media;
using TelveLix.Types;

namespace TelveLix.RasterViewer
{
    /// <summary>
    /// Viewer over the tiles of an image stage manager (the cropping dialog's previewer). The action,
    /// background and scene live in the native viewer.
    /// </summary>
    public unsafe class LTIMultiImageStageViewerX : LTIViewer
    {
        public delegate UInt32 SearchBounds(UInt32 dataId, LTIGeomDblBBox bbox, LTIGeomDblBBox rect);
        public delegate UInt32 SearchPoint(UInt32 dataId, LTIGeomDblPoint point);

        /// <summary>
        /// Kept so the getter returns it and goToHomeView can open its tiles; observers receive
        /// only its native pointer.
        /// </summary>
        protected LTIViewerImageStageManager m_imageStageManager;
        /// <summary>
        /// Both callbacks are handed to every Pipeline that goToHomeView opens.
        /// </summary>
        protected Pipeline.InterruptDelegate m_interrupt;
        protected Pipeline.ProgressDelegate m_progress;

        public LTIMultiImageStageViewerX()
            : base()
        {
            m_imp = TelveLix.LTIViewer.create(1, LTIResampleMethod.LTI_RESAMPLE_NEAREST);
        }

        /// <summary>
        /// control may be null when the viewer renders nowhere yet; useContentsBackground takes the
        /// background from the contents instead of BackgroundColor.
        /// </summary>
        public void init(int numThreads, LTIControl control, LTIResampleMethod resampleMethod, bool useContentsBackground)
        {
            m_imp->init(numThreads, resampleMethod);
            m_control = control;
            // With a control, the control is pointed back at this viewer, so each holds the other.
            if (control != null)
            {
                control.Viewer = this;
            }
            if (useContentsBackground)
            {
                useContentsBackgroundPixel();
            }
        }

        public void setInterruptDelegate(Pipeline.InterruptDelegate interrupt)
        {
            m_interrupt = interrupt;
        }

        public void setProgressDelegate(Pipeline.ProgressDelegate progress)
        {
            m_progress = progress;
        }

        /// <summary>
        /// Null empties the viewer. A new manager ends any click action in progress.
        /// </summary>
        public LTIViewerImageStageManager ImageStageManager
        {
            get
            {
                return m_imageStageManager;
            }
            set
            {
                m_imp->cancelClickAction();
                m_imageStageManager = value;
                // Observers get IntPtr.Zero for an emptied viewer; the property-changed event is
                // raised after all of them are told.
                IntPtr content = value == null ? IntPtr.Zero : value.getIntPtrImp();
                foreach (Observer observer in m_observers)
                {
                    observer.onContentChanged(content);
                }
                RaisePropertyChangedEvent("ImageStageManager");
            }
        }

        public TelveLix.Types.LTIViewerAction Action
        {
            get
            {
                return (TelveLix.Types.LTIViewerAction)m_imp->getAction();
            }
            set
            {
                // Setting the current action again does nothing: there is no native call and no
                // observer or property-changed notice.
                if (value != Action)
                {
                    m_imp->setAction((TelveLix.LTIViewerAction)value);
                    foreach (Observer observer in m_observers)
                    {
                        observer.onActionChanged(value);
                    }
                    RaisePropertyChangedEvent("Action");
                }
            }
        }

        public Color BackgroundColor
        {
            get
            {
                byte[] pixel = m_imp->getBackgroundPixel();
                // The native pixel's first three bytes are read as red, green and blue; the colour
                // comes back opaque, and the setter passes on no alpha.
                return Color.FromRgb(pixel[0], pixel[1], pixel[2]);
            }
            set
            {
                m_imp->setBackgroundPixel(value.R, value.G, value.B);
                // Without a control the native pixel changes, but nothing is marked for redrawing.
                if (m_control != null)
                {
                    m_control.markPixelsDirty();
                    m_control.invalidateFromThread();
                }
                RaisePropertyChangedEvent("BackgroundColor");
            }
        }

        /// <summary>
        /// Shows all enabled tiles: the scene spans the largest one, at the magnification that fits it
        /// in the control (1 without a control).
        /// </summary>
        public void goToHomeView()
        {
            double width = 0;
            double height = 0;
            LTIViewerImageStageManager manager = m_imageStageManager;
            if (manager != null)
            {
                foreach (uint tileId in manager.getTileIds())
                {
                    if (!manager.isTileEnabled(tileId))
                    {
                        continue;
                    }
                    Pipeline pipeline = new Pipeline();
                    pipeline.setInterruptDelegate(m_interrupt);
                    pipeline.setProgressDelegate(m_progress);
                    // Sizes count only when openTile returns 0 and yields a stage, and only then
                    // is the tile closed; the pipeline is disposed every time.
                    if (manager.openTile(tileId, ref pipeline) == 0 && pipeline.ImageStage != null)
                    {
                        // Width and height are maxima taken separately: tiles of 1000x500 and
                        // 800x900 give a 1000x900 scene.
                        width = Math.Max(width, pipeline.ImageStage->getWidth());
                        height = Math.Max(height, pipeline.ImageStage->getHeight());
                        manager.closeTile(tileId, pipeline);
                    }
                    pipeline.Dispose();
                }
            }

            // The magnification stays 1 when there is no control, no tile could be opened or the
            // control has no size.
            double mag = 1.0;
            if (m_control != null && width > 0 && height > 0)
            {
                LTIControlImp* control = m_control.getImp();
                if (control->getWidth() > 0 && control->getHeight() > 0)
                {
                    // Example: a 600x450 control and a 1000x900 scene give min(0.6, 0.5) = 0.5, so
                    // here the height sets the fit.
                    mag = Math.Min(control->getWidth() / width, control->getHeight() / height);
                }
            }
            m_imp->setScene(0, 0, width, height, mag);

            LTIGeomDblPoint center;
            // Observers get the middle of the scene, (500, 450) in the example above, together
            // with the magnification just set.
            center.x = width / 2;
            center.y = height / 2;
            foreach (Observer observer in m_observers)
            {
                observer.onSceneChanged(center, mag);
            }
            if (m_control != null)
            {
                m_control.markPixelsDirty();
                m_control.invalidateFromThread();
            }
        }
    }
}
