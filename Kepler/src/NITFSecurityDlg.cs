/*
 * Shows a fixed dialog for editing sixteen NITF security fields across a set of encode jobs at
 * once, either at file level or for one image or segment. Construction copies the jobs and builds
 * a MultiNITFSecurityMetadataParams over the copies. Initialize then fills each box only where
 * that state reports a single value, with m_ignoreChange set so that loading does not count as an
 * edit. User typing and the inherit button both pass through the TextChanged handlers, which mark
 * the dialog dirty and store trimmed text in the shared state. OK checks the classification letter
 * and three date fields from that state, then closes with OK, or with Cancel if nothing was
 * edited.
 */
#pragma warning disable 1591

namespace Kepler
{
   public class NITFSecurityDlg : System.Windows.Forms.Form
   {
      #region CONSTRUCTION

      /// <summary>
      /// Opens the dialog on one image and segment of the jobs. A negative imageIndex selects
      /// file-level fields instead, which is what the other constructor does by passing -1 for both
      /// indexes.
      /// </summary>
      public NITFSecurityDlg(System.Collections.Generic.IEnumerable<GeoEngineCLR.MEncodeJob> jobs, int imageIndex, int segmentIndex)
      {
         try
         {
            InitializeComponent();
            Initialize(jobs, imageIndex, segmentIndex);
         }
         catch
         {
            // If building the controls or reading the jobs throws, the half-built form is disposed
            // before the exception is rethrown, so no undisposed instance is left behind.
            base.Dispose(true);
            throw;
         }
      }

      public NITFSecurityDlg(System.Collections.Generic.IEnumerable<GeoEngineCLR.MEncodeJob> jobs)
      {
         try
         {
            InitializeComponent();
            Initialize(jobs, -1, -1);
         }
         catch
         {
            base.Dispose(true);
            throw;
         }
      }
         
      #endregion

      #region PROPERTIES

      /// <summary>
      /// Returns the list built in Initialize from job.copy(), not the jobs passed to the
      /// constructor. The state object is built over these same entries.
      /// </summary>
      public System.Collections.Generic.List<GeoEngineCLR.MEncodeJob> Jobs
      {
         get
         {
            return m_jobs;
         }
      }

      #endregion

      #region INITIALIZATION

      /// <summary>
      /// Lays out sixteen label and text-box pairs in two columns of eight. Labels sit at x 10 and
      /// 280, boxes at x 150 and 420, and each row is 28 pixels below the last. Every label text
      /// keeps a {0} placeholder that Initialize fills in. The OK button has no DialogResult, so
      /// only its handler decides whether the form closes.
      /// </summary>
      private void InitializeComponent()
      {
         BtnInherit = new System.Windows.Forms.Button();
         BtnCancel = new System.Windows.Forms.Button();
         BtnOK = new System.Windows.Forms.Button();
         EditSCTLN = new System.Windows.Forms.TextBox();
         EditSSRDT = new System.Windows.Forms.TextBox();
         EditSCRSN = new System.Windows.Forms.TextBox();
         EditSCAUT = new System.Windows.Forms.TextBox();
         EditSCATP = new System.Windows.Forms.TextBox();
         EditSCLTX = new System.Windows.Forms.TextBox();
         EditSDGDT = new System.Windows.Forms.TextBox();
         EditSDG = new System.Windows.Forms.TextBox();
         EditSDCXM = new System.Windows.Forms.TextBox();
         EditSDCDT = new System.Windows.Forms.TextBox();
         EditSDCTP = new System.Windows.Forms.TextBox();
         EditSREL = new System.Windows.Forms.TextBox();
         EditSCTLH = new System.Windows.Forms.TextBox();
         EditSCODE = new System.Windows.Forms.TextBox();
         EditSCLSY = new System.Windows.Forms.TextBox();
         EditSCLAS = new System.Windows.Forms.TextBox();
         LabelSCTLN = new System.Windows.Forms.Label();
         LabelSSRDT = new System.Windows.Forms.Label();
         LabelSCRSN = new System.Windows.Forms.Label();
         LabelSCAUT = new System.Windows.Forms.Label();
         LabelSCATP = new System.Windows.Forms.Label();
         LabelSCLTX = new System.Windows.Forms.Label();
         LabelSDGDT = new System.Windows.Forms.Label();
         LabelSDG = new System.Windows.Forms.Label();
         LabelSDCXM = new System.Windows.Forms.Label();
         LabelSDCDT = new System.Windows.Forms.Label();
         LabelSDCTP = new System.Windows.Forms.Label();
         LabelSREL = new System.Windows.Forms.Label();
         LabelSCTLH = new System.Windows.Forms.Label();
         LabelSCODE = new System.Windows.Forms.Label();
         LabelSCLSY = new System.Windows.Forms.Label();
         LabelSCLAS = new System.Windows.Forms.Label();
         SuspendLayout();
         // 
         // BtnInherit
         // 
         BtnInherit.Location = new System.Drawing.Point(10, 248);
         BtnInherit.Name = "BtnInherit";
         BtnInherit.Size = new System.Drawing.Size(178, 23);
         BtnInherit.TabIndex = 67;
         BtnInherit.Text = "Inherit Values From File Header";
         BtnInherit.UseVisualStyleBackColor = true;
         BtnInherit.Click += new System.EventHandler(BtnInherit_Click);
         // 
         // BtnCancel
         // 
         BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         BtnCancel.Location = new System.Drawing.Point(446, 248);
         BtnCancel.Name = "BtnCancel";
         BtnCancel.Size = new System.Drawing.Size(75, 23);
         BtnCancel.TabIndex = 36;
         BtnCancel.Text = "Cancel";
         BtnCancel.UseVisualStyleBackColor = true;
         BtnCancel.Click += new System.EventHandler(BtnCancel_Click);
         // 
         // BtnOK
         // 
         BtnOK.Location = new System.Drawing.Point(363, 248);
         BtnOK.Name = "BtnOK";
         BtnOK.Size = new System.Drawing.Size(75, 23);
         BtnOK.TabIndex = 33;
         BtnOK.Text = "OK";
         BtnOK.UseVisualStyleBackColor = true;
         BtnOK.Click += new System.EventHandler(BtnOK_Click);
         // 
         // EditSCTLN
         // 
         EditSCTLN.Location = new System.Drawing.Point(420, 208);
         EditSCTLN.MaxLength = 15;
         EditSCTLN.Name = "EditSCTLN";
         EditSCTLN.Size = new System.Drawing.Size(100, 20);
         EditSCTLN.TabIndex = 66;
         EditSCTLN.TextChanged += new System.EventHandler(EditSCTLN_TextChanged);
         // 
         // EditSSRDT
         // 
         EditSSRDT.Location = new System.Drawing.Point(420, 180);
         EditSSRDT.MaxLength = 8;
         EditSSRDT.Name = "EditSSRDT";
         EditSSRDT.Size = new System.Drawing.Size(100, 20);
         EditSSRDT.TabIndex = 64;
         EditSSRDT.TextChanged += new System.EventHandler(EditSSRDT_TextChanged);
         // 
         // EditSCRSN
         // 
         EditSCRSN.Location = new System.Drawing.Point(420, 152);
         EditSCRSN.MaxLength = 1;
         EditSCRSN.Name = "EditSCRSN";
         EditSCRSN.Size = new System.Drawing.Size(100, 20);
         EditSCRSN.TabIndex = 62;
         EditSCRSN.TextChanged += new System.EventHandler(EditSCRSN_TextChanged);
         // 
         // EditSCAUT
         // 
         EditSCAUT.Location = new System.Drawing.Point(420, 124);
         EditSCAUT.MaxLength = 40;
         EditSCAUT.Name = "EditSCAUT";
         EditSCAUT.Size = new System.Drawing.Size(100, 20);
         EditSCAUT.TabIndex = 60;
         EditSCAUT.TextChanged += new System.EventHandler(EditSCAUT_TextChanged);
         // 
         // EditSCATP
         // 
         EditSCATP.Location = new System.Drawing.Point(420, 96);
         EditSCATP.MaxLength = 1;
         EditSCATP.Name = "EditSCATP";
         EditSCATP.Size = new System.Drawing.Size(100, 20);
         EditSCATP.TabIndex = 58;
         EditSCATP.TextChanged += new System.EventHandler(EditSCATP_TextChanged);
         // 
         // EditSCLTX
         // 
         EditSCLTX.Location = new System.Drawing.Point(420, 68);
         EditSCLTX.MaxLength = 43;
         EditSCLTX.Name = "EditSCLTX";
         EditSCLTX.Size = new System.Drawing.Size(100, 20);
         EditSCLTX.TabIndex = 56;
         EditSCLTX.TextChanged += new System.EventHandler(EditSCLTX_TextChanged);
         // 
         // EditSDGDT
         // 
         EditSDGDT.Location = new System.Drawing.Point(420, 40);
         EditSDGDT.MaxLength = 8;
         EditSDGDT.Name = "EditSDGDT";
         EditSDGDT.Size = new System.Drawing.Size(100, 20);
         EditSDGDT.TabIndex = 54;
         EditSDGDT.TextChanged += new System.EventHandler(EditSDGDT_TextChanged);
         // 
         // EditSDG
         // 
         EditSDG.Location = new System.Drawing.Point(420, 12);
         EditSDG.MaxLength = 1;
         EditSDG.Name = "EditSDG";
         EditSDG.Size = new System.Drawing.Size(100, 20);
         EditSDG.TabIndex = 52;
         EditSDG.TextChanged += new System.EventHandler(EditSDG_TextChanged);
         // 
         // EditSDCXM
         // 
         EditSDCXM.Location = new System.Drawing.Point(150, 208);
         EditSDCXM.MaxLength = 4;
         EditSDCXM.Name = "EditSDCXM";
         EditSDCXM.Size = new System.Drawing.Size(100, 20);
         EditSDCXM.TabIndex = 50;
         EditSDCXM.TextChanged += new System.EventHandler(EditSDCXM_TextChanged);
         // 
         // EditSDCDT
         // 
         EditSDCDT.Location = new System.Drawing.Point(150, 180);
         EditSDCDT.MaxLength = 8;
         EditSDCDT.Name = "EditSDCDT";
         EditSDCDT.Size = new System.Drawing.Size(100, 20);
         EditSDCDT.TabIndex = 48;
         EditSDCDT.TextChanged += new System.EventHandler(EditSDCDT_TextChanged);
         // 
         // EditSDCTP
         // 
         EditSDCTP.Location = new System.Drawing.Point(150, 152);
         EditSDCTP.MaxLength = 2;
         EditSDCTP.Name = "EditSDCTP";
         EditSDCTP.Size = new System.Drawing.Size(100, 20);
         EditSDCTP.TabIndex = 46;
         EditSDCTP.TextChanged += new System.EventHandler(EditSDCTP_TextChanged);
         // 
         // EditSREL
         // 
         EditSREL.Location = new System.Drawing.Point(150, 124);
         EditSREL.MaxLength = 20;
         EditSREL.Name = "EditSREL";
         EditSREL.Size = new System.Drawing.Size(100, 20);
         EditSREL.TabIndex = 44;
         EditSREL.TextChanged += new System.EventHandler(EditSREL_TextChanged);
         // 
         // EditSCTLH
         // 
         EditSCTLH.Location = new System.Drawing.Point(150, 96);
         EditSCTLH.MaxLength = 2;
         EditSCTLH.Name = "EditSCTLH";
         EditSCTLH.Size = new System.Drawing.Size(100, 20);
         EditSCTLH.TabIndex = 42;
         EditSCTLH.TextChanged += new System.EventHandler(EditSCTLH_TextChanged);
         // 
         // EditSCODE
         // 
         EditSCODE.Location = new System.Drawing.Point(150, 68);
         EditSCODE.MaxLength = 11;
         EditSCODE.Name = "EditSCODE";
         EditSCODE.Size = new System.Drawing.Size(100, 20);
         EditSCODE.TabIndex = 40;
         EditSCODE.TextChanged += new System.EventHandler(EditSCODE_TextChanged);
         // 
         // EditSCLSY
         // 
         EditSCLSY.Location = new System.Drawing.Point(150, 40);
         EditSCLSY.MaxLength = 2;
         EditSCLSY.Name = "EditSCLSY";
         EditSCLSY.Size = new System.Drawing.Size(100, 20);
         EditSCLSY.TabIndex = 38;
         EditSCLSY.TextChanged += new System.EventHandler(EditSCLSY_TextChanged);
         // 
         // EditSCLAS
         // 
         EditSCLAS.Location = new System.Drawing.Point(150, 12);
         EditSCLAS.MaxLength = 1;
         EditSCLAS.Name = "EditSCLAS";
         EditSCLAS.Size = new System.Drawing.Size(100, 20);
         EditSCLAS.TabIndex = 35;
         EditSCLAS.TextChanged += new System.EventHandler(EditSCLAS_TextChanged);
         // 
         // LabelSCTLN
         // 
         LabelSCTLN.Location = new System.Drawing.Point(280, 206);
         LabelSCTLN.Name = "LabelSCTLN";
         LabelSCTLN.Size = new System.Drawing.Size(130, 26);
         LabelSCTLN.TabIndex = 65;
         LabelSCTLN.Text = "{0} Security Control Number:";
         LabelSCTLN.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSSRDT
         // 
         LabelSSRDT.Location = new System.Drawing.Point(280, 178);
         LabelSSRDT.Name = "LabelSSRDT";
         LabelSSRDT.Size = new System.Drawing.Size(130, 26);
         LabelSSRDT.TabIndex = 63;
         LabelSSRDT.Text = "{0} Security Source Date:";
         LabelSSRDT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSCRSN
         // 
         LabelSCRSN.Location = new System.Drawing.Point(280, 150);
         LabelSCRSN.Name = "LabelSCRSN";
         LabelSCRSN.Size = new System.Drawing.Size(130, 26);
         LabelSCRSN.TabIndex = 61;
         LabelSCRSN.Text = "{0} Classification Reason:";
         LabelSCRSN.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSCAUT
         // 
         LabelSCAUT.Location = new System.Drawing.Point(280, 122);
         LabelSCAUT.Name = "LabelSCAUT";
         LabelSCAUT.Size = new System.Drawing.Size(130, 26);
         LabelSCAUT.TabIndex = 59;
         LabelSCAUT.Text = "{0} Classification Authority:";
         LabelSCAUT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSCATP
         // 
         LabelSCATP.Location = new System.Drawing.Point(280, 94);
         LabelSCATP.Name = "LabelSCATP";
         LabelSCATP.Size = new System.Drawing.Size(130, 26);
         LabelSCATP.TabIndex = 57;
         LabelSCATP.Text = "{0} Classification Authority Type:";
         LabelSCATP.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSCLTX
         // 
         LabelSCLTX.Location = new System.Drawing.Point(280, 66);
         LabelSCLTX.Name = "LabelSCLTX";
         LabelSCLTX.Size = new System.Drawing.Size(130, 26);
         LabelSCLTX.TabIndex = 55;
         LabelSCLTX.Text = "{0} Classification Text:";
         LabelSCLTX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSDGDT
         // 
         LabelSDGDT.Location = new System.Drawing.Point(280, 38);
         LabelSDGDT.Name = "LabelSDGDT";
         LabelSDGDT.Size = new System.Drawing.Size(130, 26);
         LabelSDGDT.TabIndex = 53;
         LabelSDGDT.Text = "{0} Downgrade Date:";
         LabelSDGDT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSDG
         // 
         LabelSDG.Location = new System.Drawing.Point(280, 10);
         LabelSDG.Name = "LabelSDG";
         LabelSDG.Size = new System.Drawing.Size(130, 26);
         LabelSDG.TabIndex = 51;
         LabelSDG.Text = "{0} Downgrade:";
         LabelSDG.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSDCXM
         // 
         LabelSDCXM.Location = new System.Drawing.Point(10, 206);
         LabelSDCXM.Name = "LabelSDCXM";
         LabelSDCXM.Size = new System.Drawing.Size(130, 26);
         LabelSDCXM.TabIndex = 49;
         LabelSDCXM.Text = "{0} Declassification Exemption:";
         LabelSDCXM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSDCDT
         // 
         LabelSDCDT.Location = new System.Drawing.Point(10, 178);
         LabelSDCDT.Name = "LabelSDCDT";
         LabelSDCDT.Size = new System.Drawing.Size(130, 26);
         LabelSDCDT.TabIndex = 47;
         LabelSDCDT.Text = "{0} Declassification Date:";
         LabelSDCDT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSDCTP
         // 
         LabelSDCTP.Location = new System.Drawing.Point(10, 150);
         LabelSDCTP.Name = "LabelSDCTP";
         LabelSDCTP.Size = new System.Drawing.Size(130, 26);
         LabelSDCTP.TabIndex = 45;
         LabelSDCTP.Text = "{0} Declassification Type:";
         LabelSDCTP.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSREL
         // 
         LabelSREL.Location = new System.Drawing.Point(10, 122);
         LabelSREL.Name = "LabelSREL";
         LabelSREL.Size = new System.Drawing.Size(130, 26);
         LabelSREL.TabIndex = 43;
         LabelSREL.Text = "{0} Releasing Information:";
         LabelSREL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSCTLH
         // 
         LabelSCTLH.Location = new System.Drawing.Point(10, 94);
         LabelSCTLH.Name = "LabelSCTLH";
         LabelSCTLH.Size = new System.Drawing.Size(130, 26);
         LabelSCTLH.TabIndex = 41;
         LabelSCTLH.Text = "{0} Control And Handling:";
         LabelSCTLH.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSCODE
         // 
         LabelSCODE.Location = new System.Drawing.Point(10, 66);
         LabelSCODE.Name = "LabelSCODE";
         LabelSCODE.Size = new System.Drawing.Size(130, 26);
         LabelSCODE.TabIndex = 39;
         LabelSCODE.Text = "{0} Codewords:";
         LabelSCODE.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSCLSY
         // 
         LabelSCLSY.Location = new System.Drawing.Point(10, 38);
         LabelSCLSY.Name = "LabelSCLSY";
         LabelSCLSY.Size = new System.Drawing.Size(130, 26);
         LabelSCLSY.TabIndex = 37;
         LabelSCLSY.Text = "{0} Security Classification System:";
         LabelSCLSY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LabelSCLAS
         // 
         LabelSCLAS.Location = new System.Drawing.Point(10, 10);
         LabelSCLAS.Name = "LabelSCLAS";
         LabelSCLAS.Size = new System.Drawing.Size(130, 26);
         LabelSCLAS.TabIndex = 34;
         LabelSCLAS.Text = "{0} Security Classification:";
         LabelSCLAS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // NITFSecurityDlg
         // 
         CancelButton = BtnCancel;
         AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         ClientSize = new System.Drawing.Size(533, 279);
         Controls.Add(BtnInherit);
         Controls.Add(BtnCancel);
         Controls.Add(BtnOK);
         Controls.Add(EditSCTLN);
         Controls.Add(EditSSRDT);
         Controls.Add(EditSCRSN);
         Controls.Add(EditSCAUT);
         Controls.Add(EditSCATP);
         Controls.Add(EditSCLTX);
         Controls.Add(EditSDGDT);
         Controls.Add(EditSDG);
         Controls.Add(EditSDCXM);
         Controls.Add(EditSDCDT);
         Controls.Add(EditSDCTP);
         Controls.Add(EditSREL);
         Controls.Add(EditSCTLH);
         Controls.Add(EditSCODE);
         Controls.Add(EditSCLSY);
         Controls.Add(EditSCLAS);
         Controls.Add(LabelSCTLN);
         Controls.Add(LabelSSRDT);
         Controls.Add(LabelSCRSN);
         Controls.Add(LabelSCAUT);
         Controls.Add(LabelSCATP);
         Controls.Add(LabelSCLTX);
         Controls.Add(LabelSDGDT);
         Controls.Add(LabelSDG);
         Controls.Add(LabelSDCXM);
         Controls.Add(LabelSDCDT);
         Controls.Add(LabelSDCTP);
         Controls.Add(LabelSREL);
         Controls.Add(LabelSCTLH);
         Controls.Add(LabelSCODE);
         Controls.Add(LabelSCLSY);
         Controls.Add(LabelSCLAS);
         FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         MaximizeBox = false;
         MinimizeBox = false;
         Name = "NITFSecurityDlg";
         StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         Text = "NITF Security Fields";
         ResumeLayout(false);
         PerformLayout();
      }

      private void Initialize(System.Collections.Generic.IEnumerable<GeoEngineCLR.MEncodeJob> jobs, int imageIndex, int segmentIndex)
      {
         // The dialog keeps the results of job.copy() rather than the jobs passed in, and Jobs
         // returns this list.
         m_jobs = new System.Collections.Generic.List<GeoEngineCLR.MEncodeJob>();
         foreach (var job in jobs)
            m_jobs.Add(job.copy());

         // The state object gathers each security field over the copied jobs for the chosen image
         // and segment. Each field has a Multi member whose flags the code below and OK consult.
         m_state = new GeoEngineCLR.MultiNITFSecurityMetadataParams(m_jobs, imageIndex, segmentIndex);

         string which;
         // A negative image index selects the file-level wording and hides the inherit button,
         // because inheriting at file level would only reload the same file-level values.
         if (imageIndex < 0)
         {
            which = Strings.GetString("NITF_FILE");
            BtnInherit.Visible = false;
         }
         else
         {
            which = Strings.GetString("NITF_IMAGE");
            BtnInherit.Visible = true;
         }

         // Suppresses the TextChanged handlers while the boxes are filled, so loading neither sets
         // m_isDirty nor writes text back into m_state. It must be cleared at the end, or every
         // user edit would be ignored.
         m_ignoreChange = true;

         // The {0} in the designer text becomes the file or image wording. This formatting works
         // only once, because the formatted label no longer holds a placeholder.
         LabelSCLAS.Text = string.Format(LabelSCLAS.Text, which);
         // These lengths repeat the limits set in InitializeComponent and cap what the user can
         // type into each field.
         EditSCLAS.MaxLength = 1;
         // A value is shown, with trailing padding removed, only when SingleValue is true.
         // Otherwise the box starts empty, and m_state is not written for that field unless the
         // user types in it.
         if (m_state.MultiSCLAS.SingleValue == true)
            EditSCLAS.Text = m_state.SCLAS.TrimEnd();
         else
            EditSCLAS.Text = string.Empty;

         LabelSCLSY.Text = string.Format(LabelSCLSY.Text, which);
         EditSCLSY.MaxLength = 2;
         if (m_state.MultiSCLSY.SingleValue == true)
            EditSCLSY.Text = m_state.SCLSY.TrimEnd();
         else
            EditSCLSY.Text = string.Empty;

         LabelSCODE.Text = string.Format(LabelSCODE.Text, which);
         EditSCODE.MaxLength = 11;
         if (m_state.MultiSCODE.SingleValue == true)
            EditSCODE.Text = m_state.SCODE.TrimEnd();
         else
            EditSCODE.Text = string.Empty;

         LabelSCTLH.Text = string.Format(LabelSCTLH.Text, which);
         EditSCTLH.MaxLength = 2;
         if (m_state.MultiSCTLH.SingleValue == true)
            EditSCTLH.Text = m_state.SCTLH.TrimEnd();
         else
            EditSCTLH.Text = string.Empty;

         LabelSREL.Text = string.Format(LabelSREL.Text, which);
         EditSREL.MaxLength = 20;
         if (m_state.MultiSREL.SingleValue == true)
            EditSREL.Text = m_state.SREL.TrimEnd();
         else
            EditSREL.Text = string.Empty;

         LabelSDCTP.Text = string.Format(LabelSDCTP.Text, which);
         EditSDCTP.MaxLength = 2;
         if (m_state.MultiSDCTP.SingleValue == true)
            EditSDCTP.Text = m_state.SDCTP.TrimEnd();
         else
            EditSDCTP.Text = string.Empty;

         LabelSDCDT.Text = string.Format(LabelSDCDT.Text, which);
         EditSDCDT.MaxLength = 8;
         if (m_state.MultiSDCDT.SingleValue == true)
            EditSDCDT.Text = m_state.SDCDT.TrimEnd();
         else
            EditSDCDT.Text = string.Empty;

         LabelSDCXM.Text = string.Format(LabelSDCXM.Text, which);
         EditSDCXM.MaxLength = 4;
         if (m_state.MultiSDCXM.SingleValue == true)
            EditSDCXM.Text = m_state.SDCXM.TrimEnd();
         else
            EditSDCXM.Text = string.Empty;

         LabelSDG.Text = string.Format(LabelSDG.Text, which);
         EditSDG.MaxLength = 1;
         if (m_state.MultiSDG.SingleValue == true)
            EditSDG.Text = m_state.SDG.TrimEnd();
         else
            EditSDG.Text = string.Empty;

         LabelSDGDT.Text = string.Format(LabelSDGDT.Text, which);
         EditSDGDT.MaxLength = 8;
         if (m_state.MultiSDGDT.SingleValue == true)
            EditSDGDT.Text = m_state.SDGDT.TrimEnd();
         else
            EditSDGDT.Text = string.Empty;

         LabelSCLTX.Text = string.Format(LabelSCLTX.Text, which);
         EditSCLTX.MaxLength = 43;
         if (m_state.MultiSCLTX.SingleValue == true)
            EditSCLTX.Text = m_state.SCLTX.TrimEnd();
         else
            EditSCLTX.Text = string.Empty;

         LabelSCATP.Text = string.Format(LabelSCATP.Text, which);
         EditSCATP.MaxLength = 1;
         if (m_state.MultiSCATP.SingleValue == true)
            EditSCATP.Text = m_state.SCATP.TrimEnd();
         else
            EditSCATP.Text = string.Empty;

         LabelSCAUT.Text = string.Format(LabelSCAUT.Text, which);
         EditSCAUT.MaxLength = 40;
         if (m_state.MultiSCAUT.SingleValue == true)
            EditSCAUT.Text = m_state.SCAUT.TrimEnd();
         else
            EditSCAUT.Text = string.Empty;

         LabelSCRSN.Text = string.Format(LabelSCRSN.Text, which);
         EditSCRSN.MaxLength = 1;
         if (m_state.MultiSCRSN.SingleValue == true)
            EditSCRSN.Text = m_state.SCRSN.TrimEnd();
         else
            EditSCRSN.Text = string.Empty;

         LabelSSRDT.Text = string.Format(LabelSSRDT.Text, which);
         EditSSRDT.MaxLength = 8;
         if (m_state.MultiSSRDT.SingleValue == true)
            EditSSRDT.Text = m_state.SSRDT.TrimEnd();
         else
            EditSSRDT.Text = string.Empty;

         LabelSCTLN.Text = string.Format(LabelSCTLN.Text, which);
         EditSCTLN.MaxLength = 15;
         if (m_state.MultiSCTLN.SingleValue == true)
            EditSCTLN.Text = m_state.SCTLN.TrimEnd();
         else
            EditSCTLN.Text = string.Empty;

         // From here on, every text change marks the dialog dirty and updates m_state.
         m_ignoreChange = false;
      }

      #endregion

      #region HANDLERS

      private void BtnCancel_Click(object sender, System.EventArgs e)
      {
         // The Esc key reaches this path too, because CancelButton is set to this button.
         DialogResult = System.Windows.Forms.DialogResult.Cancel;
         Close();
      }

      private void BtnInherit_Click(object sender, System.EventArgs e)
      {
         // Reads file-header values over the same copied jobs, using -1 for both indexes as the
         // file-level constructor does.
         var inherit = new GeoEngineCLR.MultiNITFSecurityMetadataParams(m_jobs, -1, -1);

         // Only fields whose file-level value is single are copied; the other boxes keep their
         // current text. Unlike Initialize, both ends are trimmed here. Because m_ignoreChange is
         // false, any text this changes goes through TextChanged, marking the dialog dirty and
         // storing the value in m_state.
         if (inherit.MultiSCLAS.SingleValue == true)
            EditSCLAS.Text = inherit.SCLAS.Trim();

         if (inherit.MultiSCLSY.SingleValue == true)
            EditSCLSY.Text = inherit.SCLSY.Trim();

         if (inherit.MultiSCODE.SingleValue == true)
            EditSCODE.Text = inherit.SCODE.Trim();

         if (inherit.MultiSCTLH.SingleValue == true)
            EditSCTLH.Text = inherit.SCTLH.Trim();

         if (inherit.MultiSREL.SingleValue == true)
            EditSREL.Text = inherit.SREL.Trim();

         if (inherit.MultiSDCTP.SingleValue == true)
            EditSDCTP.Text = inherit.SDCTP.Trim();

         if (inherit.MultiSDCDT.SingleValue == true)
            EditSDCDT.Text = inherit.SDCDT.Trim();

         if (inherit.MultiSDCXM.SingleValue == true)
            EditSDCXM.Text = inherit.SDCXM.Trim();

         if (inherit.MultiSDG.SingleValue == true)
            EditSDG.Text = inherit.SDG.Trim();

         if (inherit.MultiSDGDT.SingleValue == true)
            EditSDGDT.Text = inherit.SDGDT.Trim();

         if (inherit.MultiSCLTX.SingleValue == true)
            EditSCLTX.Text = inherit.SCLTX.Trim();

         if (inherit.MultiSCATP.SingleValue == true)
            EditSCATP.Text = inherit.SCATP.Trim();

         if (inherit.MultiSCAUT.SingleValue == true)
            EditSCAUT.Text = inherit.SCAUT.Trim();

         if (inherit.MultiSCRSN.SingleValue == true)
            EditSCRSN.Text = inherit.SCRSN.Trim();

         if (inherit.MultiSSRDT.SingleValue == true)
            EditSSRDT.Text = inherit.SSRDT.Trim();

         if (inherit.MultiSCTLN.SingleValue == true)
            EditSCTLN.Text = inherit.SCTLN.Trim();
      }

      private void BtnOK_Click(object sender, System.EventArgs e)
      {
         // If nothing was edited since opening, OK returns Cancel, so the caller sees no change.
         if (m_isDirty == true)
         {
            // Validation reads m_state rather than the box text, and only for fields the state
            // reports as dirty. Untouched fields, including mixed ones left empty, are never
            // checked.
            if ((EditSCLAS.Enabled == true) && (m_state.MultiSCLAS.IsDirty == true))
            {
               // Classification must be exactly one of these five letters. For example, "S"
               // passes, an empty box fails the length test, and "X" fails the IndexOf test.
               var validSCLAS = "TSCRU";
               string value = m_state.SCLAS;
               if ((value.Length != 1) || (validSCLAS.IndexOf(value) < 0))
               {
                  // On any failure the message is shown, the box is focused with its text
                  // selected, and the method returns. The dialog stays open and DialogResult is
                  // not set.
                  System.Windows.Forms.MessageBox.Show(this, Strings.GetString("VAL_INVALIDSCLAS"), Strings.GetString("MSGBOX_TITLE"));
                  EditSCLAS.Focus();
                  EditSCLAS.SelectAll();
                  return;
               }
            }

            if ((EditSDCDT.Enabled == true) && (m_state.MultiSDCDT.IsDirty == true))
            {
               var value = m_state.SDCDT;
               // An empty date is accepted. Otherwise it must be eight characters that
               // Strings.IsNumber accepts, so a seven-digit entry, or one containing a letter, is
               // rejected.
               if (value.Length != 0)
               {
                  if ((value.Length != 8) || (Strings.IsNumber(value, false, false) == false))
                  {
                     System.Windows.Forms.MessageBox.Show(this, Strings.GetString("VAL_INVALIDSDCDT"), Strings.GetString("MSGBOX_TITLE"));
                     EditSDCDT.Focus();
                     EditSDCDT.SelectAll();
                     return;
                  }
               }
            }

            // Same rule as the declassification date: empty, or eight characters accepted by
            // Strings.IsNumber.
            if ((EditSDGDT.Enabled == true) && (m_state.MultiSDGDT.IsDirty == true))
            {
               var value = m_state.SDGDT;
               if (value.Length != 0)
               {
                  if ((value.Length != 8) || (Strings.IsNumber(value, false, false) == false))
                  {
                     System.Windows.Forms.MessageBox.Show(this, Strings.GetString("VAL_INVALIDSDGDT"), Strings.GetString("MSGBOX_TITLE"));
                     EditSDGDT.Focus();
                     EditSDGDT.SelectAll();
                     return;
                  }
               }
            }

            // Same rule again, applied to the source date.
            if ((EditSSRDT.Enabled == true) && (m_state.MultiSSRDT.IsDirty == true))
            {
               var value = m_state.SSRDT;
               if (value.Length != 0)
               {
                  if ((value.Length != 8) || (Strings.IsNumber(value, false, false) == false))
                  {
                     System.Windows.Forms.MessageBox.Show(this, Strings.GetString("VAL_INVALIDSSRDT"), Strings.GetString("MSGBOX_TITLE"));
                     EditSSRDT.Focus();
                     EditSSRDT.SelectAll();
                     return;
                  }
               }
            }

            // Reached only when every checked field passed. Setting DialogResult and closing hands
            // the OK result to whoever shows the dialog.
            DialogResult = System.Windows.Forms.DialogResult.OK;
         }
         else
            DialogResult = System.Windows.Forms.DialogResult.Cancel;

         Close();
      }

      /// <summary>
      /// Every TextChanged handler below follows this pattern. Outside loading, any change marks
      /// the dialog dirty and stores the trimmed text in m_state, so leading and trailing spaces
      /// never reach the state.
      /// </summary>
      private void EditSCATP_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SCATP = EditSCATP.Text.Trim();
         }
      }

      private void EditSCAUT_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SCAUT = EditSCAUT.Text.Trim();
         }
      }

      private void EditSCLAS_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SCLAS = EditSCLAS.Text.Trim();
         }
      }

      private void EditSCLSY_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SCLSY = EditSCLSY.Text.Trim();
         }
      }

      private void EditSCLTX_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SCLTX = EditSCLTX.Text.Trim();
         }
      }

      private void EditSCODE_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SCODE = EditSCODE.Text.Trim();
         }
      }

      private void EditSCRSN_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SCRSN = EditSCRSN.Text.Trim();
         }
      }

      private void EditSCTLH_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SCTLH = EditSCTLH.Text.Trim();
         }
      }

      private void EditSCTLN_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SCTLN = EditSCTLN.Text.Trim();
         }
      }

      private void EditSDCDT_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SDCDT = EditSDCDT.Text.Trim();
         }
      }

      private void EditSDCTP_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SDCTP = EditSDCTP.Text.Trim();
         }
      }

      private void EditSDCXM_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SDCXM = EditSDCXM.Text.Trim();
         }
      }

      private void EditSDG_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SDG = EditSDG.Text.Trim();
         }
      }

      private void EditSDGDT_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SDGDT = EditSDGDT.Text.Trim();
         }
      }

      private void EditSREL_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SREL = EditSREL.Text.Trim();
         }
      }

      private void EditSSRDT_TextChanged(object sender, System.EventArgs e)
      {
         if (m_ignoreChange == false)
         {
            m_isDirty = true;
            m_state.SSRDT = EditSSRDT.Text.Trim();
         }
      }

      #endregion

      #region DESTRUCTION

      /// <summary>
      /// components is disposed only when it exists. The controls themselves sit in Controls and
      /// are released with the base form.
      /// </summary>
      private void DisposeComponents()
      {
         if (components != null)
            components.Dispose();
      }

      [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
      protected override void Dispose(bool disposing)
      {
         // On explicit disposal the container is released first, and the finally block ensures the
         // base form is still disposed if that throws. Finalizer calls go straight to the base.
         if (disposing == true)
         {
            try { DisposeComponents(); }
            finally { base.Dispose(true); }
         }
         else
            base.Dispose(false);
      }
         
      #endregion

      #region CONTROLS

      /// <summary>
      /// Each Edit box pairs with the Label that has the same suffix. Both are created and
      /// positioned in InitializeComponent.
      /// </summary>
      private System.Windows.Forms.Button BtnInherit;
      private System.Windows.Forms.Button BtnCancel;
      private System.Windows.Forms.Button BtnOK;
      private System.Windows.Forms.TextBox EditSCTLN;
      private System.Windows.Forms.TextBox EditSSRDT;
      private System.Windows.Forms.TextBox EditSCRSN;
      private System.Windows.Forms.TextBox EditSCAUT;
      private System.Windows.Forms.TextBox EditSCATP;
      private System.Windows.Forms.TextBox EditSCLTX;
      private System.Windows.Forms.TextBox EditSDGDT;
      private System.Windows.Forms.TextBox EditSDG;
      private System.Windows.Forms.TextBox EditSDCXM;
      private System.Windows.Forms.TextBox EditSDCDT;
      private System.Windows.Forms.TextBox EditSDCTP;
      private System.Windows.Forms.TextBox EditSREL;
      private System.Windows.Forms.TextBox EditSCTLH;
      private System.Windows.Forms.TextBox EditSCODE;
      private System.Windows.Forms.TextBox EditSCLSY;
      private System.Windows.Forms.TextBox EditSCLAS;
      private System.Windows.Forms.Label LabelSCTLN;
      private System.Windows.Forms.Label LabelSSRDT;
      private System.Windows.Forms.Label LabelSCRSN;
      private System.Windows.Forms.Label LabelSCAUT;
      private System.Windows.Forms.Label LabelSCATP;
      private System.Windows.Forms.Label LabelSCLTX;
      private System.Windows.Forms.Label LabelSDGDT;
      private System.Windows.Forms.Label LabelSDG;
      private System.Windows.Forms.Label LabelSDCXM;
      private System.Windows.Forms.Label LabelSDCDT;
      private System.Windows.Forms.Label LabelSDCTP;
      private System.Windows.Forms.Label LabelSREL;
      private System.Windows.Forms.Label LabelSCTLH;
      private System.Windows.Forms.Label LabelSCODE;
      private System.Windows.Forms.Label LabelSCLSY;
      private System.Windows.Forms.Label LabelSCLAS;
      private System.ComponentModel.Container components;

      #endregion

      #region DATA MEMBERS

      /// <summary>
      /// Copies made in Initialize from the constructor's jobs; Jobs returns this list.
      /// </summary>
      private System.Collections.Generic.List<GeoEngineCLR.MEncodeJob> m_jobs;
      /// <summary>
      /// Per-field values over m_jobs for the chosen image and segment. The text boxes write into
      /// it, and OK validates from it.
      /// </summary>
      private GeoEngineCLR.MultiNITFSecurityMetadataParams m_state;
      /// <summary>
      /// True only while Initialize fills the boxes, so text set by the code is not treated as a
      /// user edit.
      /// </summary>
      private bool m_ignoreChange;
      /// <summary>
      /// Set by the first user edit or inherited value. It decides whether OK reports OK or Cancel.
      /// </summary>
      private bool m_isDirty;

      #endregion
   }
}
