/*
 * Shows a dialog in which the user connects to an image server over HTTP, browses its catalogs,
 * folders and files in a tree, and picks one as the publishing target. Connect cuts the typed
 * address down to its host part. It asks for a sign-in for as long as the server answers
 * Unauthorized, then runs a browse query whose XML reply fills the tree; deeper levels load only
 * when a node is expanded. OK walks from the selected node up to its catalog and writes the
 * server, catalog, folder and replace choice into a natively allocated parameter block, which the
 * form frees when disposed. Static fields keep the last address and window size for the next
 * instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;

namespace Kepler
{
	public partial class ExpressServerBrowser : System.Windows.Forms.Form
	{

		#region private: Windows Form Designer generated code

		private System.Windows.Forms.Button				m_BtnOK;
		private System.Windows.Forms.Button				m_BtnCancel;
		private System.Windows.Forms.Label				m_LabelServerLocation;
		private System.Windows.Forms.Button				m_BtnConnect;
		private System.Windows.Forms.Panel				m_PanelBrowser;
		private System.Windows.Forms.TreeView			m_TreeViewCatalogs;
		private System.Windows.Forms.Label				m_LabelCatalogs;
		private System.Windows.Forms.ImageList			m_ImageListTreeView;
		private System.Windows.Forms.Button				m_BtnDebug;
		private System.Windows.Forms.CheckBox			m_ChkOverwrite;
		private System.Windows.Forms.TextBox			m_EditItemID;
		private System.Windows.Forms.Label				m_LabelItemID;
		/// <summary>
		/// Editable list of recent servers; whatever text it holds is the address Connect and the
		/// Enter key use.
		/// </summary>
		private System.Windows.Forms.ComboBox			m_ComboServerLocation;
		//  Required designer variable.
		private System.ComponentModel.IContainer components;

		#endregion

		#region private methods: Windows Form Designer generated code

		#region Method: InitializeComponent()

		/// <summary>
		/// Builds the controls and wires their events. The image list keys are set in the order
		/// empty, catalog, catalog, folder, file, document, and QueryExpressServer picks tree icons
		/// by those positions.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpressServerBrowser));
			this.m_BtnOK = new System.Windows.Forms.Button();
			this.m_BtnCancel = new System.Windows.Forms.Button();
			this.m_LabelServerLocation = new System.Windows.Forms.Label();
			this.m_BtnConnect = new System.Windows.Forms.Button();
			this.m_PanelBrowser = new System.Windows.Forms.Panel();
			this.m_ChkOverwrite = new System.Windows.Forms.CheckBox();
			this.m_EditItemID = new System.Windows.Forms.TextBox();
			this.m_LabelItemID = new System.Windows.Forms.Label();
			this.m_TreeViewCatalogs = new System.Windows.Forms.TreeView();
			this.m_ImageListTreeView = new System.Windows.Forms.ImageList(this.components);
			this.m_LabelCatalogs = new System.Windows.Forms.Label();
			this.m_BtnDebug = new System.Windows.Forms.Button();
			this.m_ComboServerLocation = new System.Windows.Forms.ComboBox();
			this.m_PanelBrowser.SuspendLayout();
			base.SuspendLayout();
			this.m_BtnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			System.Drawing.Point loc = new Point(135, 340);
			this.m_BtnOK.Location = loc;
			this.m_BtnOK.Name = "BtnOK";
			System.Drawing.Size size = new Size(75, 23);
			this.m_BtnOK.Size = size;
			this.m_BtnOK.TabIndex = 4;
			this.m_BtnOK.Text = "OK";
			this.m_BtnOK.UseVisualStyleBackColor = true;
			this.m_BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
			this.m_BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.m_BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			loc = new Point(210, 340);
			this.m_BtnCancel.Location = loc;
			this.m_BtnCancel.Name = "BtnCancel";
			size = new Size(75, 23);
			this.m_BtnCancel.Size = size;
			this.m_BtnCancel.TabIndex = 5;
			this.m_BtnCancel.Text = "Cancel";
			this.m_BtnCancel.UseVisualStyleBackColor = true;
			this.m_BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			loc = new Point(4, 2);
			this.m_LabelServerLocation.Location = loc;
			this.m_LabelServerLocation.Name = "LabelServerLocation";
			size = new Size(136, 20);
			this.m_LabelServerLocation.Size = size;
			this.m_LabelServerLocation.TabIndex = 0;
			this.m_LabelServerLocation.Text = "Express Server URL:";
			this.m_LabelServerLocation.TextAlign = ContentAlignment.MiddleLeft;
			this.m_BtnConnect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			loc = new Point(210, 25);
			this.m_BtnConnect.Location = loc;
			this.m_BtnConnect.Name = "BtnConnect";
			size = new Size(75, 20);
			this.m_BtnConnect.Size = size;
			this.m_BtnConnect.TabIndex = 3;
			this.m_BtnConnect.Text = "Connect";
			this.m_BtnConnect.UseVisualStyleBackColor = true;
			this.m_BtnConnect.Click += new System.EventHandler(this.BtnConnect_Click);
			this.m_PanelBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.m_PanelBrowser.Controls.Add(this.m_ChkOverwrite);
			this.m_PanelBrowser.Controls.Add(this.m_EditItemID);
			this.m_PanelBrowser.Controls.Add(this.m_LabelItemID);
			this.m_PanelBrowser.Controls.Add(this.m_TreeViewCatalogs);
			this.m_PanelBrowser.Controls.Add(this.m_LabelCatalogs);
			loc = new Point(1, 53);
			this.m_PanelBrowser.Location = loc;
			this.m_PanelBrowser.Name = "PanelBrowser";
			size = new Size(290, 279);
			this.m_PanelBrowser.Size = size;
			this.m_PanelBrowser.TabIndex = 3;
			this.m_ChkOverwrite.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.m_ChkOverwrite.AutoSize = true;
			loc = new Point(7, 256);
			this.m_ChkOverwrite.Location = loc;
			this.m_ChkOverwrite.Name = "ChkOverwrite";
			size = new Size(125, 0x11);
			this.m_ChkOverwrite.Size = size;
			this.m_ChkOverwrite.TabIndex = 4;
			this.m_ChkOverwrite.Text = "Replace existing files";
			this.m_ChkOverwrite.UseVisualStyleBackColor = true;
			this.m_EditItemID.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			loc = new Point(0x3b, 0xe3);
			this.m_EditItemID.Location = loc;
			this.m_EditItemID.Name = "EditItemID";
			size = new Size(0xe1, 20);
			this.m_EditItemID.Size = size;
			this.m_EditItemID.TabIndex = 3;
			this.m_EditItemID.Visible = false;
			loc = new Point(4, 0xe2);
			this.m_LabelItemID.Location = loc;
			this.m_LabelItemID.Name = "LabelItemID";
			size = new Size(50, 20);
			this.m_LabelItemID.Size = size;
			this.m_LabelItemID.TabIndex = 2;
			this.m_LabelItemID.Text = "Item ID:";
			this.m_LabelItemID.TextAlign = ContentAlignment.MiddleLeft;
			this.m_LabelItemID.Visible = false;
			this.m_TreeViewCatalogs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.m_TreeViewCatalogs.HideSelection = false;
			this.m_TreeViewCatalogs.ImageIndex = 0;
			this.m_TreeViewCatalogs.ImageList = this.m_ImageListTreeView;
			loc = new Point(6, 0x1a);
			this.m_TreeViewCatalogs.Location = loc;
			this.m_TreeViewCatalogs.Name = "TreeViewCatalogs";
			this.m_TreeViewCatalogs.SelectedImageIndex = 0;
			size = new Size(0x116, 0xe0);
			this.m_TreeViewCatalogs.Size = size;
			this.m_TreeViewCatalogs.TabIndex = 1;
			this.m_TreeViewCatalogs.BeforeExpand += new TreeViewCancelEventHandler(this.eTreeViewBeforeExpand);
			this.m_TreeViewCatalogs.AfterSelect += new TreeViewEventHandler(this.eTreeViewAfterSelect);
			this.m_TreeViewCatalogs.EnabledChanged += new System.EventHandler(this.eTreeViewEnabledChanged);
			this.m_ImageListTreeView.ImageStream = (ImageListStreamer)resources.GetObject("ImageListTreeView.ImageStream");
			Color color = Color.Magenta;
			this.m_ImageListTreeView.TransparentColor = color;
			this.m_ImageListTreeView.Images.SetKeyName(0, "ESEmpty.bmp");
			this.m_ImageListTreeView.Images.SetKeyName(1, "ESCatalog2.bmp");
			this.m_ImageListTreeView.Images.SetKeyName(2, "ESCatalog.bmp");
			this.m_ImageListTreeView.Images.SetKeyName(3, "ESFolder.bmp");
			this.m_ImageListTreeView.Images.SetKeyName(4, "ESFile.bmp");
			this.m_ImageListTreeView.Images.SetKeyName(5, "ESDocument.bmp");
			loc = new Point(3, 3);
			this.m_LabelCatalogs.Location = loc;
			this.m_LabelCatalogs.Name = "LabelCatalogs";
			size = new Size(0x45, 20);
			this.m_LabelCatalogs.Size = size;
			this.m_LabelCatalogs.TabIndex = 0;
			this.m_LabelCatalogs.Text = "Catalogs:";
			this.m_LabelCatalogs.TextAlign = ContentAlignment.MiddleLeft;
			this.m_BtnDebug.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			loc = new Point(0xb1, 1);
			this.m_BtnDebug.Location = loc;
			this.m_BtnDebug.Name = "BtnDebug";
			size = new Size(0x6c, 20);
			this.m_BtnDebug.Size = size;
			this.m_BtnDebug.TabIndex = 7;
			this.m_BtnDebug.Text = "Debug - response";
			this.m_BtnDebug.UseVisualStyleBackColor = true;
			this.m_BtnDebug.Click += new System.EventHandler(this.BtnDebug_Click);
			this.m_ComboServerLocation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.m_ComboServerLocation.FormattingEnabled = true;
			loc = new Point(7, 0x19);
			this.m_ComboServerLocation.Location = loc;
			this.m_ComboServerLocation.MaxDropDownItems = 10;
			this.m_ComboServerLocation.Name = "ComboServerLocation";
			size = new Size(0xbf, 0x15);
			this.m_ComboServerLocation.Size = size;
			this.m_ComboServerLocation.TabIndex = 1;
			this.m_ComboServerLocation.SelectionChangeCommitted += new System.EventHandler(this.eComboServerLocationCommit);
			this.m_ComboServerLocation.TextChanged += new System.EventHandler(this.eComboServerLocationTextChanged);
			SizeF tf = new SizeF(6f, 13f);
			this.AutoScaleDimensions = tf;
			this.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.m_BtnCancel;
			tf = new SizeF(6f, 13f);
			this.AutoScaleDimensions = tf;
			this.AutoScaleMode = AutoScaleMode.Font;
			size = new Size(0x124, 0x171);
			base.ClientSize = size;
			base.Controls.Add(this.m_ComboServerLocation);
			base.Controls.Add(this.m_BtnDebug);
			base.Controls.Add(this.m_PanelBrowser);
			base.Controls.Add(this.m_BtnConnect);
			base.Controls.Add(this.m_LabelServerLocation);
			base.Controls.Add(this.m_BtnCancel);
			base.Controls.Add(this.m_BtnOK);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ExpressServerBrowser";
			base.SizeGripStyle = SizeGripStyle.Hide;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Express Server Browser";
			base.FormClosing += new FormClosingEventHandler(this.eFormFormClosing);
			base.Load += new System.EventHandler(this.eFormLoad);
			this.m_PanelBrowser.ResumeLayout(false);
			this.m_PanelBrowser.PerformLayout();
			base.ResumeLayout(false);
		}

		#endregion 

		#endregion 

		#region private event handlers

		/// <summary>
		/// OK does nothing until a node is selected; the button is also kept disabled in that state
		/// by RefreshOKButton.
		/// </summary>
		private void BtnOK_Click(object sender, EventArgs e)
		{
			if (this.m_TreeViewCatalogs.SelectedNode != null)
			{
				this.SaveTargetValues(this.m_TreeViewCatalogs.SelectedNode);
				// Every server-related dirty flag is raised together, whatever the user changed,
				// so the caller rereads all of them.
				this.m_selection.bExpressServerServerDirty = true;
				this.m_selection.bExpressServerCatalogDirty = true;
				this.m_selection.bExpressServerFolderDirty = true;
				this.m_selection.bExpressServerReplaceDirty = true;
				this.m_selection.bExpressServerCredentialsDirty = true;
				base.DialogResult = System.Windows.Forms.DialogResult.OK;
				base.Close();
			}
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			base.Close();
		}

		private void BtnConnect_Click(object sender, EventArgs e)
		{
			// The stored URL is set before authentication, so it changes even when the user then
			// cancels the sign-in.
			string stURL = this.NormalizeURL(this.m_ComboServerLocation.Text);
			this.m_stExpressServerURL = string.Copy(stURL);
			if (this.AuthenticateExpressServer(stURL))
			{
				// The old tree is cleared only after the sign-in succeeds; a cancelled prompt
				// leaves the previous server's contents in place.
				this.m_TreeViewCatalogs.Nodes.Clear();
				string stResult = "";
				string stQuery = string.Format("http://{0}/telvelix/iserv/browse", stURL);
				stResult = "";
				if (this.QueryExpressServer(stQuery, null, ref stResult))
				{
					// Only an address that answered a browse query is added to the recent-server
					// list.
					Globals.PREFS.AddRecentExpressServer(this.m_stExpressServerURL);
				}
				else
				{
					Module1.ShowMessage(string.Format("{0}\n\n{1}", Strings.GetString("ERROR_EXPRESSSERVER_QUERY"), stResult), true);
				}
			}
		}

		private void eFormLoad(object sender, EventArgs e)
		{
			int iNumRecentServers, i;
			string stServerName;
			this.Icon = Globals.GetIcon();
			// The designed size becomes the minimum, and the saved size from the last instance is
			// used only where it is larger in each dimension.
			this.MinimumSize = this.Size;
			int width = ((ExpressServerBrowser.iWINDOWWIDTH > this.Size.Width) ? ExpressServerBrowser.iWINDOWWIDTH : this.Size.Width);
			int height = ((ExpressServerBrowser.iWINDOWHEIGHT > this.Size.Height) ? ExpressServerBrowser.iWINDOWHEIGHT : this.Size.Height);
			this.Size = new Size(width, height);
			this.m_BtnDebug.Enabled = false;
			this.m_BtnDebug.Visible = false;
			// Filling the combo and setting its text fire TextChanged, which is muted here; the
			// Connect state is set explicitly afterwards.
			this.m_bIgnoreChange = true;
			iNumRecentServers = Globals.PREFS.GetNumRecentExpressServers();
			i = 0;
			// Empty or null entries in the recent list are skipped, so the combo may hold fewer
			// items than the stored count.
			if (0 < iNumRecentServers)
			{
				do
				{
					stServerName = Globals.PREFS.GetRecentExpressServer(i);
					if ((stServerName != null) && (stServerName.Length > 0))
					{
						this.m_ComboServerLocation.Items.Add(stServerName);
					}
					i++;
				}
				while (i < iNumRecentServers);
			}
			this.m_ComboServerLocation.Text = ExpressServerBrowser.m_stLastURL;
			this.m_BtnConnect.Enabled = 0 != (this.m_ComboServerLocation.Text.Length > 0 ? 1 : 0);
			// Disabling the panel also makes the tree report itself disabled, which keeps OK off
			// until a query succeeds and re-enables the panel.
			this.m_PanelBrowser.Enabled = false;
			this.m_TreeViewCatalogs.Sorted = true;
			// Tree lines are shown only when folders or files are shown, since catalogs alone form
			// a single flat level.
			if (!this.m_bShowFolders && !this.m_bShowFiles)
			{
				this.m_TreeViewCatalogs.ShowLines = false;
			}
			else
			{
				this.m_TreeViewCatalogs.ShowLines = true;
			}
			this.m_LabelItemID.Enabled = false;
			this.m_EditItemID.Enabled = false;
			this.m_LabelItemID.Visible = false;
			this.m_EditItemID.Visible = false;
			this.RefreshOKButton();
			this.m_bIgnoreChange = false;
			// Connection state and credentials start empty for each dialog, so every new instance
			// signs in again.
			this.m_stResponse = "";
			this.m_stExpressServerURL = "";
			this.m_stExpressServerVersion = "";
			this.m_stUser = "";
			this.m_stPassword = "";
		}

		private void eTreeViewEnabledChanged(object sender, EventArgs e)
		{
			this.RefreshOKButton();
		}

		private void eTreeViewBeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			// A node with exactly one untagged child still holds the placeholder from
			// QueryExpressServer; real children always carry an ExpressServerNodeObject tag.
			if ((e.Node.Nodes.Count == 1) && (e.Node.Nodes[0].Tag == null))
			{
				// The placeholder is removed before querying, so a failed query leaves the node
				// expanded with no children.
				e.Node.Nodes.Clear();
				if ((this.m_stExpressServerURL != null) && (this.m_stExpressServerURL.Length != 0))
				{
					ExpressServerNodeObject parentNodeObj = (ExpressServerNodeObject)e.Node.Tag;
					if (((parentNodeObj != null) && (parentNodeObj.stName != null)) && ((parentNodeObj.stName.Length != 0) && CanHaveChildren(parentNodeObj.eiItemType)))
					{
						string stBrowseArgs = this.GetBrowseArgs(e.Node);
						if ((stBrowseArgs != null) && (stBrowseArgs.Length != 0))
						{
							string stResult = "";
							// For catalog "Maps" with folders "A" and "B" below it, this requests
							// browse?cat=Maps&folder=/A/B.
							string stQuery = string.Format("http://{0}/telvelix/iserv/browse?{1}", this.m_stExpressServerURL, stBrowseArgs);
							stResult = "";
							if (!this.QueryExpressServer(stQuery, e.Node, ref stResult))
							{
								Module1.ShowMessage(string.Format("{0}\n\n{1}", Strings.GetString("ERROR_EXPRESSSERVER_QUERY"), stResult), true);
							}
						}
					}
				}
			}
		}

		private void eTreeViewAfterSelect(object sender, TreeViewEventArgs e)
		{
			this.RefreshOKButton();
		}

		private void eFormFormClosing(object sender, FormClosingEventArgs e)
		{
			// Written on every close, OK or Cancel, so the next instance reopens with this address
			// and size.
			ExpressServerBrowser.m_stLastURL = this.m_ComboServerLocation.Text;
			ExpressServerBrowser.iWINDOWWIDTH = this.Size.Width;
			ExpressServerBrowser.iWINDOWHEIGHT = this.Size.Height;
		}

		private void BtnDebug_Click(object sender, EventArgs e)
		{
			// Shows the raw text of the last reply that QueryExpressServer read.
			using (DebugTextWindow text = new DebugTextWindow(this.m_stResponse))
			{
				text.ShowDialog();
			}
		}

		private void eComboServerLocationTextChanged(object sender, EventArgs e)
		{
			if (!this.m_bIgnoreChange)
			{
				this.m_BtnConnect.Enabled = 0 != (this.m_ComboServerLocation.Text.Length > 0 ? 1 : 0);
			}
		}

		private void eComboServerLocationCommit(object sender, EventArgs e)
		{
			this.eComboServerLocationTextChanged(sender, e);
		}


		#endregion 

		#region public methods

		/// <summary>
		/// The block is owned by this form and freed in Dispose, so the caller must read it before
		/// disposing the dialog.
		/// </summary>
		public unsafe TelveLix.ExpressServerParams* GetExpressServerParams()
		{
			return this.m_pProps;
		}

		public string GetSRS()
		{
			return this.m_stSRS;
		}

		/// <summary>
		/// Copies the credentials accepted during the last successful sign-in; a null object is
		/// left untouched.
		/// </summary>
		public void GetCredentials(ref ExpressServerCredentials credObj)
		{
			if (credObj != null)
			{
				credObj.stUser = string.Copy(this.m_stUser);
				credObj.stPassword = string.Copy(this.m_stPassword);
			}
		}

		public int GetUploadLimit()
		{
			return this.m_iUploadLimit;
		}

		/// <summary>
		/// Splits the reported version on dots into at most four parts. For example "3.1.2" gives
		/// major 3, minor 2, revision 2 and last 0; an empty version leaves all four at 0. Each
		/// part is parsed with Convert.ToUInt16, which throws on text that is not a number from 0
		/// to 65535.
		/// </summary>
		public unsafe void GetExpressServerVersion(ushort* iMajor, ushort* iMinor, ushort* iRevision, ushort* iBob)
		{
			bool okay = true;
			*iMajor = 0;
			*iMinor = 0;
			*iRevision = 0;
			*iBob = 0;
			if (string.IsNullOrEmpty(this.m_stExpressServerVersion) != okay)
			{
				char[] delimiterChars = ".".ToCharArray();
				string[] arrVersions = this.m_stExpressServerVersion.Split(delimiterChars, 4);
				if (arrVersions.Length > 0)
				{
					*iMajor = Convert.ToUInt16(arrVersions[0]);
				}
				if (arrVersions.Length > 1)
				{
					*iMinor = Convert.ToUInt16(arrVersions[1]);
				}
				if (arrVersions.Length > 2)
				{
					*iRevision = Convert.ToUInt16(arrVersions[2]);
				}
				if (arrVersions.Length > 3)
				{
					*iBob = Convert.ToUInt16(arrVersions[3]);
				}
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// Works on a copy so that a cancelled prompt leaves the stored user and password
		/// unchanged; they are replaced only after success.
		/// </summary>
		private bool AuthenticateExpressServer(string stURL)
		{
			if ((stURL != null) && (stURL.Length != 0))
			{
				bool bSuccess = false;
				ExpressServerCredentials credObj = new ExpressServerCredentials();
				credObj.stUser = string.Copy(this.m_stUser);
				credObj.stPassword = string.Copy(this.m_stPassword);
				bSuccess = AuthenticateExpressServer(stURL, credObj);
				if (bSuccess)
				{
					this.m_stUser = string.Copy(credObj.stUser);
					this.m_stPassword = string.Copy(credObj.stPassword);
				}
				return bSuccess;
			}
			return false;
		}

		/// <summary>
		/// Asks the server for its catalog list with the given credentials. When it wants a
		/// sign-in, the user is asked for one until the server accepts it or the user cancels.
		/// Any other failure is left for the browse query to report.
		/// </summary>
		private bool AuthenticateExpressServer(string stURL, ExpressServerCredentials credObj)
		{
			while (true)
			{
				// Each loop pass builds a new request, because one that has already been sent
				// cannot be reused with new credentials.
				System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(string.Format("http://{0}/telvelix/iserv/browse", stURL));
				SetAuthorization(request, credObj.stUser, credObj.stPassword);
				try
				{
					using (request.GetResponse())
					{
					}
					return true;
				}
				catch (System.Net.WebException e)
				{
					System.Net.HttpWebResponse response = e.Response as System.Net.HttpWebResponse;
					if ((response == null) || (response.StatusCode != System.Net.HttpStatusCode.Unauthorized))
					{
						// Only an Unauthorized reply leads to the prompt; any other error,
						// including no reply at all, counts as passing here.
						return true;
					}
					// The error reply is closed before prompting so its connection is released
					// while the dialog waits.
					response.Close();
				}
				using (AuthenticationDlg dlg = new AuthenticationDlg(stURL, credObj.stUser, credObj.stPassword))
				{
					if (dlg.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
					{
						return false;
					}
					credObj.stUser = dlg.GetUser();
					credObj.stPassword = dlg.GetPassword();
				}
			}
		}

		/// <summary>
		/// Sends HTTP Basic credentials as the base64 of the UTF-8 text "user:password"; with an
		/// empty user no header is sent at all.
		/// </summary>
		private static void SetAuthorization(System.Net.WebRequest request, string stUser, string stPassword)
		{
			if (!string.IsNullOrEmpty(stUser))
			{
				request.Headers[System.Net.HttpRequestHeader.Authorization] = "Basic " +
					Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(stUser + ":" + stPassword));
			}
		}

		/// <summary>
		/// Runs a browse query and adds what the reply lists below parentNode (the catalogs at the
		/// top when it is null): catalogs always, folders and files only when the dialog shows
		/// them. Nodes that can hold more get a placeholder child that is filled on expanding. On
		/// failure stResult holds the reason.
		/// </summary>
		private bool QueryExpressServer(string stQuery, TreeNode parentNode, ref string stResult)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			// Without a resolver, the parser fetches no external DTDs or entities named in the
			// reply.
			doc.XmlResolver = null;
			try
			{
				System.Net.WebRequest request = System.Net.WebRequest.Create(stQuery);
				SetAuthorization(request, this.m_stUser, this.m_stPassword);
				using (System.Net.WebResponse response = request.GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
				{
					this.m_stResponse = reader.ReadToEnd();
				}
				doc.LoadXml(this.m_stResponse);
			}
			catch (Exception e)
			{
				stResult = e.Message;
				return false;
			}
			System.Xml.XmlElement root = doc.DocumentElement;
			System.Xml.XmlNode status = (root != null) ? root.SelectSingleNode(XML_RESPONSE + "/" + XML_STATUS) : null;
			// The reply must have an ImageServer root whose Response/Status reads exactly "OK";
			// otherwise the reason is the status text, or the whole reply if there is no status.
			if ((root == null) || (root.Name != XML_ROOT) || (status == null) || (status.InnerText != "OK"))
			{
				stResult = (status != null) ? status.InnerText : this.m_stResponse;
				return false;
			}
			this.m_stExpressServerVersion = root.GetAttribute(XML_VERSION);

			// A null parent means the first query from Connect, which fills the top level with
			// catalogs.
			TreeNodeCollection nodes = (parentNode != null) ? parentNode.Nodes : this.m_TreeViewCatalogs.Nodes;
			foreach (System.Xml.XmlNode list in root.SelectNodes(XML_RESPONSE + "/" + XML_CONTENTLIST))
			{
				string stType = ((System.Xml.XmlElement)list).GetAttribute(XML_CONTENTLIST_TYPE);
				ExpressServerItemENUM eiType = (stType == XML_CATALOG) ? ExpressServerItemENUM.Catalog :
					(stType == XML_DIRECTORY) ? ExpressServerItemENUM.Directory :
					(stType == XML_IMAGE) ? ExpressServerItemENUM.Image :
					(stType == XML_DOCUMENT) ? ExpressServerItemENUM.Document : ExpressServerItemENUM.None;
				// List types other than the four known ones are skipped, as are folders or files
				// the dialog was told not to show.
				if ((eiType == ExpressServerItemENUM.None) || ((eiType == ExpressServerItemENUM.Directory) && !this.m_bShowFolders) ||
					((eiType == ExpressServerItemENUM.Image || eiType == ExpressServerItemENUM.Document) && !this.m_bShowFiles))
				{
					continue;
				}
				foreach (System.Xml.XmlNode item in list.ChildNodes)
				{
					System.Xml.XmlElement element = item as System.Xml.XmlElement;
					// Only Item and Folder elements become nodes; other children of the list are
					// ignored.
					if ((element == null) || ((element.Name != XML_ITEM) && (element.Name != XML_CATALOG_FOLDER)))
					{
						continue;
					}
					ExpressServerNodeObject nodeObj = new ExpressServerNodeObject();
					nodeObj.eiItemType = eiType;
					nodeObj.stName = element.GetAttribute(XML_ITEM_NAME);
					nodeObj.SpatialReferenceSystem = element.GetAttribute(XML_ITEM_SRS);
					// The upload limit is read from a Property child named UploadConstraint; a
					// missing or non-numeric value leaves the object's default.
					System.Xml.XmlElement limit = element.SelectSingleNode(string.Format("{0}[@{1}='{2}']", XML_PROPERTY, XML_PROPERTY_NAME, XML_PROPERTY_UPLOADCONSTRAINT)) as System.Xml.XmlElement;
					int iLimit;
					if ((limit != null) && int.TryParse(limit.InnerText, out iLimit))
					{
						nodeObj.iCatalogUploadLimit = iLimit;
					}
					// The image index follows the image list: catalog 1, folder 3, file 4, document 5.
					int iImage = (eiType == ExpressServerItemENUM.Catalog) ? 1 : (eiType == ExpressServerItemENUM.Directory) ? 3 :
						(eiType == ExpressServerItemENUM.Image) ? 4 : 5;
					TreeNode node = new TreeNode(nodeObj.stName, iImage, iImage);
					node.Tag = nodeObj;
					// The untagged placeholder child makes the node show an expand sign without a
					// query until the user opens it.
					if (CanHaveChildren(eiType) && (this.m_bShowFolders || this.m_bShowFiles))
					{
						node.Nodes.Add(new TreeNode());
					}
					nodes.Add(node);
				}
			}
			this.m_PanelBrowser.Enabled = true;
			this.RefreshOKButton();
			return true;
		}

		/// <summary>
		/// Makes the selected node the publishing target: the server, its catalog, the folder path
		/// below the catalog and the replace choice, with the catalog's SRS and upload limit.
		/// </summary>
		private unsafe void SaveTargetValues(TreeNode node)
		{
			string stFolder = "";
			ExpressServerNodeObject catalogObj = null;
			// Walks upward, prefixing each folder name. For selection B under A under catalog Maps
			// this gives folder "/A/B" and catalog Maps; selecting the catalog itself gives an
			// empty folder.
			for (TreeNode currNode = node; currNode != null; currNode = currNode.Parent)
			{
				ExpressServerNodeObject nodeObj = (ExpressServerNodeObject)currNode.Tag;
				if ((nodeObj != null) && (nodeObj.eiItemType == ExpressServerItemENUM.Directory))
				{
					stFolder = string.Format("/{0}{1}", nodeObj.stName, stFolder);
				}
				else if ((nodeObj != null) && (nodeObj.eiItemType == ExpressServerItemENUM.Catalog))
				{
					catalogObj = nodeObj;
					break;
				}
			}
			NativeEngine.ExpressServerParamsState props = this.m_pProps->getParams();
			props.Server = this.m_stExpressServerURL;
			// If no catalog is found above the node, the catalog is empty, the SRS null and the
			// upload limit 0.
			props.Catalog = (catalogObj != null) ? catalogObj.stName : "";
			props.Folder = stFolder;
			props.Replace = this.m_ChkOverwrite.Checked;
			this.m_stSRS = (catalogObj != null) ? catalogObj.SpatialReferenceSystem : null;
			this.m_iUploadLimit = (catalogObj != null) ? catalogObj.iCatalogUploadLimit : 0;
		}

		private unsafe void DisposeManagedResources()
		{
			if (this.components != null)
			{
				this.components.Dispose();
			}
			if (this.m_pProps != null)
			{
				Module1.delete((void*)this.m_pProps, 0x98);
			}
			this.m_pProps = null;
		}

		public static string GetMMCConsoleFileName()
		{
			// Registry.GetValue gives null when the key does not exist and the supplied empty
			// string when only the value is missing.
			return (string)Registry.GetValue(stMMCCONSOLEREGKEY, stMMCCONSOLEREGVALUE, "");
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Enter in the address box connects instead of going to the form's default handling;
			// the connect handler ignores its sender and arguments, so nulls are fine.
			if ((keyData == Keys.Enter) && this.m_ComboServerLocation.Focused)
			{
				this.m_BtnConnect.Focus();
				this.m_BtnConnect.Refresh();
				this.BtnConnect_Click(this, null);
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		private void RefreshOKButton()
		{
			// OK needs a non-empty address, an enabled tree and a selected node; the handlers for
			// tree state, selection and query success all call this.
			if ((this.m_ComboServerLocation.Text.Length > 0) && (this.m_TreeViewCatalogs.Enabled && (this.m_TreeViewCatalogs.SelectedNode != null)))
			{
				this.m_BtnOK.Enabled = true;
			}
			else
			{
				this.m_BtnOK.Enabled = false;
			}
		}

		private string NormalizeURL(string stURL)
		{
			string stNormalURL = stURL;
			string stHttpPrefix = "http://";
			if (stURL.StartsWith(stHttpPrefix))
			{
				stNormalURL = stURL.Remove(0, stHttpPrefix.Length);
			}
			int iIndex = stNormalURL.IndexOf("/");
			if (iIndex != -1)
			{
				stNormalURL = stNormalURL.Remove(iIndex, stNormalURL.Length - iIndex);
			}
			return stNormalURL;
		}

		/// <summary>
		/// Builds the browse query arguments by climbing from the node to its catalog, prefixing
		/// each folder as its parent folder (or "/" when that is empty) and its name. Without a
		/// catalog above the node the result is empty, and the expand handler then sends no query.
		/// </summary>
		private string GetBrowseArgs(TreeNode node)
		{
			string stArgs = "";
			ExpressServerNodeObject nodeObj = null;
			TreeNode currNode = node;
			if (node != null)
			{
				bool bFoundCatalog = false;
				do
				{
					nodeObj = (ExpressServerNodeObject)currNode.Tag;
					if (nodeObj != null)
					{
						ExpressServerItemENUM eiType = nodeObj.eiItemType;
						if (eiType == ExpressServerItemENUM.Directory)
						{
							string stParent = string.Copy(nodeObj.stParentFolder);
							if (stParent.Length == 0)
							{
								stParent = "/";
							}
							stArgs = string.Format("{0}{1}{2}", stParent, nodeObj.stName, stArgs);
						}
						else if (eiType == ExpressServerItemENUM.Catalog)
						{
							bFoundCatalog = true;
							break;
						}
						currNode = currNode.Parent;
					}
				}
				while (currNode != null);
				if (bFoundCatalog)
				{
					if (stArgs.Length > 0)
					{
						stArgs = string.Format("cat={0}&folder={1}", nodeObj.stName, stArgs);
					}
					else
					{
						stArgs = string.Format("cat={0}", nodeObj.stName);
					}
				}
			}
			return stArgs;
		}

		/// <summary>
		/// Only catalogs and folders are given placeholders and lazy queries; images and documents
		/// are always leaves.
		/// </summary>
		private static bool CanHaveChildren(ExpressServerItemENUM eiType)
		{
			if ((eiType == ExpressServerItemENUM.Catalog) || (eiType == ExpressServerItemENUM.Directory))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The native parameter block and the components are released only on the disposing path,
		/// before the base form is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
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

		#region private static fields

		/// <summary>
		/// Shared by all instances for the life of the process: the last address typed and the
		/// window size at close.
		/// </summary>
		private static string m_stLastURL = "";
		private static int iWINDOWWIDTH = 0;
		private static int iWINDOWHEIGHT = 0;
		private static string stMMCCONSOLEREGKEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\TelveLix\Telvelix Express Server Management Console";
		private static string stMMCCONSOLEREGVALUE = "MSCPath";
		/// <summary>
		/// Element and attribute names the browse reply is read with in QueryExpressServer.
		/// </summary>
		private static string XML_ROOT = "ImageServer";
		private static string XML_VERSION = "version";
		private static string XML_RESPONSE = "Response";
		private static string XML_STATUS = "Status";
		private static string XML_CONTENTLIST = "ContentList";
		private static string XML_CONTENTLIST_TYPE = "type";
		private static string XML_ITEM = "Item";
		private static string XML_ITEM_NAME = "name";
		private static string XML_ITEM_SRS = "srs";
		private static string XML_ITEM_GEORGN = "georgn";
		private static string XML_CATALOG_FOLDER = "Folder";
		private static string XML_CATALOG_FOLDER_NAME = "name";
		private static string XML_PROPERTY = "Property";
		private static string XML_PROPERTY_NAME = "name";
		private static string XML_PROPERTY_UPLOADCONSTRAINT = "UploadConstraint";
		private static string XML_CATALOG = "catalog";
		private static string XML_DIRECTORY = "folder";
		private static string XML_IMAGE = "image";
		private static string XML_DOCUMENT = "document";

		#endregion


		#region public constructors

		/// <summary>
		/// Folders and files are shown only when the matching flags are set; catalogs are always
		/// listed.
		/// </summary>
		public unsafe ExpressServerBrowser(SelectionProperties selection, string stDefault, bool bShowFolders, bool bShowFiles)
		{
			bool bSucceeded = false;
			try
			{
				this.InitializeComponent();
				this.m_bIgnoreChange = false;
				this.m_selection = selection;
				if (stDefault != null)
				{
					this.m_stDefaultName = string.Copy(stDefault);
				}
				else
				{
					this.m_stDefaultName = "";
				}
				this.m_bShowFolders = bShowFolders;
				this.m_bShowFiles = bShowFiles;
				// The native block is allocated first and then initialised; if initialisation
				// throws, the inner finally frees the raw allocation.
				TelveLix.ExpressServerParams* props = (TelveLix.ExpressServerParams*)Module1.@new(0x98);
				bool bConstructed = false;
				TelveLix.ExpressServerParams* pParams;
				try
				{
					if (props != null)
					{
						pParams = Module1.InitExpressServerParams(props);
					}
					else
					{
						pParams = null;
					}
					bConstructed = true;
				}
				finally
				{
					if (!bConstructed)
					{
						Module1.delete((void*)props, 0x98);
					}
				}
				this.m_pProps = pParams;
				this.m_stSRS = null;
				this.m_iUploadLimit = 0;
				bSucceeded = true;
			}
			finally
			{
				// Any failure before the end disposes the partly built form, so no half-built
				// dialog keeps its controls alive.
				if (!bSucceeded)
				{
					base.Dispose(true);
				}
			}
		}

		#endregion

		#region private fields

		/// <summary>
		/// Set while eFormLoad fills the address box, so TextChanged does not update the Connect
		/// button mid-fill.
		/// </summary>
		private bool m_bIgnoreChange;
		private bool m_bShowFolders;
		private bool m_bShowFiles;
		/// <summary>
		/// Host part of the address last passed to Connect; expand queries and the saved target use
		/// it.
		/// </summary>
		private string m_stExpressServerURL;
		private string m_stExpressServerVersion;
		private string m_stResponse;
		private string m_stSRS;
		private string m_stDefaultName;
		private string m_stUser;
		private string m_stPassword;
		private SelectionProperties m_selection;
		private int m_iUploadLimit;
		private unsafe TelveLix.ExpressServerParams* m_pProps;

		#endregion
	}
}
