/*
 * A TrackBar that can have a transparent background. The constructor enables
 * SupportsTransparentBackColor. When the control is created, the style is applied again and the
 * parent's back colour is copied, so the bar matches its parent.
 */
namespace Kepler
{
    /// <summary>
    /// https://social.msdn.microsoft.com/Forums/vstudio/en-US/f8180060-07a1-435e-a136-9d58b0c1756e/winforms-trackbar-transparancy-issue?forum=csharpgeneral
    /// </summary>
    public class TransparentTrackBar : global::System.Windows.Forms.TrackBar
    {
        public TransparentTrackBar()
        {
            bool returnval = false;
            try
            {
                SetStyle(global::System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
                returnval = true;
            }
            finally
            {
                // Disposes the half-built control if SetStyle threw. The exception still
                // propagates to the caller.
                if (!returnval)
                    this.Dispose(true);
            }
        }

        protected override void OnCreateControl()
        {
            this.SetStyle(global::System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
            // Copies the parent's colour only once, at creation, so later changes to the parent's
            // BackColor are not followed. Without a parent, the default colour stays.
            if (this.Parent != null) { this.BackColor = this.Parent.BackColor;  }
            base.OnCreateControl();
        }
    }
}
