/*
 * Lets the user pick one loaded encoding profile, or none, for a set of selected jobs whose shared
 * settings are passed to the constructor. The constructor settles one output format from those
 * settings. It maps MG4R and MG3 to JPEG2000, and falls back to OUTPUT_NOTSET when the settings or
 * selection are missing or the jobs disagree on format. InitializeProfileList then fills the combo
 * with a "(NONE)" entry plus the global profiles of that format, and SetInitialProfile preselects
 * the jobs' current profile. User selections set m_bDirty, and OK stores the chosen profile for
 * GetProfile only when something changed; otherwise the dialog ends as Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

namespace Kepler
{
    /// <summary>
    /// Summary description for ProfileDlg.
    /// </summary>


    public partial class ProfileDlg : System.Windows.Forms.Form
    {
        #region private winclude
        private System.Windows.Forms.Label LabelDescription;
        private System.Windows.Forms.GroupBox GroupProfiles;
        private System.Windows.Forms.ComboBox ComboProfiles;
        private System.Windows.Forms.Label LabelLoadedProfiles;
        private System.Windows.Forms.TextBox EditDescription;
        private System.Windows.Forms.Button BtnLoadProfile;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.Button BtnOK;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        /// <summary>
        /// Settings of the selected jobs, read for the output format, the stored profile name and
        /// the pure-profile flag.
        /// </summary>
        private EncodeSettings m_settings;

        /// <summary>
        /// Per-field multi-state flags for the current selection; a value other than MST_SAME means
        /// the selected items disagree on that field.
        /// </summary>
        private SelectionProperties m_selection;

        /// <summary>
        /// Output format the combo is filtered by; the constructor folds MG4R and MG3 into
        /// JPEG2000, and OUTPUT_NOTSET means no format could be settled, so the list holds only the
        /// "(NONE)" entry.
        /// </summary>
        private TelveLix.EncodeProps.OutputFormatENUM m_eiOutputFormat;

        /// <summary>
        /// Result handed out by GetProfile: it stays null unless OK is pressed after a change, and
        /// it is also null when "(NONE)" was chosen.
        /// </summary>
        private ProfileObject m_selProfile;

        /// <summary>
        /// Set by a committed user selection or by loading a custom profile; BtnOK_Click treats a
        /// dialog that is not dirty as a cancel.
        /// </summary>
        private bool m_bDirty;

        /// <summary>
        /// True while the code itself fills or selects in the combo, so those changes are not
        /// counted as user edits in ComboProfiles_SelectionChangeCommitted.
        /// </summary>
        private bool m_bIgnoreChange;
        
        // ------------------------------------------------------------------------------
        // ProfileDlg [constructor]
        // ------------------------------------------------------------------------------
        public ProfileDlg(ref EncodeSettings settings, ref SelectionProperties selection)
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            unsafe
            {
                EncodeSettings settings2;
                TelveLix.EncodeProps.OutputFormatENUM outputFormat;
                this.m_selProfile = null;
                this.m_bIgnoreChange = true;
                this.m_settings = settings;
                this.m_selection = (SelectionProperties) selection;
                settings2 = this.m_settings;
                // The format is used only when every selected item has the same one; for example,
                // a selection whose eiMSOutputFormat is not MST_SAME takes the else branch and
                // offers nothing beyond "(NONE)".
                if (((settings2 != null) && (selection != null)) && (selection.eiMSOutputFormat == MultiStateENUM.MST_SAME))
                {
                    outputFormat = settings2.getOutputFormat();
                    this.m_eiOutputFormat = outputFormat;
                    // MG4R and MG3 are treated as JPEG2000 for both the list filter and the group
                    // caption.
                    if ((outputFormat == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG4R) || (outputFormat == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG3))
                    {
                        this.m_eiOutputFormat = TelveLix.EncodeProps.OutputFormatENUM.JPEG2000;
                    }
                    if (this.m_eiOutputFormat == TelveLix.EncodeProps.OutputFormatENUM.JPEG2000)
                    {
                        // Prefixes the localized format name to the designer caption, so the
                        // caption "Profiles" becomes "<name> Profiles".
                        this.GroupProfiles.Text = string.Format("{0} {1}", Strings.GetString("JPEG2000"), this.GroupProfiles.Text);
                    }
                    else
                    {
                        this.GroupProfiles.Text = string.Format("{0} {1}", global::Module1.GetOutputFormatDisplayName(this.m_eiOutputFormat), this.GroupProfiles.Text);
                    }
                }
                else
                {
                    this.m_eiOutputFormat = TelveLix.EncodeProps.OutputFormatENUM.OUTPUT_NOTSET;
                }
                // Order matters: the list must be filled before SetInitialProfile searches it, and
                // m_bIgnoreChange stays true until both are done; m_bDirty is reset last so the
                // dialog opens clean.
                this.InitializeProfileList();
                this.SetInitialProfile();
                this.m_bIgnoreChange = false;
                this.m_bDirty = false;
            }
        }
        // ------------------------------------------------------------------------------
        // GetProfile
        // ------------------------------------------------------------------------------
        
        public ProfileObject GetProfile()
        {
            // Null after Cancel, after OK with no change, or when "(NONE)" was selected.
            return this.m_selProfile;
        }
        // ------------------------------------------------------------------------------
        // InitializeProfileList
        // ------------------------------------------------------------------------------
        
        private unsafe void InitializeProfileList()
        {
            TelveLix.EncodeProps.OutputFormatENUM m_eiOutputFormat;
            ProfileObject profileObject;
            int num;
            int count;
            ProfileObject item;
            
            global::Profile* pProfile;
            
            // Clearing and refilling the combo is done by code, so it is masked from the change
            // handler.
            this.m_bIgnoreChange = true;
            this.ComboProfiles.Items.Clear();
            // Index 0 is always this "(NONE)" entry; GetCurrentProfile relies on that position to
            // map it to null.
            profileObject = new ProfileObject();
            profileObject.stDisplayName = string.Format("({0})", Strings.GetString("NONE"));
            this.ComboProfiles.Items.Add(profileObject);
            
            m_eiOutputFormat = this.m_eiOutputFormat;
            // When no format could be settled, only the "(NONE)" entry is offered.
            if (m_eiOutputFormat == TelveLix.EncodeProps.OutputFormatENUM.OUTPUT_NOTSET)
            {
                this.m_bIgnoreChange = false;
            }
            else
            {
                count = Globals.PROFILES.arrProfiles.Count;
                for (num = 0; num < count; num++)
                {
                    // Entries keep the global list's order, which SortProfileList makes
                    // case-insensitive by name; entries that are null or lack a native profile are
                    // skipped.
                    item = (ProfileObject)Globals.PROFILES.arrProfiles[num];
                    if (item != null)
                    {
                        pProfile = item.pProfile;
                        // Only profiles whose native output format equals the dialog's format are
                        // listed.
                        if ((pProfile != null) && (global::Module1.GetProfileOutputFormat(pProfile) == m_eiOutputFormat))
                        {
                            this.ComboProfiles.Items.Add(item);
                        }
                    }
                }
                this.m_bIgnoreChange = false;
            }
        }
        // ------------------------------------------------------------------------------
        // SetInitialProfile
        // ------------------------------------------------------------------------------
        
        private void SetInitialProfile()
        {
            int num;
            int count;
            ProfileObject item;
            int num3;
            string stJ2KProfileName;
            string strB;
            TelveLix.EncodeProps.OutputFormatENUM format;
            bool bJ2KFormat;
            this.m_bIgnoreChange = true;
            format = this.m_eiOutputFormat;
            // MG3 counts as a JPEG2000-type format here, together with JPEG2000 itself.
            bJ2KFormat = (format == TelveLix.EncodeProps.OutputFormatENUM.JPEG2000) || (format == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG3);
            // No profile is preselected when the format is unknown, or when the selected jobs
            // disagree on the profile name (JPEG2000, MG3 or MG2). For JPEG2000, MG3 or MG4R, none
            // is preselected either when the jobs disagree on the pure-profile flag or the
            // settings do not have it set.
            if ((format == TelveLix.EncodeProps.OutputFormatENUM.OUTPUT_NOTSET)
                || (bJ2KFormat && (this.m_selection.eiMSJ2KProfileName != MultiStateENUM.MST_SAME))
                || ((format == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG2) && (this.m_selection.eiMSJ2KProfileName != MultiStateENUM.MST_SAME))
                || ((bJ2KFormat || (format == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG4R)) && ((this.m_selection.eiMSJ2KPureProfile != MultiStateENUM.MST_SAME) || !this.m_settings.bJ2KPureProfile)))
            {
                // -1 clears the selection, so the combo shows nothing and UpdateDescription
                // empties the text.
                this.ComboProfiles.SelectedIndex = -1;
            }
            else
            {
                stJ2KProfileName = this.m_settings.stJ2KProfileName;
                // Stays -1 when nothing matches, including when the stored profile name is empty,
                // which leaves no item selected.
                num3 = -1;
                count = this.ComboProfiles.Items.Count;
                num = 0;
                while (num < count)
                {
                    item = (ProfileObject)this.ComboProfiles.Items[num];
                    // The search covers every item including "(NONE)"; an empty stored name never
                    // matches anything.
                    if ((item != null) && (stJ2KProfileName.Length > 0))
                    {
                        strB = item.ToString();
                        // Case-insensitive comparison against each item's string form, so a stored
                        // "Web" matches an item shown as "web"; the first hit wins.
                        if (string.Compare(stJ2KProfileName, strB, true) == 0)
                        {
                            num3 = num;
                            break;
                        }
                    }
                    num++;
                }
                this.ComboProfiles.SelectedIndex = num3;
            }
            // Fills in the description for the preselected item, or clears it when there is none.
            this.UpdateDescription();
            this.m_bIgnoreChange = false;
        }
        // ------------------------------------------------------------------------------
        // GetCurrentProfile
        // ------------------------------------------------------------------------------
        
        private ProfileObject GetCurrentProfile()
        {
            // Both -1 (no selection) and 0 (the "(NONE)" entry) give null.
            if (this.ComboProfiles.SelectedIndex <= 0)
            {
                return null;
            }
            return (ProfileObject) this.ComboProfiles.SelectedItem;
        }
        #region Windows form management members

        // ------------------------------------------------------------------------------
        // InitializeComponent
        // ------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.LabelDescription = new System.Windows.Forms.Label();
            this.GroupProfiles = new System.Windows.Forms.GroupBox();
            this.ComboProfiles = new System.Windows.Forms.ComboBox();
            this.LabelLoadedProfiles = new System.Windows.Forms.Label();
            this.EditDescription = new System.Windows.Forms.TextBox();
            this.BtnLoadProfile = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnOK = new System.Windows.Forms.Button();
            this.GroupProfiles.SuspendLayout();
            this.SuspendLayout();
            // 
            // LabelDescription
            // 
            this.LabelDescription.Location = new System.Drawing.Point(8, 44);
            this.LabelDescription.Name = "LabelDescription";
            this.LabelDescription.Size = new System.Drawing.Size(100, 21);
            this.LabelDescription.TabIndex = 4;
            this.LabelDescription.Text = "Description:";
            this.LabelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GroupProfiles
            // 
            this.GroupProfiles.Controls.Add(this.LabelDescription);
            this.GroupProfiles.Controls.Add(this.ComboProfiles);
            this.GroupProfiles.Controls.Add(this.LabelLoadedProfiles);
            this.GroupProfiles.Controls.Add(this.EditDescription);
            this.GroupProfiles.Controls.Add(this.BtnLoadProfile);
            this.GroupProfiles.Location = new System.Drawing.Point(10, 6);
            this.GroupProfiles.Name = "GroupProfiles";
            this.GroupProfiles.Size = new System.Drawing.Size(307, 192);
            this.GroupProfiles.TabIndex = 9;
            this.GroupProfiles.TabStop = false;
            this.GroupProfiles.Text = "Profiles";
            // 
            // ComboProfiles
            // 
            this.ComboProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboProfiles.Location = new System.Drawing.Point(98, 18);
            this.ComboProfiles.Name = "ComboProfiles";
            this.ComboProfiles.Size = new System.Drawing.Size(140, 21);
            this.ComboProfiles.TabIndex = 2;
            this.ComboProfiles.SelectionChangeCommitted += new System.EventHandler(this.ComboProfiles_SelectionChangeCommitted);
            // 
            // LabelLoadedProfiles
            // 
            this.LabelLoadedProfiles.Location = new System.Drawing.Point(8, 18);
            this.LabelLoadedProfiles.Name = "LabelLoadedProfiles";
            this.LabelLoadedProfiles.Size = new System.Drawing.Size(90, 21);
            this.LabelLoadedProfiles.TabIndex = 0;
            this.LabelLoadedProfiles.Text = "Select A Profile:";
            this.LabelLoadedProfiles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EditDescription
            // 
            this.EditDescription.Location = new System.Drawing.Point(10, 70);
            this.EditDescription.Multiline = true;
            this.EditDescription.Name = "EditDescription";
            this.EditDescription.ReadOnly = true;
            this.EditDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.EditDescription.Size = new System.Drawing.Size(287, 77);
            this.EditDescription.TabIndex = 3;
            // 
            // BtnLoadProfile
            // 
            this.BtnLoadProfile.Location = new System.Drawing.Point(10, 158);
            this.BtnLoadProfile.Name = "BtnLoadProfile";
            this.BtnLoadProfile.Size = new System.Drawing.Size(130, 23);
            this.BtnLoadProfile.TabIndex = 4;
            this.BtnLoadProfile.Text = "Load Custom Profile...";
            this.BtnLoadProfile.UseVisualStyleBackColor = true;
            this.BtnLoadProfile.Click += new System.EventHandler(this.BtnLoadProfile_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(242, 210);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 8;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(159, 210);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.TabIndex = 7;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // ProfileDlg
            // 
            this.CancelButton = this.BtnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(327, 241);
            this.ControlBox = false;
            this.Controls.Add(this.GroupProfiles);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProfileDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Profile Manager";
            this.GroupProfiles.ResumeLayout(false);
            this.GroupProfiles.PerformLayout();
            this.ResumeLayout(false);

        }
        // ------------------------------------------------------------------------------
        // Dispose
        // ------------------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(System.Boolean disposing)
        {
            IContainer container;
            // Components are released only on an explicit dispose; the base class is disposed in
            // the finally block so that it still runs if releasing the container throws.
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
        // BtnCancel_Click
        // ------------------------------------------------------------------------------
        private void BtnCancel_Click(System.Object sender, System.EventArgs e)
        {
            // Leaves m_selProfile untouched, so GetProfile keeps returning null.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        // ------------------------------------------------------------------------------
        // BtnOK_Click
        // ------------------------------------------------------------------------------
        private void BtnOK_Click(System.Object sender, System.EventArgs e)
        {
            // An unchanged dialog ends as Cancel, so the caller keeps its current profile;
            // confirming the preselected profile unchanged therefore returns nothing.
            if (!this.m_bDirty)
            {
                this.BtnCancel_Click(sender, e);
            }
            else
            {
                // Read from the combo at OK time; choosing "(NONE)" yields null together with a
                // DialogResult of OK.
                this.m_selProfile = this.GetCurrentProfile();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        // ------------------------------------------------------------------------------
        // ComboProfiles_SelectionChangeCommitted
        // ------------------------------------------------------------------------------
        private void ComboProfiles_SelectionChangeCommitted(System.Object sender, System.EventArgs e)
        {
            // The description follows every committed selection, even one made while changes are
            // masked.
            this.UpdateDescription();
            // A selection counts as a change only when the combo is not being filled by code.
            if (!this.m_bIgnoreChange)
            {
                this.m_bDirty = true;
            }
        }
        // ------------------------------------------------------------------------------
        // UpdateDescription
        // ------------------------------------------------------------------------------
        private unsafe void UpdateDescription()
        {
            ProfileObject profile = this.GetCurrentProfile();
            // Shows the native profile's description, or empties the box when there is no
            // selection, "(NONE)" is selected, or the entry has no native profile.
            this.EditDescription.Text = ((profile != null) && (profile.pProfile != null)) ? profile.pProfile->getProfile().Description : "";
        }
        // ------------------------------------------------------------------------------
        // BtnLoadProfile_Click
        // ------------------------------------------------------------------------------
        private unsafe void BtnLoadProfile_Click(System.Object sender, System.EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // Only existing files can be picked, and browsing starts in the user's profile
                // folder.
                dlg.CheckFileExists = true;
                dlg.DefaultExt = Profiles.stPROFILEEXT;
                dlg.Filter = string.Concat(Strings.GetString("PROFILE_FILTER"), Strings.GetString("FILTER_SEPARATOR"), Strings.GetString("ALL_FILTER"));
                dlg.InitialDirectory = Profiles.GetUserProfilesFolder();
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // A custom profile joins the loaded ones for the session when it is for the
                // selected jobs' output format.
                ProfileObject profile = Globals.PROFILES.LoadProfileFile(dlg.FileName);
                // The file is rejected when it holds no profile or its output format differs from
                // the dialog's; a rejected object is disposed here because it was never added to
                // the global list.
                if ((profile == null) || (global::Module1.GetProfileOutputFormat(profile.pProfile) != this.m_eiOutputFormat))
                {
                    if (profile != null)
                    {
                        profile.Dispose();
                    }
                    MessageBox.Show(this, Strings.GetString("VAL_INVALIDPROFILE_MSG"), Strings.GetString("MSGBOX_TITLE"));
                    return;
                }
                // Once added, the profile belongs to the shared Globals.PROFILES list for the
                // session; sorting keeps the order that InitializeProfileList copies.
                Globals.PROFILES.arrProfiles.Add(profile);
                Globals.PROFILES.SortProfileList();
                // Rebuilding re-adds "(NONE)" and the filtered list and clears the selection, so
                // the new profile has to be reselected afterwards.
                this.InitializeProfileList();
                this.ComboProfiles.SelectedItem = profile;
                this.UpdateDescription();
                // Loading counts as a change, so OK returns the loaded profile.
                this.m_bDirty = true;
            }
        }
        #endregion
    }
}
