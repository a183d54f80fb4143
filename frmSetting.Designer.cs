namespace Prescription
{
    partial class frmSetting
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSetting));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txCSV = new System.Windows.Forms.TextBox();
            this.btRes = new System.Windows.Forms.Button();
            this.btCSV = new System.Windows.Forms.Button();
            this.txRes = new System.Windows.Forms.TextBox();
            this.btReq = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txReq = new System.Windows.Forms.TextBox();
            this.btFace = new System.Windows.Forms.Button();
            this.txFace = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txServer = new System.Windows.Forms.TextBox();
            this.chkSSL = new System.Windows.Forms.CheckBox();
            this.pnlSSL = new System.Windows.Forms.Panel();
            this.btSSLFile = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.txPKCS12 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txPort = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txUser = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.chkPrint = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbPrinter = new System.Windows.Forms.ComboBox();
            this.pnlPrinter = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.chkFace = new System.Windows.Forms.CheckBox();
            this.pnlFace = new System.Windows.Forms.Panel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.chkORCA = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.chkHanyo = new System.Windows.Forms.CheckBox();
            this.chkDouitsu = new System.Windows.Forms.CheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.btYakurekiPDF = new System.Windows.Forms.Button();
            this.label20 = new System.Windows.Forms.Label();
            this.txYakurekiPDF = new System.Windows.Forms.TextBox();
            this.chkYakureki = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txHospCode = new System.Windows.Forms.TextBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.numTimeout = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.chkHikae = new System.Windows.Forms.CheckBox();
            this.chkTouroku = new System.Windows.Forms.CheckBox();
            this.chkChofuku = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txHikaePDF = new System.Windows.Forms.TextBox();
            this.btHikaePDF = new System.Windows.Forms.Button();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.pnlShomei = new System.Windows.Forms.Panel();
            this.btShEdit = new System.Windows.Forms.Button();
            this.cmbShList = new System.Windows.Forms.ComboBox();
            this.label27 = new System.Windows.Forms.Label();
            this.chkPIN = new System.Windows.Forms.CheckBox();
            this.pnlValid = new System.Windows.Forms.Panel();
            this.numValid = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.cmbShomeiModule = new System.Windows.Forms.ComboBox();
            this.label24 = new System.Windows.Forms.Label();
            this.chkKensho = new System.Windows.Forms.CheckBox();
            this.pnlIO = new System.Windows.Forms.Panel();
            this.txServicePort = new System.Windows.Forms.TextBox();
            this.txAdapterPort = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.chkBackup = new System.Windows.Forms.CheckBox();
            this.pnlBackup = new System.Windows.Forms.Panel();
            this.pnlDelback = new System.Windows.Forms.Panel();
            this.numDelback = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.btBackup = new System.Windows.Forms.Button();
            this.txBackup = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rdEncode2 = new System.Windows.Forms.RadioButton();
            this.rdEncode1 = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkTrace = new System.Windows.Forms.CheckBox();
            this.chkMsgbox = new System.Windows.Forms.CheckBox();
            this.chkBalloon = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkAutoStart = new System.Windows.Forms.CheckBox();
            this.pnlInterval = new System.Windows.Forms.Panel();
            this.numInterval = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.chkInterval = new System.Windows.Forms.CheckBox();
            this.chkCreate = new System.Windows.Forms.CheckBox();
            this.tabPage8 = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.chkAutoOpen = new System.Windows.Forms.CheckBox();
            this.chkSayuu = new System.Windows.Forms.CheckBox();
            this.chkSaveChozai = new System.Windows.Forms.CheckBox();
            this.chkSaveShikaku = new System.Windows.Forms.CheckBox();
            this.chkSaveShohou = new System.Windows.Forms.CheckBox();
            this.chkSaveCheck = new System.Windows.Forms.CheckBox();
            this.label23 = new System.Windows.Forms.Label();
            this.numMonth = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.txFileIdent = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.btShortCut = new System.Windows.Forms.Button();
            this.txAPIkey = new Prescription.PassView();
            this.txPassPhrase = new Prescription.PassView();
            this.pnlSSL.SuspendLayout();
            this.pnlPrinter.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.pnlFace.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).BeginInit();
            this.tabPage5.SuspendLayout();
            this.pnlShomei.SuspendLayout();
            this.pnlValid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numValid)).BeginInit();
            this.pnlIO.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.pnlBackup.SuspendLayout();
            this.pnlDelback.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDelback)).BeginInit();
            this.tabPage7.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pnlInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).BeginInit();
            this.tabPage8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMonth)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 15);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "処方箋CSV監視フォルダ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 198);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(160, 17);
            this.label2.TabIndex = 4;
            this.label2.Text = "レスポンスファイル監視フォルダ";
            // 
            // txCSV
            // 
            this.txCSV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txCSV.Location = new System.Drawing.Point(14, 38);
            this.txCSV.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.txCSV.Name = "txCSV";
            this.txCSV.Size = new System.Drawing.Size(380, 24);
            this.txCSV.TabIndex = 0;
            this.txCSV.Tag = "CSV監視フォルダ";
            // 
            // btRes
            // 
            this.btRes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btRes.Location = new System.Drawing.Point(399, 217);
            this.btRes.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btRes.Name = "btRes";
            this.btRes.Size = new System.Drawing.Size(50, 32);
            this.btRes.TabIndex = 7;
            this.btRes.Text = "参照";
            this.btRes.UseVisualStyleBackColor = true;
            this.btRes.Click += new System.EventHandler(this.btRes_Click);
            // 
            // btCSV
            // 
            this.btCSV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btCSV.Location = new System.Drawing.Point(399, 34);
            this.btCSV.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btCSV.Name = "btCSV";
            this.btCSV.Size = new System.Drawing.Size(50, 32);
            this.btCSV.TabIndex = 1;
            this.btCSV.Text = "参照";
            this.btCSV.UseVisualStyleBackColor = true;
            this.btCSV.Click += new System.EventHandler(this.btCSV_Click);
            // 
            // txRes
            // 
            this.txRes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txRes.Location = new System.Drawing.Point(14, 221);
            this.txRes.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.txRes.Name = "txRes";
            this.txRes.Size = new System.Drawing.Size(380, 24);
            this.txRes.TabIndex = 6;
            this.txRes.Tag = "レスポンスファイル監視フォルダ";
            // 
            // btReq
            // 
            this.btReq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btReq.Location = new System.Drawing.Point(399, 156);
            this.btReq.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btReq.Name = "btReq";
            this.btReq.Size = new System.Drawing.Size(50, 32);
            this.btReq.TabIndex = 5;
            this.btReq.Text = "参照";
            this.btReq.UseVisualStyleBackColor = true;
            this.btReq.Click += new System.EventHandler(this.btReq_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 137);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(155, 17);
            this.label4.TabIndex = 9;
            this.label4.Text = "リクエストファイル出力フォルダ";
            // 
            // txReq
            // 
            this.txReq.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txReq.Location = new System.Drawing.Point(14, 160);
            this.txReq.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.txReq.Name = "txReq";
            this.txReq.Size = new System.Drawing.Size(380, 24);
            this.txReq.TabIndex = 4;
            this.txReq.Tag = "リクエストファイル出力フォルダ";
            // 
            // btFace
            // 
            this.btFace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btFace.Location = new System.Drawing.Point(387, 1);
            this.btFace.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btFace.Name = "btFace";
            this.btFace.Size = new System.Drawing.Size(50, 32);
            this.btFace.TabIndex = 3;
            this.btFace.Text = "参照";
            this.btFace.UseVisualStyleBackColor = true;
            this.btFace.Click += new System.EventHandler(this.btFace_Click);
            // 
            // txFace
            // 
            this.txFace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txFace.Location = new System.Drawing.Point(2, 5);
            this.txFace.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.txFace.Name = "txFace";
            this.txFace.Size = new System.Drawing.Size(380, 24);
            this.txFace.TabIndex = 2;
            this.txFace.Tag = "顔認証結果監視フォルダ";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label14.Location = new System.Drawing.Point(4, 62);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(65, 17);
            this.label14.TabIndex = 8;
            this.label14.Text = "ポート番号";
            // 
            // txServer
            // 
            this.txServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txServer.BackColor = System.Drawing.SystemColors.Window;
            this.txServer.Location = new System.Drawing.Point(4, 28);
            this.txServer.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txServer.Name = "txServer";
            this.txServer.Size = new System.Drawing.Size(442, 24);
            this.txServer.TabIndex = 0;
            this.txServer.Tag = "サーバURL";
            // 
            // chkSSL
            // 
            this.chkSSL.AutoSize = true;
            this.chkSSL.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSSL.Location = new System.Drawing.Point(4, 121);
            this.chkSSL.Name = "chkSSL";
            this.chkSSL.Size = new System.Drawing.Size(168, 21);
            this.chkSSL.TabIndex = 4;
            this.chkSSL.Text = "SSLクライアント認証を使用";
            this.chkSSL.UseVisualStyleBackColor = true;
            this.chkSSL.CheckedChanged += new System.EventHandler(this.chkSSL_CheckedChanged);
            // 
            // pnlSSL
            // 
            this.pnlSSL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSSL.Controls.Add(this.txPassPhrase);
            this.pnlSSL.Controls.Add(this.btSSLFile);
            this.pnlSSL.Controls.Add(this.label18);
            this.pnlSSL.Controls.Add(this.txPKCS12);
            this.pnlSSL.Controls.Add(this.label17);
            this.pnlSSL.Enabled = false;
            this.pnlSSL.Location = new System.Drawing.Point(-1, 134);
            this.pnlSSL.Name = "pnlSSL";
            this.pnlSSL.Size = new System.Drawing.Size(456, 114);
            this.pnlSSL.TabIndex = 5;
            // 
            // btSSLFile
            // 
            this.btSSLFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btSSLFile.BackColor = System.Drawing.SystemColors.Control;
            this.btSSLFile.Location = new System.Drawing.Point(399, 26);
            this.btSSLFile.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btSSLFile.Name = "btSSLFile";
            this.btSSLFile.Size = new System.Drawing.Size(50, 32);
            this.btSSLFile.TabIndex = 1;
            this.btSSLFile.Text = "参照";
            this.btSSLFile.UseVisualStyleBackColor = true;
            this.btSSLFile.Click += new System.EventHandler(this.btSSLFile_Click);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label18.Location = new System.Drawing.Point(5, 60);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(70, 17);
            this.label18.TabIndex = 14;
            this.label18.Text = "パスフレーズ";
            // 
            // txPKCS12
            // 
            this.txPKCS12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txPKCS12.Location = new System.Drawing.Point(5, 30);
            this.txPKCS12.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txPKCS12.Name = "txPKCS12";
            this.txPKCS12.Size = new System.Drawing.Size(389, 24);
            this.txPKCS12.TabIndex = 0;
            this.txPKCS12.Tag = "SSL証明書ファイル";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label17.Location = new System.Drawing.Point(5, 11);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(182, 17);
            this.label17.TabIndex = 11;
            this.label17.Text = "証明書ファイル(PKCS#12形式)";
            // 
            // txPort
            // 
            this.txPort.BackColor = System.Drawing.SystemColors.Window;
            this.txPort.Location = new System.Drawing.Point(4, 81);
            this.txPort.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txPort.MaxLength = 5;
            this.txPort.Name = "txPort";
            this.txPort.Size = new System.Drawing.Size(69, 24);
            this.txPort.TabIndex = 1;
            this.txPort.Tag = "ポート番号";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label13.Location = new System.Drawing.Point(3, 8);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(66, 17);
            this.label13.TabIndex = 0;
            this.label13.Text = "サーバURL";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label15.Location = new System.Drawing.Point(81, 62);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(54, 17);
            this.label15.TabIndex = 4;
            this.label15.Text = "ユーザ名";
            // 
            // txUser
            // 
            this.txUser.BackColor = System.Drawing.SystemColors.Window;
            this.txUser.Location = new System.Drawing.Point(79, 81);
            this.txUser.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txUser.Name = "txUser";
            this.txUser.Size = new System.Drawing.Size(111, 24);
            this.txUser.TabIndex = 2;
            this.txUser.Tag = "ユーザ名";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label16.Location = new System.Drawing.Point(198, 62);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(52, 17);
            this.label16.TabIndex = 6;
            this.label16.Text = "APIキー";
            // 
            // chkPrint
            // 
            this.chkPrint.AutoSize = true;
            this.chkPrint.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkPrint.Location = new System.Drawing.Point(20, 209);
            this.chkPrint.Name = "chkPrint";
            this.chkPrint.Size = new System.Drawing.Size(307, 21);
            this.chkPrint.TabIndex = 6;
            this.chkPrint.Text = "取得した処方内容(控え)PDFの印刷を自動でおこなう";
            this.chkPrint.UseVisualStyleBackColor = true;
            this.chkPrint.CheckedChanged += new System.EventHandler(this.chkPrint_CheckedChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(84, 17);
            this.label5.TabIndex = 6;
            this.label5.Text = "出力先プリンタ";
            // 
            // cmbPrinter
            // 
            this.cmbPrinter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrinter.FormattingEnabled = true;
            this.cmbPrinter.Location = new System.Drawing.Point(6, 22);
            this.cmbPrinter.Name = "cmbPrinter";
            this.cmbPrinter.Size = new System.Drawing.Size(421, 25);
            this.cmbPrinter.TabIndex = 0;
            this.cmbPrinter.Tag = "出力先プリンタ";
            // 
            // pnlPrinter
            // 
            this.pnlPrinter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPrinter.Controls.Add(this.label5);
            this.pnlPrinter.Controls.Add(this.cmbPrinter);
            this.pnlPrinter.Enabled = false;
            this.pnlPrinter.Location = new System.Drawing.Point(16, 241);
            this.pnlPrinter.Name = "pnlPrinter";
            this.pnlPrinter.Size = new System.Drawing.Size(435, 58);
            this.pnlPrinter.TabIndex = 7;
            this.pnlPrinter.Visible = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Controls.Add(this.tabPage7);
            this.tabControl1.Controls.Add(this.tabPage8);
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(468, 298);
            this.tabControl1.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.chkFace);
            this.tabPage1.Controls.Add(this.pnlFace);
            this.tabPage1.Controls.Add(this.btReq);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.txRes);
            this.tabPage1.Controls.Add(this.txReq);
            this.tabPage1.Controls.Add(this.txCSV);
            this.tabPage1.Controls.Add(this.btCSV);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.btRes);
            this.tabPage1.Location = new System.Drawing.Point(4, 26);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(460, 268);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "フォルダ設定";
            // 
            // chkFace
            // 
            this.chkFace.AutoSize = true;
            this.chkFace.Location = new System.Drawing.Point(18, 76);
            this.chkFace.Name = "chkFace";
            this.chkFace.Size = new System.Drawing.Size(156, 21);
            this.chkFace.TabIndex = 2;
            this.chkFace.Text = "顔認証結果監視フォルダ";
            this.chkFace.UseVisualStyleBackColor = true;
            this.chkFace.CheckedChanged += new System.EventHandler(this.chkFace_CheckedChanged);
            // 
            // pnlFace
            // 
            this.pnlFace.Controls.Add(this.txFace);
            this.pnlFace.Controls.Add(this.btFace);
            this.pnlFace.Enabled = false;
            this.pnlFace.Location = new System.Drawing.Point(12, 94);
            this.pnlFace.Name = "pnlFace";
            this.pnlFace.Size = new System.Drawing.Size(439, 35);
            this.pnlFace.TabIndex = 3;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.chkORCA);
            this.tabPage2.Controls.Add(this.panel1);
            this.tabPage2.Location = new System.Drawing.Point(4, 26);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(460, 268);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "ORCA連携設定";
            // 
            // chkORCA
            // 
            this.chkORCA.AutoSize = true;
            this.chkORCA.Location = new System.Drawing.Point(7, 9);
            this.chkORCA.Name = "chkORCA";
            this.chkORCA.Size = new System.Drawing.Size(139, 21);
            this.chkORCA.TabIndex = 0;
            this.chkORCA.Text = "ORCA連携をおこなう";
            this.chkORCA.UseVisualStyleBackColor = true;
            this.chkORCA.CheckedChanged += new System.EventHandler(this.chkORCA_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.chkSSL);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.txAPIkey);
            this.panel1.Controls.Add(this.pnlSSL);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Controls.Add(this.txServer);
            this.panel1.Controls.Add(this.label15);
            this.panel1.Controls.Add(this.txPort);
            this.panel1.Controls.Add(this.txUser);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Enabled = false;
            this.panel1.Location = new System.Drawing.Point(8, 26);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(452, 238);
            this.panel1.TabIndex = 1;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.chkHanyo);
            this.tabPage3.Controls.Add(this.chkDouitsu);
            this.tabPage3.Controls.Add(this.groupBox6);
            this.tabPage3.Controls.Add(this.label12);
            this.tabPage3.Controls.Add(this.txHospCode);
            this.tabPage3.Location = new System.Drawing.Point(4, 26);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(460, 268);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "リクエスト関連設定";
            // 
            // chkHanyo
            // 
            this.chkHanyo.AutoSize = true;
            this.chkHanyo.Location = new System.Drawing.Point(18, 84);
            this.chkHanyo.Name = "chkHanyo";
            this.chkHanyo.Size = new System.Drawing.Size(301, 21);
            this.chkHanyo.TabIndex = 3;
            this.chkHanyo.Text = "用法コードに対して汎用コードへの変更をおこなわない";
            this.chkHanyo.UseVisualStyleBackColor = true;
            // 
            // chkDouitsu
            // 
            this.chkDouitsu.AutoSize = true;
            this.chkDouitsu.Location = new System.Drawing.Point(18, 55);
            this.chkDouitsu.Name = "chkDouitsu";
            this.chkDouitsu.Size = new System.Drawing.Size(357, 21);
            this.chkDouitsu.TabIndex = 2;
            this.chkDouitsu.Text = "重複投薬チェック時、自院の登録済みデータもチェック対象にする";
            this.chkDouitsu.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.btYakurekiPDF);
            this.groupBox6.Controls.Add(this.label20);
            this.groupBox6.Controls.Add(this.txYakurekiPDF);
            this.groupBox6.Controls.Add(this.chkYakureki);
            this.groupBox6.Enabled = false;
            this.groupBox6.Location = new System.Drawing.Point(13, 117);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(435, 107);
            this.groupBox6.TabIndex = 4;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "薬剤履歴情報関連";
            // 
            // btYakurekiPDF
            // 
            this.btYakurekiPDF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btYakurekiPDF.Location = new System.Drawing.Point(378, 43);
            this.btYakurekiPDF.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btYakurekiPDF.Name = "btYakurekiPDF";
            this.btYakurekiPDF.Size = new System.Drawing.Size(50, 32);
            this.btYakurekiPDF.TabIndex = 1;
            this.btYakurekiPDF.Text = "参照";
            this.btYakurekiPDF.UseVisualStyleBackColor = true;
            this.btYakurekiPDF.Click += new System.EventHandler(this.btYakurekiPDF_Click);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label20.Location = new System.Drawing.Point(7, 26);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(123, 17);
            this.label20.TabIndex = 13;
            this.label20.Text = "薬歴PDF保存フォルダ";
            // 
            // txYakurekiPDF
            // 
            this.txYakurekiPDF.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txYakurekiPDF.Location = new System.Drawing.Point(10, 47);
            this.txYakurekiPDF.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.txYakurekiPDF.Name = "txYakurekiPDF";
            this.txYakurekiPDF.Size = new System.Drawing.Size(363, 24);
            this.txYakurekiPDF.TabIndex = 0;
            this.txYakurekiPDF.Tag = "薬歴PDF保存フォルダ";
            // 
            // chkYakureki
            // 
            this.chkYakureki.AutoSize = true;
            this.chkYakureki.Location = new System.Drawing.Point(13, 79);
            this.chkYakureki.Name = "chkYakureki";
            this.chkYakureki.Size = new System.Drawing.Size(222, 21);
            this.chkYakureki.TabIndex = 2;
            this.chkYakureki.Text = "同意があれば自動的に取得をおこなう";
            this.chkYakureki.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(15, 21);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(89, 17);
            this.label12.TabIndex = 2;
            this.label12.Text = "医療機関コード";
            // 
            // txHospCode
            // 
            this.txHospCode.Location = new System.Drawing.Point(111, 18);
            this.txHospCode.MaxLength = 10;
            this.txHospCode.Name = "txHospCode";
            this.txHospCode.Size = new System.Drawing.Size(128, 24);
            this.txHospCode.TabIndex = 1;
            this.txHospCode.Tag = "医療機関コード";
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage4.Controls.Add(this.numTimeout);
            this.tabPage4.Controls.Add(this.label11);
            this.tabPage4.Controls.Add(this.label10);
            this.tabPage4.Controls.Add(this.chkHikae);
            this.tabPage4.Controls.Add(this.chkTouroku);
            this.tabPage4.Controls.Add(this.chkChofuku);
            this.tabPage4.Controls.Add(this.label7);
            this.tabPage4.Controls.Add(this.chkPrint);
            this.tabPage4.Controls.Add(this.txHikaePDF);
            this.tabPage4.Controls.Add(this.pnlPrinter);
            this.tabPage4.Controls.Add(this.btHikaePDF);
            this.tabPage4.Location = new System.Drawing.Point(4, 26);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(460, 268);
            this.tabPage4.TabIndex = 5;
            this.tabPage4.Text = "レスポンス関連設定";
            // 
            // numTimeout
            // 
            this.numTimeout.Location = new System.Drawing.Point(149, 18);
            this.numTimeout.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
            this.numTimeout.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numTimeout.Name = "numTimeout";
            this.numTimeout.Size = new System.Drawing.Size(57, 24);
            this.numTimeout.TabIndex = 0;
            this.numTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numTimeout.Value = new decimal(new int[] { 30, 0, 0, 0 });
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(207, 22);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(21, 17);
            this.label11.TabIndex = 13;
            this.label11.Text = "秒";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(19, 21);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(124, 17);
            this.label10.TabIndex = 11;
            this.label10.Text = "タイムアウトまでの時間";
            // 
            // chkHikae
            // 
            this.chkHikae.AutoSize = true;
            this.chkHikae.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkHikae.Location = new System.Drawing.Point(20, 177);
            this.chkHikae.Name = "chkHikae";
            this.chkHikae.Size = new System.Drawing.Size(262, 21);
            this.chkHikae.TabIndex = 5;
            this.chkHikae.Text = "処方内容(控え)PDFの取得を自動でおこなう";
            this.chkHikae.UseVisualStyleBackColor = true;
            // 
            // chkTouroku
            // 
            this.chkTouroku.AutoSize = true;
            this.chkTouroku.Location = new System.Drawing.Point(20, 80);
            this.chkTouroku.Name = "chkTouroku";
            this.chkTouroku.Size = new System.Drawing.Size(222, 21);
            this.chkTouroku.TabIndex = 2;
            this.chkTouroku.Text = "処方箋登録の結果をポップアップ表示";
            this.chkTouroku.UseVisualStyleBackColor = true;
            // 
            // chkChofuku
            // 
            this.chkChofuku.AutoSize = true;
            this.chkChofuku.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkChofuku.Location = new System.Drawing.Point(20, 52);
            this.chkChofuku.Name = "chkChofuku";
            this.chkChofuku.Size = new System.Drawing.Size(257, 21);
            this.chkChofuku.TabIndex = 1;
            this.chkChofuku.Text = "重複投薬等チェックの結果をポップアップ表示";
            this.chkChofuku.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(15, 115);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(184, 17);
            this.label7.TabIndex = 10;
            this.label7.Text = "処方内容(控え)PDF保存フォルダ";
            // 
            // txHikaePDF
            // 
            this.txHikaePDF.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txHikaePDF.Location = new System.Drawing.Point(16, 138);
            this.txHikaePDF.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.txHikaePDF.Name = "txHikaePDF";
            this.txHikaePDF.Size = new System.Drawing.Size(371, 24);
            this.txHikaePDF.TabIndex = 3;
            this.txHikaePDF.Tag = "処方箋(控え)PDF保存フォルダ";
            // 
            // btHikaePDF
            // 
            this.btHikaePDF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btHikaePDF.Location = new System.Drawing.Point(391, 134);
            this.btHikaePDF.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btHikaePDF.Name = "btHikaePDF";
            this.btHikaePDF.Size = new System.Drawing.Size(50, 32);
            this.btHikaePDF.TabIndex = 4;
            this.btHikaePDF.Text = "参照";
            this.btHikaePDF.UseVisualStyleBackColor = true;
            this.btHikaePDF.Click += new System.EventHandler(this.btHikaePDF_Click);
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage5.Controls.Add(this.btShortCut);
            this.tabPage5.Controls.Add(this.pnlShomei);
            this.tabPage5.Controls.Add(this.chkPIN);
            this.tabPage5.Controls.Add(this.pnlValid);
            this.tabPage5.Controls.Add(this.cmbShomeiModule);
            this.tabPage5.Controls.Add(this.label24);
            this.tabPage5.Controls.Add(this.chkKensho);
            this.tabPage5.Controls.Add(this.pnlIO);
            this.tabPage5.Location = new System.Drawing.Point(4, 26);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(460, 268);
            this.tabPage5.TabIndex = 8;
            this.tabPage5.Text = "XML署名設定";
            // 
            // pnlShomei
            // 
            this.pnlShomei.Controls.Add(this.btShEdit);
            this.pnlShomei.Controls.Add(this.cmbShList);
            this.pnlShomei.Controls.Add(this.label27);
            this.pnlShomei.Enabled = false;
            this.pnlShomei.Location = new System.Drawing.Point(9, 49);
            this.pnlShomei.Name = "pnlShomei";
            this.pnlShomei.Size = new System.Drawing.Size(448, 31);
            this.pnlShomei.TabIndex = 1;
            // 
            // btShEdit
            // 
            this.btShEdit.Location = new System.Drawing.Point(383, 2);
            this.btShEdit.Name = "btShEdit";
            this.btShEdit.Size = new System.Drawing.Size(50, 27);
            this.btShEdit.TabIndex = 1;
            this.btShEdit.Text = "編集";
            this.btShEdit.UseVisualStyleBackColor = true;
            this.btShEdit.Click += new System.EventHandler(this.btShEdit_Click);
            // 
            // cmbShList
            // 
            this.cmbShList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbShList.FormattingEnabled = true;
            this.cmbShList.Location = new System.Drawing.Point(124, 3);
            this.cmbShList.Name = "cmbShList";
            this.cmbShList.Size = new System.Drawing.Size(256, 25);
            this.cmbShList.TabIndex = 0;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(5, 6);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(115, 17);
            this.label27.TabIndex = 3;
            this.label27.Text = "署名者IDリスト編集";
            // 
            // chkPIN
            // 
            this.chkPIN.AutoSize = true;
            this.chkPIN.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkPIN.Location = new System.Drawing.Point(17, 197);
            this.chkPIN.Name = "chkPIN";
            this.chkPIN.Size = new System.Drawing.Size(236, 21);
            this.chkPIN.TabIndex = 5;
            this.chkPIN.Text = "入力したPINコードの一時保存をおこなう";
            this.chkPIN.UseVisualStyleBackColor = true;
            this.chkPIN.CheckedChanged += new System.EventHandler(this.chkPIN_CheckedChanged);
            // 
            // pnlValid
            // 
            this.pnlValid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlValid.Controls.Add(this.numValid);
            this.pnlValid.Controls.Add(this.label26);
            this.pnlValid.Controls.Add(this.label25);
            this.pnlValid.Enabled = false;
            this.pnlValid.Location = new System.Drawing.Point(9, 206);
            this.pnlValid.Name = "pnlValid";
            this.pnlValid.Size = new System.Drawing.Size(439, 51);
            this.pnlValid.TabIndex = 6;
            // 
            // numValid
            // 
            this.numValid.Location = new System.Drawing.Point(144, 17);
            this.numValid.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
            this.numValid.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numValid.Name = "numValid";
            this.numValid.Size = new System.Drawing.Size(57, 24);
            this.numValid.TabIndex = 1;
            this.numValid.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numValid.Value = new decimal(new int[] { 8, 0, 0, 0 });
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(202, 20);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(34, 17);
            this.label26.TabIndex = 16;
            this.label26.Text = "時間";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label25.Location = new System.Drawing.Point(15, 19);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(123, 17);
            this.label25.TabIndex = 11;
            this.label25.Text = "一時保存の有効時間";
            // 
            // cmbShomeiModule
            // 
            this.cmbShomeiModule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbShomeiModule.FormattingEnabled = true;
            this.cmbShomeiModule.Items.AddRange(new object[] {
            "使用しない",
            "アイ・オー・データ製 HPKIカード利用(ローカル)",
            "アイ・オー・データ製 リモート署名HPKIカード",
            "アイ・オー・データ製 リモート署名モバイル(FIDO)",
            "アイ・オー・データ製 リモート署名マイナンバーカード",
            "MDSOL製 HPKIカード利用(ローカル)",
            "MDSOL製 リモート署名モバイル(FIDO)",
            "MDSOL製 リモート署名HPKIカード",
            "MDSOL製 リモート署名マイナンバーカード",
            "三菱電機(MDIS)製",
            "アイ・オー・データ製 リモート署名(ブラウザで選択)",
            "MDSOL製 署名モジュール設定に準拠"});
            this.cmbShomeiModule.Location = new System.Drawing.Point(133, 20);
            this.cmbShomeiModule.Name = "cmbShomeiModule";
            this.cmbShomeiModule.Size = new System.Drawing.Size(307, 25);
            this.cmbShomeiModule.TabIndex = 0;
            this.cmbShomeiModule.SelectedIndexChanged += new System.EventHandler(this.cmbShomeiModule_SelectedIndexChanged);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(17, 23);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(112, 17);
            this.label24.TabIndex = 5;
            this.label24.Text = "署名モジュール選択";
            // 
            // chkKensho
            // 
            this.chkKensho.AutoSize = true;
            this.chkKensho.Location = new System.Drawing.Point(17, 169);
            this.chkKensho.Name = "chkKensho";
            this.chkKensho.Size = new System.Drawing.Size(203, 21);
            this.chkKensho.TabIndex = 4;
            this.chkKensho.Text = "署名付与後に署名検証をおこなう";
            this.chkKensho.UseVisualStyleBackColor = true;
            this.chkKensho.CheckedChanged += new System.EventHandler(this.chkKensho_CheckedChanged);
            // 
            // pnlIO
            // 
            this.pnlIO.Controls.Add(this.txServicePort);
            this.pnlIO.Controls.Add(this.txAdapterPort);
            this.pnlIO.Controls.Add(this.label29);
            this.pnlIO.Controls.Add(this.label30);
            this.pnlIO.Controls.Add(this.label31);
            this.pnlIO.Location = new System.Drawing.Point(9, 82);
            this.pnlIO.Name = "pnlIO";
            this.pnlIO.Size = new System.Drawing.Size(439, 31);
            this.pnlIO.TabIndex = 2;
            this.pnlIO.Visible = false;
            // 
            // txServicePort
            // 
            this.txServicePort.Location = new System.Drawing.Point(363, 4);
            this.txServicePort.MaxLength = 5;
            this.txServicePort.Name = "txServicePort";
            this.txServicePort.Size = new System.Drawing.Size(48, 24);
            this.txServicePort.TabIndex = 4;
            this.txServicePort.Tag = "APIサービスポート";
            // 
            // txAdapterPort
            // 
            this.txAdapterPort.Location = new System.Drawing.Point(232, 4);
            this.txAdapterPort.MaxLength = 5;
            this.txAdapterPort.Name = "txAdapterPort";
            this.txAdapterPort.Size = new System.Drawing.Size(48, 24);
            this.txAdapterPort.TabIndex = 3;
            this.txAdapterPort.Tag = "クライアントアダプタポート";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(290, 7);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(71, 17);
            this.label29.TabIndex = 2;
            this.label29.Text = "APIサービス";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(129, 7);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(102, 17);
            this.label30.TabIndex = 1;
            this.label30.Text = "クライアントアダプタ";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(16, 6);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(104, 17);
            this.label31.TabIndex = 0;
            this.label31.Text = "接続先ポート番号";
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.groupBox5);
            this.tabPage6.Location = new System.Drawing.Point(4, 26);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(460, 268);
            this.tabPage6.TabIndex = 6;
            this.tabPage6.Text = "バックアップ";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.chkBackup);
            this.groupBox5.Controls.Add(this.pnlBackup);
            this.groupBox5.Location = new System.Drawing.Point(12, 12);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(435, 165);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "ファイルバックアップ";
            // 
            // chkBackup
            // 
            this.chkBackup.AutoSize = true;
            this.chkBackup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkBackup.Location = new System.Drawing.Point(12, 23);
            this.chkBackup.Name = "chkBackup";
            this.chkBackup.Size = new System.Drawing.Size(242, 21);
            this.chkBackup.TabIndex = 1;
            this.chkBackup.Text = "送受信時にファイルのバックアップをおこなう";
            this.chkBackup.UseVisualStyleBackColor = true;
            this.chkBackup.CheckedChanged += new System.EventHandler(this.chkBackup_CheckedChanged);
            // 
            // pnlBackup
            // 
            this.pnlBackup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBackup.Controls.Add(this.pnlDelback);
            this.pnlBackup.Controls.Add(this.label8);
            this.pnlBackup.Controls.Add(this.btBackup);
            this.pnlBackup.Controls.Add(this.txBackup);
            this.pnlBackup.Controls.Add(this.label19);
            this.pnlBackup.Enabled = false;
            this.pnlBackup.Location = new System.Drawing.Point(6, 48);
            this.pnlBackup.Name = "pnlBackup";
            this.pnlBackup.Size = new System.Drawing.Size(429, 109);
            this.pnlBackup.TabIndex = 2;
            // 
            // pnlDelback
            // 
            this.pnlDelback.Controls.Add(this.numDelback);
            this.pnlDelback.Controls.Add(this.label9);
            this.pnlDelback.Enabled = false;
            this.pnlDelback.Location = new System.Drawing.Point(6, 76);
            this.pnlDelback.Name = "pnlDelback";
            this.pnlDelback.Size = new System.Drawing.Size(108, 31);
            this.pnlDelback.TabIndex = 2;
            // 
            // numDelback
            // 
            this.numDelback.Location = new System.Drawing.Point(4, 3);
            this.numDelback.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
            this.numDelback.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            this.numDelback.Name = "numDelback";
            this.numDelback.Size = new System.Drawing.Size(49, 24);
            this.numDelback.TabIndex = 0;
            this.numDelback.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numDelback.Value = new decimal(new int[] { 30, 0, 0, 0 });
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(53, 6);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(21, 17);
            this.label9.TabIndex = 3;
            this.label9.Text = "日";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label8.Location = new System.Drawing.Point(3, 56);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(153, 17);
            this.label8.TabIndex = 12;
            this.label8.Text = "バックアップファイル保存期間";
            // 
            // btBackup
            // 
            this.btBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btBackup.BackColor = System.Drawing.SystemColors.Control;
            this.btBackup.Location = new System.Drawing.Point(375, 15);
            this.btBackup.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btBackup.Name = "btBackup";
            this.btBackup.Size = new System.Drawing.Size(50, 32);
            this.btBackup.TabIndex = 1;
            this.btBackup.Text = "参照";
            this.btBackup.UseVisualStyleBackColor = true;
            this.btBackup.Click += new System.EventHandler(this.btBackup_Click);
            // 
            // txBackup
            // 
            this.txBackup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txBackup.Location = new System.Drawing.Point(6, 19);
            this.txBackup.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txBackup.Name = "txBackup";
            this.txBackup.Size = new System.Drawing.Size(364, 24);
            this.txBackup.TabIndex = 0;
            this.txBackup.Tag = "バックアップ先フォルダ";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label19.Location = new System.Drawing.Point(3, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(115, 17);
            this.label19.TabIndex = 11;
            this.label19.Text = "バックアップ先フォルダ";
            // 
            // tabPage7
            // 
            this.tabPage7.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage7.Controls.Add(this.groupBox3);
            this.tabPage7.Controls.Add(this.groupBox2);
            this.tabPage7.Controls.Add(this.groupBox1);
            this.tabPage7.Location = new System.Drawing.Point(4, 26);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Size = new System.Drawing.Size(460, 268);
            this.tabPage7.TabIndex = 3;
            this.tabPage7.Text = "その他";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.panel2);
            this.groupBox3.Location = new System.Drawing.Point(12, 101);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(435, 57);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "文字エンコード";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rdEncode2);
            this.panel2.Controls.Add(this.rdEncode1);
            this.panel2.Location = new System.Drawing.Point(18, 23);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(172, 27);
            this.panel2.TabIndex = 12;
            // 
            // rdEncode2
            // 
            this.rdEncode2.AutoSize = true;
            this.rdEncode2.Location = new System.Drawing.Point(79, 3);
            this.rdEncode2.Name = "rdEncode2";
            this.rdEncode2.Size = new System.Drawing.Size(81, 21);
            this.rdEncode2.TabIndex = 2;
            this.rdEncode2.Text = "Shift_JIS";
            this.rdEncode2.UseVisualStyleBackColor = true;
            // 
            // rdEncode1
            // 
            this.rdEncode1.AutoSize = true;
            this.rdEncode1.Checked = true;
            this.rdEncode1.Location = new System.Drawing.Point(3, 3);
            this.rdEncode1.Name = "rdEncode1";
            this.rdEncode1.Size = new System.Drawing.Size(58, 21);
            this.rdEncode1.TabIndex = 1;
            this.rdEncode1.TabStop = true;
            this.rdEncode1.Text = "UTF8";
            this.rdEncode1.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.chkTrace);
            this.groupBox2.Controls.Add(this.chkMsgbox);
            this.groupBox2.Controls.Add(this.chkBalloon);
            this.groupBox2.Location = new System.Drawing.Point(12, 160);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(435, 101);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "メッセージ表示・ログ関連";
            // 
            // chkTrace
            // 
            this.chkTrace.AutoSize = true;
            this.chkTrace.Location = new System.Drawing.Point(20, 74);
            this.chkTrace.Name = "chkTrace";
            this.chkTrace.Size = new System.Drawing.Size(123, 21);
            this.chkTrace.TabIndex = 2;
            this.chkTrace.Text = "トレースログの出力";
            this.chkTrace.UseVisualStyleBackColor = true;
            // 
            // chkMsgbox
            // 
            this.chkMsgbox.AutoSize = true;
            this.chkMsgbox.Location = new System.Drawing.Point(20, 48);
            this.chkMsgbox.Name = "chkMsgbox";
            this.chkMsgbox.Size = new System.Drawing.Size(251, 21);
            this.chkMsgbox.TabIndex = 1;
            this.chkMsgbox.Text = "エラー発生時にメッセージボックスを表示する";
            this.chkMsgbox.UseVisualStyleBackColor = true;
            // 
            // chkBalloon
            // 
            this.chkBalloon.AutoSize = true;
            this.chkBalloon.Location = new System.Drawing.Point(20, 22);
            this.chkBalloon.Name = "chkBalloon";
            this.chkBalloon.Size = new System.Drawing.Size(282, 21);
            this.chkBalloon.TabIndex = 0;
            this.chkBalloon.Text = "タスクトレイ常駐時にバルーンメッセージを表示する";
            this.chkBalloon.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.chkAutoStart);
            this.groupBox1.Controls.Add(this.pnlInterval);
            this.groupBox1.Controls.Add(this.chkInterval);
            this.groupBox1.Controls.Add(this.chkCreate);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(435, 85);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "フォルダ監視設定";
            // 
            // chkAutoStart
            // 
            this.chkAutoStart.AutoSize = true;
            this.chkAutoStart.Location = new System.Drawing.Point(21, 55);
            this.chkAutoStart.Name = "chkAutoStart";
            this.chkAutoStart.Size = new System.Drawing.Size(285, 21);
            this.chkAutoStart.TabIndex = 3;
            this.chkAutoStart.Text = "アプリケーション起動時に自動的に監視を開始する";
            this.chkAutoStart.UseVisualStyleBackColor = true;
            // 
            // pnlInterval
            // 
            this.pnlInterval.Controls.Add(this.numInterval);
            this.pnlInterval.Controls.Add(this.label6);
            this.pnlInterval.Enabled = false;
            this.pnlInterval.Location = new System.Drawing.Point(285, 20);
            this.pnlInterval.Name = "pnlInterval";
            this.pnlInterval.Size = new System.Drawing.Size(108, 31);
            this.pnlInterval.TabIndex = 2;
            // 
            // numInterval
            // 
            this.numInterval.Location = new System.Drawing.Point(6, 3);
            this.numInterval.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
            this.numInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numInterval.Name = "numInterval";
            this.numInterval.Size = new System.Drawing.Size(57, 24);
            this.numInterval.TabIndex = 0;
            this.numInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numInterval.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(64, 6);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(39, 17);
            this.label6.TabIndex = 3;
            this.label6.Text = "秒ごと";
            // 
            // chkInterval
            // 
            this.chkInterval.AutoSize = true;
            this.chkInterval.Location = new System.Drawing.Point(206, 24);
            this.chkInterval.Name = "chkInterval";
            this.chkInterval.Size = new System.Drawing.Size(79, 21);
            this.chkInterval.TabIndex = 1;
            this.chkInterval.Text = "一定間隔";
            this.chkInterval.UseVisualStyleBackColor = true;
            this.chkInterval.CheckedChanged += new System.EventHandler(this.chkInterval_CheckedChanged);
            // 
            // chkCreate
            // 
            this.chkCreate.AutoSize = true;
            this.chkCreate.Location = new System.Drawing.Point(21, 25);
            this.chkCreate.Name = "chkCreate";
            this.chkCreate.Size = new System.Drawing.Size(103, 21);
            this.chkCreate.TabIndex = 0;
            this.chkCreate.Text = "ファイル作成時";
            this.chkCreate.UseVisualStyleBackColor = true;
            // 
            // tabPage8
            // 
            this.tabPage8.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage8.Controls.Add(this.label3);
            this.tabPage8.Controls.Add(this.chkAutoOpen);
            this.tabPage8.Controls.Add(this.chkSayuu);
            this.tabPage8.Controls.Add(this.chkSaveChozai);
            this.tabPage8.Controls.Add(this.chkSaveShikaku);
            this.tabPage8.Controls.Add(this.chkSaveShohou);
            this.tabPage8.Controls.Add(this.chkSaveCheck);
            this.tabPage8.Controls.Add(this.label23);
            this.tabPage8.Controls.Add(this.numMonth);
            this.tabPage8.Controls.Add(this.label22);
            this.tabPage8.Controls.Add(this.txFileIdent);
            this.tabPage8.Controls.Add(this.label21);
            this.tabPage8.Location = new System.Drawing.Point(4, 26);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Size = new System.Drawing.Size(460, 268);
            this.tabPage8.TabIndex = 7;
            this.tabPage8.Text = "テスト用";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(202, 39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(200, 17);
            this.label3.TabIndex = 12;
            this.label3.Text = "※本運用の際は設定しないでください";
            // 
            // chkAutoOpen
            // 
            this.chkAutoOpen.AutoSize = true;
            this.chkAutoOpen.Location = new System.Drawing.Point(23, 226);
            this.chkAutoOpen.Name = "chkAutoOpen";
            this.chkAutoOpen.Size = new System.Drawing.Size(293, 21);
            this.chkAutoOpen.TabIndex = 11;
            this.chkAutoOpen.Text = "重複チェック結果、処方箋登録結果を自動的に開く";
            this.chkAutoOpen.UseVisualStyleBackColor = true;
            this.chkAutoOpen.Visible = false;
            // 
            // chkSayuu
            // 
            this.chkSayuu.AutoSize = true;
            this.chkSayuu.Location = new System.Drawing.Point(23, 195);
            this.chkSayuu.Name = "chkSayuu";
            this.chkSayuu.Size = new System.Drawing.Size(250, 21);
            this.chkSayuu.TabIndex = 10;
            this.chkSayuu.Text = "重複チェックの比較リストを左右表示に変更";
            this.chkSayuu.UseVisualStyleBackColor = true;
            // 
            // chkSaveChozai
            // 
            this.chkSaveChozai.AutoSize = true;
            this.chkSaveChozai.Location = new System.Drawing.Point(23, 164);
            this.chkSaveChozai.Name = "chkSaveChozai";
            this.chkSaveChozai.Size = new System.Drawing.Size(274, 21);
            this.chkSaveChozai.TabIndex = 9;
            this.chkSaveChozai.Text = "調剤結果リストの取得の際に、調剤結果も取得";
            this.chkSaveChozai.UseVisualStyleBackColor = true;
            // 
            // chkSaveShikaku
            // 
            this.chkSaveShikaku.AutoSize = true;
            this.chkSaveShikaku.Location = new System.Drawing.Point(306, 133);
            this.chkSaveShikaku.Name = "chkSaveShikaku";
            this.chkSaveShikaku.Size = new System.Drawing.Size(131, 21);
            this.chkSaveShikaku.TabIndex = 8;
            this.chkSaveShikaku.Text = "資格確認結果保存";
            this.chkSaveShikaku.UseVisualStyleBackColor = true;
            // 
            // chkSaveShohou
            // 
            this.chkSaveShohou.AutoSize = true;
            this.chkSaveShohou.Location = new System.Drawing.Point(169, 133);
            this.chkSaveShohou.Name = "chkSaveShohou";
            this.chkSaveShohou.Size = new System.Drawing.Size(131, 21);
            this.chkSaveShohou.TabIndex = 7;
            this.chkSaveShohou.Text = "処方登録結果保存";
            this.chkSaveShohou.UseVisualStyleBackColor = true;
            // 
            // chkSaveCheck
            // 
            this.chkSaveCheck.AutoSize = true;
            this.chkSaveCheck.Location = new System.Drawing.Point(23, 133);
            this.chkSaveCheck.Name = "chkSaveCheck";
            this.chkSaveCheck.Size = new System.Drawing.Size(140, 21);
            this.chkSaveCheck.TabIndex = 6;
            this.chkSaveCheck.Text = "重複チェック結果保存";
            this.chkSaveCheck.UseVisualStyleBackColor = true;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(68, 94);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(42, 17);
            this.label23.TabIndex = 5;
            this.label23.Text = "ヵ月分";
            // 
            // numMonth
            // 
            this.numMonth.Location = new System.Drawing.Point(23, 91);
            this.numMonth.Maximum = new decimal(new int[] { 36, 0, 0, 0 });
            this.numMonth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMonth.Name = "numMonth";
            this.numMonth.Size = new System.Drawing.Size(42, 24);
            this.numMonth.TabIndex = 4;
            this.numMonth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numMonth.Value = new decimal(new int[] { 12, 0, 0, 0 });
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(20, 71);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(287, 17);
            this.label22.TabIndex = 3;
            this.label22.Text = "薬剤・診療情報閲覧範囲（1ヵ月～36ヵ月で指定）";
            // 
            // txFileIdent
            // 
            this.txFileIdent.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txFileIdent.Location = new System.Drawing.Point(23, 35);
            this.txFileIdent.MaxLength = 20;
            this.txFileIdent.Name = "txFileIdent";
            this.txFileIdent.Size = new System.Drawing.Size(178, 24);
            this.txFileIdent.TabIndex = 2;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(20, 15);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(260, 17);
            this.label21.TabIndex = 1;
            this.label21.Text = "テスト用ファイル識別子（12桁～20桁で指定）";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label32.Location = new System.Drawing.Point(3, 8);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(66, 17);
            this.label32.TabIndex = 0;
            this.label32.Text = "サーバURL";
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.Location = new System.Drawing.Point(313, 312);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 42);
            this.btOK.TabIndex = 4;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(397, 312);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 42);
            this.btCancel.TabIndex = 5;
            this.btCancel.Text = "キャンセル";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Checked = true;
            this.radioButton2.Location = new System.Drawing.Point(3, 3);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(58, 21);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "UTF8";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(79, 3);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(81, 21);
            this.radioButton1.TabIndex = 2;
            this.radioButton1.Text = "Shift_JIS";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // btShortCut
            // 
            this.btShortCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btShortCut.Font = new System.Drawing.Font("Meiryo UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btShortCut.Location = new System.Drawing.Point(339, 120);
            this.btShortCut.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btShortCut.Name = "btShortCut";
            this.btShortCut.Size = new System.Drawing.Size(101, 42);
            this.btShortCut.TabIndex = 3;
            this.btShortCut.Text = "リモート署名認証用\r\nショートカット作成";
            this.btShortCut.UseVisualStyleBackColor = true;
            this.btShortCut.Click += new System.EventHandler(this.btShortCut_Click);
            // 
            // txAPIkey
            // 
            this.txAPIkey.BackColor = System.Drawing.Color.Transparent;
            this.txAPIkey.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txAPIkey.Location = new System.Drawing.Point(196, 81);
            this.txAPIkey.Margin = new System.Windows.Forms.Padding(4);
            this.txAPIkey.Name = "txAPIkey";
            this.txAPIkey.PasswordChar = '*';
            this.txAPIkey.Tag = "APIキー";
            this.txAPIkey.Size = new System.Drawing.Size(209, 24);
            this.txAPIkey.TabIndex = 3;
            // 
            // txPassPhrase
            // 
            this.txPassPhrase.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txPassPhrase.Location = new System.Drawing.Point(5, 79);
            this.txPassPhrase.Margin = new System.Windows.Forms.Padding(4);
            this.txPassPhrase.Name = "txPassPhrase";
            this.txPassPhrase.PasswordChar = '*';
            this.txPassPhrase.Tag = "パスフレーズ";
            this.txPassPhrase.Size = new System.Drawing.Size(370, 24);
            this.txPassPhrase.TabIndex = 2;
            // 
            // frmSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 361);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.tabControl1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "frmSetting";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "設定画面";
            this.Load += new System.EventHandler(this.frmSetting_Load);
            this.pnlSSL.ResumeLayout(false);
            this.pnlSSL.PerformLayout();
            this.pnlPrinter.ResumeLayout(false);
            this.pnlPrinter.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.pnlFace.ResumeLayout(false);
            this.pnlFace.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).EndInit();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.pnlShomei.ResumeLayout(false);
            this.pnlShomei.PerformLayout();
            this.pnlValid.ResumeLayout(false);
            this.pnlValid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numValid)).EndInit();
            this.pnlIO.ResumeLayout(false);
            this.pnlIO.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.pnlBackup.ResumeLayout(false);
            this.pnlBackup.PerformLayout();
            this.pnlDelback.ResumeLayout(false);
            this.pnlDelback.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDelback)).EndInit();
            this.tabPage7.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.pnlInterval.ResumeLayout(false);
            this.pnlInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).EndInit();
            this.tabPage8.ResumeLayout(false);
            this.tabPage8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMonth)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txCSV;
        private System.Windows.Forms.Button btRes;
        private System.Windows.Forms.Button btCSV;
        private System.Windows.Forms.TextBox txRes;
        private System.Windows.Forms.Button btReq;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txReq;
        private System.Windows.Forms.Button btFace;
        private System.Windows.Forms.TextBox txFace;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txServer;
        private System.Windows.Forms.CheckBox chkSSL;
        private System.Windows.Forms.Panel pnlSSL;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txPKCS12;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txPort;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txUser;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button btSSLFile;
        private System.Windows.Forms.Panel pnlPrinter;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbPrinter;
        private System.Windows.Forms.CheckBox chkPrint;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel pnlInterval;
        private System.Windows.Forms.NumericUpDown numInterval;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chkInterval;
        private System.Windows.Forms.CheckBox chkCreate;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txHikaePDF;
        private System.Windows.Forms.Button btHikaePDF;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkMsgbox;
        private System.Windows.Forms.CheckBox chkBalloon;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox chkBackup;
        private System.Windows.Forms.Panel pnlBackup;
        private System.Windows.Forms.Button btBackup;
        private System.Windows.Forms.TextBox txBackup;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TextBox txHospCode;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox chkChofuku;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.Panel pnlDelback;
        private System.Windows.Forms.NumericUpDown numDelback;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton rdEncode2;
        private System.Windows.Forms.RadioButton rdEncode1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Button btYakurekiPDF;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txYakurekiPDF;
        private System.Windows.Forms.CheckBox chkYakureki;
        private System.Windows.Forms.CheckBox chkTrace;
        private System.Windows.Forms.CheckBox chkDouitsu;
        private PassView txPassPhrase;
        private PassView txAPIkey;
        private System.Windows.Forms.TabPage tabPage8;
        private System.Windows.Forms.TextBox txFileIdent;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.NumericUpDown numMonth;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.CheckBox chkSaveShikaku;
        private System.Windows.Forms.CheckBox chkSaveShohou;
        private System.Windows.Forms.CheckBox chkSaveCheck;
        private System.Windows.Forms.CheckBox chkSaveChozai;
        private System.Windows.Forms.CheckBox chkAutoStart;
        private System.Windows.Forms.CheckBox chkKensho;
        private System.Windows.Forms.CheckBox chkSayuu;
        private System.Windows.Forms.CheckBox chkAutoOpen;
        private System.Windows.Forms.ComboBox cmbShomeiModule;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.CheckBox chkTouroku;
        private System.Windows.Forms.CheckBox chkFace;
        private System.Windows.Forms.Panel pnlFace;
        private System.Windows.Forms.CheckBox chkHikae;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.CheckBox chkPIN;
        private System.Windows.Forms.Panel pnlValid;
        private System.Windows.Forms.NumericUpDown numValid;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.CheckBox chkHanyo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkORCA;
        private System.Windows.Forms.NumericUpDown numTimeout;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel pnlShomei;
        private System.Windows.Forms.Panel pnlIO;
        private System.Windows.Forms.TextBox txServicePort;
        private System.Windows.Forms.TextBox txAdapterPort;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Button btShEdit;
        private System.Windows.Forms.ComboBox cmbShList;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Button btShortCut;
    }
}
