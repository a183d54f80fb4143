/*
 * Runs the main window. It watches three configured folders (prescription CSV, face-recognition
 * results and responses) through FileSystemWatcher Created events and, if enabled, a periodic scan
 * driven by timer1, and turns each new file into an entry in the shared Program tables. Each file
 * passes through a Check*File method, which filters by extension, shows a balloon and hands the
 * file to an OnShikaku reader; FileBackup then copies the file to a backup subfolder and deletes
 * the source so it is not read again. Watcher events arrive off the UI thread and are marshalled
 * with Invoke, so every list and log update runs on the UI thread. Reading a response can set a
 * flag that timer2 polls in order to open the newest result dialog automatically.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net.Http.Headers;
using System.Threading;
using System.Windows.Forms;

namespace Prescription {
	public partial class frmMain : Form {

		/// <summary>
		/// Settings holder read throughout this file; sd.ReLoad is called after the settings
		/// dialogs close and before some dialogs open.
		/// </summary>
		SetDoc sd = new SetDoc();
		/// <summary>
		/// Created only in StartWatcher, when ChkCreate is on and the folder exists; otherwise it
		/// stays null. EndWatcher disables, disposes and nulls all three watchers.
		/// </summary>
		FileSystemWatcher CSVWatcher = null;
		FileSystemWatcher FaceWatcher = null;
		FileSystemWatcher ResWatcher = null;
		ORCAConnect oc = new ORCAConnect();

		/// <summary>
		/// Subfolder names under BackupDir that are passed to FileBackup; both response kinds share
		/// the "res" folder.
		/// </summary>
		const string BAK_CSV = "csv";
		const string BAK_FCE = "face";
		const string BAK_REQ = "req";
		const string BAK_RES = "res";
		const string BAK_PDF = "pdf";
		/// <summary>
		/// Mode codes for ShowBalloon, each selecting a balloon title; any other value leaves the
		/// title empty.
		/// </summary>
		const int BAL_CSV = 0;
		const int BAL_FCE = 1;
		const int BAL_CHK = 2;
		const int BAL_HIK = 3;
		const int BAL_PDF = 4;
		/// <summary>
		/// btKanshi_Click compares the button caption with BT_START to decide between starting and
		/// stopping, so the caption also serves as the button's on/off state.
		/// </summary>
		const string BT_START = "連 携 開 始";
		const string BT_END = "連 携 停 止";
		/// <summary>
		/// lnInterval is the number of timer1 ticks (1000 ms each in the designer) to wait between
		/// scans, copied from Interval when watching starts; lnWatch counts the ticks since the
		/// last scan.
		/// </summary>
		long lnInterval = 0;
		long lnWatch = 0;
		/// <summary>
		/// Trace that runs from reading a CSV or XML prescription file until its DMP02 check
		/// response is read; a new prescription file disposes the previous trace first.
		/// </summary>
		WriteTrace CSVCheck = null;
		/// <summary>
		/// This file only disposes and clears it, when a PIR01 or PIR03 response is read.
		/// </summary>
		public WriteTrace ShohouRegist = null;
		public WriteTrace ViewYakujo = null;
		/// <summary>
		/// Set by ReadCheck and ReadResult to request an automatic dialog; timer2_Tick clears each
		/// flag when it acts on it.
		/// </summary>
		bool bAutoChkFlg = false;
		bool bAutoShoFlg = false;
		/// <summary>
		/// True between a successful StartWatcher and the next EndWatcher; each of these methods
		/// does nothing when bWatch already has the value it would set.
		/// </summary>
		public bool bWatch = false;
		//======================================================================
		//　コントロール：　表示制御
		//======================================================================
		/// <summary>
		/// 画面呼出時処理
		/// </summary>
		public frmMain() {
			InitializeComponent();
			//プロパティ
			this.btKanshi.Text = BT_START;
			// The window size and the column widths come from saved settings and are written back
			// in frmMain_FormClosing.
			this.Size = sd.appSettings.MainFrmSize;
			//リストビューカラム幅設定
			ColWidth.SetWidth(lstCheck, sd.appSettings.MainChkListCol);
			ColWidth.SetWidth(lstShohou, sd.appSettings.MainSyoListCol);
			ColWidth.SetWidth(lstShikaku, sd.appSettings.MainSkkListCol);
			// A list is filled from its Program table only when its Save flag is set; otherwise it
			// stays empty until its next redraw.
			if(sd.appSettings.SaveShohou) {
				//リスト再描画
				RedrawShohouList();
			}
			if(sd.appSettings.SaveCheck) {
				RedrawCheckList();
			}
			if(sd.appSettings.SaveShikaku) {
				RedrawShikakuList();
			}
			// A redraw shows its tab's badge whenever that tab is not selected, even for an empty
			// table, so the badges are hidden again here.
			picShohou.Visible = false;
			picCheck.Visible = false;
			picShikaku.Visible = false;
			//表示
			this.Show();
			// Show has already run, so the window is visible if StartWatcher shows its
			// missing-folder message.
			if(sd.appSettings.AutoStart) {
				StartWatcher();
			}
		}
		private void frmMain_Load(object sender, EventArgs e) {
			// The version comes from the running assembly and replaces the caption set in the
			// designer.
			string sVer = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			this.Text = "電子処方箋連携モジュール メイン画面" + " Ver." + sVer;
		}
		/// <summary>
		/// Minimising moves the window from the taskbar to the tray icon, and any other state
		/// reverses this; cmsView_Click restores the window to Normal, which brings back the
		/// taskbar button and hides the icon.
		/// </summary>
		private void frmMain_SizeChanged(object sender, EventArgs e) {
			// 最小化時、トレイに格納
			this.notifyIcon1.Visible = (this.WindowState == FormWindowState.Minimized);
			this.ShowInTaskbar = !(this.WindowState == FormWindowState.Minimized);
		}
		private void frmMain_FormClosing(object sender, FormClosingEventArgs e) {
			notifyIcon1.Visible = false;
			sd.ReLoad();
			// The size is stored only in the Normal state, so the bounds of a minimised window
			// never become the start size.
			if(this.WindowState == FormWindowState.Normal) {
				sd.appSettings.MainFrmSize = this.Size;
			}
			sd.appSettings.MainSyoListCol = ColWidth.GetWidth(lstShohou);
			sd.appSettings.MainChkListCol = ColWidth.GetWidth(lstCheck);
			sd.appSettings.MainSkkListCol = ColWidth.GetWidth(lstShikaku);
			sd.Save();
		}
		//======================================================================
		//　コントロール：　メニュー
		//======================================================================
		private void menuSetting_Click(object sender, EventArgs e) {
			// Watching is stopped before the dialog opens and is not restarted afterwards; the
			// user has to press btKanshi again, and StartWatcher then reads the reloaded folder
			// settings.
			EndWatcher();
			using(frmSetting f = new frmSetting()) {
				f.ShowDialog();
				sd.ReLoad();
			}
		}
		private void menuEnd_Click(object sender, EventArgs e) {
			this.Close();
		}
		private void menuClear_Click(object sender, EventArgs e) {
			// Clearing goes ahead only when RevMsgBox returns 1; "はい" is first in the button list
			// and Button2 is the default.
			if(RevMsgBox.Show("取得したデータリストのクリアをおこないますか？", "データクリア", 10.0f, "はい|いいえ", MessageBoxIcon.None, MessageBoxDefaultButton.Button2) == 1) {
				Program.SyoTable.Clear();
				Program.OnsTable.Clear();
				Program.ChkTable.Clear();
				this.RedrawShohouList();
				this.RedrawCheckList();
				this.RedrawShikakuList();
				// The redraws of the now empty tables would show the badges, so they are hidden
				// after the redraws.
				this.picShohou.Visible = false;
				this.picCheck.Visible = false;
				this.picShikaku.Visible = false;
			}
		}
		private void cmsView_Click(object sender, EventArgs e) {
			this.WindowState = FormWindowState.Normal;
		}
		/// <summary>
		/// Same as menuSetting_Click, except that this form owns the dialog.
		/// </summary>
		private void cmsSetting_Click(object sender, EventArgs e) {
			EndWatcher();
			using(frmSetting f = new frmSetting()) {
				f.ShowDialog(this);
				sd.ReLoad();
			}
		}
		private void cmsEnd_Click(object sender, EventArgs e) {
			this.Close();
		}
		//======================================================================
		//　コントロール：　ボタンクリック
		//======================================================================
		/// <summary>
		/// ファイル監視 連携開始／終了
		/// </summary>
		private void btKanshi_Click(object sender, EventArgs e) {
			// The caption is changed only when ChangeWatch runs with its log flag true.
			if(this.btKanshi.Text == BT_START) {
				StartWatcher();
			} else {
				EndWatcher();
			}
		}
		/// <summary>
		/// 処方管理ボタンクリック
		/// </summary>
		private void btShoho_Click(object sender, EventArgs e) {
			// The settings are reloaded before KnrFrmSize is read for the dialog size.
			using(frmKanri f = new frmKanri()) { sd.ReLoad();
				f.Size = sd.appSettings.KnrFrmSize;
				f.ShowDialog(this);
			}
		}
		/// <summary>
		/// 調剤結果リスト取得ボタンクリック
		/// </summary>
		private void btChozai_Click(object sender, EventArgs e) {
			using(frmChozai f = new frmChozai()) {
				f.ShowDialog(this);
			}
		}
		/// <summary>
		/// 処方箋ID取得手入力ボタン
		/// </summary>
		private void btInput_Click(object sender, EventArgs e) {
			// Watching stops for the search dialog and is not restarted afterwards.
			EndWatcher();
			using(frmSearch2 f = new frmSearch2()) {
				f.ShowDialog(this);
			}
		}
		//======================================================================
		//　コントロール：　リスト制御
		//======================================================================
		/// <summary>
		/// 資格確認リスト再描画
		/// </summary>
		private void RedrawShikakuList() {
			// The list is rebuilt from scratch. Each entry is inserted at index 0, so the last
			// entry enumerated ends up in the top row. lstShikaku_MouseDoubleClick reads subitems
			// 5 to 8 back, so the order of the Add calls must match.
			this.lstShikaku.Items.Clear();
			//一覧表示
			foreach(Shikaku sk in Program.OnsTable.ShikakuList) {
				ListViewItem li = new ListViewItem();
				li.Text = sk.PtID;
				li.SubItems.Add(sk.Name);
				li.SubItems.Add(sk.DensiShohou ? "電子" : "紙");
				li.SubItems.Add(sk.YakujoDoui ? "有" : "無");
				li.SubItems.Add(sk.KensinDoui ? "有" : "無");
				li.SubItems.Add(sk.H_bango);
				li.SubItems.Add(sk.Kigo);
				li.SubItems.Add(sk.Bango);
				li.SubItems.Add(sk.EdaBan);

				this.lstShikaku.Items.Insert(0, li);
			}
			if(this.tabControl1.SelectedTab != tabShikaku) {
				picShikaku.Visible = true;
			}
			// DoEvents lets pending paint messages run while a file is still being handled on the
			// UI thread; it can also run other queued events, such as clicks or timer ticks.
			Application.DoEvents();
		}
		/// <summary>
		/// 重複チェック リスト再描画
		/// </summary>
		private void RedrawCheckList() {
			// The UUID goes to subitem 4, in the zero-width chk_uuid column, and
			// lstCheck_MouseDoubleClick reads it back as the lookup key.
			this.lstCheck.Items.Clear();
			//一覧表示
			foreach(ChofukuCheck cfc in Program.ChkTable.ChofukuCheckList) {
				ListViewItem li = new ListViewItem();
				li.Text = cfc.PtID;
				li.SubItems.Add(cfc.Name);
				li.SubItems.Add(cfc.Result);
				li.SubItems.Add(cfc.CheckDate);
				li.SubItems.Add(cfc.UUID);
				this.lstCheck.Items.Insert(0, li);
			}
			if(this.tabControl1.SelectedTab != tabCheck) {
				picCheck.Visible = true;
			}
			Application.DoEvents();
		}
		/// <summary>
		/// 処方箋登録結果 リスト再描画
		/// </summary>
		private void RedrawShohouList() {

			// PrescriptionId goes to subitem 5, in the zero-width sy_perID column, and is used as
			// the key when the row is double-clicked.
			this.lstShohou.Items.Clear();
			//一覧表示
			foreach(ShohouResult sr in Program.SyoTable.ShohouList) {
				ListViewItem li = new ListViewItem();
				li.Text = sr.PtID;
				li.SubItems.Add(sr.Name);
				li.SubItems.Add(sr.ResultStatus);
				li.SubItems.Add(sr.ShohouDate);
				li.SubItems.Add(sr.HikaeFlg ? "●" : "");
				li.SubItems.Add(sr.PrescriptionId);
				this.lstShohou.Items.Insert(0, li);
			}
			if(this.tabControl1.SelectedTab != tabShohou) {
				picShohou.Visible = true;
			}
			Application.DoEvents();
		}
		/// <summary>
		/// 資格確認 処方箋ダブルクリック
		/// </summary>
		private void lstShikaku_MouseDoubleClick(object sender, MouseEventArgs e) {
			// The insurer number, symbol, number and branch columns together form the key for
			// GetPtData; no dialog opens when GetPtData returns null.
			if(this.lstShikaku.SelectedItems.Count > 0) {
				string sHo = this.lstShikaku.SelectedItems[0].SubItems[5].Text;
				string sKi = this.lstShikaku.SelectedItems[0].SubItems[6].Text;
				string sBa = this.lstShikaku.SelectedItems[0].SubItems[7].Text;
				string sEd = this.lstShikaku.SelectedItems[0].SubItems[8].Text;

				Shikaku sk = Program.OnsTable.GetPtData(sHo, sKi, sBa, sEd);
				if(sk != null) {
					using(frmShikaku f = new frmShikaku()) {
						f.sk = sk;
						f.ShowDialog(this);
					}
				}
			}
		}
		/// <summary>
		/// 重複チェック結果 ダブルクリック
		/// </summary>
		private void lstCheck_MouseDoubleClick(object sender, MouseEventArgs e) {
			// The selection check also covers the call from timer2_Tick, which selects Items[0]
			// before calling this handler.
			if(this.lstCheck.SelectedItems.Count > 0) {
				string sUUID = this.lstCheck.SelectedItems[0].SubItems[4].Text;
				//リストから1件取得
				ChofukuCheck cfc = Program.ChkTable.GetChofukuFromUUID(sUUID);
				if(cfc != null) {
					// ChkSayuu picks between frmCheck2 and frmCheck; only frmCheck takes its size
					// from ChkFrmSize.
					if(sd.appSettings.ChkSayuu) {
						using(frmCheck2 f = new frmCheck2()) {
							sd.ReLoad();
							f.cfc = cfc;
							f.TopMost = Program.TopFlg;
							f.ShowDialog(this);
						}
					} else {
						using(frmCheck f = new frmCheck()) {
							sd.ReLoad();
							f.cfc = cfc;
							f.Size = sd.appSettings.ChkFrmSize;
							f.TopMost = Program.TopFlg;
							f.ShowDialog(this);
						}
					}
				}
				// TopFlg is reset after every double-click, so a dialog opens topmost only when
				// timer2_Tick has set TopFlg to true just before calling.
				Program.TopFlg = false;
			}
		}
		/// <summary>
		/// 処方箋結果 ダブルクリック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lstShohou_MouseDoubleClick(object sender, MouseEventArgs e) {
			if(this.lstShohou.SelectedItems.Count > 0) {
				string sPresID = this.lstShohou.SelectedItems[0].SubItems[5].Text;
				//リストから1件取得
				ShohouResult sr = Program.SyoTable.GetDataFromPrescript(sPresID);
				if(sr != null) {
					using(frmResult f = new frmResult()) {
						f.sr = sr;
						f.TopMost = Program.TopFlg;
						// After ShowDialog returns, the list is redrawn, so any change made to the
						// entries while the dialog was open appears in the rows.
						f.ShowDialog(this);
						//リスト再描画
						RedrawShohouList();
					}
				}
				Program.TopFlg = false;
			}
		}
		/// <summary>
		/// タブ切り替えイベント
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e) {
			// Selecting a tab hides only that tab's badge; the other badges stay until their tabs
			// are opened.
			if(this.tabControl1.SelectedTab == this.tabShikaku) {
				if(this.picShikaku.Visible) {
					this.picShikaku.Visible = false;
				}
			} else if(this.tabControl1.SelectedTab == this.tabCheck) {
				if(this.picCheck.Visible) {
					this.picCheck.Visible = false;
				}
			} else if(this.tabControl1.SelectedTab == this.tabShohou) {
				if(this.picShohou.Visible) {
					this.picShohou.Visible = false;
				}
			}
		}
		/// <summary>
		/// ログメッセージ領域にログ追加
		/// （メッセージはコンテンツから取得 + HH: mm: ss: fff 書式でタイムスタンプを付けて端に追加）
		/// </summary>
		public void SetEvent(string sLog) {
			// Each call adds a line such as "09: 05: 03: 120  message" and reassigns the whole
			// Text, so the text keeps growing with every event; the caret then moves to the end so
			// the newest line scrolls into view.
			DateTime dt = DateTime.Now;
			txEvent.Text += dt.ToString("HH: mm: ss: fff") + "  " + sLog + "\r\n";
			txEvent.SelectionStart = txEvent.Text.Length;
			txEvent.SelectionLength = 0;
			Application.DoEvents();
		}
		//======================================================================
		//　コントロール：　ファイル監視
		//======================================================================
		/// <summary>
		/// ファイル監視開始
		//  CSV　／　顔認証　／　レスポンスの監視を開始。同時に定期監視も開始
		/// </summary>
		public void StartWatcher(bool bLog = true) {
			if(bWatch == false) {
				// Precondition: CSVDir and ResDir must be set, and FaceDir only when UseFace is
				// on. Otherwise a message is shown and bWatch stays false, so no watcher or timer
				// is started.
				if(this.sd.appSettings.CSVDir == "" || (this.sd.appSettings.UseFace && this.sd.appSettings.FaceDir == "") || this.sd.appSettings.ResDir == "") {
					//設定フォルダ未設定
					RevMsgBox.Show("監視対象フォルダが設定されていません。\r\n設定画面を開いて設定をおこなって下さい。", "", 9.0f, "btOK", MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
					return;
				}
				//フォルダー作成イベント
				if(this.sd.appSettings.ChkCreate) {
					//CSV
					try {
						if(this.sd.appSettings.CSVDir != "") {
							if(Directory.Exists(sd.appSettings.CSVDir)) {
								CSVWatcher = new FileSystemWatcher(sd.appSettings.CSVDir);
								// Only the Created event is handled, so a file renamed into the
								// folder raises no handled event here; the periodic scan can still
								// pick it up.
								CSVWatcher.NotifyFilter = (NotifyFilters.FileName | NotifyFilters.CreationTime);
								CSVWatcher.Created += new FileSystemEventHandler(CSVRegistFunction);
								CSVWatcher.EnableRaisingEvents = true;
							}
						}
					} catch(Exception ex) {
						ErrorLog.Write("CSVフォルダ監視の開始に失敗しました", ex, false);
					}
					// FaceDir is watched whenever it is set, even when UseFace is off.
					if(this.sd.appSettings.FaceDir != "") {
						try {
							if(Directory.Exists(sd.appSettings.FaceDir)) {
								FaceWatcher = new FileSystemWatcher(sd.appSettings.FaceDir);
								FaceWatcher.NotifyFilter = (NotifyFilters.FileName | NotifyFilters.CreationTime);
								FaceWatcher.Created += new FileSystemEventHandler(FaceRegistFunction);
								FaceWatcher.EnableRaisingEvents = true;
							}

						} catch(Exception ex) {
							ErrorLog.Write("顔認証結果フォルダ監視の開始に失敗しました", ex, false);
						}
					}
					try {
						if(this.sd.appSettings.ResDir != "") {
							if(Directory.Exists(sd.appSettings.ResDir)) {
								ResWatcher = new FileSystemWatcher(sd.appSettings.ResDir);
								ResWatcher.NotifyFilter = (NotifyFilters.FileName | NotifyFilters.CreationTime);
								ResWatcher.Created += new FileSystemEventHandler(ResRegistFunction);
								ResWatcher.EnableRaisingEvents = true;
							}
						}
					} catch(Exception ex) {
						ErrorLog.Write("レスポンスフォルダ監視の開始に失敗しました", ex, false);
					}
				}

				//タイマー監視処理
				if(this.sd.appSettings.ChkInterval) {
					this.lnWatch = 0;
					// For example, an Interval of 5 makes timer1_Tick scan on the sixth tick,
					// about every six seconds plus the time the scan takes.
					this.lnInterval = (long)this.sd.appSettings.Interval;
					this.timer1.Start();
				}
				// Set even if neither a watcher nor the timer was started.
				bWatch = true;
				ChangeWatch(bLog);
			}
		}
		/// <summary>
		/// ファイル監視終了
		//  CSV　／　顔認証　／　レスポンスの監視を終了。同時に定期監視も終了
		/// </summary>
		public void EndWatcher(bool bLog = true) {
			// All steps share one try block: if a Dispose throws, the remaining steps are skipped
			// and bWatch stays true.
			if(bWatch == true) {
				try {
					//監視終了
					//CSV
					if(CSVWatcher != null) {
						CSVWatcher.EnableRaisingEvents = false;
						CSVWatcher.Dispose();
						CSVWatcher = null;
					}
					//顔認証結果
					if(FaceWatcher != null) {
						FaceWatcher.EnableRaisingEvents = false;
						FaceWatcher.Dispose();
						FaceWatcher = null;
					}
					//レスポンス
					if(ResWatcher != null) {
						ResWatcher.EnableRaisingEvents = false;
						ResWatcher.Dispose();
						ResWatcher = null;
					}
					//タイマー停止
					timer1.Stop();
					lnWatch = 0;
					lnInterval = 0;
					bWatch = false;
					ChangeWatch(bLog);
				} catch(Exception ex) {
					ErrorLog.Write("フォルダ監視の終了に失敗しました", ex, false);
				}
			}
		}

		/// <summary>
		/// フォルダ監視状態に応じて監視中文言と絵を動的に編集する
		/// </summary>
		/// <param name="bLogFlg"></param>
		private void ChangeWatch(bool bLogFlg) {
			// The caption and colours of btKanshi change only when bLogFlg is true; the status
			// label always follows bWatch.
			if(bWatch) {
				if(bLogFlg) {
					SetEvent("フォルダ監視開始");
					this.btKanshi.Text = BT_END;
					this.btKanshi.BackColor = Color.LightPink;
					this.btKanshi.ForeColor = Color.Black;
				}
				statusLabel1.Text = "フォルダ監視中．．．";
			} else {
				if(bLogFlg) {
					SetEvent("フォルダ監視終了");
					this.btKanshi.Text = BT_START;
					this.btKanshi.BackColor = Color.RoyalBlue;
					this.btKanshi.ForeColor = Color.White;
				}
				statusLabel1.Text = "";
			}
			Application.DoEvents();
		}
		/// <summary>
		/// FileSystemWatcher raises Created on a thread-pool thread. Invoke runs CheckCSVFile on
		/// the UI thread and waits for it, so file handling and control updates happen one at a
		/// time there. An exception from CheckCSVFile comes back through Invoke and is logged here.
		/// </summary>
		private void CSVRegistFunction(object objSender, FileSystemEventArgs objEventArguments) {
			try {
				//Inovokeで取得しないと最大6回も起動することがある
				if(this.InvokeRequired) {
					this.Invoke(new FileDelegate(CheckCSVFile), new object[] { objEventArguments.FullPath });
				} else {
					CheckCSVFile(objEventArguments.FullPath);
				}
			} catch(Exception ex) {
				ErrorLog.Write("処方箋CSV読込エラー", ex, false);
			}
		}
		/// <summary>
		/// Same marshalling as CSVRegistFunction, for face-recognition files.
		/// </summary>
		private void FaceRegistFunction(object objSender, FileSystemEventArgs objEventArguments) {
			try {
				//Inovokeで取得しないと最大6回も起動することがある
				if(this.InvokeRequired) {
					this.Invoke(new FileDelegate(CheckFaceFile), new object[] { objEventArguments.FullPath });
				} else {
					CheckFaceFile(objEventArguments.FullPath);
				}
			} catch(Exception ex) {
				ErrorLog.Write("顔認証結果読込エラー", ex, false);
			}
		}
		/// <summary>
		/// Same marshalling for response files; CheckResFile logs its own errors.
		/// </summary>
		private void ResRegistFunction(object objSender, FileSystemEventArgs objEventArguments) {
			try {
				//Inovokeで取得しないと最大6回も起動することがある
				if(this.InvokeRequired) {
					this.Invoke(new FileDelegate(CheckResFile), new object[] { objEventArguments.FullPath });
				} else {
					CheckResFile(objEventArguments.FullPath);
				}
			} catch(Exception ex) {
				ErrorLog.Write("レスポンスファイル読込エラー", ex, false);
			}
		}
		private void timer1_Tick(object sender, EventArgs e) {
			//定期ファイルチェック
			this.lnWatch++;
			// The timer stays stopped during the scan, so a tick that DoEvents lets through in
			// SetEvent or a redraw cannot start a second scan. Afterwards the counter is reset and
			// the timer restarts.
			if(this.lnWatch > this.lnInterval) {
				this.timer1.Stop();
				// If interval checking was switched off, the timer is left stopped and only
				// StartWatcher starts it again.
				if(this.sd.appSettings.ChkInterval == false) {
					this.lnWatch = 0;
					return;
				}
				//指定フォルダ内を定期スキャン
				//処方箋CSV
				try {
					if(this.sd.appSettings.CSVDir != "") {
						// Each folder has its own try block. CheckCSVFile rethrows, so an error on
						// one file ends this folder's loop for the tick, and the remaining files
						// wait for the next scan.
						foreach(String s in Directory.EnumerateFiles(this.sd.appSettings.CSVDir, "*.*", SearchOption.TopDirectoryOnly)) {
							CheckCSVFile(s);
						}
					}
				} catch(Exception ex) {
					ErrorLog.Write("処方箋CSVフォルダ内のファイル取得に失敗しました", ex, false);
				}
				//顔認証結果
				try {
					if(this.sd.appSettings.FaceDir != "") {
						foreach(String s in Directory.EnumerateFiles(this.sd.appSettings.FaceDir, "*.*", SearchOption.TopDirectoryOnly)) {
							CheckFaceFile(s);
						}
					}
				} catch(Exception ex) {
					ErrorLog.Write("顔認証結果フォルダ内のファイル取得に失敗しました", ex, false);
				}
				//レスポンス取込
				try {
					if(this.sd.appSettings.ResDir != "") {
						foreach(String s in Directory.EnumerateFiles(this.sd.appSettings.ResDir, "*.*", SearchOption.TopDirectoryOnly)) {
							// CheckResFile does not rethrow, so one bad response file does not end
							// this loop.
							CheckResFile(s);
						}
					}
				} catch(Exception ex) {
					ErrorLog.Write("レスポンスフォルダ内のファイル取得に失敗しました", ex, false);
				}
				this.lnWatch = 0;
				this.timer1.Start();
			}
		}
		/// <summary>
		/// ファイル取込み処理　Watcher用
		/// </summary>
		/// <param name="sFilePath"></param>
		private void CheckCSVFile(string sFilePath) {
			try {
				string sFilename = Path.GetFileName(sFilePath);
				// CheckExt also accepts .json when RecvJson is set, so a .json file here goes to
				// ReadCSV. Files with other extensions stay in the folder untouched.
				if(CheckExt(sFilename, ".csv")) {
					CSVCheck?.Dispose();
					CSVCheck = new WriteTrace("重複チェック処理[" + sFilename + "]");
					//フォーム表示
					ShowBalloon(sFilename, BAL_CSV);
					// The file is backed up and deleted only when ReadCSV returns true; a file
					// that fails stays and is read again on each event or scan.
					if(this.ReadCSV(sFilePath)) {
						FileBackup(sFilePath, BAK_CSV);
					}
				} else if(CheckExt(sFilename, ".xml")) {
					CSVCheck?.Dispose();
					CSVCheck = new WriteTrace("重複チェック処理[" + sFilename + "]");
					//フォーム表示
					ShowBalloon(sFilename, BAL_CSV);
					if(this.ReadXMLCSV(sFilePath)) {
						FileBackup(sFilePath, BAK_CSV);
					}
				}
			} catch(Exception ex) {
				// Only the message is carried into the new exception, which the caller logs.
				throw new Exception(ex.Message);
			}
		}
		private void CheckFaceFile(string sFilePath) {
			try {
				string sFilename = Path.GetFileName(sFilePath);
				// The face file is backed up and deleted whatever ReadFace does, because ReadFace
				// logs its own errors and returns nothing.
				if(CheckExt(sFilename, ".xml")) {
					using(WriteTrace wt = new WriteTrace("顔認証資格確認読取処理[" + sFilename + "]")) {
						//フォーム表示
						ShowBalloon(sFilename, BAL_FCE);
						this.ReadFace(sFilePath);
						FileBackup(sFilePath, BAK_FCE);
					}
				}
			} catch(Exception ex) {
				throw new Exception(ex.Message);
			}
		}
		private void CheckResFile(string sFilePath) {
			try {
				string sFilename = Path.GetFileName(sFilePath);	//ファイル名
				// The file name decides the kind: PIR01 or PIR03 marks a registration result and
				// DMP02 a check result. Any other .xml file is left in the folder.
				if(CheckExt(sFilename, ".xml")) {
					//sFileNameで判定「EPSsiPIR01res_」「EPSsiDMP02res_」
					if(sFilename.IndexOf("EPSsiPIR01res_") >= 0 || sFilename.IndexOf("EPSsiPIR03res_") >= 0) {
						//フォーム表示
						ShowBalloon(sFilename, BAL_HIK);
						this.ReadResult(sFilePath);
						FileBackup(sFilePath, BAK_RES);
						// Ends the registration trace once its result file has been handled.
						ShohouRegist?.Dispose();
						ShohouRegist = null;

					} else if(sFilename.IndexOf("EPSsiDMP02res_") >= 0) {
						//フォーム表示
						ShowBalloon(sFilename, BAL_CHK);
						this.ReadCheck(sFilePath);
						FileBackup(sFilePath, BAK_RES);
						// Ends the trace that CheckCSVFile started for the prescription file.
						CSVCheck?.Dispose();
						CSVCheck = null;
					}
				}
			} catch(Exception ex) {
				ErrorLog.Write(ex.Message);
			}
		}
		/// <summary>
		/// ファイル取込み処理　Watcher用
		/// </summary>
		/// <param name="sFileName"></param>
		private bool ReadCSV(string sFileName) {
			try {
				//OnShikaku クラス作成
				using(OnShikaku os = new OnShikaku()) {
					//CSVから重複チェック結果に保存
					ChofukuCheck cfc = os.GetShohouCSVData(sFileName);
					SetEvent("処方箋CSV読込");
					// The entry is added to ChkTable but the list is not redrawn here; the row
					// appears when ReadCheck redraws after the response arrives.
					if(cfc != null) {
						//リストに追加
						Program.ChkTable.ChofukuCheckList.Add(cfc);
						//先に前回処方分をチェックしておく
						if(os.CreatePreCheckRequest(cfc, "CSTR")) {
							os.CreateCheckRequest(cfc, "CSTR", false, false);
							SetEvent("重複チェック要求作成");
						}
					}
					return cfc != null;
				}
			} catch(Exception ex) {
				ErrorLog.Write(ex.Message);
				return false;
			}
		}
		/// <summary>
		/// Same flow as ReadCSV, except that the entry comes from an XML file through
		/// ExtractShohouCSVData.
		/// </summary>
		private bool ReadXMLCSV(string sFileName) {
			try {
				//OnShikaku クラス作成
				using(OnShikaku os = new OnShikaku()) {
					//通常からの重複チェック結果に保存
					ChofukuCheck cfc = os.ExtractShohouCSVData(sFileName);
					SetEvent("ORCA_API結果からCSV取得");
					if(cfc != null) {
						//リストに追加
						Program.ChkTable.ChofukuCheckList.Add(cfc);
						//先に前回処方分をチェックしておく
						if(os.CreatePreCheckRequest(cfc, "CSTR")) {
							os.CreateCheckRequest(cfc, "CSTR", false, false);
							SetEvent("重複チェック要求作成");
						}
					}
					return cfc != null;
				}
			} catch(Exception ex) {
				ErrorLog.Write(ex.Message);
				return false;
			}
		}
		/// <summary>
		/// 顔認証取込み処理
		/// </summary>
		/// <param name="sFileName"></param>
		private void ReadFace(string sFileName) {
			try {
				//OnShikaku クラス作成
				using(OnShikaku os = new OnShikaku()) {
					//pIRリクエストを作成保存
					Shikaku sk = os.ReadFaceFile(sFileName);
					// A null result leaves the table and the list unchanged; CheckFaceFile still
					// backs up and deletes the file.
					if(sk != null) {
						//リストに追加
						Program.OnsTable.ShikakuList.Add(sk);
						//リスト再描画
						RedrawShikakuList();
					}
				}
			} catch(Exception ex) {
				ErrorLog.Write(ex.Message);
			}
		}
		/// <summary>
		/// 登録結果取込み処理　Watcher用
		/// </summary>
		/// <param name="sFileName"></param>
		private void ReadResult(string sFileName) {
			try {
				using(OnShikaku os = new OnShikaku()) {
					ShohouResult sr = os.ReadResultFile(sFileName);
					if(sr != null) {
						//リストに追加
						Program.SyoTable.ShohouList.Add(sr);
						//リスト再描画
						RedrawShohouList();
						//自動呼び出し機能 自動表示
						if(sd.appSettings.ChkTouroku) {
							// With ChkTouroku on, timer2 keeps polling until lstShohou has a row
							// and then opens the result dialog for the top row.
							this.bAutoShoFlg = true;
							this.timer2.Start();
						}
					}
				}
				//イベントログ
				SetEvent("電子処方箋登録結果読込");
			} catch(Exception ex) {
				ErrorLog.Write(ex.Message);
			}
		}
		/// <summary>
		/// チェック結果取込み処理　Watcher用
		/// </summary>
		/// <param name="sFileName"></param>
		private void ReadCheck(string sFileName) {
			try {
				using(OnShikaku os = new OnShikaku()) {
					//チェック結果
					ChofukuCheck cfc = os.ReadCheckResultFile(sFileName);
					// ReadCheck adds nothing to ChkTable; the redraw is built from the table,
					// whose entry was added by ReadCSV or ReadXMLCSV.
					if(cfc != null) {
						//リスト再描画
						RedrawCheckList();
						if(this.sd.appSettings.ChkChofuku) {
							this.bAutoChkFlg = true;
							this.timer2.Start();
						}
					}
				}
				//イベントログ
				SetEvent("重複投薬チェック結果読込");
			} catch(Exception ex) {
				ErrorLog.Write(ex.Message);
			}
		}
		//処理系
		/// <summary>
		/// 処理結果バルーンを表示
		/// </summary>
		/// <param name="sMes"></param>
		private void ShowBalloon(string sMes, int iMode) {
			try {
				// With ChkBalloon off there is neither an event-log line nor a balloon; only the
				// sleep below runs.
				if(this.sd.appSettings.ChkBalloon) {
					string sTitle = "";
					switch(iMode) {
						case BAL_CSV:
							sTitle = "処方箋CSV取得";
							break;
						case BAL_FCE:
							sTitle = "顔認証結果取得";
							break;
						case BAL_CHK:
							sTitle = "チェック結果取得";
							break;
						case BAL_HIK:
							sTitle = "処方箋ID引き替え番号取得";
							break;
						case BAL_PDF:
							sTitle = "薬歴情報PDF取得";
							break;
					}
					//イベントログ
					SetEvent(sTitle + "[" + sMes + "]");

					notifyIcon1.BalloonTipTitle = sTitle;
					notifyIcon1.BalloonTipText = sMes;
					notifyIcon1.ShowBalloonTip(3000);
				}
			} catch(Exception ex) {
				ErrorLog.Write(ex.Message);
			}
			// This 100 ms sleep runs on the UI thread for every file handled, with balloons on or
			// off.
			Thread.Sleep(100);
		}
		/// <summary>
		/// 取得ファイル処理 ファイルをバックアップする
		/// 取得ファイルは削除する
		/// </summary>
		/// <param name="sFilePath"></param>
		private void FileBackup(string sFilePath, string sBackDir) {
			try {
				if(this.sd.appSettings.ChkBackup) {
					//バックアップ保存
					string sBakDir = Path.Combine(this.sd.appSettings.BackupDir, sBackDir);
					if(!Directory.Exists(sBakDir)) {
						Directory.CreateDirectory(sBakDir);
					}
					string sBakFile = Path.Combine(sBakDir, Path.GetFileName(sFilePath));
					File.Copy(sFilePath, sBakFile, true);
				}
				// A prescription file that could not be read is not passed here, so it stays for the
				// next scan; the other Read methods log their error and the file is still removed.
				string sTemp = Path.Combine(Path.GetTempPath(), Path.GetFileName(sFilePath));
				// A file with the same name in the user's temp folder is deleted as well.
				if(File.Exists(sTemp)) {
					File.Delete(sTemp);
				}
				//ファイルを削除する（読込元のフォルダからは削除しないと、次に取込ができない）
				File.Delete(sFilePath);
			} catch(Exception ex) {
				// If the copy or a delete fails, the error is logged and the source file remains,
				// so it is read again on the next event or scan.
				ErrorLog.Write(ex.Message);
			}
		}
		/// <summary>
		/// 指定拡張子のファイルか拡張子で判定
		/// </summary>
		/// <param name="sFileName"></param>
		/// <returns></returns>
		private bool CheckExt(string sFileName, string sExt = ".xml") {
			bool bRtn = false;
			// The comparison ignores case, e.g. "A.XML" gives ".xml"; a name with no extension
			// gives "", which never matches.
			string sLow = Path.GetExtension(sFileName).ToLower();
			// .json is accepted whatever sExt is, as long as RecvJson is set.
			if(this.sd.appSettings.RecvJson && sLow == ".json") {
				bRtn = true;
			}
			if(sLow == sExt) {
				bRtn = true;
			}
			return bRtn;
		}

		/// <summary>
		/// チェック自動呼出タイマー
		/// </summary>
		private void timer2_Tick(object sender, EventArgs e) {
			// ReadCheck and ReadResult set these flags. The tick keeps polling every 500 ms until
			// the list has a row. Only one flag is handled per tick, and the timer is stopped
			// while its dialog is open; a second flag that is set starts it again afterwards.
			if(this.bAutoChkFlg && this.lstCheck.Items.Count > 0) {
				// The flag is cleared and the timer stopped before the handler blocks in
				// ShowDialog, so ticks let through by the modal loop cannot open the dialog a
				// second time.
				this.bAutoChkFlg = false;
				Program.TopFlg = true;
				this.timer2.Stop();
				// If ChkChofuku was turned off after the flag was set, the request is dropped
				// without a dialog, and TopFlg stays true until a double-click handler resets it.
				if(sd.appSettings.ChkChofuku) {
					//一番上の処方データを結果画面 必要なら自動登録
					this.tabControl1.SelectTab(this.tabCheck);
					lstCheck.Items[0].Selected = true;
					lstCheck_MouseDoubleClick(null, null);
				}
			} else if(this.bAutoShoFlg && this.lstShohou.Items.Count > 0) {
				this.bAutoShoFlg = false;
				Program.TopFlg = true;
				this.timer2.Stop();
				if(sd.appSettings.ChkTouroku) {
					this.tabControl1.SelectTab(this.tabShohou);
					//一番上の処方データを結果画面 必要なら自動登録
					lstShohou.Items[0].Selected = true;
					lstShohou_MouseDoubleClick(null, null);
				}
			}
			// A flag that is still pending, such as the second of two requests, restarts polling
			// after the dialog closes.
			if(this.bAutoChkFlg || this.bAutoShoFlg) {
				this.timer2.Start();
			}
		}
	}
}
