/*
 * A dialog for choosing the black, white or custom RGB mask colour of one area of interest. The
 * constructor reads the area's current colour into the radio buttons and red, green and blue
 * boxes, with m_bIgnoreHandlers raised so that this setup does not count as an edit. The text,
 * radio and colour-picker handlers then set m_bDirty. OK runs ValidateAndSave, which writes to the
 * area only when m_bDirty is set, and closes the dialog only if that succeeds. Cancel closes
 * without writing.
 */
using System;
namespace Kepler
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public partial class AOIMaskColorDlg : Form
	{
		private GroupBox GroupMaskColor;
		private Button ButtonColorPicker;
		private TextBox EditRed;
		private Label LabelRed;
		private TextBox EditGreen;
		private Label LabelGreen;
		private TextBox EditBlue;
		private Label LabelBlue;
		private RadioButton RadioCustom;
		private RadioButton RadioWhite;
		private RadioButton RadioBlack;
		private Button BtnCancel;
		private Button BtnOK;
		private System.ComponentModel.Container components;
		/// <summary>
		/// When false, ValidateAndSave writes nothing and still returns true, so OK closes the
		/// dialog and leaves the area as it was.
		/// </summary>
		private bool m_bDirty;
		/// <summary>
		/// While true, text and radio changes do not mark the dialog dirty.
		/// </summary>
		private bool m_bIgnoreHandlers;
		private bool m_bHasBackground;
		private bool m_bHasTransparency;
		private bool m_bIsRGB;
		private AreaOfInterestObject m_pAOI;
		
		/// <summary>
		/// Edits the mask colour of one area of interest. A custom colour needs an RGB image, so the
		/// Custom choice is offered only when bIsRGB is set.
		/// </summary>
		public unsafe AOIMaskColorDlg(AreaOfInterestObject pAOI, bool bHasBackground, bool bHasTransparency, bool bIsRGB)
		{
			// The controls are created here, so this call must come before any of them is touched
			// below.
			InitializeComponent();
			Icon = Globals.GetIcon();

			m_pAOI = pAOI;
			m_bHasBackground = bHasBackground;
			m_bHasTransparency = bHasTransparency;
			m_bIsRGB = bIsRGB;
			m_bDirty = false;

			// Setting Checked below raises MaskColorChanged, which would otherwise mark the dialog
			// dirty before the user does anything.
			m_bIgnoreHandlers = true;
			RadioCustom.Enabled = m_bIsRGB;
			EditRed.Text = "0";
			EditGreen.Text = "0";
			EditBlue.Text = "0";

			GeoEngineCLR.MAOIParams aoi = (m_pAOI != null && m_pAOI.aoi != null) ? GeoEngineCLR.MAOIParams.wrap(m_pAOI.aoi, false) : null;
			// With no area or no parameters, the dialog shows Black.
			GeoEngineCLR.MAOIParams.MaskColorType eiColor = (aoi != null) ? aoi.MaskColor : GeoEngineCLR.MAOIParams.MaskColorType.Black;
			// A stored Custom colour on an image that is not RGB falls to the last branch and
			// shows as Black.
			if (eiColor == GeoEngineCLR.MAOIParams.MaskColorType.Custom && m_bIsRGB)
			{
				RadioCustom.Checked = true;
				GeoEngineCLR.MPixel pixel = aoi.MaskPixel;
				// A pixel with fewer than three bands leaves the boxes at "0".
				if (pixel != null && pixel.getImp() != null && pixel.getImp()->getNumBands() >= 3)
				{
					// The cast drops any fraction, so a sample of 200.7 shows as 200.
					EditRed.Text = Convert.ToString((int)pixel.getImp()->GetSampleRef(0).getValue());
					EditGreen.Text = Convert.ToString((int)pixel.getImp()->GetSampleRef(1).getValue());
					EditBlue.Text = Convert.ToString((int)pixel.getImp()->GetSampleRef(2).getValue());
				}
			}
			else if (eiColor == GeoEngineCLR.MAOIParams.MaskColorType.White)
			{
				RadioWhite.Checked = true;
			}
			else
			{
				RadioBlack.Checked = true;
			}
			// Sets the group's state directly so that it matches the chosen radio even if the
			// event path above did not set it.
			GroupMaskColor.Enabled = RadioCustom.Enabled && RadioCustom.Checked;
			m_bIgnoreHandlers = false;
		}

		/// <summary>
		/// Writes the chosen colour into the area of interest. A custom colour needs three values
		/// from 0 to 255; otherwise the box at fault gets the focus and nothing is written.
		/// </summary>
		private unsafe bool ValidateAndSave()
		{
			// With no area to write to, this also returns true, so OK still closes.
			if (!m_bDirty || m_pAOI == null || m_pAOI.aoi == null)
				return true;

			GeoEngineCLR.MAOIParams aoi = GeoEngineCLR.MAOIParams.wrap(m_pAOI.aoi, false);
			if (RadioCustom.Enabled && RadioCustom.Checked)
			{
				int[] rgb = new int[3];
				TextBox[] edits = { EditRed, EditGreen, EditBlue };
				for (int i = 0; i < 3; i++)
				{
					// The boxes are checked in the order red, green, blue, and the first bad one
					// stops the save. For example, red "10", green "300" and blue "" puts the
					// focus on green, and the empty blue box is never reached.
					if (!int.TryParse(edits[i].Text, out rgb[i]) || rgb[i] < 0 || rgb[i] > 255)
					{
						Module1.ShowMessage(Strings.GetString("VAL_INVALIDMASKCOLOR_MSG"), true);
						edits[i].Focus();
						edits[i].SelectAll();
						return false;
					}
				}

				TelveLix.LTIPixel* pixel = (TelveLix.LTIPixel*)global::Module1.@new(24uL);
				*pixel = new TelveLix.LTIPixel(LTIColorSpace.RGB, 3, LTIDataType.LTI_DATATYPE_UINT8, null);
				for (int i = 0; i < 3; i++)
					pixel->GetSampleRef(i).SetV(rgb[i]);

				// The area keeps its own copy of the pixel.
				GeoEngineCLR.MPixel maskPixel = GeoEngineCLR.MPixel.wrap(pixel, true);
				// MaskPixel and MaskColor are set separately, so choosing Black or White later
				// leaves the stored pixel in place but unused.
				aoi.MaskPixel = maskPixel;
				maskPixel.Dispose();
				aoi.MaskColor = GeoEngineCLR.MAOIParams.MaskColorType.Custom;
			}
			else if (RadioWhite.Checked)
			{
				aoi.MaskColor = GeoEngineCLR.MAOIParams.MaskColorType.White;
			}
			else
			{
				aoi.MaskColor = GeoEngineCLR.MAOIParams.MaskColorType.Black;
			}
			return true;
		}

		/// <summary>
		/// Does nothing while components is null.
		/// </summary>
		private void DisposeComponents()
		{
			var container = components;
			if (container != null)
			{
				((IDisposable)container).Dispose();
			}
		}
		
		private void InitializeComponent()
		{
			GroupMaskColor = new GroupBox();
			ButtonColorPicker = new Button();
			EditRed = new TextBox();
			LabelRed = new Label();
			EditGreen = new TextBox();
			LabelGreen = new Label();
			EditBlue = new TextBox();
			LabelBlue = new Label();
			RadioCustom = new RadioButton();
			RadioWhite = new RadioButton();
			RadioBlack = new RadioButton();
			BtnCancel = new Button();
			BtnOK = new Button();
			GroupMaskColor.SuspendLayout();
			SuspendLayout();
			GroupMaskColor.Controls.Add(ButtonColorPicker);
			GroupMaskColor.Controls.Add(EditRed);
			GroupMaskColor.Controls.Add(LabelRed);
			GroupMaskColor.Controls.Add(EditGreen);
			GroupMaskColor.Controls.Add(LabelGreen);
			GroupMaskColor.Controls.Add(EditBlue);
			GroupMaskColor.Controls.Add(LabelBlue);
			System.Drawing.Point groupLocation = new System.Drawing.Point(14, 88);
			GroupMaskColor.Location = groupLocation;
			GroupMaskColor.Name = "GroupMaskColor";
			System.Drawing.Size groupSize = new System.Drawing.Size(211, 104);
			GroupMaskColor.Size = groupSize;
			GroupMaskColor.TabIndex = 41;
			GroupMaskColor.TabStop = false;
			GroupMaskColor.Text = "Mask Color";
			System.Drawing.Point pickerLocation = new System.Drawing.Point(108, 20);
			ButtonColorPicker.Location = pickerLocation;
			ButtonColorPicker.Name = "ButtonColorPicker";
			System.Drawing.Size pickerSize = new System.Drawing.Size(90, 20);
			ButtonColorPicker.Size = pickerSize;
			ButtonColorPicker.TabIndex = 32;
			ButtonColorPicker.Text = "Color Picker...";
			ButtonColorPicker.UseVisualStyleBackColor = true;
			ButtonColorPicker.Click += ButtonColorPicker_Click;
			System.Drawing.Point editRedLocation = new System.Drawing.Point(52, 20);
			EditRed.Location = editRedLocation;
			EditRed.Name = "EditRed";
			System.Drawing.Size editRedSize = new System.Drawing.Size(40, 20);
			EditRed.Size = editRedSize;
			EditRed.TabIndex = 27;
			EditRed.TextChanged += ColorTextChanged;
			EditRed.KeyPress += CustomColorKeyPress;
			System.Drawing.Point labelRedLocation = new System.Drawing.Point(10, 18);
			LabelRed.Location = labelRedLocation;
			LabelRed.Name = "LabelRed";
			System.Drawing.Size labelRedSize = new System.Drawing.Size(40, 20);
			LabelRed.Size = labelRedSize;
			LabelRed.TabIndex = 26;
			LabelRed.Text = "Red:";
			LabelRed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			System.Drawing.Point editGreenLocation = new System.Drawing.Point(52, 48);
			EditGreen.Location = editGreenLocation;
			EditGreen.Name = "EditGreen";
			System.Drawing.Size editGreenSize = new System.Drawing.Size(40, 20);
			EditGreen.Size = editGreenSize;
			EditGreen.TabIndex = 29;
			EditGreen.TextChanged += ColorTextChanged;
			EditGreen.KeyPress += CustomColorKeyPress;
			System.Drawing.Point labelGreenLocation = new System.Drawing.Point(10, 46);
			LabelGreen.Location = labelGreenLocation;
			LabelGreen.Name = "LabelGreen";
			System.Drawing.Size labelGreenSize = new System.Drawing.Size(40, 20);
			LabelGreen.Size = labelGreenSize;
			LabelGreen.TabIndex = 28;
			LabelGreen.Text = "Green:";
			LabelGreen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			System.Drawing.Point editBlueLocation = new System.Drawing.Point(52, 76);
			EditBlue.Location = editBlueLocation;
			EditBlue.Name = "EditBlue";
			System.Drawing.Size editBlueSize = new System.Drawing.Size(40, 20);
			EditBlue.Size = editBlueSize;
			EditBlue.TabIndex = 31;
			EditBlue.TextChanged += ColorTextChanged;
			EditBlue.KeyPress += CustomColorKeyPress;
			System.Drawing.Point labelBlueLocation = new System.Drawing.Point(10, 74);
			LabelBlue.Location = labelBlueLocation;
			LabelBlue.Name = "LabelBlue";
			System.Drawing.Size labelBlueSize = new System.Drawing.Size(40, 20);
			LabelBlue.Size = labelBlueSize;
			LabelBlue.TabIndex = 30;
			LabelBlue.Text = "Blue:";
			LabelBlue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			System.Drawing.Point customLocation = new System.Drawing.Point(12, 60);
			RadioCustom.Location = customLocation;
			RadioCustom.Name = "RadioCustom";
			System.Drawing.Size customSize = new System.Drawing.Size(104, 24);
			RadioCustom.Size = customSize;
			RadioCustom.TabIndex = 40;
			RadioCustom.Text = "Custom";
			RadioCustom.CheckedChanged += MaskColorChanged;
			System.Drawing.Point whiteLocation = new System.Drawing.Point(12, 35);
			RadioWhite.Location = whiteLocation;
			RadioWhite.Name = "RadioWhite";
			System.Drawing.Size whiteSize = new System.Drawing.Size(104, 24);
			RadioWhite.Size = whiteSize;
			RadioWhite.TabIndex = 37;
			RadioWhite.Text = "White";
			RadioWhite.CheckedChanged += MaskColorChanged;
			System.Drawing.Point blackLocation = new System.Drawing.Point(12, 10);
			RadioBlack.Location = blackLocation;
			RadioBlack.Name = "RadioBlack";
			System.Drawing.Size blackSize = new System.Drawing.Size(104, 24);
			RadioBlack.Size = blackSize;
			RadioBlack.TabIndex = 36;
			RadioBlack.Text = "Black";
			RadioBlack.CheckedChanged += MaskColorChanged;
			BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			BtnCancel.DialogResult = DialogResult.Cancel;
			System.Drawing.Point cancelLocation = new System.Drawing.Point(150, 214);
			BtnCancel.Location = cancelLocation;
			BtnCancel.Name = "BtnCancel";
			System.Drawing.Size cancelSize = new System.Drawing.Size(75, 23);
			BtnCancel.Size = cancelSize;
			BtnCancel.TabIndex = 35;
			BtnCancel.Text = "Cancel";
			BtnCancel.UseVisualStyleBackColor = true;
			BtnCancel.Click += BtnCancel_Click;
			BtnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			System.Drawing.Point okLocation = new System.Drawing.Point(67, 214);
			BtnOK.Location = okLocation;
			BtnOK.Name = "BtnOK";
			System.Drawing.Size okSize = new System.Drawing.Size(75, 23);
			BtnOK.Size = okSize;
			BtnOK.TabIndex = 34;
			BtnOK.Text = "OK";
			BtnOK.UseVisualStyleBackColor = true;
			BtnOK.Click += BtnOK_Click;
			var scaleDimensions = new SizeF(6f, 13f);
			AutoScaleDimensions = scaleDimensions;
			AutoScaleMode = AutoScaleMode.Font;
			var clientSize = new Size(238, 245);
			ClientSize = clientSize;
			Controls.Add(GroupMaskColor);
			Controls.Add(RadioCustom);
			Controls.Add(RadioWhite);
			Controls.Add(RadioBlack);
			Controls.Add(BtnCancel);
			Controls.Add(BtnOK);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = nameof(AOIMaskColorDlg);
			StartPosition = FormStartPosition.CenterParent;
			Text = "AOI Mask Color";
			GroupMaskColor.ResumeLayout(false);
			GroupMaskColor.PerformLayout();
			ResumeLayout(false);
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			// ValidateAndSave is not called on this path, so any edits are discarded.
			base.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void BtnOK_Click(object sender, EventArgs e)
		{
			bool flag = true;
			// The dialog closes only when ValidateAndSave succeeds. Otherwise it stays open with
			// no result set.
			if (ValidateAndSave() == flag)
			{
				base.DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void ButtonColorPicker_Click(object sender, EventArgs e)
		{
			using (ColorDialog colorDialog = new ColorDialog())
			{
				colorDialog.AnyColor = true;
				colorDialog.FullOpen = true;
				if (colorDialog.ShowDialog() == DialogResult.OK)
				{
					// Colour components are bytes, so each box gets decimal digits in the range 0
					// to 255.
					EditRed.Text = Convert.ToString(colorDialog.Color.R);
					EditGreen.Text = Convert.ToString(colorDialog.Color.G);
					EditBlue.Text = Convert.ToString(colorDialog.Color.B);
					// Set directly because the Text assignments above reach ColorTextChanged,
					// which leaves the flag alone while m_bIgnoreHandlers is true.
					m_bDirty = true;
				}
			}
		}

		private void ColorTextChanged(object sender, System.EventArgs e)
		{
			if (!m_bIgnoreHandlers)
			{
				m_bDirty = true;
			}
		}

		private void CustomColorKeyPress(object sender, KeyPressEventArgs e)
		{
			Module1.AllowOnlyDigitKeys(sender, e);
		}

		private void MaskColorChanged(object sender, EventArgs e)
		{
			bool flag = true;
			byte b;
			// The red, green and blue boxes are usable only while Custom is both enabled and
			// checked. Black or White disables them.
			if (RadioCustom.Enabled && RadioCustom.Checked)
			{
				b = 1;
			}
			else
			{
				b = 0;
			}
			GroupMaskColor.Enabled = (b != 0);
			// Setting Checked on one radio also clears the other, so a single click can run this
			// handler twice. Both runs give the same result.
			if (m_bIgnoreHandlers != flag)
			{
				m_bDirty = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					// base.Dispose still runs if disposing the container throws.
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
	}
}
