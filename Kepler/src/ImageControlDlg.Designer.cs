using System;
using System.Windows.Forms;

namespace Kepler
{
    partial class ImageControlDlg
    {
        private System.Windows.Forms.Label LabelBlue;
        private System.Windows.Forms.Label LabelGreen;
        private System.Windows.Forms.Label LabelRed;
        private System.Windows.Forms.RadioButton RadioGray;
        private System.Windows.Forms.RadioButton RadioRGB;
        private System.Windows.Forms.GroupBox GroupBandSelection;
        private System.Windows.Forms.ComboBox ComboGray;
        private System.Windows.Forms.ComboBox ComboBlue;
        private System.Windows.Forms.ComboBox ComboGreen;
        private System.Windows.Forms.ComboBox ComboRed;
        private System.Windows.Forms.Label LabelGray;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.Button BtnOkay;
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LabelBlue = new System.Windows.Forms.Label();
            this.LabelGreen = new System.Windows.Forms.Label();
            this.LabelRed = new System.Windows.Forms.Label();
            this.RadioGray = new System.Windows.Forms.RadioButton();
            this.RadioRGB = new System.Windows.Forms.RadioButton();
            this.GroupBandSelection = new System.Windows.Forms.GroupBox();
            this.ComboGray = new System.Windows.Forms.ComboBox();
            this.ComboBlue = new System.Windows.Forms.ComboBox();
            this.ComboGreen = new System.Windows.Forms.ComboBox();
            this.ComboRed = new System.Windows.Forms.ComboBox();
            this.LabelGray = new System.Windows.Forms.Label();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnOkay = new System.Windows.Forms.Button();
            this.GroupBandSelection.SuspendLayout();
            this.SuspendLayout();

            this.LabelBlue.Location = new System.Drawing.Point(26, 90);
            this.LabelBlue.Name = "LabelBlue";
            this.LabelBlue.Size = new System.Drawing.Size(50, 20);
            this.LabelBlue.TabIndex = 4;
            this.LabelBlue.Text = "Blue:";
            this.LabelBlue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.LabelGreen.Location = new System.Drawing.Point(26, 65);
            this.LabelGreen.Name = "LabelGreen";
            this.LabelGreen.Size = new System.Drawing.Size(50, 20);
            this.LabelGreen.TabIndex = 3;
            this.LabelGreen.Text = "Green:";
            this.LabelGreen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.LabelRed.Location = new System.Drawing.Point(26, 40);
            this.LabelRed.Name = "LabelRed";
            this.LabelRed.Size = new System.Drawing.Size(50, 20);
            this.LabelRed.TabIndex = 2;
            this.LabelRed.Text = "Red:";
            this.LabelRed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.RadioGray.Location = new System.Drawing.Point(10, 120);
            this.RadioGray.Name = "RadioGray";
            this.RadioGray.Size = new System.Drawing.Size(130, 24);
            this.RadioGray.TabIndex = 1;
            this.RadioGray.Text = "Display as Grayscale";
            this.RadioGray.CheckedChanged += new System.EventHandler(this.RadioGray_CheckedChanged);


            this.RadioRGB.Location = new System.Drawing.Point(10, 15);
            this.RadioRGB.Name = "RadioRGB";
            this.RadioRGB.Size = new System.Drawing.Size(130, 24);
            this.RadioRGB.TabIndex = 0;
            this.RadioRGB.Text = "Display as RGB";
            this.RadioRGB.CheckedChanged += new System.EventHandler(this.RadioRGB_CheckedChanged);

            this.GroupBandSelection.Controls.Add(this.ComboGray);
            this.GroupBandSelection.Controls.Add(this.ComboBlue);
            this.GroupBandSelection.Controls.Add(this.ComboGreen);
            this.GroupBandSelection.Controls.Add(this.ComboRed);
            this.GroupBandSelection.Controls.Add(this.LabelGray);
            this.GroupBandSelection.Controls.Add(this.LabelBlue);
            this.GroupBandSelection.Controls.Add(this.LabelGreen);
            this.GroupBandSelection.Controls.Add(this.LabelRed);
            this.GroupBandSelection.Controls.Add(this.RadioGray);
            this.GroupBandSelection.Controls.Add(this.RadioRGB);
            this.GroupBandSelection.Location = new System.Drawing.Point(6, 6);
            this.GroupBandSelection.Name = "GroupBandSelection";
            this.GroupBandSelection.Size = new System.Drawing.Size(174, 178);
            this.GroupBandSelection.TabIndex = 5;
            this.GroupBandSelection.TabStop = false;
            this.GroupBandSelection.Text = "Band Selection";

            this.ComboGray.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboGray.Location = new System.Drawing.Point(82, 145);
            this.ComboGray.Name = "ComboGray";
            this.ComboGray.Size = new System.Drawing.Size(80, 21);
            this.ComboGray.TabIndex = 9;
            this.ComboGray.SelectionChangeCommitted += new System.EventHandler(this.ComboGray_SelectionChangeCommitted);


            this.ComboBlue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBlue.Location = new System.Drawing.Point(82, 90);
            this.ComboBlue.Name = "ComboBlue";
            this.ComboBlue.Size = new System.Drawing.Size(80, 21);
            this.ComboBlue.TabIndex = 8;
            this.ComboBlue.SelectionChangeCommitted += new System.EventHandler(this.ComboBlue_SelectionChangeCommitted);


            this.ComboGreen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboGreen.Location = new System.Drawing.Point(82, 65);
            this.ComboGreen.Name = "ComboGreen";
            this.ComboGreen.Size = new System.Drawing.Size(80, 21);
            this.ComboGreen.TabIndex = 7;
            this.ComboGreen.SelectionChangeCommitted += new System.EventHandler(this.ComboGreen_SelectionChangeCommitted);

            this.ComboRed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboRed.Location = new System.Drawing.Point(82, 40);
            this.ComboRed.Name = "ComboRed";
            this.ComboRed.Size = new System.Drawing.Size(80, 21);
            this.ComboRed.TabIndex = 6;
            this.ComboRed.SelectionChangeCommitted += new System.EventHandler(this.ComboRed_SelectionChangeCommitted);

            this.LabelGray.Location = new System.Drawing.Point(26, 145);
            this.LabelGray.Name = "LabelGray";
            this.LabelGray.Size = new System.Drawing.Size(50, 20);
            this.LabelGray.TabIndex = 5;
            this.LabelGray.Text = "Gray:";
            this.LabelGray.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(106, 194);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 4;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);

            this.BtnOkay.Location = new System.Drawing.Point(23, 194);
            this.BtnOkay.Name = "BtnOkay";
            this.BtnOkay.Size = new System.Drawing.Size(75, 23);
            this.BtnOkay.TabIndex = 3;
            this.BtnOkay.Text = "OK";
            this.BtnOkay.UseVisualStyleBackColor = true;
            this.BtnOkay.Click += new System.EventHandler(this.BtnOkay_Click);

            this.CancelButton = this.BtnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(186, 223);
            this.Controls.Add(this.GroupBandSelection);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOkay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImageControlDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Image Control";
            this.Load += new System.EventHandler(this.ImageControlDlg_Load);
            this.GroupBandSelection.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
