namespace Prescription {
	partial class frmMain {
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private delegate void FileDelegate(string sFileName);
		private System.Windows.Forms.Button btKanshi;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem menuMenu;
		private System.Windows.Forms.ToolStripMenuItem menuSetting;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem menuEnd;
		private System.Windows.Forms.Button btChozai;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem cmsView;
		private System.Windows.Forms.ToolStripMenuItem cmsSetting;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem cmsEnd;
		private System.Windows.Forms.Button btShoho;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel statusLabel1;
		private System.Windows.Forms.ColumnHeader sy_ptid;
		private System.Windows.Forms.ColumnHeader sy_name;
		private System.Windows.Forms.ColumnHeader sy_result;
		private System.Windows.Forms.ColumnHeader sy_date;
		private System.Windows.Forms.ColumnHeader sy_hikae;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ColumnHeader sy_perID;
		private System.Windows.Forms.TabPage tabCheck;
		private System.Windows.Forms.ListView lstCheck;
		private System.Windows.Forms.ColumnHeader chk_ptid;
		private System.Windows.Forms.ColumnHeader chk_name;
		private System.Windows.Forms.ColumnHeader chk_result;
		private System.Windows.Forms.ColumnHeader chk_date;
		private System.Windows.Forms.TabPage tabShohou;
		public System.Windows.Forms.ListView lstShohou;
		public System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabLog;
		private System.Windows.Forms.TextBox txEvent;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.TabPage tabShikaku;
		private System.Windows.Forms.ListView lstShikaku;
		private System.Windows.Forms.ColumnHeader sk_ptid;
		private System.Windows.Forms.ColumnHeader sk_name;
		private System.Windows.Forms.ColumnHeader sk_keitai;
		private System.Windows.Forms.ColumnHeader sk_hbango;
		private System.Windows.Forms.ColumnHeader sk_kigo;
		private System.Windows.Forms.ColumnHeader sk_bango;
		private System.Windows.Forms.ColumnHeader sk_edaban;
		private System.Windows.Forms.ColumnHeader chk_uuid;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Button btInput;
		private System.Windows.Forms.PictureBox picCheck;
		private System.Windows.Forms.PictureBox picShohou;
		private System.Windows.Forms.PictureBox picShikaku;
		private System.Windows.Forms.ColumnHeader sk_yakuzai;
		private System.Windows.Forms.ColumnHeader sk_kensin;
		private System.Windows.Forms.ToolStripMenuItem menuClear;
		private System.Windows.Forms.Timer timer2;
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.btKanshi = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuClear = new System.Windows.Forms.ToolStripMenuItem();
            this.btChozai = new System.Windows.Forms.Button();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsView = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmsEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.btShoho = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.lstShohou = new System.Windows.Forms.ListView();
            this.sy_ptid = new System.Windows.Forms.ColumnHeader();
            this.sy_name = new System.Windows.Forms.ColumnHeader();
            this.sy_result = new System.Windows.Forms.ColumnHeader();
            this.sy_date = new System.Windows.Forms.ColumnHeader();
            this.sy_hikae = new System.Windows.Forms.ColumnHeader();
            this.sy_perID = new System.Windows.Forms.ColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btInput = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabCheck = new System.Windows.Forms.TabPage();
            this.lstCheck = new System.Windows.Forms.ListView();
            this.chk_ptid = new System.Windows.Forms.ColumnHeader();
            this.chk_name = new System.Windows.Forms.ColumnHeader();
            this.chk_result = new System.Windows.Forms.ColumnHeader();
            this.chk_date = new System.Windows.Forms.ColumnHeader();
            this.chk_uuid = new System.Windows.Forms.ColumnHeader();
            this.tabShohou = new System.Windows.Forms.TabPage();
            this.tabShikaku = new System.Windows.Forms.TabPage();
            this.lstShikaku = new System.Windows.Forms.ListView();
            this.sk_ptid = new System.Windows.Forms.ColumnHeader();
            this.sk_name = new System.Windows.Forms.ColumnHeader();
            this.sk_keitai = new System.Windows.Forms.ColumnHeader();
            this.sk_yakuzai = new System.Windows.Forms.ColumnHeader();
            this.sk_kensin = new System.Windows.Forms.ColumnHeader();
            this.sk_hbango = new System.Windows.Forms.ColumnHeader();
            this.sk_kigo = new System.Windows.Forms.ColumnHeader();
            this.sk_bango = new System.Windows.Forms.ColumnHeader();
            this.sk_edaban = new System.Windows.Forms.ColumnHeader();
            this.tabLog = new System.Windows.Forms.TabPage();
            this.txEvent = new System.Windows.Forms.TextBox();
            this.picCheck = new System.Windows.Forms.PictureBox();
            this.picShohou = new System.Windows.Forms.PictureBox();
            this.picShikaku = new System.Windows.Forms.PictureBox();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabCheck.SuspendLayout();
            this.tabShohou.SuspendLayout();
            this.tabShikaku.SuspendLayout();
            this.tabLog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picShohou)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picShikaku)).BeginInit();
            this.SuspendLayout();
            // 
            // btKanshi
            // 
            this.btKanshi.BackColor = System.Drawing.Color.RoyalBlue;
            this.btKanshi.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btKanshi.Font = new System.Drawing.Font("Meiryo UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btKanshi.ForeColor = System.Drawing.Color.White;
            this.btKanshi.Location = new System.Drawing.Point(8, 8);
            this.btKanshi.Name = "btKanshi";
            this.btKanshi.Size = new System.Drawing.Size(165, 61);
            this.btKanshi.TabIndex = 0;
            this.btKanshi.Text = "連 携 開 始";
            this.btKanshi.UseVisualStyleBackColor = false;
            this.btKanshi.Click += new System.EventHandler(this.btKanshi_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuMenu,
            this.menuClear});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(724, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // menuMenu
            // 
            this.menuMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSetting,
            this.toolStripMenuItem1,
            this.menuEnd});
            this.menuMenu.Name = "menuMenu";
            this.menuMenu.Size = new System.Drawing.Size(71, 20);
            this.menuMenu.Text = "メニュー(&M)";
            // 
            // menuSetting
            // 
            this.menuSetting.Name = "menuSetting";
            this.menuSetting.Size = new System.Drawing.Size(180, 22);
            this.menuSetting.Text = "設定画面(&S)";
            this.menuSetting.Click += new System.EventHandler(this.menuSetting_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(177, 6);
            // 
            // menuEnd
            // 
            this.menuEnd.Name = "menuEnd";
            this.menuEnd.Size = new System.Drawing.Size(180, 22);
            this.menuEnd.Text = "終了(&X)";
            this.menuEnd.Click += new System.EventHandler(this.menuEnd_Click);
            // 
            // menuClear
            // 
            this.menuClear.Name = "menuClear";
            this.menuClear.Size = new System.Drawing.Size(86, 20);
            this.menuClear.Text = "データクリア(&C)";
            this.menuClear.Click += new System.EventHandler(this.menuClear_Click);
            // 
            // btChozai
            // 
            this.btChozai.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btChozai.Location = new System.Drawing.Point(350, 8);
            this.btChozai.Name = "btChozai";
            this.btChozai.Size = new System.Drawing.Size(165, 61);
            this.btChozai.TabIndex = 3;
            this.btChozai.Text = "調剤結果\r\nリスト取得";
            this.btChozai.UseVisualStyleBackColor = true;
            this.btChozai.Click += new System.EventHandler(this.btChozai_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "電子処方箋連携ツール";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsView,
            this.cmsSetting,
            this.toolStripMenuItem2,
            this.cmsEnd});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(114, 76);
            // 
            // cmsView
            // 
            this.cmsView.Name = "cmsView";
            this.cmsView.Size = new System.Drawing.Size(113, 22);
            this.cmsView.Text = "表示(&V)";
            this.cmsView.Click += new System.EventHandler(this.cmsView_Click);
            // 
            // cmsSetting
            // 
            this.cmsSetting.Name = "cmsSetting";
            this.cmsSetting.Size = new System.Drawing.Size(113, 22);
            this.cmsSetting.Text = "設定(&S)";
            this.cmsSetting.Click += new System.EventHandler(this.cmsSetting_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(110, 6);
            // 
            // cmsEnd
            // 
            this.cmsEnd.Name = "cmsEnd";
            this.cmsEnd.Size = new System.Drawing.Size(113, 22);
            this.cmsEnd.Text = "終了(&X)";
            this.cmsEnd.Click += new System.EventHandler(this.cmsEnd_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // btShoho
            // 
            this.btShoho.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btShoho.Location = new System.Drawing.Point(179, 8);
            this.btShoho.Name = "btShoho";
            this.btShoho.Size = new System.Drawing.Size(165, 61);
            this.btShoho.TabIndex = 2;
            this.btShoho.Text = "発行済み\r\n処方箋ID管理";
            this.btShoho.UseVisualStyleBackColor = true;
            this.btShoho.Click += new System.EventHandler(this.btShoho_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 419);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(724, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusLabel1
            // 
            this.statusLabel1.Name = "statusLabel1";
            this.statusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // lstShohou
            // 
            this.lstShohou.BackColor = System.Drawing.SystemColors.Window;
            this.lstShohou.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.sy_ptid,
            this.sy_name,
            this.sy_result,
            this.sy_date,
            this.sy_hikae,
            this.sy_perID});
            this.lstShohou.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstShohou.FullRowSelect = true;
            this.lstShohou.GridLines = true;
            this.lstShohou.HideSelection = false;
            this.lstShohou.Location = new System.Drawing.Point(3, 3);
            this.lstShohou.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.lstShohou.MultiSelect = false;
            this.lstShohou.Name = "lstShohou";
            this.lstShohou.Size = new System.Drawing.Size(697, 239);
            this.lstShohou.TabIndex = 5;
            this.lstShohou.UseCompatibleStateImageBehavior = false;
            this.lstShohou.View = System.Windows.Forms.View.Details;
            this.lstShohou.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstShohou_MouseDoubleClick);
            // 
            // sy_ptid
            // 
            this.sy_ptid.Text = "患者番号";
            this.sy_ptid.Width = 100;
            // 
            // sy_name
            // 
            this.sy_name.Text = "患者名";
            this.sy_name.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.sy_name.Width = 180;
            // 
            // sy_result
            // 
            this.sy_result.Text = "登録結果";
            this.sy_result.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.sy_result.Width = 100;
            // 
            // sy_date
            // 
            this.sy_date.Text = "登録日時";
            this.sy_date.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.sy_date.Width = 120;
            // 
            // sy_hikae
            // 
            this.sy_hikae.Text = "控受済";
            this.sy_hikae.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sy_perID
            // 
            this.sy_perID.Text = "";
            this.sy_perID.Width = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Location = new System.Drawing.Point(10, 31);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(705, 104);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "各種処理";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Controls.Add(this.btKanshi, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btShoho, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btChozai, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btInput, 3, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 19);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(5);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(697, 77);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // btInput
            // 
            this.btInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btInput.Location = new System.Drawing.Point(521, 8);
            this.btInput.Name = "btInput";
            this.btInput.Size = new System.Drawing.Size(168, 61);
            this.btInput.TabIndex = 4;
            this.btInput.Text = "処方箋ID検索";
            this.btInput.UseVisualStyleBackColor = true;
            this.btInput.Click += new System.EventHandler(this.btInput_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabCheck);
            this.tabControl1.Controls.Add(this.tabShohou);
            this.tabControl1.Controls.Add(this.tabShikaku);
            this.tabControl1.Controls.Add(this.tabLog);
            this.tabControl1.Location = new System.Drawing.Point(8, 141);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(711, 275);
            this.tabControl1.TabIndex = 6;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabCheck
            // 
            this.tabCheck.Controls.Add(this.lstCheck);
            this.tabCheck.Location = new System.Drawing.Point(4, 26);
            this.tabCheck.Name = "tabCheck";
            this.tabCheck.Padding = new System.Windows.Forms.Padding(3);
            this.tabCheck.Size = new System.Drawing.Size(703, 245);
            this.tabCheck.TabIndex = 0;
            this.tabCheck.Text = "処方前 重複チェック結果　　";
            this.tabCheck.UseVisualStyleBackColor = true;
            // 
            // lstCheck
            // 
            this.lstCheck.BackColor = System.Drawing.SystemColors.Window;
            this.lstCheck.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chk_ptid,
            this.chk_name,
            this.chk_result,
            this.chk_date,
            this.chk_uuid});
            this.lstCheck.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstCheck.FullRowSelect = true;
            this.lstCheck.GridLines = true;
            this.lstCheck.HideSelection = false;
            this.lstCheck.Location = new System.Drawing.Point(3, 3);
            this.lstCheck.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.lstCheck.MultiSelect = false;
            this.lstCheck.Name = "lstCheck";
            this.lstCheck.Size = new System.Drawing.Size(697, 239);
            this.lstCheck.TabIndex = 6;
            this.lstCheck.UseCompatibleStateImageBehavior = false;
            this.lstCheck.View = System.Windows.Forms.View.Details;
            this.lstCheck.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstCheck_MouseDoubleClick);
            // 
            // chk_ptid
            // 
            this.chk_ptid.Text = "患者番号";
            this.chk_ptid.Width = 139;
            // 
            // chk_name
            // 
            this.chk_name.Text = "患者名";
            this.chk_name.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chk_name.Width = 195;
            // 
            // chk_result
            // 
            this.chk_result.Text = "チェック結果";
            this.chk_result.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chk_result.Width = 108;
            // 
            // chk_date
            // 
            this.chk_date.Text = "チェック実施日";
            this.chk_date.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chk_date.Width = 120;
            // 
            // chk_uuid
            // 
            this.chk_uuid.Text = "";
            this.chk_uuid.Width = 0;
            // 
            // tabShohou
            // 
            this.tabShohou.Controls.Add(this.lstShohou);
            this.tabShohou.Location = new System.Drawing.Point(4, 26);
            this.tabShohou.Name = "tabShohou";
            this.tabShohou.Padding = new System.Windows.Forms.Padding(3);
            this.tabShohou.Size = new System.Drawing.Size(703, 245);
            this.tabShohou.TabIndex = 1;
            this.tabShohou.Text = "処方箋ファイル 登録結果　　";
            this.tabShohou.UseVisualStyleBackColor = true;
            // 
            // tabShikaku
            // 
            this.tabShikaku.BackColor = System.Drawing.Color.Transparent;
            this.tabShikaku.Controls.Add(this.lstShikaku);
            this.tabShikaku.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabShikaku.Location = new System.Drawing.Point(4, 26);
            this.tabShikaku.Name = "tabShikaku";
            this.tabShikaku.Padding = new System.Windows.Forms.Padding(3);
            this.tabShikaku.Size = new System.Drawing.Size(703, 245);
            this.tabShikaku.TabIndex = 3;
            this.tabShikaku.Text = "資格確認結果　　";
            // 
            // lstShikaku
            // 
            this.lstShikaku.BackColor = System.Drawing.SystemColors.Window;
            this.lstShikaku.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.sk_ptid,
            this.sk_name,
            this.sk_keitai,
            this.sk_yakuzai,
            this.sk_kensin,
            this.sk_hbango,
            this.sk_kigo,
            this.sk_bango,
            this.sk_edaban});
            this.lstShikaku.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstShikaku.FullRowSelect = true;
            this.lstShikaku.GridLines = true;
            this.lstShikaku.HideSelection = false;
            this.lstShikaku.Location = new System.Drawing.Point(3, 3);
            this.lstShikaku.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.lstShikaku.MultiSelect = false;
            this.lstShikaku.Name = "lstShikaku";
            this.lstShikaku.Size = new System.Drawing.Size(697, 239);
            this.lstShikaku.TabIndex = 7;
            this.lstShikaku.UseCompatibleStateImageBehavior = false;
            this.lstShikaku.View = System.Windows.Forms.View.Details;
            this.lstShikaku.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstShikaku_MouseDoubleClick);
            // 
            // sk_ptid
            // 
            this.sk_ptid.Text = "患者番号";
            this.sk_ptid.Width = 80;
            // 
            // sk_name
            // 
            this.sk_name.Text = "患者名";
            this.sk_name.Width = 140;
            // 
            // sk_keitai
            // 
            this.sk_keitai.Text = "処方箋形態";
            this.sk_keitai.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.sk_keitai.Width = 80;
            // 
            // sk_yakuzai
            // 
            this.sk_yakuzai.Text = "薬剤閲覧同意";
            this.sk_yakuzai.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sk_kensin
            // 
            this.sk_kensin.Text = "特定健診閲覧同意";
            this.sk_kensin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sk_hbango
            // 
            this.sk_hbango.Text = "保険者番号";
            this.sk_hbango.Width = 120;
            // 
            // sk_kigo
            // 
            this.sk_kigo.Text = "記号";
            // 
            // sk_bango
            // 
            this.sk_bango.Text = "番号";
            // 
            // sk_edaban
            // 
            this.sk_edaban.Text = "枝番";
            this.sk_edaban.Width = 50;
            // 
            // tabLog
            // 
            this.tabLog.Controls.Add(this.txEvent);
            this.tabLog.Location = new System.Drawing.Point(4, 26);
            this.tabLog.Name = "tabLog";
            this.tabLog.Size = new System.Drawing.Size(703, 245);
            this.tabLog.TabIndex = 2;
            this.tabLog.Text = "簡易イベントログ";
            this.tabLog.UseVisualStyleBackColor = true;
            // 
            // txEvent
            // 
            this.txEvent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txEvent.Location = new System.Drawing.Point(0, 0);
            this.txEvent.Multiline = true;
            this.txEvent.Name = "txEvent";
            this.txEvent.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txEvent.Size = new System.Drawing.Size(703, 245);
            this.txEvent.TabIndex = 0;
            // 
            // picCheck
            // 
            this.picCheck.Image = ((System.Drawing.Image)(resources.GetObject("picCheck.Image")));
            this.picCheck.Location = new System.Drawing.Point(151, 150);
            this.picCheck.Name = "picCheck";
            this.picCheck.Size = new System.Drawing.Size(10, 10);
            this.picCheck.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCheck.TabIndex = 7;
            this.picCheck.TabStop = false;
            this.picCheck.Visible = false;
            // 
            // picShohou
            // 
            this.picShohou.Image = ((System.Drawing.Image)(resources.GetObject("picShohou.Image")));
            this.picShohou.Location = new System.Drawing.Point(313, 150);
            this.picShohou.Name = "picShohou";
            this.picShohou.Size = new System.Drawing.Size(10, 10);
            this.picShohou.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picShohou.TabIndex = 8;
            this.picShohou.TabStop = false;
            this.picShohou.Visible = false;
            // 
            // picShikaku
            // 
            this.picShikaku.Image = ((System.Drawing.Image)(resources.GetObject("picShikaku.Image")));
            this.picShikaku.Location = new System.Drawing.Point(422, 150);
            this.picShikaku.Name = "picShikaku";
            this.picShikaku.Size = new System.Drawing.Size(10, 10);
            this.picShikaku.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picShikaku.TabIndex = 9;
            this.picShikaku.TabStop = false;
            this.picShikaku.Visible = false;
            // 
            // timer2
            // 
            this.timer2.Interval = 500;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(724, 441);
            this.Controls.Add(this.picShikaku);
            this.Controls.Add(this.picShohou);
            this.Controls.Add(this.picCheck);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1024, 1024);
            this.MinimumSize = new System.Drawing.Size(740, 480);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "電子処方箋連携モジュール  メイン画面";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.SizeChanged += new System.EventHandler(this.frmMain_SizeChanged);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabCheck.ResumeLayout(false);
            this.tabShohou.ResumeLayout(false);
            this.tabShikaku.ResumeLayout(false);
            this.tabLog.ResumeLayout(false);
            this.tabLog.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picShohou)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picShikaku)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
	}
}
