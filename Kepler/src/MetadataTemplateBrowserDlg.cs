/*
 * Shows the template files found in the metadata template folder in a modal dialog. Depending on
 * the mode given to the constructor, it loads the chosen template into a caller-supplied
 * MetadataTemplate, saves that object under a new or existing name, or deletes template files. The
 * Load handler sets the captions and combo style for the mode, fills the combo through
 * PopulateMetadataTemplateList, preselects the entry matching the object's display name, and then
 * sets the OK button state. OK dispatches by mode to LoadSelectedTemplate, SaveTemplate or
 * DeleteSelectedTemplate; Load and Save close the dialog only on success, and Delete keeps it
 * open. Each combo item is a MetadataTemplateObject pairing a file path with a display name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace Kepler
{
	// *****************************************************************************
	/// <summary>
	/// Dialog for browsing and managing metadata templates.
	/// </summary>
	public class MetadataTemplateBrowserDlg : Form
	{
		// =============================================================================>
		
		//
		// Controls
		//

		private System.Windows.Forms.Button					BtnOK;
		private System.Windows.Forms.Button					BtnCancel;
		private System.Windows.Forms.ComboBox				ComboTemplates;
		private System.Windows.Forms.Label					LabelTemplateName;
		private System.Windows.Forms.ContextMenuStrip		ContextMenuMetadataTemplate;
		private System.Windows.Forms.ToolStripMenuItem		MenuItemDeleteMetadataTemplate;
		private System.ComponentModel.IContainer			components;

		//
		// Member variables
		//

		private MetadataTemplateBrowserModeENUM		m_mode;
		/// <summary>
		/// Template object supplied by the caller: LoadSelectedTemplate loads into it and
		/// SaveTemplate renames and writes from it, so the caller sees the result through the same
		/// object after the dialog closes.
		/// </summary>
		private MetadataTemplate 					m_pMetadata;

		// =============================================================================>
		//
		// Constructor
		//
		public MetadataTemplateBrowserDlg(MetadataTemplateBrowserModeENUM mode, ref MetadataTemplate meta)
		{
			InitializeComponent();

			m_mode = mode;
			m_pMetadata = meta;
		}

		// =================================================================>
		//
		// Disposing
		//

		private void DisposeComponents()
		{
			if (components != null)
				components.Dispose();
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// The finally block makes base.Dispose run even if disposing the components container
			// throws.
			if (disposing)
				try
				{
					DisposeComponents();
				}
				finally
				{
					base.Dispose(true);
				}
			else
				base.Dispose(false);
		}

		// =================================================================>
		//
		// Component initialization
		//

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.BtnOK = new System.Windows.Forms.Button();
			this.BtnCancel = new System.Windows.Forms.Button();
			this.ComboTemplates = new System.Windows.Forms.ComboBox();
			this.ContextMenuMetadataTemplate = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.MenuItemDeleteMetadataTemplate = new System.Windows.Forms.ToolStripMenuItem();
			this.LabelTemplateName = new System.Windows.Forms.Label();
			this.ContextMenuMetadataTemplate.SuspendLayout();
			this.SuspendLayout();

			this.BtnOK.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));

			this.BtnOK.Location = new System.Drawing.Point(122, 53);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new System.Drawing.Size(75, 23);
			this.BtnOK.TabIndex = 2;
			this.BtnOK.Text = "OK";
			this.BtnOK.UseVisualStyleBackColor = true;
			this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);

			this.BtnCancel.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));

			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.Location = new System.Drawing.Point(205, 53);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(75, 23);
			this.BtnCancel.TabIndex = 3;
			this.BtnCancel.Text = "Cancel";
			this.BtnCancel.UseVisualStyleBackColor = true;
			this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);

			this.ComboTemplates.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.ComboTemplates.ContextMenuStrip = this.ContextMenuMetadataTemplate;
			this.ComboTemplates.FormattingEnabled = true;
			this.ComboTemplates.Location = new System.Drawing.Point(108, 7);
			this.ComboTemplates.Name = "ComboTemplates";
			this.ComboTemplates.Size = new System.Drawing.Size(172, 21);
			this.ComboTemplates.Sorted = true;
			this.ComboTemplates.TabIndex = 1;
			this.ComboTemplates.SelectionChangeCommitted += new System.EventHandler(this.ComboTemplates_SelectionChangeCommitted);
			this.ComboTemplates.TextChanged += new System.EventHandler(this.ComboTemplates_TextChanged);

			this.ContextMenuMetadataTemplate.DropShadowEnabled = false;
			this.ContextMenuMetadataTemplate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																											  this.MenuItemDeleteMetadataTemplate});
			this.ContextMenuMetadataTemplate.Name = "ContextMenuMetadataTemplate";
			this.ContextMenuMetadataTemplate.ShowImageMargin = false;
			this.ContextMenuMetadataTemplate.ShowItemToolTips = false;
			this.ContextMenuMetadataTemplate.Size = new System.Drawing.Size(155, 26);
			this.ContextMenuMetadataTemplate.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuMetadataTemplate_Opening);

			this.MenuItemDeleteMetadataTemplate.Name = "MenuItemDeleteMetadataTemplate";
			this.MenuItemDeleteMetadataTemplate.Size = new System.Drawing.Size(154, 22);
			this.MenuItemDeleteMetadataTemplate.Text = "Delete this template";
			this.MenuItemDeleteMetadataTemplate.Click += new System.EventHandler(this.MenuItemDeleteMetadataTemplate_Click);

			this.LabelTemplateName.Location = new System.Drawing.Point(7, 7);
			this.LabelTemplateName.Name = "LabelTemplateName";
			this.LabelTemplateName.Size = new System.Drawing.Size(95, 21);
			this.LabelTemplateName.TabIndex = 0;
			this.LabelTemplateName.Text = "Template Name:";
			this.LabelTemplateName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			this.AcceptButton = this.BtnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.BtnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 83);
			this.Controls.Add(this.LabelTemplateName);
			this.Controls.Add(this.ComboTemplates);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.BtnOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MetadataTemplateBrowserDlg";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Metadata Template Browser";
			this.Load += new System.EventHandler(this.MetadataTemplateBrowserDlg_Load);
			this.ContextMenuMetadataTemplate.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		// =================================================================>
		//
		// Form events
		//

		private void MetadataTemplateBrowserDlg_Load(object sender, EventArgs e)
		{
			this.Icon = Globals.GetIcon();

			// Locks the minimum to the designed size so the dialog can only grow; the anchors
			// stretch the combo and keep the buttons at the bottom right.
			this.MinimumSize = this.Size;

			switch(m_mode)
			{
				case MetadataTemplateBrowserModeENUM.Load:
					this.Text = Strings.GetString("METADATA_TEMPLATE_LOAD");
					// DropDownList limits Load and Delete to existing entries, whereas Save uses
					// DropDown so a new name can be typed.
					this.ComboTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
					this.BtnOK.Text = Strings.GetString("BUTTON_OK");
					this.BtnCancel.Text = Strings.GetString("BUTTON_CANCEL");
					break;

				case MetadataTemplateBrowserModeENUM.Save:
					this.Text = Strings.GetString("METADATA_TEMPLATE_SAVE");
					this.ComboTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
					this.BtnOK.Text = Strings.GetString("BUTTON_OK");
					this.BtnCancel.Text = Strings.GetString("BUTTON_CANCEL");
					break;

				case MetadataTemplateBrowserModeENUM.Delete:
					this.Text = Strings.GetString("METADATA_TEMPLATE_DELETE");
					this.ComboTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
					this.BtnOK.Text = Strings.GetString("BUTTON_DELETE");
					this.BtnCancel.Text = Strings.GetString("BUTTON_CLOSE");
					break;

				// An unrecognised mode leaves OK disabled; UpdateButtons below also disables it
				// for such a mode.
				default:
					this.BtnOK.Enabled = false;
					break;
			}

			// The list must be filled before SelectTemplate runs, because that method only
			// searches existing items.
			MetadataTemplateBrowserDlg.PopulateMetadataTemplateList(ref ComboTemplates);

			MetadataTemplate pMeta = m_pMetadata;
			// Preselects the first item whose display name matches the object's name, ignoring
			// case; with no match, the selection stays cleared.
			if (pMeta != null)
				SelectTemplate(pMeta.GetDisplayName());

			// Runs after preselection so OK reflects whether an entry ended up selected.
			UpdateButtons();
		}

		private void BtnOK_Click(object sender, EventArgs e)
		{
			switch(m_mode)
			{
				case MetadataTemplateBrowserModeENUM.Load:
					if (!LoadSelectedTemplate())
						return;
					break;

				case MetadataTemplateBrowserModeENUM.Save:
					if (!SaveTemplate())
						return;
					break;

				// Delete mode stays open after each deletion so several templates can be removed;
				// the Cancel button, captioned Close in this mode, ends the dialog.
				case MetadataTemplateBrowserModeENUM.Delete:
					DeleteSelectedTemplate();
					return;
			}

			// Reached only after a successful load or save.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		private void ComboTemplates_SelectionChangeCommitted(object sender, EventArgs e)
		{
			UpdateButtons();
		}

		/// <summary>
		/// In Save mode typing changes Text without committing a selection, so this event is what
		/// enables OK for a new name.
		/// </summary>
		private void ComboTemplates_TextChanged(object sender, EventArgs e)
		{
			UpdateButtons();
		}

		private void MenuItemDeleteMetadataTemplate_Click(object sender, EventArgs e)
		{
			DeleteSelectedTemplate();
		}

		private void ContextMenuMetadataTemplate_Opening(object sender, CancelEventArgs e)
		{
			// The menu is suppressed when nothing is selected, and in Delete mode, where the OK
			// button already performs deletion.
			if ((ComboTemplates.SelectedItem == null) || (m_mode == MetadataTemplateBrowserModeENUM.Delete))
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Lists every file in the template folder whose extension matches, ignoring case, and that
		/// loads successfully; files that fail to load are skipped silently. The display name falls
		/// back to the file name, and repeated names get numbered suffixes. For example, three
		/// templates named "Photo" become "Photo", "Photo (2)" and "Photo (3)". If listing the
		/// folder throws, the method returns before adjusting width or clearing the selection.
		/// </summary>
		public static void PopulateMetadataTemplateList(ref ComboBox combo)
		{
			if (combo == null)
				return;

			using(KeplerWaitCursor pWaitCursor = new KeplerWaitCursor())
			{
				//
				// Populate the list of available metadata templates
				//
				string stDir = MetadataTemplate.GetMetadataTemplateFolder();

				if (Directory.Exists(stDir))
				{
					string[] rgsFiles = null;

					try
					{
						rgsFiles = Directory.GetFiles(stDir);
					}
					catch (Exception)
					{
						return;
					}

					//
					// Loop through files
					//
					string stExt = MetadataTemplate.GetFileExtension();
				
					if (rgsFiles != null)
					{
						int nCount = rgsFiles.Length;
						for (int i = 0; i < nCount; i++)
						{
							string stCheckFile = Strings.AssembleFileName(stDir, rgsFiles[i], null);					
							if (String.Compare(stExt, Strings.JustExt(stCheckFile), true) == 0)
							{
								using (MetadataTemplate pMeta = new MetadataTemplate())
								{
									string stError = "";

									if (pMeta.LoadMetadataTemplate(stCheckFile, ref stError) == StatusENUM.GX_OK)
									{
										string stName = pMeta.GetDisplayName();
										if ((stName == null) || (stName.Length == 0))
											stName = Strings.JustFileName(stCheckFile);

										string stFinalName = String.Copy(stName);
										if (combo.FindStringExact(stFinalName) >= 0)
										{
											// Suffixes start at 2 and increase until
											// FindStringExact, which ignores case, finds no
											// existing item with that text.
											int nSuffix = 2;
											do
											{
												stFinalName = String.Format("{0} ({1})", stName, nSuffix);
												nSuffix++;
											} while(combo.FindStringExact(stFinalName) >= 0);
										}

										string stDisplayName = String.Copy(stFinalName);
										MetadataTemplateObject tObj = new MetadataTemplateObject();
											tObj.stFile = String.Copy(stCheckFile);
											tObj.stName = String.Copy(stDisplayName);

										combo.Items.Add(tObj);
									}
								}
							}								
						}
					}
					global::Module1.AdjustDropDownWidth(ref combo);
				}

				// Leaves nothing selected; callers such as the Load handler choose a selection
				// afterwards.
				combo.SelectedIndex = -1;
			}
		}
	
		/// <summary>
		/// Builds an unused path for a new template without creating the file. Every character in
		/// the list is removed from the name; an empty name, or one that becomes empty, is replaced
		/// by "unknown". For example, "My Template!" becomes "MyTemplate". If that file exists,
		/// "MyTemplate1", "MyTemplate2" and so on are tried. Returns an empty string when the
		/// folder is empty or every candidate is taken.
		/// </summary>
		public static string GenerateTemplateFileName(string stName)
		{
			const string cszInvalidChars = " ?/\\\n\r\t\"'|!@#$%^&*`"; 

			string sTemplateName = "unknown";

			if (stName != null && stName.Length > 0)
			{
				sTemplateName = string.Copy(stName);

				int nInvalidCharsCount, nCharCount;

				nInvalidCharsCount = cszInvalidChars.Length;
				for(nCharCount = 0; nCharCount < nInvalidCharsCount; nCharCount++)
				{
					sTemplateName = sTemplateName.Replace(cszInvalidChars.Substring(nCharCount,1), "");
				}

				if (sTemplateName.Length == 0)
					sTemplateName = "unknown";
			}

			string stDir = MetadataTemplate.GetMetadataTemplateFolder();
			if (stDir != null && stDir.Length != 0)
			{
				const int nMaxAttempts = 1000;
				string		stFile;
				int			i;

				stFile = Strings.AssembleFileName(stDir, sTemplateName, MetadataTemplate.GetFileExtension());
				if (File.Exists(stFile))
				{
					// Tries suffixes 1 through 999 after the unsuffixed name.
					for (i=1; i<nMaxAttempts; i++)
					{
						stFile = Strings.AssembleFileName(stDir, String.Format("{0}{1}", sTemplateName, i), MetadataTemplate.GetFileExtension());
						if (!File.Exists(stFile))
							return stFile;
					}
					return "";
				}

				return stFile;
			}

			return "";
		}

		private void UpdateButtons()
		{
			switch(m_mode)
			{
				case MetadataTemplateBrowserModeENUM.Load:
				case MetadataTemplateBrowserModeENUM.Delete:
					// Load and Delete need a selected entry, while Save needs only non-empty combo
					// text, whether typed or selected.
					this.BtnOK.Enabled = (ComboTemplates.SelectedIndex >= 0);
					break;
				case MetadataTemplateBrowserModeENUM.Save:
					this.BtnOK.Enabled = (ComboTemplates.Text.Length > 0);
					break;
				default:
					this.BtnOK.Enabled = false;
					break;
			}

		}

		private bool LoadSelectedTemplate()
		{
			//
			// Setup
			//

			using(KeplerWaitCursor pWaitCursor = new KeplerWaitCursor())
			{
				// The combo only receives MetadataTemplateObject items from
				// PopulateMetadataTemplateList, so the cast holds.
				MetadataTemplateObject pObj = (MetadataTemplateObject)ComboTemplates.SelectedItem;

				string stError = "";

				MetadataTemplate pMeta = m_pMetadata;

				// A missing selection, an empty path or a missing target object all produce the
				// empty-template message; a failed load shows the loader's own error text instead.
				if ((pObj == null) || (pObj.stFile.Length <= 0) || (pMeta == null))
				{
					stError = Strings.GetString("ERROR_METADATATEMPLATE_EMPTY");
				}
				else if (pMeta.LoadMetadataTemplate(pObj.stFile, ref stError) == StatusENUM.GX_OK)
				{
					return true;
				}

				MessageBox.Show(string.Format("{0}\n\n{1}", Strings.GetString("ERROR_METADATATEMPLATE_LOAD_ERROR"), stError ), Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

		} // End of LoadSelectedTemplate()



		private bool SaveTemplate()
		{
			//
			// Setup
			//

			using(KeplerWaitCursor pWaitCursor = new KeplerWaitCursor())
			{
				string stName;
				string stFile;

				// A selected item means overwriting that entry's file under its current display
				// name, which may include a numbered suffix, after the user confirms.
				MetadataTemplateObject pObj = (MetadataTemplateObject)ComboTemplates.SelectedItem;
				if (pObj != null)
				{
					if (MessageBox.Show(Strings.GetString("VAL_METADATATEMPLATE_OVERWRITE"), Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
						return false;

					// we're overwriting an existing file
					stName = string.Copy(pObj.stName);
					stFile = string.Copy(pObj.stFile);
				}
				else
				{
					// we're creating a new file

					// Validate the template display name entered by the user...
					stName = string.Copy(ComboTemplates.Text);
					if (stName.Length == 0)
					{
						MessageBox.Show(Strings.GetString("VAL_METADATATEMPLATE_NAME_EMPTY"), Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						ComboTemplates.Focus();
						return false;
					}

					// The check compares display names ignoring case; saving anyway creates a
					// separate file, and the next listing gives it a numbered suffix.
					if (IsDuplicateName(stName))
					{
						if (MessageBox.Show(string.Format(Strings.GetString("VAL_METADATATEMPLATE_DUPLICATE_NAME"), stName), Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
							return false;
					}

					// GenerateTemplateFileName picks a path that does not exist yet, so this
					// branch never overwrites an existing file.
					stFile = GenerateTemplateFileName(stName);
				}

				// An empty path means no template folder was found or all numbered names were
				// taken.
				if ((stFile.Length == 0) || (stName.Length == 0))
				{
					MessageBox.Show(Strings.GetString("ERROR_METADATATEMPLATE_FILE_NAME"), Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				//
				// Save the template data...
				//

				m_pMetadata.SetDisplayName(stName);

				string stError = "";
				// The display name was set just above, before saving, and stays changed on the
				// object even if the save fails.
				if (m_pMetadata.SaveMetadataTemplate(stFile, ref stError)!=StatusENUM.GX_OK)
				{
					MessageBox.Show(string.Format("{0}\n\n{1}", Strings.GetString("ERROR_METADATATEMPLATE_COULDNT_SAVE_FILE"), stError), Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				return true;
			}

		} // End of SaveTemplate()



		private bool DeleteSelectedTemplate()
		{
			//
			// Setup
			//

			using(KeplerWaitCursor pWaitCursor = new KeplerWaitCursor())
			{
				MetadataTemplateObject pObj = (MetadataTemplateObject)ComboTemplates.SelectedItem;
				// With nothing selected there is nothing to delete.
				if (pObj == null)
					return true;

				// Failures to delete the file are ignored, and the entry is removed from the list
				// either way.
				try
				{
				File.Delete(pObj.stFile);
				}
				catch (Exception)
				{
				}

				ComboTemplates.Items.Remove(pObj);

				// Removing the selected item may leave no selection, so OK is re-evaluated.
				UpdateButtons();
	
			}

		return true;

		} // End of DeleteSelectedTemplate()



		/// <summary>
		/// Compares against the listed display names, including suffixed ones, ignoring case.
		/// </summary>
		private bool IsDuplicateName(string stName)
		{
			if (stName != null && stName.Length > 0)
			{
				int i, nCount;
				nCount = ComboTemplates.Items.Count;
				MetadataTemplateObject pObj;

				for (i=0; i<nCount; i++)
				{
					pObj = (MetadataTemplateObject)ComboTemplates.Items[i];
					if (pObj != null)
					{
						if (String.Compare(stName, pObj.stName, true) == 0)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Selects the first matching item in the combo's sorted order; with no match, the
		/// selection is unchanged.
		/// </summary>
		private void SelectTemplate(string stName)
		{
			if (stName != null && stName.Length > 0)
			{
				int i, nCount;
				nCount = ComboTemplates.Items.Count;
				MetadataTemplateObject pObj;
			
				for (i=0; i<nCount; i++)
				{
					pObj = (MetadataTemplateObject)ComboTemplates.Items[i];
					if (pObj != null)
					{
						if (String.Compare(stName, pObj.stName, true) == 0)
						{
							ComboTemplates.SelectedItem = pObj;
							return;
						}
					}
				}
			}
		}

	} // End of MetadataTemplateBrowserDlg class


	// =============================================================================>
	// *****************************************************************************
	/// <summary>
	/// Little object to store MetadataTemplate information.
	/// </summary>
	public class MetadataTemplateObject
	{
		/// <summary>
		/// stFile holds the template's path; stName holds its display name as shown in the list.
		/// </summary>
		public string	stFile;
		public string	stName;

		// =============================================================================>
		//
		// Constructor
		//
		public MetadataTemplateObject()
		{
			string stEmpty = "";

			stFile = stEmpty;
			stName = stEmpty;
		}

		// =============================================================================>
		//
		// Accessor
		//
		public override string ToString()
		{
			// The combo displays this text, and FindStringExact matches against it.
			return stName;
		}

	} // End of MetadataTemplateObject class

} // End of Kepler namespace
