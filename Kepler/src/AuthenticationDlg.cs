/*
 * A modal dialog that asks for a user name and password for a server. The constructor stores the
 * starting credentials, turning null into empty, and builds the heading from a localized format
 * string. The Load handler then copies the stored values into the text boxes. OK stays disabled
 * until both boxes hold text. Only the OK click writes the edited text back, so after Cancel the
 * getters return the starting values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Kepler
{
    public class AuthenticationDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.Label LabelUser;
        private System.Windows.Forms.Label LabelPassword;
        private System.Windows.Forms.TextBox EditUser;
        private System.Windows.Forms.TextBox EditPassword;
        private System.Windows.Forms.Label LabelCredentials;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private String m_stUser, m_stPassword;

        public AuthenticationDlg(String stServer, String stUser, String stPassword)
        {
            InitializeComponent();

            m_stUser = "";
            m_stPassword = "";
            if (stUser != null)
            {
                m_stUser = String.Copy(stUser);
            }
            if (stPassword != null)
            {
                m_stPassword = String.Copy(stPassword);
            }

            // A null or empty server name leaves the heading blank instead of formatting the
            // server into it.
            if (stServer != null && stServer.Length > 0)
            {
                LabelCredentials.Text = String.Format(Strings.GetString("LABEL_EXPRESSSERVER_CREDENTIALS"), stServer);
            }
            else
            {
                LabelCredentials.Text = "";
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            BtnOK = new System.Windows.Forms.Button();
            BtnCancel = new System.Windows.Forms.Button();
            LabelUser = new System.Windows.Forms.Label();
            LabelPassword = new System.Windows.Forms.Label();
            EditUser = new System.Windows.Forms.TextBox();
            EditPassword = new System.Windows.Forms.TextBox();
            LabelCredentials = new System.Windows.Forms.Label();

            this.SuspendLayout();
            // 
            // BtnOK
            // 
            BtnOK.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            BtnOK.Location = new System.Drawing.Point(78, 95);
            BtnOK.Name = "BtnOK";
            BtnOK.Size = new System.Drawing.Size(75, 23);
            BtnOK.TabIndex = 4;
            BtnOK.Text = "OK";
            BtnOK.UseVisualStyleBackColor = true;
            BtnOK.Click += new System.EventHandler(BtnOK_Click);
            // 
            // BtnCancel
            // 
            BtnCancel.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            BtnCancel.Location = new System.Drawing.Point(163, 95);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new System.Drawing.Size(75, 23);
            BtnCancel.TabIndex = 5;
            BtnCancel.Text = "Cancel";
            BtnCancel.UseVisualStyleBackColor = true;
            BtnCancel.Click += new System.EventHandler(BtnCancel_Click);
            // 
            // LabelUser
            // 
            LabelUser.Location = new System.Drawing.Point(10, 35);
            LabelUser.Name = "LabelUser";
            LabelUser.Size = new System.Drawing.Size(62, 20);
            LabelUser.TabIndex = 0;
            LabelUser.Text = "User:";
            LabelUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelPassword
            // 
            LabelPassword.Location = new System.Drawing.Point(10, 65);
            LabelPassword.Name = "LabelPassword";
            LabelPassword.Size = new System.Drawing.Size(62, 20);
            LabelPassword.TabIndex = 2;
            LabelPassword.Text = "Password:";
            LabelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EditUser
            // 
            EditUser.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            EditUser.Location = new System.Drawing.Point(78, 36);
            EditUser.Name = "EditUser";
            EditUser.Size = new System.Drawing.Size(160, 20);
            EditUser.TabIndex = 1;
            EditUser.TextChanged += new System.EventHandler(EditUser_TextChanged);
            // 
            // EditPassword
            // 
            EditPassword.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            EditPassword.Location = new System.Drawing.Point(78, 66);
            EditPassword.Name = "EditPassword";
            EditPassword.Size = new System.Drawing.Size(160, 20);
            EditPassword.TabIndex = 3;
            EditPassword.UseSystemPasswordChar = true;
            EditPassword.TextChanged += new System.EventHandler(EditPassword_TextChanged);
            // 
            // LabelCredentials
            // 
            LabelCredentials.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            LabelCredentials.Location = new System.Drawing.Point(10, 6);
            LabelCredentials.Name = "LabelCredentials";
            LabelCredentials.Size = new System.Drawing.Size(228, 20);
            LabelCredentials.TabIndex = 6;
            LabelCredentials.Text = "Credentials for: XXX";
            LabelCredentials.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // AuthenticationDlg
            // 
            AcceptButton = BtnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = BtnCancel;
            this.ClientSize = new System.Drawing.Size(250, 127);
            ControlBox = false;
            this.Controls.Add(LabelCredentials);
            this.Controls.Add(EditPassword);
            this.Controls.Add(EditUser);
            this.Controls.Add(LabelPassword);
            this.Controls.Add(LabelUser);
            this.Controls.Add(BtnCancel);
            this.Controls.Add(BtnOK);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AuthenticationDlg";
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Site Authentication";
            Load += new System.EventHandler(AuthenticationDlg_Load);

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            m_stUser = String.Copy(EditUser.Text);
            m_stPassword = String.Copy(EditPassword.Text);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void EditUser_TextChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void EditPassword_TextChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void AuthenticationDlg_Load(object sender, EventArgs e)
        {
            this.Icon = Globals.GetIcon();

            Size DialogSize = this.Size;
            // Pinning the minimum size to the load-time size stops the user from shrinking the
            // dialog below its designed layout, while the anchored boxes still stretch as it
            // grows.
            this.MinimumSize = DialogSize;

            EditUser.Text = m_stUser;
            EditPassword.Text = m_stPassword;
            // Called explicitly because assigning text that equals the box's current text raises
            // no TextChanged, so the button state would otherwise not be set.
            UpdateOKButton();
        }
        public String GetUser()
        {
            return m_stUser;
        }

        public String GetPassword()
        {
            return m_stPassword;
        }

        private void UpdateOKButton()
        {
            // For example, a user of "a" with an empty password leaves OK disabled.
            if (EditUser.Text.Length > 0 && EditPassword.Text.Length > 0)
            {
                BtnOK.Enabled = true;
            }
            else
            {
                BtnOK.Enabled = false;
            }
        }
    }
}
