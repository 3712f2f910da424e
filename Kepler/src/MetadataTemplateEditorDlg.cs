/*
 * Edits one metadata template in a form: user tags in a two-column Name/Value grid, plus six
 * numeric image tags and a coordinate-reference WKT, each turned on by its own checkbox. The
 * constructor wraps the caller's MetadataProps pointer in a MetadataTemplate kept in m_pMetadata.
 * On Load, PopulateControls copies that template into the controls. Apply and Save Template run
 * ValidateData and then SaveControls, which writes the controls back. Both directions use NaN for
 * an unset number and null for an unset WKT. Load and Save Template hand m_pMetadata by ref to a
 * browser dialog, and m_bDirty records text edits since Load finished or since the last successful
 * save.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TelveLix;

namespace Kepler
{
    public partial class MetadataTemplateEditorDlg : Form
    {
        /// <summary>
        /// Takes a raw MetadataProps pointer and passes it to a new MetadataTemplate, which stores
        /// the metadata for the rest of the dialog's life.
        /// </summary>
        public unsafe MetadataTemplateEditorDlg(MetadataProps* pMetadata)
        {
            try
            {
                //
                // Initialize Dialog
                //
                this.InitializeComponent();

                // Every later read and write of the caller's metadata goes through this object,
                // not through the raw pointer, so GetMetadataProps and SaveControls both depend on
                // it being set here.
                this.m_pMetadata = new Kepler.MetadataTemplate();
                this.m_pMetadata.SetMetadataProps(pMetadata);

                // Both flags start false here, and the Load handler sets them again around the
                // first fill of the controls.
                this.m_bDirty = false;
                this.m_bIgnoreChange = false;
            }
            catch
            {
                // If setup fails, the form is disposed before the exception is rethrown, so a
                // half-built form does not keep its handle and components.
                base.Dispose(true);
                // A bare throw rethrows the original exception with its stack trace, after the
                // form has been disposed.
                throw;
            }
        }

        // -------------------------------------------------------------
        // Dialog Overrides
        // -------------------------------------------------------------

        #region Dialog Overrides

        private void DisposeManagedResources()
        {
            // InitializeComponent here never assigns components, so this check is what stops the
            // Dispose call below from failing on null.
            if (this.components != null)
            {
                this.components.Dispose();
            }

            if (this.m_pMetadata != null)
            {
                // If this call throws, the field is left set, but Dispose(bool) still reaches
                // base.Dispose(true) through its finally.
                this.m_pMetadata.Dispose();
            }

            // Clearing the field makes a second Dispose a no-op and makes GetMetadataProps return
            // null afterwards.
            this.m_pMetadata = null;
        }


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.BtnApply = new System.Windows.Forms.Button();
            this.BtnClose = new System.Windows.Forms.Button();
            this.ChkDRMax = new System.Windows.Forms.CheckBox();
            this.ChkDRMin = new System.Windows.Forms.CheckBox();
            this.ChkYRes = new System.Windows.Forms.CheckBox();
            this.ChkXRes = new System.Windows.Forms.CheckBox();
            this.DataGridUserTags = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EditXRes = new System.Windows.Forms.TextBox();
            this.EditYRes = new System.Windows.Forms.TextBox();
            this.EditXOrigin = new System.Windows.Forms.TextBox();
            this.EditYOrigin = new System.Windows.Forms.TextBox();
            this.EditDRMin = new System.Windows.Forms.TextBox();
            this.EditDRMax = new System.Windows.Forms.TextBox();
            this.GroupCRS = new System.Windows.Forms.GroupBox();
            this.EditWKT = new System.Windows.Forms.TextBox();
            this.BtnRemoveSRS = new System.Windows.Forms.Button();
            this.LabelSRS = new System.Windows.Forms.Label();
            this.BtnSRS = new System.Windows.Forms.Button();
            this.LabelUserTags = new System.Windows.Forms.Label();
            this.BtnLoadTemplate = new System.Windows.Forms.Button();
            this.BtnSaveTemplate = new System.Windows.Forms.Button();
            this.ChkCRS = new System.Windows.Forms.CheckBox();
            this.GroupImageTags = new System.Windows.Forms.GroupBox();
            this.GroupXYOrigin = new System.Windows.Forms.GroupBox();
            this.LabelYOrigin = new System.Windows.Forms.Label();
            this.LabelXOrigin = new System.Windows.Forms.Label();
            this.ChkXYOrigin = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridUserTags)).BeginInit();
            this.GroupCRS.SuspendLayout();
            this.GroupImageTags.SuspendLayout();
            this.GroupXYOrigin.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnApply
            // 
            this.BtnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnApply.Location = new System.Drawing.Point(340, 443);
            this.BtnApply.Name = "BtnApply";
            this.BtnApply.Size = new System.Drawing.Size(110, 23);
            this.BtnApply.TabIndex = 7;
            this.BtnApply.Text = "Apply Template";
            this.BtnApply.UseVisualStyleBackColor = true;
            this.BtnApply.Click += new System.EventHandler(this.BtnApply_Click);
            // 
            // BtnClose
            // 
            this.BtnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnClose.Location = new System.Drawing.Point(458, 443);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(75, 23);
            this.BtnClose.TabIndex = 8;
            this.BtnClose.Text = "Close";
            this.BtnClose.UseVisualStyleBackColor = true;
            this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // ChkDRMax
            // 
            this.ChkDRMax.Location = new System.Drawing.Point(280, 88);
            this.ChkDRMax.Name = "ChkDRMax";
            this.ChkDRMax.Size = new System.Drawing.Size(150, 20);
            this.ChkDRMax.TabIndex = 8;
            this.ChkDRMax.Text = "Dynamic Range Max:";
            this.ChkDRMax.UseVisualStyleBackColor = true;
            this.ChkDRMax.CheckStateChanged += new System.EventHandler(this.ChkDRMax_CheckStateChanged);
            // 
            // ChkDRMin
            // 
            this.ChkDRMin.Location = new System.Drawing.Point(280, 65);
            this.ChkDRMin.Name = "ChkDRMin";
            this.ChkDRMin.Size = new System.Drawing.Size(150, 20);
            this.ChkDRMin.TabIndex = 6;
            this.ChkDRMin.Text = "Dynamic Range Min:";
            this.ChkDRMin.UseVisualStyleBackColor = true;
            this.ChkDRMin.CheckStateChanged += new System.EventHandler(this.ChkDRMin_CheckStateChanged);
            // 
            // ChkYRes
            // 
            this.ChkYRes.Location = new System.Drawing.Point(280, 42);
            this.ChkYRes.Name = "ChkYRes";
            this.ChkYRes.Size = new System.Drawing.Size(100, 20);
            this.ChkYRes.TabIndex = 4;
            this.ChkYRes.Text = "Y Resolution:";
            this.ChkYRes.UseVisualStyleBackColor = true;
            this.ChkYRes.CheckStateChanged += new System.EventHandler(this.ChkYRes_CheckStateChanged);
            // 
            // ChkXRes
            // 
            this.ChkXRes.Location = new System.Drawing.Point(280, 19);
            this.ChkXRes.Name = "ChkXRes";
            this.ChkXRes.Size = new System.Drawing.Size(100, 20);
            this.ChkXRes.TabIndex = 2;
            this.ChkXRes.Text = "X Resolution:";
            this.ChkXRes.UseVisualStyleBackColor = true;
            this.ChkXRes.CheckStateChanged += new System.EventHandler(this.ChkXRes_CheckStateChanged);
            // 
            // DataGridUserTags
            // 
            this.DataGridUserTags.AccessibleName = "User Metadata";
            this.DataGridUserTags.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DataGridUserTags.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DataGridUserTags.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridUserTags.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.ValueColumn});
            this.DataGridUserTags.Location = new System.Drawing.Point(8, 25);
            this.DataGridUserTags.Name = "DataGridUserTags";
            this.DataGridUserTags.Size = new System.Drawing.Size(525, 128);
            this.DataGridUserTags.TabIndex = 3;
            this.DataGridUserTags.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridUserTags_CellEndEdit);
            this.DataGridUserTags.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridUserTags_CellValueChanged);
            this.DataGridUserTags.CurrentCellDirtyStateChanged += new System.EventHandler(this.DataGridUserTags_CurrentCellDirtyStateChanged);
            this.DataGridUserTags.Leave += new System.EventHandler(this.DataGridUserTags_Leave);
            // 
            // NameColumn
            // 
            this.NameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.NameColumn.FillWeight = 1F;
            this.NameColumn.HeaderText = "Name";
            this.NameColumn.MinimumWidth = 175;
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.Width = 175;
            // 
            // ValueColumn
            // 
            this.ValueColumn.FillWeight = 98.47716F;
            this.ValueColumn.HeaderText = "Value";
            this.ValueColumn.Name = "ValueColumn";
            // 
            // EditXRes
            // 
            this.EditXRes.Location = new System.Drawing.Point(437, 19);
            this.EditXRes.Name = "EditXRes";
            this.EditXRes.Size = new System.Drawing.Size(75, 20);
            this.EditXRes.TabIndex = 3;
            this.EditXRes.TextChanged += new System.EventHandler(this.EditXRes_TextChanged);
            this.EditXRes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
            // 
            // EditYRes
            // 
            this.EditYRes.Location = new System.Drawing.Point(437, 42);
            this.EditYRes.Name = "EditYRes";
            this.EditYRes.Size = new System.Drawing.Size(75, 20);
            this.EditYRes.TabIndex = 5;
            this.EditYRes.TextChanged += new System.EventHandler(this.EditYRes_TextChanged);
            this.EditYRes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
            // 
            // EditXOrigin
            // 
            this.EditXOrigin.Location = new System.Drawing.Point(39, 12);
            this.EditXOrigin.Name = "EditXOrigin";
            this.EditXOrigin.Size = new System.Drawing.Size(75, 20);
            this.EditXOrigin.TabIndex = 1;
            this.EditXOrigin.TextChanged += new System.EventHandler(this.EditXOrigin_TextChanged);
            this.EditXOrigin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
            // 
            // EditYOrigin
            // 
            this.EditYOrigin.Location = new System.Drawing.Point(39, 35);
            this.EditYOrigin.Name = "EditYOrigin";
            this.EditYOrigin.Size = new System.Drawing.Size(75, 20);
            this.EditYOrigin.TabIndex = 3;
            this.EditYOrigin.TextChanged += new System.EventHandler(this.EditYOrigin_TextChanged);
            this.EditYOrigin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
            // 
            // EditDRMin
            // 
            this.EditDRMin.Location = new System.Drawing.Point(437, 65);
            this.EditDRMin.Name = "EditDRMin";
            this.EditDRMin.Size = new System.Drawing.Size(75, 20);
            this.EditDRMin.TabIndex = 7;
            this.EditDRMin.TextChanged += new System.EventHandler(this.EditDRMin_TextChanged);
            this.EditDRMin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
            // 
            // EditDRMax
            // 
            this.EditDRMax.Location = new System.Drawing.Point(437, 88);
            this.EditDRMax.Name = "EditDRMax";
            this.EditDRMax.Size = new System.Drawing.Size(75, 20);
            this.EditDRMax.TabIndex = 9;
            this.EditDRMax.TextChanged += new System.EventHandler(this.EditDRMax_TextChanged);
            this.EditDRMax.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
            // 
            // GroupCRS
            // 
            this.GroupCRS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupCRS.Controls.Add(this.EditWKT);
            this.GroupCRS.Controls.Add(this.BtnRemoveSRS);
            this.GroupCRS.Controls.Add(this.LabelSRS);
            this.GroupCRS.Controls.Add(this.BtnSRS);
            this.GroupCRS.Location = new System.Drawing.Point(11, 130);
            this.GroupCRS.Name = "GroupCRS";
            this.GroupCRS.Size = new System.Drawing.Size(501, 136);
            this.GroupCRS.TabIndex = 11;
            this.GroupCRS.TabStop = false;
            // 
            // EditWKT
            // 
            this.EditWKT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.EditWKT.Location = new System.Drawing.Point(11, 30);
            this.EditWKT.Multiline = true;
            this.EditWKT.Name = "EditWKT";
            this.EditWKT.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.EditWKT.Size = new System.Drawing.Size(479, 62);
            this.EditWKT.TabIndex = 1;
            this.EditWKT.TextChanged += new System.EventHandler(this.EditWKT_TextChanged);
            // 
            // BtnRemoveSRS
            // 
            this.BtnRemoveSRS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnRemoveSRS.Location = new System.Drawing.Point(270, 103);
            this.BtnRemoveSRS.Name = "BtnRemoveSRS";
            this.BtnRemoveSRS.Size = new System.Drawing.Size(220, 23);
            this.BtnRemoveSRS.TabIndex = 3;
            this.BtnRemoveSRS.Text = "Remove Coordinate Reference System";
            this.BtnRemoveSRS.UseVisualStyleBackColor = true;
            this.BtnRemoveSRS.Click += new System.EventHandler(this.BtnRemoveSRS_Click);
            // 
            // LabelSRS
            // 
            this.LabelSRS.Location = new System.Drawing.Point(9, 7);
            this.LabelSRS.Name = "LabelSRS";
            this.LabelSRS.Size = new System.Drawing.Size(45, 23);
            this.LabelSRS.TabIndex = 0;
            this.LabelSRS.Text = "WKT:";
            this.LabelSRS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnSRS
            // 
            this.BtnSRS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnSRS.Location = new System.Drawing.Point(12, 103);
            this.BtnSRS.Name = "BtnSRS";
            this.BtnSRS.Size = new System.Drawing.Size(220, 23);
            this.BtnSRS.TabIndex = 2;
            this.BtnSRS.Text = "Select Coordinate Reference System...";
            this.BtnSRS.UseVisualStyleBackColor = true;
            this.BtnSRS.Click += new System.EventHandler(this.BtnSRS_Click);
            // 
            // LabelUserTags
            // 
            this.LabelUserTags.Location = new System.Drawing.Point(5, 2);
            this.LabelUserTags.Name = "LabelUserTags";
            this.LabelUserTags.Size = new System.Drawing.Size(100, 20);
            this.LabelUserTags.TabIndex = 2;
            this.LabelUserTags.Text = "User Tags:";
            this.LabelUserTags.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnLoadTemplate
            // 
            this.BtnLoadTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnLoadTemplate.Location = new System.Drawing.Point(9, 443);
            this.BtnLoadTemplate.Name = "BtnLoadTemplate";
            this.BtnLoadTemplate.Size = new System.Drawing.Size(110, 23);
            this.BtnLoadTemplate.TabIndex = 5;
            this.BtnLoadTemplate.Text = "Load Template...";
            this.BtnLoadTemplate.UseVisualStyleBackColor = true;
            this.BtnLoadTemplate.Click += new System.EventHandler(this.BtnLoadTemplate_Click);
            // 
            // BtnSaveTemplate
            // 
            this.BtnSaveTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnSaveTemplate.Location = new System.Drawing.Point(131, 443);
            this.BtnSaveTemplate.Name = "BtnSaveTemplate";
            this.BtnSaveTemplate.Size = new System.Drawing.Size(110, 23);
            this.BtnSaveTemplate.TabIndex = 6;
            this.BtnSaveTemplate.Text = "Save Template...";
            this.BtnSaveTemplate.UseVisualStyleBackColor = true;
            this.BtnSaveTemplate.Click += new System.EventHandler(this.BtnSaveTemplate_Click);
            // 
            // ChkCRS
            // 
            this.ChkCRS.Location = new System.Drawing.Point(11, 111);
            this.ChkCRS.Name = "ChkCRS";
            this.ChkCRS.Size = new System.Drawing.Size(175, 20);
            this.ChkCRS.TabIndex = 10;
            this.ChkCRS.Text = "Coordinate Reference System";
            this.ChkCRS.UseVisualStyleBackColor = true;
            this.ChkCRS.CheckStateChanged += new System.EventHandler(this.ChkCRS_CheckStateChanged);
            // 
            // GroupImageTags
            // 
            this.GroupImageTags.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupImageTags.Controls.Add(this.GroupXYOrigin);
            this.GroupImageTags.Controls.Add(this.ChkXYOrigin);
            this.GroupImageTags.Controls.Add(this.ChkCRS);
            this.GroupImageTags.Controls.Add(this.ChkXRes);
            this.GroupImageTags.Controls.Add(this.ChkYRes);
            this.GroupImageTags.Controls.Add(this.ChkDRMin);
            this.GroupImageTags.Controls.Add(this.GroupCRS);
            this.GroupImageTags.Controls.Add(this.ChkDRMax);
            this.GroupImageTags.Controls.Add(this.EditXRes);
            this.GroupImageTags.Controls.Add(this.EditYRes);
            this.GroupImageTags.Controls.Add(this.EditDRMax);
            this.GroupImageTags.Controls.Add(this.EditDRMin);
            this.GroupImageTags.Location = new System.Drawing.Point(8, 159);
            this.GroupImageTags.Name = "GroupImageTags";
            this.GroupImageTags.Size = new System.Drawing.Size(525, 275);
            this.GroupImageTags.TabIndex = 4;
            this.GroupImageTags.TabStop = false;
            this.GroupImageTags.Text = "Image Tags";
            // 
            // GroupXYOrigin
            // 
            this.GroupXYOrigin.Controls.Add(this.LabelYOrigin);
            this.GroupXYOrigin.Controls.Add(this.LabelXOrigin);
            this.GroupXYOrigin.Controls.Add(this.EditXOrigin);
            this.GroupXYOrigin.Controls.Add(this.EditYOrigin);
            this.GroupXYOrigin.Location = new System.Drawing.Point(11, 37);
            this.GroupXYOrigin.Name = "GroupXYOrigin";
            this.GroupXYOrigin.Size = new System.Drawing.Size(125, 62);
            this.GroupXYOrigin.TabIndex = 1;
            this.GroupXYOrigin.TabStop = false;
            // 
            // LabelYOrigin
            // 
            this.LabelYOrigin.Location = new System.Drawing.Point(8, 35);
            this.LabelYOrigin.Name = "LabelYOrigin";
            this.LabelYOrigin.Size = new System.Drawing.Size(25, 20);
            this.LabelYOrigin.TabIndex = 2;
            this.LabelYOrigin.Text = "Y:";
            this.LabelYOrigin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelXOrigin
            // 
            this.LabelXOrigin.Location = new System.Drawing.Point(8, 12);
            this.LabelXOrigin.Name = "LabelXOrigin";
            this.LabelXOrigin.Size = new System.Drawing.Size(25, 20);
            this.LabelXOrigin.TabIndex = 0;
            this.LabelXOrigin.Text = "X:";
            this.LabelXOrigin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ChkXYOrigin
            // 
            this.ChkXYOrigin.Location = new System.Drawing.Point(11, 19);
            this.ChkXYOrigin.Name = "ChkXYOrigin";
            this.ChkXYOrigin.Size = new System.Drawing.Size(100, 20);
            this.ChkXYOrigin.TabIndex = 0;
            this.ChkXYOrigin.Text = "Image Origin";
            this.ChkXYOrigin.UseVisualStyleBackColor = true;
            this.ChkXYOrigin.CheckStateChanged += new System.EventHandler(this.ChkXYOrigin_CheckStateChanged);
            // 
            // MetadataTemplateEditorDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnClose;
            this.ClientSize = new System.Drawing.Size(542, 473);
            this.Controls.Add(this.GroupImageTags);
            this.Controls.Add(this.BtnSaveTemplate);
            this.Controls.Add(this.BtnLoadTemplate);
            this.Controls.Add(this.LabelUserTags);
            this.Controls.Add(this.DataGridUserTags);
            this.Controls.Add(this.BtnClose);
            this.Controls.Add(this.BtnApply);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MetadataTemplateEditorDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Metadata Template Editor";
            this.Load += new System.EventHandler(this.MetadataTemplateEditorDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.DataGridUserTags)).EndInit();
            this.GroupCRS.ResumeLayout(false);
            this.GroupCRS.PerformLayout();
            this.GroupImageTags.ResumeLayout(false);
            this.GroupImageTags.PerformLayout();
            this.GroupXYOrigin.ResumeLayout(false);
            this.GroupXYOrigin.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // When called from a finalizer, managed members may already be finalized, so only
            // base.Dispose(false) runs. The finally still lets the base form release its resources
            // when disposing the template throws.
            if (disposing)
            {
                try
                {
                    this.DisposeManagedResources();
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

        #endregion

        #endregion

        // -------------------------------------------------------------
        // Window Handlers
        // -------------------------------------------------------------

        #region FormInterface
        private void BtnClose_Click(object sender, System.EventArgs e)
        {
            // BtnClose is the form's CancelButton, so pressing Escape also runs this handler;
            // nothing is written to the template, and the caller sees Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void MetadataTemplateEditorDlg_Load(object sender, System.EventArgs e)
        {
            // The icon, minimum size and title are set on Load rather than in the constructor,
            // because the form's final Size is known here.
            this.Icon = Globals.GetIcon();

            // Don't allow window size smaller than initial dimensions
            this.MinimumSize = this.Size;

            // The title is built from the template's display name before the controls are filled,
            // so it does not depend on them.
            this.SetWindowTitle();

            // The dirty and ignore flags are set around the startup filling of controls, so the
            // TextChanged events raised while populating do not count as user edits. m_bDirty is
            // cleared again at the end for the same reason.
            this.m_bIgnoreChange = true;

            // InitializeControls runs before the checkboxes are cleared. If a box is already
            // unchecked, setting it unchecked again raises no CheckStateChanged event, so this
            // call is what sets the edit fields' enabled state.
            this.InitializeControls();

            // Every image tag checkbox starts unchecked, and PopulateControls ticks those the
            // template sets. Changing Checked raises CheckStateChanged, which enables or disables
            // the matching edit field or group.
            this.ChkXYOrigin.Checked = false;
            this.ChkXRes.Checked = false;
            this.ChkYRes.Checked = false;
            this.ChkDRMin.Checked = false;
            this.ChkDRMax.Checked = false;
            this.ChkCRS.Checked = false;
            // PopulateControls saves m_bIgnoreChange and puts it back, so the flag is still true
            // here and is reset on the lines below.
            this.PopulateControls();

            // Filling the controls sets Text on each edit, and each TextChanged handler then sets
            // m_bDirty; clearing it here leaves a freshly opened dialog marked as unchanged.
            this.m_bDirty = false;
            this.m_bIgnoreChange = false;
        }

        private void BtnApply_Click(object sender, System.EventArgs e)
        {
            // The template is applied only once everything in it is valid.
            if (!this.ValidateData())
            {
                return;
            }
            // SaveControls parses each ticked field with double.Parse, which cannot fail here
            // because ValidateImageTags has just parsed the same text with TryParse using the same
            // culture.
            this.SaveControls();
            // An OK result tells the caller that the template now holds the edits, and the caller
            // can read them back through GetMetadataProps.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void BtnSaveTemplate_Click(object sender, System.EventArgs e)
        {
            if (!this.ValidateData())
            {
                return;
            }
            // The controls are written into m_pMetadata before the browser opens, so the saved
            // template matches what is on screen and not the last applied state.
            this.SaveControls();
            // The browser asks for the name and writes the template file.
            using (MetadataTemplateBrowserDlg dlg = new MetadataTemplateBrowserDlg(
                MetadataTemplateBrowserModeENUM.Save, ref this.m_pMetadata))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The flag is cleared only when the browser reports OK; a cancelled save
                    // leaves the edits marked as unsaved.
                    this.m_bDirty = false;
                    // Saving can give the template a new display name, so the title is rebuilt
                    // from it.
                    this.SetWindowTitle();
                }
            }
        }

        private void BtnLoadTemplate_Click(object sender, System.EventArgs e)
        {
            // The browser dialog receives m_pMetadata by ref and may replace it, so the controls
            // and title are refreshed from the field afterwards and not from a local copy.
            using (MetadataTemplateBrowserDlg dlg = new MetadataTemplateBrowserDlg(
                MetadataTemplateBrowserModeENUM.Load, ref this.m_pMetadata))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The form is repainted before the grid and fields are rebuilt from the
                    // template the browser loaded.
                    this.Refresh();
                    // PopulateControls clears the grid before adding rows and rewrites every image
                    // tag and its checkbox, so nothing from the previous template remains on
                    // screen.
                    this.PopulateControls();
                    this.SetWindowTitle();
                }
            }
        }
        private void BtnSRS_Click(object sender, System.EventArgs e)
        {
            // The WPF projection dialog lists the projections saved in the main window's view
            // model, starting with a source taken from the image.
            gxcommon_wpf.ProjectionViewModel pPVM =
                new gxcommon_wpf.ProjectionViewModel(
                    Globals.GetForm1().GetMainViewModel().SavedProjections,
                    null
                    );
            pPVM.ProjectionSource =
                gxcommon_wpf.ProjectionViewModel.ProjectionSourceEnum.FromImage;

            // After OK, the chosen system is read from pPVM.ValidatedCrs, so the view model must
            // stay alive until then.
            gxcommon_wpf.ProjectionDialog pDialog =
                new gxcommon_wpf.ProjectionDialog(pPVM);

            // need a hwnd to parent the dialog
            System.Windows.Interop.WindowInteropHelper helper =
            new System.Windows.Interop.WindowInteropHelper(pDialog);
            // Setting the WinForms handle as owner keeps the WPF dialog modal over this form and
            // in front of it.
            helper.Owner = this.Handle;

            // ShowDialog on a WPF window returns a nullable bool, so comparing to true treats both
            // false and null as a cancel.
            if (pDialog.ShowDialog() == true)
            {
                // We projection can take multiple lines. To make life easier set it as one line
                const 	string	strCR	=	"";
                // Removing line breaks makes the WKT fit on one line; for example "A[\r\n B]"
                // becomes "A[ B]". Text inside the string is otherwise left as is.
                EditWKT.Text = pPVM.ValidatedCrs.WKT.Replace("\n", strCR).Replace("\r", strCR);
                // Setting EditWKT.Text already marks the dialog dirty through TextChanged, so this
                // line is redundant only if the text actually changed. It stays set even when the
                // text did not change.
                m_bDirty = true;
            }
        }

        private void BtnRemoveSRS_Click(object sender, System.EventArgs e)
        {
            // Only the text is cleared and ChkCRS keeps its state; if it stays ticked,
            // SaveControls stores an empty string for the WKT instead of null.
            EditWKT.Text = "";
            m_bDirty = true;
        }

        /// <summary>
        /// Each TextChanged handler sets m_bDirty on any change to its field, including text set by
        /// code, which is why callers that fill controls clear the flag afterwards.
        /// </summary>
        private void EditXOrigin_TextChanged(object sender, System.EventArgs e)
        {
            this.m_bDirty = true;
        }

        private void EditYOrigin_TextChanged(object sender, System.EventArgs e)
        {
            this.m_bDirty = true;
        }

        private void EditXRes_TextChanged(object sender, System.EventArgs e)
        {
            this.m_bDirty = true;
        }

        private void EditYRes_TextChanged(object sender, System.EventArgs e)
        {
            this.m_bDirty = true;
        }

        private void EditDRMin_TextChanged(object sender, System.EventArgs e)
        {
            this.m_bDirty = true;
        }

        private void EditDRMax_TextChanged(object sender, System.EventArgs e)
        {
            this.m_bDirty = true;
        }

        private void EditWKT_TextChanged(object sender, System.EventArgs e)
        {
            this.m_bDirty = true;
        }

        private void ChkXYOrigin_CheckStateChanged(object sender, System.EventArgs e)
        {
            // The field depends on the checkbox being enabled as well as checked, so turning off
            // the checkbox also turns off its field.
            this.GroupXYOrigin.Enabled = this.ChkXYOrigin.Enabled && this.ChkXYOrigin.Checked;
        }

        /// <summary>
        /// Each CheckStateChanged handler uses the same rule as its line in InitializeControls, so
        /// a change to one needs the same change in the other.
        /// </summary>
        private void ChkXRes_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.EditXRes.Enabled = this.ChkXRes.Enabled && this.ChkXRes.Checked;
        }

        private void ChkYRes_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.EditYRes.Enabled = this.ChkYRes.Enabled && this.ChkYRes.Checked;
        }

        private void ChkCRS_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.GroupCRS.Enabled = this.ChkCRS.Enabled && this.ChkCRS.Checked;
        }

        private void ChkDRMin_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.EditDRMin.Enabled = this.ChkDRMin.Enabled && this.ChkDRMin.Checked;
        }

        private void ChkDRMax_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.EditDRMax.Enabled = this.ChkDRMax.Enabled && this.ChkDRMax.Checked;
        }

        private void TextBoxNumberKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // All six numeric edits share this handler; filtering keys does not cover text pasted
            // in, which is why ValidateImageTags still parses every ticked field.
            global::Module1.BlockLetterKeys(sender, e);
        }
        #endregion

        /// <summary>
        /// Applies only to the Name column, index 0, and only to a row index inside the grid,
        /// because the event can report indexes outside the rows.
        /// </summary>
        private void DataGridUserTags_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            //
            // Pre-process Name values
            //

            if ((e.ColumnIndex == 0) &&
                (e.RowIndex >= 0) && (e.RowIndex < DataGridUserTags.Rows.Count))
            {
                DataGridViewRow pRow = DataGridUserTags.Rows[e.RowIndex];
                DataGridViewCell pCell;
                string strValue;

                if (null != pRow)
                {
                    pCell = pRow.Cells[e.ColumnIndex];
                    if (null != pCell)
                    {
                        // The cast assumes the Name column holds strings. A null or empty value is
                        // left alone, so the empty-name check in validation still sees it.
                        strValue = (string)pCell.Value;
                        // A name such as "site id" becomes "site_id" when the cell leaves edit
                        // mode. Names loaded by PopulateControls never pass through here, so
                        // spaces in them are caught only by ValidateUserTags.
                        if ((null != strValue) && (strValue.Length > 0))
                        {
                            // Replace spaces with underscores, which we do not allow
                            strValue = strValue.Replace(" ", "_");
                            pCell.Value = strValue;
                        }
                    }
                }
            }
        }

        private void DataGridUserTags_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void DataGridUserTags_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clearing the selection when focus leaves the grid stops a highlighted row from looking
        /// active while the user works in other controls.
        /// </summary>
        private void DataGridUserTags_Leave(object sender, EventArgs e)
        {
            DataGridUserTags.ClearSelection();
        }

        // -------------------------------------------------------------
        // METADATA METHODS
        // -------------------------------------------------------------
        #region METADATA METHODS

        public unsafe MetadataProps* GetMetadataProps()
        {
            if (null != this.m_pMetadata)
            {
                // The pointer comes from whatever template the field holds now. This can differ
                // from the one passed to the constructor, because the load browser can replace
                // m_pMetadata and SaveControls calls GetOrCreateMetadataProps.
                return this.m_pMetadata.GetMetadataProps();
            }
            return null;
        }

        /// <summary>
        /// Writes the controls into the template: the grid's user tags, and each image tag whose
        /// checkbox is ticked; an unticked image tag is not set.
        /// </summary>
        private unsafe void SaveControls()
        {
            // Unlike PopulateControls, which copes with missing props, the write path asks the
            // template to create props if it has none, so there is always an object to fill.
            NativeEngine.MetadataPropsState props = this.m_pMetadata.GetOrCreateMetadataProps()->getProps();
            // The list is emptied first so the grid replaces it wholesale; a row the user deleted
            // simply is not added back.
            props.UserTags.Clear();
            foreach (DataGridViewRow pRow in this.DataGridUserTags.Rows)
            {
                // The grid's trailing blank row is skipped, matching how ValidateUserTags ignores
                // it.
                if (!pRow.IsNewRow)
                {
                    props.UserTags.Add(new KeyValuePair<string, string>((string)pRow.Cells[0].Value, (string)pRow.Cells[1].Value));
                }
            }
            // With the origin box ticked and EditXOrigin holding "12.5", XOrigin becomes 12.5;
            // unticked, it becomes NaN whatever the edit holds, which PopulateImageTag later reads
            // as unset.
            props.XOrigin = this.ChkXYOrigin.Checked ? double.Parse(this.EditXOrigin.Text) : double.NaN;
            props.YOrigin = this.ChkXYOrigin.Checked ? double.Parse(this.EditYOrigin.Text) : double.NaN;
            props.XRes = this.ChkXRes.Checked ? double.Parse(this.EditXRes.Text) : double.NaN;
            props.YRes = this.ChkYRes.Checked ? double.Parse(this.EditYRes.Text) : double.NaN;
            props.DRMin = this.ChkDRMin.Checked ? double.Parse(this.EditDRMin.Text) : double.NaN;
            props.DRMax = this.ChkDRMax.Checked ? double.Parse(this.EditDRMax.Text) : double.NaN;
            // An unticked CRS stores null, while a ticked CRS with an empty box stores "", and
            // PopulateControls ticks the box again for "" when the template is reloaded.
            props.Wkt = this.ChkCRS.Checked ? this.EditWKT.Text : null;
        }
        #endregion

        // -------------------------------------------------------------
        // UTILITY METHODS
        // -------------------------------------------------------------
        #region UTILITY METHODS

        // ------------------------------------------------------------
        // Control Updating Methods
        // ------------------------------------------------------------

        private void InitializeControls()
        {
            // This applies the same enabled rule as the six CheckStateChanged handlers, for use
            // when no check event will fire.
            this.GroupXYOrigin.Enabled = this.ChkXYOrigin.Enabled && this.ChkXYOrigin.Checked;
            this.EditXRes.Enabled = this.ChkXRes.Enabled && this.ChkXRes.Checked;
            this.EditYRes.Enabled = this.ChkYRes.Enabled && this.ChkYRes.Checked;
            this.EditDRMin.Enabled = this.ChkDRMin.Enabled && this.ChkDRMin.Checked;
            this.EditDRMax.Enabled = this.ChkDRMax.Enabled && this.ChkDRMax.Checked;
            this.GroupCRS.Enabled = this.ChkCRS.Enabled && this.ChkCRS.Checked;
        }

        /// <summary>
        /// Fills the grid with the template's user tags and each image tag control with its value;
        /// a tag that is set gets its checkbox ticked.
        /// </summary>
        private unsafe void PopulateControls()
        {
            // The previous value is saved so the flag is restored rather than forced to false.
            // From the Load handler it stays true, and from Load Template it goes back to false.
            bool bIgnoreChange = this.m_bIgnoreChange;
            this.m_bIgnoreChange = true;
            // A template without props, or no template at all, leaves every tag unset: the grid is
            // empty and each image tag gets NaN.
            MetadataProps* pProps = (null != this.m_pMetadata) ? this.m_pMetadata.GetMetadataProps() : null;
            NativeEngine.MetadataPropsState props = (null != pProps) ? pProps->getProps() : null;

            // The grid is cleared before rows are added, so repeated calls replace the rows
            // instead of appending to them.
            this.DataGridUserTags.Rows.Clear();
            if (null != props)
            {
                foreach (KeyValuePair<string, string> tag in props.UserTags)
                {
                    // Rows.Add fills the cells in column order, so the key goes to Name (column 0)
                    // and the value to Value (column 1), the same indexes that SaveControls and
                    // validation read.
                    this.DataGridUserTags.Rows.Add(tag.Key, tag.Value);
                }
            }
            double dNaN = double.NaN;
            // The X and Y origin both pass ChkXYOrigin, but PopulateImageTag ticks it only from
            // the X value.
            this.PopulateImageTag(this.ChkXYOrigin, this.EditXOrigin, (null != props) ? props.XOrigin : dNaN);
            this.PopulateImageTag(this.ChkXYOrigin, this.EditYOrigin, (null != props) ? props.YOrigin : dNaN);
            this.PopulateImageTag(this.ChkXRes, this.EditXRes, (null != props) ? props.XRes : dNaN);
            this.PopulateImageTag(this.ChkYRes, this.EditYRes, (null != props) ? props.YRes : dNaN);
            this.PopulateImageTag(this.ChkDRMin, this.EditDRMin, (null != props) ? props.DRMin : dNaN);
            this.PopulateImageTag(this.ChkDRMax, this.EditDRMax, (null != props) ? props.DRMax : dNaN);
            this.EditWKT.Text = (null != props && null != props.Wkt) ? props.Wkt : "";
            // Any non-null WKT, even an empty one, ticks the CRS box; this raises
            // CheckStateChanged, which enables GroupCRS.
            this.ChkCRS.Checked = (null != props && null != props.Wkt);
            this.m_bIgnoreChange = bIgnoreChange;
        }

        private void PopulateImageTag(CheckBox chk, TextBox edit, double dValue)
        {
            // NaN is shown as an empty box. Any other value is formatted with the current culture,
            // the same culture that double.Parse and TryParse use when reading it back.
            edit.Text = double.IsNaN(dValue) ? "" : dValue.ToString();
            // The origin's checkbox covers both of its edits, so it is ticked only by the X value.
            if (edit != this.EditYOrigin)
            {
                // Changing Checked raises the box's CheckStateChanged, which then enables or
                // disables the edit for this tag.
                chk.Checked = !double.IsNaN(dValue);
            }
        }

        // ------------------------------------------------------------
        // Metadata Validation Methods
        // ------------------------------------------------------------
        #region Metadata Validation Methods

        private bool ValidateData()
        {
            // Clock for show
            using (KeplerWaitCursor wc = new KeplerWaitCursor())
            {
                //
                // Validate user tags
                //
                if (!this.ValidateUserTags())
                {
                    // An early return still disposes the wait cursor through the using block. User
                    // tags are checked before image tags, so a grid problem is reported first.
                    return false;
                }

                //
                // Validate image tags
                //
                if (!this.ValidateImageTags())
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Each ticked image tag must hold a number, resolutions must not be 0 and a ticked dynamic
        /// range minimum must lie below a ticked maximum. Stops at the first problem with a
        /// message and the focus on its edit.
        /// </summary>
        private bool ValidateImageTags()
        {
            // The two arrays are matched by index. The origin checkbox appears twice so that one
            // tick puts both origin edits through the same check.
            CheckBox[] arrChecks = { this.ChkXYOrigin, this.ChkXYOrigin, this.ChkXRes, this.ChkYRes, this.ChkDRMin, this.ChkDRMax };
            TextBox[] arrEdits = { this.EditXOrigin, this.EditYOrigin, this.EditXRes, this.EditYRes, this.EditDRMin, this.EditDRMax };
            double dValue;
            for (int i = 0; i < arrChecks.Length; i++)
            {
                if (!arrChecks[i].Checked)
                {
                    continue;
                }
                // Only resolutions are tested against zero, so a resolution of "-2" passes while
                // "0" fails; origins and dynamic range accept zero.
                bool bResolution = (arrEdits[i] == this.EditXRes) || (arrEdits[i] == this.EditYRes);
                // TryParse fails on empty text, so a ticked tag with an empty box is reported with
                // "" in the message.
                if (!double.TryParse(arrEdits[i].Text, out dValue) || (bResolution && dValue == 0))
                {
                    MessageBox.Show(string.Format("{0}: \"{1}\"", Strings.GetString("VAL_METADATA_IMAGE_TAG_INVALID"), arrEdits[i].Text),
                        Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    arrEdits[i].Focus();
                    arrEdits[i].SelectAll();
                    return false;
                }
            }
            // Both texts passed TryParse in the loop above whenever their boxes are ticked, so
            // these Parse calls cannot throw. A minimum of 10 with a maximum of 10 fails because
            // the test is >=, while 5 and 10 pass.
            if (this.ChkDRMin.Checked && this.ChkDRMax.Checked &&
                double.Parse(this.EditDRMin.Text) >= double.Parse(this.EditDRMax.Text))
            {
                MessageBox.Show(Strings.GetString("VAL_METADATA_DYNAMIC_RANGE"),
                    Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // The focus goes to the minimum edit even though either value may be the one the
                // user wants to change.
                this.EditDRMin.Focus();
                this.EditDRMin.SelectAll();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stops at the first problem, shows a message, puts the grid in edit mode on the cell at
        /// fault and returns false. The checks on a row run in order: empty name, spaces, reserved
        /// prefix, duplicate, empty value. Only the first failing check is reported.
        /// </summary>
        private bool ValidateUserTags()
        {
            // RowCount includes the trailing new row, which the loops below skip through IsNewRow.
            int iCount = this.DataGridUserTags.RowCount;
            int indexRowSource;
            int indexRowTest;
            string strName;
            string strValue;
            string message;
            DataGridViewCell pCellName;
            DataGridViewCell pCellValue;

            for (indexRowSource = 0; indexRowSource < iCount; ++indexRowSource)
            {
                DataGridViewRow pRowSource = this.DataGridUserTags.Rows[indexRowSource];
                // The grid's trailing new row holds no entered data, so it is left out of
                // validation. Without this an unedited grid would always fail the empty-name test.
                if (null != pRowSource && !pRowSource.IsNewRow)
                {
                    pCellName = pRowSource.Cells[0];
                    if (null != pCellName)
                    {
                        // Cells are read by index, 0 for Name and 1 for Value, matching the column
                        // order set in InitializeComponent.
                        strName = (string)pCellName.Value;
                        // Test for empty name
                        if ((null == strName) || (strName.Length == 0))
                        {
                            message = Strings.GetString("VAL_USERMETADATA_TAG_NAME_EMPTY");
                            MessageBox.Show(
                                message,
                                Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            this.DataGridUserTags.Focus();
                            // Scrolling the cell into view before selecting it lets the user see
                            // which row failed when the grid is taller than the visible area.
                            this.DataGridUserTags.FirstDisplayedCell = pCellName;
                            // The selection is cleared before CurrentCell is set, so only the
                            // failing cell is highlighted when editing starts.
                            this.DataGridUserTags.ClearSelection();
                            this.DataGridUserTags.CurrentCell = pCellName;
                            // Passing true to BeginEdit selects all of the cell's text, so typing
                            // replaces the bad name.
                            this.DataGridUserTags.BeginEdit(true);
                            return false;
                        }

                        // Test for spaces
                        if (-1 != strName.IndexOf(" "))
                        {
                            // This catches names that never went through CellEndEdit, such as
                            // those loaded from a template, because CellEndEdit already turns
                            // typed spaces into underscores.
                            message = string.Format("{0}: \"{1}\"",
                                Strings.GetString("VAL_USERMETADATA_TAG_NAME_SPACES"), strName);
                            MessageBox.Show(
                                message, Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            this.DataGridUserTags.Focus();
                            this.DataGridUserTags.FirstDisplayedCell = pCellName;
                            this.DataGridUserTags.ClearSelection();
                            this.DataGridUserTags.CurrentCell = pCellName;
                            this.DataGridUserTags.BeginEdit(true);
                            return false;
                        }

                        // An IndexOf result of 0 means the name begins with the reserved prefix in
                        // any letter case, while the prefix appearing later in the name is
                        // allowed.
                        if (0 == strName.IndexOf(MetadataManager2.stIMAGE_TAG_PREFIX, StringComparison.OrdinalIgnoreCase))
                        {
                            message = string.Format("{0} {1}",
                                Strings.GetString("VAL_USERMETADATA_TAG_NAME_BADVALUES"), MetadataManager2.stIMAGE_TAG_PREFIX);
                            MessageBox.Show(
                                message, Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            this.DataGridUserTags.Focus();
                            this.DataGridUserTags.FirstDisplayedCell = pCellName;
                            this.DataGridUserTags.ClearSelection();
                            this.DataGridUserTags.CurrentCell = pCellName;
                            this.DataGridUserTags.BeginEdit(true);
                            return false;
                        }

                        // Test for duplicates
                        for (indexRowTest = 0; indexRowTest < iCount; ++indexRowTest)
                        {
                            // Each row is compared against every other row, so for n rows this
                            // does about n*n comparisons; with 50 rows that is 2,450 checks. The
                            // outer row itself is skipped so a name never matches itself.
                            if (indexRowTest == indexRowSource)
                            {
                                continue;
                            }
                            DataGridViewRow pRowTest = this.DataGridUserTags.Rows[indexRowTest];
                            if (pRowTest.IsNewRow)
                            {
                                continue;
                            }
                            DataGridViewCell pCellNameTest = pRowTest.Cells[0];
                            // A null name in the other row is skipped, and an empty string is
                            // still compared. This cannot match, because the source name has
                            // already passed the empty-name test.
                            string strNameTest = (string)pCellNameTest.Value;
                            // Skip empty names
                            if (strNameTest == null)
                            {
                                continue;
                            }
                            // The comparison ignores case, so "Tag" and "tag" count as duplicates.
                            // The check stops at the first match, and the cursor goes to the
                            // source row's cell, not the row it collided with.
                            if (0 != string.Compare(strName, strNameTest, true))
                            {
                                continue;
                            }
                            // With "Tag" in row 0 and "tag" in row 3, the outer loop reaches row 0
                            // first, so row 0's cell is the one reported, provided row 0 passed
                            // the earlier checks.
                            message = string.Format("{0}: {1}",
                                Strings.GetString("VAL_USERMETADATA_TAG_NAME_DUPLICATE"), strName);
                            MessageBox.Show(
                                message, Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            this.DataGridUserTags.Focus();
                            this.DataGridUserTags.FirstDisplayedCell = pCellName;
                            this.DataGridUserTags.ClearSelection();
                            this.DataGridUserTags.CurrentCell = pCellName;
                            this.DataGridUserTags.BeginEdit(true);
                            return false;
                        }
                        // The value is checked only after all name checks on the row pass, so a
                        // row with both a bad name and an empty value reports only the name.
                        pCellValue = pRowSource.Cells[1];
                        strValue = (string)pCellValue.Value;
                        // Test for empty value
                        if ((null == strValue) || (strValue.Length == 0))
                        {
                            MessageBox.Show(
                                Strings.GetString("VAL_USERMETADATA_TAG_VALUE_EMPTY"),
                                Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            this.DataGridUserTags.Focus();
                            // Unlike the name checks, this one moves the cursor to the Value cell
                            // of the failing row.
                            this.DataGridUserTags.FirstDisplayedCell = pCellValue;
                            this.DataGridUserTags.ClearSelection();
                            this.DataGridUserTags.CurrentCell = pCellValue;
                            this.DataGridUserTags.BeginEdit(true);
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        #endregion

        private void SetWindowTitle()
        {
            // With no template or no display name, the title is the plain editor label; otherwise
            // it is "label - name".
            if (null != this.m_pMetadata)
            {
                // The display name is read from whatever template the field holds, so after Load
                // Template the title shows the newly loaded template's name.
                string strName = this.m_pMetadata.GetDisplayName();
                if ((null != strName) && (strName.Length > 0))
                {
                    this.Text = string.Format("{0} - {1}",
                        Strings.GetString("LABEL_METADATA_TEMPLATE_EDITOR"), strName);
                    return;
                }
            }
            this.Text = Strings.GetString("LABEL_METADATA_TEMPLATE_EDITOR");
        }
        #endregion

        private System.Windows.Forms.Button BtnApply;
        private System.Windows.Forms.Button BtnClose;
        private System.Windows.Forms.CheckBox ChkDRMax;
        private System.Windows.Forms.CheckBox ChkDRMin;
        private System.Windows.Forms.CheckBox ChkYRes;
        private System.Windows.Forms.CheckBox ChkXRes;
        private System.Windows.Forms.DataGridView DataGridUserTags;
        private System.Windows.Forms.TextBox EditXRes;
        private System.Windows.Forms.TextBox EditYRes;
        private System.Windows.Forms.TextBox EditXOrigin;
        private System.Windows.Forms.TextBox EditYOrigin;
        private System.Windows.Forms.TextBox EditDRMin;
        private System.Windows.Forms.TextBox EditDRMax;
        private System.Windows.Forms.GroupBox GroupCRS;
        private System.Windows.Forms.TextBox EditWKT;
        private System.Windows.Forms.Button BtnRemoveSRS;
        private System.Windows.Forms.Label LabelSRS;
        private System.Windows.Forms.Button BtnSRS;
        private System.Windows.Forms.Label LabelUserTags;
        private System.Windows.Forms.Button BtnLoadTemplate;
        private System.Windows.Forms.Button BtnSaveTemplate;
        private System.Windows.Forms.CheckBox ChkCRS;
        private System.Windows.Forms.GroupBox GroupImageTags;
        private System.Windows.Forms.GroupBox GroupXYOrigin;
        private System.Windows.Forms.Label LabelYOrigin;
        private System.Windows.Forms.Label LabelXOrigin;
        private System.Windows.Forms.CheckBox ChkXYOrigin;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ValueColumn;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        // Are there unsaved changes
        private bool m_bDirty;

        /// <summary>
        /// Set while the controls are filled in code so that change handlers can tell program
        /// updates from user edits.
        /// </summary>
        private bool m_bIgnoreChange;

        /// <summary>
        /// The dialog owns this template and disposes it in DisposeManagedResources. The load and
        /// save browsers receive the field by ref, so code must read it again after they close
        /// instead of keeping a copy.
        /// </summary>
        private MetadataTemplate m_pMetadata;
    }
}
