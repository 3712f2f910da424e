/*
 * Draws the crop rectangle over the preview and turns mouse drags into crop edges in ground units.
 * Because the overlay takes no hit tests, it listens to mouse events on its visual parent. It
 * converts between overlay pixels and ground coordinates from the model's image extents and its
 * own size. A drag writes straight into the model's RectangleCroppingParams. Property changes on
 * the model, or on whichever rectangle object the model holds at the moment, make it redraw.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using TelveLix.RasterViewer;
using TelveLix.Types;

namespace gxcommon_wpf
{
    /// <summary>
    /// Drawn over the cropping preview: shows the crop rectangle, reports the ground position
    /// under the mouse and, while the viewer's crop action is chosen, sets the rectangle by
    /// dragging. Ground and overlay positions are related by the image's home view (the whole
    /// image centred in the overlay).
    /// </summary>
    public class CroppingOverlay : FrameworkElement
    {
        private CroppingDialogViewModel _model;
        private INotifyPropertyChanged _cropParams;
        private UIElement _mouseSource;
        /// <summary>
        /// Ground point where the current drag began. It is null when no drag is under way, and it
        /// is set only by a left press in a rectangle mode while the viewer's crop action is
        /// chosen.
        /// </summary>
        private Point? _dragStart;

        public CroppingOverlay()
        {
            // Mouse input goes to the viewer underneath; the overlay follows it through its parent.
            IsHitTestVisible = false;
        }

        public LTIMultiImageStageViewerX Viewer { get; set; }

        public CroppingDialogViewModel Model
        {
            get => _model;
            set
            {
                // Unhooking the old model stops it from redrawing this overlay after it has been
                // replaced.
                if (_model != null)
                {
                    _model.PropertyChanged -= ModelChanged;
                }
                _model = value;
                if (_model != null)
                {
                    _model.PropertyChanged += ModelChanged;
                }
                // The new model may hold a different rectangle object, so the subscription to it
                // is moved as well.
                FollowCropParams();
                InvalidateVisual();
            }
        }

        private void ModelChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any model change may have swapped the RectangleCroppingParams object, so the
            // subscription is checked before redrawing.
            FollowCropParams();
            InvalidateVisual();
        }

        /// <summary>Redraws on changes of the rectangle the model currently edits.</summary>
        private void FollowCropParams()
        {
            INotifyPropertyChanged cropParams = _model?.RectangleCroppingParams;
            // When the object is unchanged, returning early keeps the handler from being added a
            // second time.
            if (ReferenceEquals(cropParams, _cropParams)) return;
            if (_cropParams != null)
            {
                _cropParams.PropertyChanged -= ModelChanged;
            }
            _cropParams = cropParams;
            if (_cropParams != null)
            {
                _cropParams.PropertyChanged += ModelChanged;
            }
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            if (_mouseSource != null)
            {
                _mouseSource.PreviewMouseLeftButtonDown -= SourceMouseDown;
                _mouseSource.PreviewMouseMove -= SourceMouseMove;
                _mouseSource.PreviewMouseLeftButtonUp -= SourceMouseUp;
            }
            // The Preview events tunnel, so the parent sees each press and move before the element
            // under the mouse handles it.
            _mouseSource = VisualParent as UIElement;
            if (_mouseSource != null)
            {
                _mouseSource.PreviewMouseLeftButtonDown += SourceMouseDown;
                _mouseSource.PreviewMouseMove += SourceMouseMove;
                _mouseSource.PreviewMouseLeftButtonUp += SourceMouseUp;
            }
        }

        private bool IsRectangleMode =>
            _model != null &&
            (_model.SelectedCroppingMode == CroppingDialogViewModel.CroppingMode.RectangleCornerPoint ||
             _model.SelectedCroppingMode == CroppingDialogViewModel.CroppingMode.RectangleCenterPoint);

        private void SourceMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (IsRectangleMode && Viewer != null && Viewer.Action == LTIViewerAction.CenterAndZoomRect)
            {
                _dragStart = ToGround(e.GetPosition(this));
            }
        }

        private void SourceMouseMove(object sender, MouseEventArgs e)
        {
            if (_model == null) return;
            Point ground = ToGround(e.GetPosition(this));
            // The ground position is reported on every move, with or without a drag.
            _model.MouseLocation = ground;
            // Checking the button as well stops edits when a release was never seen by the up
            // handler.
            if (_dragStart.HasValue && e.LeftButton == MouseButtonState.Pressed)
            {
                var crop = _model.RectangleCroppingParams;
                // The edges are ordered so the rectangle stays valid in any drag direction, and
                // ground Y grows upwards, so Top takes the larger Y. For example, a start of (100,
                // 50) and a current point of (60, 80) give Left 60, Right 100, Top 80 and Bottom
                // 50.
                crop.Left = Math.Min(_dragStart.Value.X, ground.X);
                crop.Right = Math.Max(_dragStart.Value.X, ground.X);
                crop.Top = Math.Max(_dragStart.Value.Y, ground.Y);
                crop.Bottom = Math.Min(_dragStart.Value.Y, ground.Y);
            }
        }

        private void SourceMouseUp(object sender, MouseButtonEventArgs e)
        {
            _dragStart = null;
        }

        /// <summary>Overlay pixels per ground unit and the image's top-left corner in the overlay.</summary>
        private bool GetHomeView(out double scale, out double originX, out double originY)
        {
            scale = originX = originY = 0;
            if (_model == null) return false;
            double groundWidth = Math.Abs(_model.ImageRight - _model.ImageLeft);
            double groundHeight = Math.Abs(_model.ImageTop - _model.ImageBottom);
            // Empty image extents or an overlay that is not yet laid out give no view, which keeps
            // the divisions below from using zero.
            if (groundWidth <= 0 || groundHeight <= 0 || ActualWidth <= 0 || ActualHeight <= 0) return false;
            // For example, an image 1000 by 500 ground units in a 400 by 400 overlay gets scale
            // min(0.4, 0.8) = 0.4. It then fills 400 by 200 pixels, with originX 0 and originY
            // 100.
            scale = Math.Min(ActualWidth / groundWidth, ActualHeight / groundHeight);
            originX = (ActualWidth - groundWidth * scale) / 2;
            originY = (ActualHeight - groundHeight * scale) / 2;
            return true;
        }

        private Point ToGround(Point position)
        {
            // Without a home view the result is (0, 0).
            if (!GetHomeView(out double scale, out double originX, out double originY)) return new Point();
            // Overlay Y runs down from the image's upper edge. With the example scale, image left
            // 0 and upper edge 500, the pixel (200, 200) maps to ground (500, 250).
            return new Point(_model.ImageLeft + (position.X - originX) / scale,
                             Math.Max(_model.ImageTop, _model.ImageBottom) - (position.Y - originY) / scale);
        }

        private Point ToOverlay(double x, double y)
        {
            // The result is not checked, because this is only reached from OnRender after
            // GetHomeView has succeeded.
            GetHomeView(out double scale, out double originX, out double originY);
            return new Point(originX + (x - _model.ImageLeft) * scale,
                             originY + (Math.Max(_model.ImageTop, _model.ImageBottom) - y) * scale);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (!IsRectangleMode || !GetHomeView(out _, out _, out _)) return;
            var crop = _model.RectangleCroppingParams;
            // A Rect built from two corners orders them itself, so any edge values draw correctly.
            var rect = new Rect(ToOverlay(crop.Left, crop.Top), ToOverlay(crop.Right, crop.Bottom));
            // A null FillBrush draws no fill, and a null LineBrush falls back to a red outline.
            drawingContext.DrawRectangle(_model.FillBrush, new Pen(_model.LineBrush ?? Brushes.Red, 1), rect);
        }
    }
}
