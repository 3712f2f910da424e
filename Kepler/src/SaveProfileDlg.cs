/*
 * Names an encoding profile, saves it to an XML file and registers it in the shared profile list.
 * The user picks a file path with BtnBrowseOutput_Click and types a name and an optional
 * description. UpdateOKButton keeps OK disabled until a profile is present and both path and name
 * are non-empty. On OK, a loaded profile with the same name is found and, once the user confirms,
 * replaced. The profile is written as a Profile element with Name, Description, OutputFormat and
 * one Setting per value, and then a copy joins Globals.PROFILES, which is resorted; a file error
 * during the write is shown and keeps the dialog open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Kepler
{
    public partial class SaveProfileDlg : System.Windows.Forms.Form
    {
        #region private winclude
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.TextBox EditDescription;
        private System.Windows.Forms.Label LabelDescription;
        private System.Windows.Forms.TextBox EditName;
        private System.Windows.Forms.Label LabelName;
        private System.Windows.Forms.Button BtnBrowseOutput;
        private System.Windows.Forms.TextBox EditOutput;
        private System.Windows.Forms.Label LabelOutput;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        /// <summary>
        /// Profile being saved; on OK its native state receives the file path and the description.
        /// </summary>
        private ProfileObject m_profile;

        /// <summary>
        /// Read only in the constructor, to prefill the name and description.
        /// </summary>
        private ProfileObject m_baseProfile;

        /// <summary>
        /// Set in BtnOK_Click when the typed name matches a loaded profile.
        /// </summary>
        private bool m_bOverwrite;

        /// <summary>
        /// Position in Globals.PROFILES.arrProfiles of the entry to replace, or -1 when there is
        /// none.
        /// </summary>
        private int m_iOverwriteIndex;

        /// <summary>
        /// Saves profile (its values and output format set by the caller) under the name and file
        /// the user gives. A base profile, the one the values came from, offers its name and
        /// description.
        /// </summary>
        public unsafe SaveProfileDlg(ProfileObject profile, ProfileObject baseProfile)
        {
            this.InitializeComponent();
            this.Icon = Globals.GetIcon();
            this.m_profile = profile;
            this.m_baseProfile = baseProfile;
            this.m_bOverwrite = false;
            this.m_iOverwriteIndex = -1;
            // Without a base profile that has a native profile, both fields start empty.
            if ((this.m_baseProfile != null) && (this.m_baseProfile.pProfile != null))
            {
                this.EditName.Text = this.m_baseProfile.stDisplayName;
                this.EditDescription.Text = this.m_baseProfile.pProfile->getProfile().Description;
            }
            // OK always starts disabled here, because the output path box is still empty.
            this.UpdateOKButton();
        }

        #region Windows form management members

        // ------------------------------------------------------------------------------
        // InitializeComponent
        // ------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnOK = new System.Windows.Forms.Button();
            this.EditDescription = new System.Windows.Forms.TextBox();
            this.LabelDescription = new System.Windows.Forms.Label();
            this.EditName = new System.Windows.Forms.TextBox();
            this.LabelName = new System.Windows.Forms.Label();
            this.BtnBrowseOutput = new System.Windows.Forms.Button();
            this.EditOutput = new System.Windows.Forms.TextBox();
            this.LabelOutput = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(224, 232);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 8;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(141, 232);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.TabIndex = 7;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // EditDescription
            // 
            this.EditDescription.Location = new System.Drawing.Point(12, 130);
            this.EditDescription.Multiline = true;
            this.EditDescription.Name = "EditDescription";
            this.EditDescription.Size = new System.Drawing.Size(287, 91);
            this.EditDescription.TabIndex = 6;
            // 
            // LabelDescription
            // 
            this.LabelDescription.Location = new System.Drawing.Point(10, 110);
            this.LabelDescription.Name = "LabelDescription";
            this.LabelDescription.Size = new System.Drawing.Size(173, 20);
            this.LabelDescription.TabIndex = 5;
            this.LabelDescription.Text = "Profile description (optional):";
            this.LabelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EditName
            // 
            this.EditName.Location = new System.Drawing.Point(12, 80);
            this.EditName.Name = "EditName";
            this.EditName.Size = new System.Drawing.Size(200, 20);
            this.EditName.TabIndex = 4;
            this.EditName.TextChanged += new System.EventHandler(this.EditName_TextChanged);
            // 
            // LabelName
            // 
            this.LabelName.Location = new System.Drawing.Point(10, 60);
            this.LabelName.Name = "LabelName";
            this.LabelName.Size = new System.Drawing.Size(153, 20);
            this.LabelName.TabIndex = 3;
            this.LabelName.Text = "Enter a name for this profile:";
            this.LabelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnBrowseOutput
            // 
            this.BtnBrowseOutput.Location = new System.Drawing.Point(224, 30);
            this.BtnBrowseOutput.Name = "BtnBrowseOutput";
            this.BtnBrowseOutput.Size = new System.Drawing.Size(75, 20);
            this.BtnBrowseOutput.TabIndex = 2;
            this.BtnBrowseOutput.Text = "Browse...";
            this.BtnBrowseOutput.UseVisualStyleBackColor = true;
            this.BtnBrowseOutput.Click += new System.EventHandler(this.BtnBrowseOutput_Click);
            // 
            // EditOutput
            // 
            this.EditOutput.Location = new System.Drawing.Point(12, 30);
            this.EditOutput.Name = "EditOutput";
            this.EditOutput.Size = new System.Drawing.Size(200, 20);
            this.EditOutput.TabIndex = 1;
            this.EditOutput.TextChanged += new System.EventHandler(this.EditOutput_TextChanged);
            // 
            // LabelOutput
            // 
            this.LabelOutput.Location = new System.Drawing.Point(10, 10);
            this.LabelOutput.Name = "LabelOutput";
            this.LabelOutput.Size = new System.Drawing.Size(154, 20);
            this.LabelOutput.TabIndex = 0;
            this.LabelOutput.Text = "Select an output file name:";
            this.LabelOutput.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SaveProfileDlg
            // 
            this.CancelButton = this.BtnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(312, 264);
            this.ControlBox = false;
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.EditDescription);
            this.Controls.Add(this.LabelDescription);
            this.Controls.Add(this.EditName);
            this.Controls.Add(this.LabelName);
            this.Controls.Add(this.BtnBrowseOutput);
            this.Controls.Add(this.EditOutput);
            this.Controls.Add(this.LabelOutput);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveProfileDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save Profile";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        // ------------------------------------------------------------------------------
        // Dispose
        // ------------------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(System.Boolean disposing)
        {
            IContainer container;
            if (disposing)
            {
                try
                {
                    container = this.components;
                    if (container != null)
                    {
                        container.Dispose();
                    }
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
            return;
        }

        #endregion


        #region user-generated methods
        // ------------------------------------------------------------------------------
        // BtnBrowseOutput_Click
        // ------------------------------------------------------------------------------
        private void BtnBrowseOutput_Click(System.Object sender, System.EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.AddExtension = true;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                dlg.DefaultExt = Profiles.stPROFILEEXT;
                // This dialog asks about overwriting an existing file; overwriting a loaded
                // profile of the same name is asked separately in BtnOK_Click.
                dlg.OverwritePrompt = true;
                dlg.ValidateNames = true;
                dlg.Filter = string.Concat(Strings.GetString("PROFILE_FILTER"), Strings.GetString("FILTER_SEPARATOR"), Strings.GetString("ALL_FILTER"));
                dlg.Title = Strings.GetString("SAVE_PROFILE_TITLE");
                dlg.InitialDirectory = Profiles.GetUserProfilesFolder();
                // Cancelling leaves the current path unchanged.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Setting the text raises EditOutput_TextChanged, which re-evaluates OK.
                    this.EditOutput.Text = dlg.FileName.Trim();
                }
            }
        }
        // ------------------------------------------------------------------------------
        // BtnCancel_Click
        // ------------------------------------------------------------------------------
        private void BtnCancel_Click(System.Object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        // ------------------------------------------------------------------------------
        // BtnOK_Click
        // ------------------------------------------------------------------------------
        private unsafe void BtnOK_Click(System.Object sender, System.EventArgs e)
        {
            // Trimmed copies of the name and path are used for matching and writing.
            string stName = this.EditName.Text.Trim();
            string stFile = this.EditOutput.Text.Trim();
            int i;

            // A loaded profile of the same name is replaced, once the user agrees.
            this.m_iOverwriteIndex = -1;
            for (i = 0; i < Globals.PROFILES.arrProfiles.Count; i++)
            {
                ProfileObject p = (ProfileObject)Globals.PROFILES.arrProfiles[i];
                // Exact, case-sensitive match on the display name: "Web" replaces an existing
                // "Web", but is added beside an existing "web".
                if ((p != null) && (string.Compare(stName, p.stDisplayName) == 0))
                {
                    this.m_iOverwriteIndex = i;
                    break;
                }
            }
            this.m_bOverwrite = (this.m_iOverwriteIndex >= 0);
            // Declining leaves the dialog open with nothing written; the next OK recomputes
            // m_iOverwriteIndex and m_bOverwrite.
            if (this.m_bOverwrite && (MessageBox.Show(this, string.Format(Strings.GetString("PROFILE_OVERWRITE_MSG"), stName),
                Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes))
            {
                return;
            }

            // The native state and m_profile's display name are updated before the write, so these
            // values remain even if writing fails below.
            global::NativeEngine.ProfileState state = this.m_profile.pProfile->getProfile();
            // The state's Name holds the file path, as LoadProfileFile stores it; the display name
            // goes into the file's Name element.
            state.Name = stFile;
            state.Description = this.EditDescription.Text;
            this.m_profile.stDisplayName = stName;
            try
            {
                using (System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(stFile, System.Text.Encoding.UTF8))
                {
                    writer.Formatting = System.Xml.Formatting.Indented;
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Profile");
                    writer.WriteElementString("Name", stName);
                    writer.WriteElementString("Description", state.Description);
                    // The format enum is written by name; LoadProfileFile parses it back ignoring
                    // case.
                    writer.WriteElementString("OutputFormat", state.OutputFormat.ToString());
                    // One Setting element per value, keyed by its Name attribute: a key "q" with
                    // value "40" becomes <Setting Name="q">40</Setting>.
                    foreach (System.Collections.Generic.KeyValuePair<string, string> kv in state.Values)
                    {
                        writer.WriteStartElement("Setting");
                        writer.WriteAttributeString("Name", kv.Key);
                        writer.WriteString(kv.Value);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
            catch (Exception ex) when ((ex is System.IO.IOException) || (ex is UnauthorizedAccessException) || (ex is ArgumentException))
            {
                // Only file errors and bad paths are caught: the message is shown and the dialog
                // stays open, so nothing is added to the list.
                MessageBox.Show(this, ex.Message, Strings.GetString("MSGBOX_TITLE"));
                return;
            }

            ProfileObject pNew = new ProfileObject();
            // The list receives pNew, filled by CopyTo, rather than m_profile itself.
            this.m_profile.CopyTo(ref pNew);
            // The replaced entry is disposed before its slot is reused at the index found above.
            if (this.m_bOverwrite)
            {
                ((IDisposable)Globals.PROFILES.arrProfiles[this.m_iOverwriteIndex]).Dispose();
                Globals.PROFILES.arrProfiles[this.m_iOverwriteIndex] = pNew;
            }
            else
            {
                Globals.PROFILES.arrProfiles.Add(pNew);
            }
            // Resorting restores the case-insensitive name order that the profile dialogs show.
            Globals.PROFILES.SortProfileList();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        // ------------------------------------------------------------------------------
        // EditName_TextChanged
        // ------------------------------------------------------------------------------
        private void EditName_TextChanged(System.Object sender, System.EventArgs e)
        {
            this.UpdateOKButton();
        }
        // ------------------------------------------------------------------------------
        // EditOutput_TextChanged
        // ------------------------------------------------------------------------------
        private void EditOutput_TextChanged(System.Object sender, System.EventArgs e)
        {
            this.UpdateOKButton();
        }
        // ------------------------------------------------------------------------------
        // UpdateOKButton
        // ------------------------------------------------------------------------------
        private void UpdateOKButton()
        {
            // m_profile must be non-null because BtnOK_Click uses its native profile without
            // checking.
            if ((this.m_profile != null) && (this.EditOutput.Text.Length > 0) && (this.EditName.Text.Length > 0))
            {
                this.BtnOK.Enabled = true;
            }
            else
            {
                this.BtnOK.Enabled = false;
            }
        }
        #endregion
    }
}
