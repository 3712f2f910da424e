// Stand-in for the outside SearchTextBoxControl library: a WPF text box that shows a grey hint
// (LabelText) while it is empty.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SearchTextBoxControl
{
    public class SearchTextBox : TextBox
    {
        public static readonly DependencyProperty LabelTextProperty =
            DependencyProperty.Register("LabelText", typeof(string), typeof(SearchTextBox),
                new PropertyMetadata(string.Empty, (d, e) => ((SearchTextBox)d).UpdateHint()));

        private Brush _background;

        public SearchTextBox()
        {
            TextChanged += (s, e) => UpdateHint();
            Loaded += (s, e) => UpdateHint();
        }

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// While the box is empty its background shows the hint; typed text restores the normal
        /// background.
        /// </summary>
        private void UpdateHint()
        {
            if (_background == null && !(Background is VisualBrush))
            {
                _background = Background;
            }
            if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(LabelText))
            {
                var hint = new TextBlock
                {
                    Text = LabelText,
                    Foreground = Brushes.Gray,
                    Margin = new Thickness(3, 1, 0, 0),
                    Background = _background
                };
                Background = new VisualBrush(hint)
                {
                    Stretch = Stretch.None,
                    AlignmentX = AlignmentX.Left,
                    AlignmentY = AlignmentY.Center
                };
            }
            else
            {
                Background = _background;
            }
        }
    }
}
