using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Kepler
{
    public partial class AboutBox : Form
    {
        private Label LabelSpecialProductName;
        private Label LabelCopyright;
        private Label LabelTelveLix;
        private Label LabelProductName;
        private Label LabelVersion;
        private LinkLabel TelveLixLink;
        private Button CloseButton;
        private PictureBox ProductImage;
        private Container components;

        public static bool bINTERNALSPLASHENABLED = true;

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // When disposing is false, the call comes from finalization, so the managed components
            // are left alone and only the base class cleans up.
            if (disposing)
            {
                // The finally makes base.Dispose run even if disposing the components throws.
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Runs InitializeComponent first, then overwrites most of the designer texts, so changes
        /// made in the designer to those labels are not what users see.
        /// </summary>
        public AboutBox()
        {
            bool flag = false;
            try
            {
                this.InitializeComponent();
                // This must follow InitializeComponent, because it replaces the image loaded there
                // with the one from SplashScreen's resources.
                this.ProductImage.Image = (Image)(new ResourceManager(typeof(SplashScreen))).GetObject("PictureBoxSplash.Image");
                this.LabelProductName.Text = Strings.GetString("APP_NAME");
                // bio is checked before bin, so the trial texts win when both are true.
                if (!Module1.bio())
                {
                    if (!Module1.bin())
                    {
                        // When neither flag is set, the plain title is used and the special-name
                        // label is hidden instead of left showing its designer text.
                        this.Text = Strings.GetString("ABOUT_APP_NAME");
                        this.LabelSpecialProductName.Visible = false;
                    }
                    else
                    {
                        this.Text = Strings.GetString("ABOUT_APP_NAME_UNLIMITED");
                        this.LabelSpecialProductName.Text = Strings.GetString("ABOUT_UNLIMITED");
                        this.LabelSpecialProductName.Visible = true;
                    }
                }
                else
                {
                    this.Text = Strings.GetString("ABOUT_APP_NAME_TRIAL");
                    this.LabelSpecialProductName.Text = Strings.GetString("ABOUT_TRIAL");
                    this.LabelSpecialProductName.Visible = true;
                }
                // The label's current text, "Version:" from InitializeComponent, becomes the {0}
                // prefix, so the format relies on that design-time value.
                Label labelVersion = this.LabelVersion;
                string text = labelVersion.Text;
                object[] majorVersion = new object[] { text, "10.0.0.5011", "default", null };
                // Empty when bip is false, so {3} adds nothing.
                majorVersion[3] = (!Module1.bip() ? "" : "\r\nRemote Edition");
                // Gives, for example, "Version: 10.0.0.5011.default (64-bit)", with the remote
                // note breaking the line before "(64-bit)".
                labelVersion.Text = string.Format("{0} {1}.{2}{3} (64-bit)", majorVersion);
                this.LabelCopyright.Text = Strings.GetString("TELVELIX_COPYRIGHT");
                flag = true;
            }
            finally
            {
                // Any exception before flag is set leaves a half-built form, so it is disposed
                // here before the exception propagates.
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Opens the vendor's site, whose address is the link's own text.
        /// </summary>
        private void TelveLixLink_Click(object sender, EventArgs e)
        {
            // The link is marked visited before the launch, so it shows as visited even when
            // starting the process fails.
            this.TelveLixLink.LinkVisited = true;
            try
            {
                System.Diagnostics.Process.Start(this.TelveLixLink.Text);
            }
            catch (Exception ex)
            {
                // Failures are reported with the form's title as the caption and are not rethrown.
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void DisposeComponents()
        {
            // The null check makes disposal harmless when no components container exists.
            if (this.components != null)
            {
                ((IDisposable)this.components).Dispose();
            }
        }

        /// <summary>
        /// BeginInit and SuspendLayout are matched by EndInit and ResumeLayout(false) at the end,
        /// so layout is deferred until every property is set. CloseButton returns
        /// DialogResult.Cancel and is also the form's CancelButton, so pressing Escape closes the
        /// dialog the same way.
        /// </summary>
        private void InitializeComponent()
        {
            this.LabelSpecialProductName = new Label();
            this.LabelCopyright = new Label();
            this.LabelTelveLix = new Label();
            this.LabelProductName = new Label();
            this.LabelVersion = new Label();
            this.TelveLixLink = new LinkLabel();
            this.CloseButton = new Button();
            this.ProductImage = new PictureBox();
            ((ISupportInitialize)this.ProductImage).BeginInit();
            base.SuspendLayout();
            this.LabelSpecialProductName.Location = new Point(12, 333);
            this.LabelSpecialProductName.Name = "LabelSpecialProductName";
            this.LabelSpecialProductName.Size = new Size(200, 20);
            this.LabelSpecialProductName.TabIndex = 16;
            this.LabelSpecialProductName.Text = "Kepler Sepcial Name";
            this.LabelSpecialProductName.TextAlign = ContentAlignment.MiddleLeft;
            this.LabelCopyright.Location = new Point(234, 315);
            this.LabelCopyright.Name = "LabelCopyright";
            this.LabelCopyright.Size = new Size(200, 100);
            this.LabelCopyright.TabIndex = 14;
            this.LabelCopyright.Text = "Copyright text";
            this.LabelTelveLix.Location = new Point(12, 425);
            this.LabelTelveLix.Name = "LabelTelveLix";
            this.LabelTelveLix.Size = new Size(200, 20);
            this.LabelTelveLix.TabIndex = 12;
            this.LabelTelveLix.Text = "Example Vendor";
            this.LabelTelveLix.TextAlign = ContentAlignment.MiddleLeft;
            this.LabelProductName.Location = new Point(12, 315);
            this.LabelProductName.Name = "LabelProductName";
            this.LabelProductName.Size = new Size(200, 20);
            this.LabelProductName.TabIndex = 10;
            this.LabelProductName.Text = "Kepler";
            this.LabelProductName.TextAlign = ContentAlignment.MiddleLeft;
            this.LabelVersion.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            this.LabelVersion.Location = new Point(12, 360);
            this.LabelVersion.Name = "LabelVersion";
            this.LabelVersion.Size = new Size(151, 62);
            this.LabelVersion.TabIndex = 11;
            this.LabelVersion.Text = "Version:";
            this.LabelVersion.TextAlign = ContentAlignment.MiddleLeft;
            this.TelveLixLink.LinkArea = new LinkArea(0, 25);
            this.TelveLixLink.Location = new Point(12, 443);
            this.TelveLixLink.Name = "TelveLixLink";
            this.TelveLixLink.Size = new Size(200, 20);
            this.TelveLixLink.TabIndex = 13;
            this.TelveLixLink.TabStop = true;
            this.TelveLixLink.Text = "http://www.vendor.example";
            this.TelveLixLink.TextAlign = ContentAlignment.MiddleLeft;
            this.TelveLixLink.Click += new EventHandler(this.TelveLixLink_Click);
            this.CloseButton.DialogResult = DialogResult.Cancel;
            this.CloseButton.Location = new Point(407, 442);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new Size(75, 23);
            this.CloseButton.TabIndex = 8;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.ProductImage.BorderStyle = BorderStyle.FixedSingle;
            this.ProductImage.Image = (Image)(new ComponentResourceManager(typeof(AboutBox))).GetObject("ProductImage.Image");
            this.ProductImage.Location = new Point(0, 0);
            this.ProductImage.Name = "ProductImage";
            this.ProductImage.Size = new Size(500, 270);
            this.ProductImage.SizeMode = PictureBoxSizeMode.CenterImage;
            this.ProductImage.TabIndex = 9;
            this.ProductImage.TabStop = false;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.CloseButton;
            base.ClientSize = new Size(494, 480);
            base.Controls.Add(this.LabelSpecialProductName);
            base.Controls.Add(this.LabelCopyright);
            base.Controls.Add(this.LabelTelveLix);
            base.Controls.Add(this.LabelProductName);
            base.Controls.Add(this.LabelVersion);
            base.Controls.Add(this.TelveLixLink);
            base.Controls.Add(this.CloseButton);
            base.Controls.Add(this.ProductImage);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AboutBox";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About Kepler";
            ((ISupportInitialize)this.ProductImage).EndInit();
            base.ResumeLayout(false);
        }
    }
}
