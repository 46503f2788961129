/*
 * Edits the shared options held in opt through a fixed-size modal form. The caller assigns opt and
 * defgopt before showing it. ConfigDlg_Load copies opt into the controls, the two radio handlers
 * write the check and send methods into opt as soon as a button is selected, and ConfigDlg_Closed
 * copies every other control back. File and folder choices pass through
 * PathChanger.Absolute2Relative, so they are kept relative to the executable. The per-ghost
 * defaults are edited in a separate GhostConfig dialog, and isChgDefGOpt records that they were
 * replaced.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using YCommon;

namespace SARS2
{
	/// <summary>
	/// 共通の設定ダイアログ のサマリ の説明
	/// </summary>
	public class ConfigDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnGhostTXTRef;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkSortGhostTXT;
		private System.Windows.Forms.CheckBox chkMsgboxatSend;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// One open dialog serves all three text-file browse buttons; it filters to *.txt and has
		/// RestoreDirectory set.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog oFDConfig;
		private System.Windows.Forms.TextBox txtTeikeiList;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtGhostTXT;
		private System.Windows.Forms.Button btnTeikeiMenuRef;
		private System.Windows.Forms.TextBox txtTeikeiMenu;
		private System.Windows.Forms.Button btnTeikeiListRef;
		private System.Windows.Forms.Button btnGhostOptDirRef;
		private System.Windows.Forms.TextBox txtGhostOptDir;
		private System.Windows.Forms.FolderBrowserDialog fBDConfig;
		private System.Windows.Forms.Button btnChgDefGOpt;
		/// <summary>
		/// Read in ConfigDlg_Load and written in ConfigDlg_Closed and the radio handlers without a
		/// null check, so it must be assigned before the form loads.
		/// </summary>
		public CommonOption opt;
		/// <summary>
		/// Not shown in any control here; it is only handed to GhostConfig and replaced by that
		/// dialog's result on OK.
		/// </summary>
		public GhostOption defgopt;
		private System.Windows.Forms.CheckBox chkCheckCopyClipboard;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox chkSendCopyClipboard;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.NumericUpDown numGhostMenuBreak;
		private System.Windows.Forms.CheckBox chkNotShowToolHint;
		private System.Windows.Forms.CheckBox chkReplaceHUOnCheck;
		private System.Windows.Forms.RadioButton rdoCheckClient;
		private System.Windows.Forms.RadioButton rdoCheckDSSTP;
		private System.Windows.Forms.RadioButton rdoCheckFINE;
		private System.Windows.Forms.RadioButton rdoSendClient;
		private System.Windows.Forms.RadioButton rdoSendFINE;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtFmoName;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtClientTitle;
		private System.Windows.Forms.CheckBox chkClearFINE;
		private System.Windows.Forms.CheckBox chkTasktray;
		private System.Windows.Forms.CheckBox chkDeleteYenE;
		private System.Windows.Forms.TextBox txtFont;
		private System.Windows.Forms.Button btnFontRef;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Set so only existing fonts can be chosen and effects are hidden; only the chosen font's
		/// name is used.
		/// </summary>
		private System.Windows.Forms.FontDialog fDMain;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.GroupBox groupBox6;

		/// <summary>
		/// ゴースト別オプションのデフォルト設定を変更したか
		/// </summary>
		public bool isChgDefGOpt = false;

		public ConfigDlg()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Mono lays the text box of a NumericUpDown under its buttons, where right-aligned
			// numbers are hidden: put the text box in front so the buttons are laid out first.
			this.numGhostMenuBreak.Controls[1].BringToFront();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not on the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigDlg));
			this.btnGhostTXTRef = new System.Windows.Forms.Button();
			this.txtGhostTXT = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnTeikeiMenuRef = new System.Windows.Forms.Button();
			this.txtTeikeiMenu = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rdoCheckClient = new System.Windows.Forms.RadioButton();
			this.chkCheckCopyClipboard = new System.Windows.Forms.CheckBox();
			this.chkReplaceHUOnCheck = new System.Windows.Forms.CheckBox();
			this.rdoCheckDSSTP = new System.Windows.Forms.RadioButton();
			this.rdoCheckFINE = new System.Windows.Forms.RadioButton();
			this.chkDeleteYenE = new System.Windows.Forms.CheckBox();
			this.chkSortGhostTXT = new System.Windows.Forms.CheckBox();
			this.chkMsgboxatSend = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.oFDConfig = new System.Windows.Forms.OpenFileDialog();
			this.btnTeikeiListRef = new System.Windows.Forms.Button();
			this.txtTeikeiList = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnGhostOptDirRef = new System.Windows.Forms.Button();
			this.txtGhostOptDir = new System.Windows.Forms.TextBox();
			this.fBDConfig = new System.Windows.Forms.FolderBrowserDialog();
			this.btnChgDefGOpt = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rdoSendClient = new System.Windows.Forms.RadioButton();
			this.chkSendCopyClipboard = new System.Windows.Forms.CheckBox();
			this.rdoSendFINE = new System.Windows.Forms.RadioButton();
			this.chkClearFINE = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.numGhostMenuBreak = new System.Windows.Forms.NumericUpDown();
			this.chkNotShowToolHint = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtFmoName = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtClientTitle = new System.Windows.Forms.TextBox();
			this.chkTasktray = new System.Windows.Forms.CheckBox();
			this.txtFont = new System.Windows.Forms.TextBox();
			this.btnFontRef = new System.Windows.Forms.Button();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.fDMain = new System.Windows.Forms.FontDialog();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numGhostMenuBreak)).BeginInit();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnGhostTXTRef
			// 
			this.btnGhostTXTRef.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnGhostTXTRef.Location = new System.Drawing.Point(320, 8);
			this.btnGhostTXTRef.Name = "btnGhostTXTRef";
			this.btnGhostTXTRef.Size = new System.Drawing.Size(40, 19);
			this.btnGhostTXTRef.TabIndex = 63;
			this.btnGhostTXTRef.Text = "参照";
			this.btnGhostTXTRef.Click += new System.EventHandler(this.btnGhostTXTRef_Click);
			// 
			// txtGhostTXT
			// 
			this.txtGhostTXT.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.txtGhostTXT.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.txtGhostTXT.Location = new System.Drawing.Point(104, 8);
			this.txtGhostTXT.Name = "txtGhostTXT";
			this.txtGhostTXT.Size = new System.Drawing.Size(216, 19);
			this.txtGhostTXT.TabIndex = 62;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.LightCoral;
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(376, 32);
			this.label1.TabIndex = 61;
			this.label1.Text = "ghost.txtの位置";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnTeikeiMenuRef
			// 
			this.btnTeikeiMenuRef.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnTeikeiMenuRef.Location = new System.Drawing.Point(336, 120);
			this.btnTeikeiMenuRef.Name = "btnTeikeiMenuRef";
			this.btnTeikeiMenuRef.Size = new System.Drawing.Size(40, 19);
			this.btnTeikeiMenuRef.TabIndex = 66;
			this.btnTeikeiMenuRef.Text = "参照";
			this.btnTeikeiMenuRef.Click += new System.EventHandler(this.btnTeikeiMenuRef_Click);
			// 
			// txtTeikeiMenu
			// 
			this.txtTeikeiMenu.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.txtTeikeiMenu.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.txtTeikeiMenu.Location = new System.Drawing.Point(104, 120);
			this.txtTeikeiMenu.Name = "txtTeikeiMenu";
			this.txtTeikeiMenu.Size = new System.Drawing.Size(232, 19);
			this.txtTeikeiMenu.TabIndex = 65;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 112);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(392, 32);
			this.label2.TabIndex = 64;
			this.label2.Text = "共通定型句の位置";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rdoCheckClient);
			this.groupBox1.Controls.Add(this.chkCheckCopyClipboard);
			this.groupBox1.Controls.Add(this.chkReplaceHUOnCheck);
			this.groupBox1.Controls.Add(this.rdoCheckDSSTP);
			this.groupBox1.Controls.Add(this.rdoCheckFINE);
			this.groupBox1.Controls.Add(this.chkDeleteYenE);
			this.groupBox1.Location = new System.Drawing.Point(0, 184);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(184, 152);
			this.groupBox1.TabIndex = 67;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "確認の動作";
			// 
			// rdoCheckClient
			// 
			this.rdoCheckClient.Location = new System.Drawing.Point(8, 72);
			this.rdoCheckClient.Name = "rdoCheckClient";
			this.rdoCheckClient.Size = new System.Drawing.Size(160, 24);
			this.rdoCheckClient.TabIndex = 70;
			this.rdoCheckClient.Tag = "Client";
			this.rdoCheckClient.Text = "クライアントで確認";
			this.rdoCheckClient.CheckedChanged += new System.EventHandler(this.rdoCheck_CheckedChanged);
			// 
			// chkCheckCopyClipboard
			// 
			this.chkCheckCopyClipboard.Location = new System.Drawing.Point(8, 16);
			this.chkCheckCopyClipboard.Name = "chkCheckCopyClipboard";
			this.chkCheckCopyClipboard.Size = new System.Drawing.Size(128, 24);
			this.chkCheckCopyClipboard.TabIndex = 68;
			this.chkCheckCopyClipboard.Text = "クリップボードにコピー";
			this.chkCheckCopyClipboard.CheckedChanged += new System.EventHandler(this.chkCheckCopyClipboard_CheckedChanged);
			// 
			// chkReplaceHUOnCheck
			// 
			this.chkReplaceHUOnCheck.Location = new System.Drawing.Point(24, 40);
			this.chkReplaceHUOnCheck.Name = "chkReplaceHUOnCheck";
			this.chkReplaceHUOnCheck.Size = new System.Drawing.Size(152, 16);
			this.chkReplaceHUOnCheck.TabIndex = 68;
			this.chkReplaceHUOnCheck.Text = "\\h→\\0、\\u→\\1に置換";
			// 
			// rdoCheckDSSTP
			// 
			this.rdoCheckDSSTP.Location = new System.Drawing.Point(8, 96);
			this.rdoCheckDSSTP.Name = "rdoCheckDSSTP";
			this.rdoCheckDSSTP.Size = new System.Drawing.Size(160, 24);
			this.rdoCheckDSSTP.TabIndex = 70;
			this.rdoCheckDSSTP.Tag = "DSSTP";
			this.rdoCheckDSSTP.Text = "DSSTPで確認";
			this.rdoCheckDSSTP.CheckedChanged += new System.EventHandler(this.rdoCheck_CheckedChanged);
			// 
			// rdoCheckFINE
			// 
			this.rdoCheckFINE.Location = new System.Drawing.Point(8, 120);
			this.rdoCheckFINE.Name = "rdoCheckFINE";
			this.rdoCheckFINE.Size = new System.Drawing.Size(160, 24);
			this.rdoCheckFINE.TabIndex = 70;
			this.rdoCheckFINE.Tag = "FINE";
			this.rdoCheckFINE.Text = "FINEで確認";
			this.rdoCheckFINE.CheckedChanged += new System.EventHandler(this.rdoCheck_CheckedChanged);
			// 
			// chkDeleteYenE
			// 
			this.chkDeleteYenE.Location = new System.Drawing.Point(24, 56);
			this.chkDeleteYenE.Name = "chkDeleteYenE";
			this.chkDeleteYenE.Size = new System.Drawing.Size(152, 16);
			this.chkDeleteYenE.TabIndex = 68;
			this.chkDeleteYenE.Text = "\\eはつけない";
			// 
			// chkSortGhostTXT
			// 
			this.chkSortGhostTXT.Location = new System.Drawing.Point(8, 16);
			this.chkSortGhostTXT.Name = "chkSortGhostTXT";
			this.chkSortGhostTXT.Size = new System.Drawing.Size(208, 24);
			this.chkSortGhostTXT.TabIndex = 68;
			this.chkSortGhostTXT.Text = "ゴースト選択でghost.txtの順番変更";
			// 
			// chkMsgboxatSend
			// 
			this.chkMsgboxatSend.Location = new System.Drawing.Point(200, 224);
			this.chkMsgboxatSend.Name = "chkMsgboxatSend";
			this.chkMsgboxatSend.Size = new System.Drawing.Size(136, 24);
			this.chkMsgboxatSend.TabIndex = 68;
			this.chkMsgboxatSend.Text = "送信前に確認";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(472, 424);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 24);
			this.btnOK.TabIndex = 69;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(552, 424);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 69;
			this.btnCancel.Text = "Cancel";
			// 
			// oFDConfig
			// 
			this.oFDConfig.Filter = "テキストファイル(*.txt)|*.txt";
			this.oFDConfig.RestoreDirectory = true;
			this.oFDConfig.Title = "テキストファイルを指定";
			// 
			// btnTeikeiListRef
			// 
			this.btnTeikeiListRef.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnTeikeiListRef.Location = new System.Drawing.Point(336, 152);
			this.btnTeikeiListRef.Name = "btnTeikeiListRef";
			this.btnTeikeiListRef.Size = new System.Drawing.Size(40, 19);
			this.btnTeikeiListRef.TabIndex = 72;
			this.btnTeikeiListRef.Text = "参照";
			this.btnTeikeiListRef.Click += new System.EventHandler(this.btnTeikeiListRef_Click);
			// 
			// txtTeikeiList
			// 
			this.txtTeikeiList.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.txtTeikeiList.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.txtTeikeiList.Location = new System.Drawing.Point(104, 152);
			this.txtTeikeiList.Name = "txtTeikeiList";
			this.txtTeikeiList.Size = new System.Drawing.Size(232, 19);
			this.txtTeikeiList.TabIndex = 71;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 144);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(392, 32);
			this.label3.TabIndex = 70;
			this.label3.Text = "定型リストの位置";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnGhostOptDirRef
			// 
			this.btnGhostOptDirRef.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnGhostOptDirRef.Location = new System.Drawing.Point(312, 16);
			this.btnGhostOptDirRef.Name = "btnGhostOptDirRef";
			this.btnGhostOptDirRef.Size = new System.Drawing.Size(40, 19);
			this.btnGhostOptDirRef.TabIndex = 75;
			this.btnGhostOptDirRef.Text = "参照";
			this.btnGhostOptDirRef.Click += new System.EventHandler(this.btnGhostOptDirRef_Click);
			// 
			// txtGhostOptDir
			// 
			this.txtGhostOptDir.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.txtGhostOptDir.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
			this.txtGhostOptDir.Location = new System.Drawing.Point(64, 16);
			this.txtGhostOptDir.Name = "txtGhostOptDir";
			this.txtGhostOptDir.Size = new System.Drawing.Size(248, 19);
			this.txtGhostOptDir.TabIndex = 74;
			// 
			// fBDConfig
			// 
			this.fBDConfig.Description = "ゴースト別オプションのディレクトリを指定";
			// 
			// btnChgDefGOpt
			// 
			this.btnChgDefGOpt.Location = new System.Drawing.Point(64, 40);
			this.btnChgDefGOpt.Name = "btnChgDefGOpt";
			this.btnChgDefGOpt.Size = new System.Drawing.Size(288, 24);
			this.btnChgDefGOpt.TabIndex = 76;
			this.btnChgDefGOpt.Text = "ゴースト別オプションデフォルト設定の変更";
			this.btnChgDefGOpt.Click += new System.EventHandler(this.btnChgDefGOpt_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.rdoSendClient);
			this.groupBox2.Controls.Add(this.chkSendCopyClipboard);
			this.groupBox2.Controls.Add(this.rdoSendFINE);
			this.groupBox2.Controls.Add(this.chkClearFINE);
			this.groupBox2.Location = new System.Drawing.Point(192, 184);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(184, 152);
			this.groupBox2.TabIndex = 67;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "送信の動作";
			// 
			// rdoSendClient
			// 
			this.rdoSendClient.Location = new System.Drawing.Point(8, 72);
			this.rdoSendClient.Name = "rdoSendClient";
			this.rdoSendClient.Size = new System.Drawing.Size(160, 24);
			this.rdoSendClient.TabIndex = 70;
			this.rdoSendClient.Tag = "Client";
			this.rdoSendClient.Text = "クライアントで送信";
			this.rdoSendClient.CheckedChanged += new System.EventHandler(this.rdoSend_CheckedChanged);
			// 
			// chkSendCopyClipboard
			// 
			this.chkSendCopyClipboard.Location = new System.Drawing.Point(8, 16);
			this.chkSendCopyClipboard.Name = "chkSendCopyClipboard";
			this.chkSendCopyClipboard.Size = new System.Drawing.Size(144, 24);
			this.chkSendCopyClipboard.TabIndex = 68;
			this.chkSendCopyClipboard.Text = "クリップボードにコピー";
			// 
			// rdoSendFINE
			// 
			this.rdoSendFINE.Location = new System.Drawing.Point(8, 96);
			this.rdoSendFINE.Name = "rdoSendFINE";
			this.rdoSendFINE.Size = new System.Drawing.Size(160, 24);
			this.rdoSendFINE.TabIndex = 70;
			this.rdoSendFINE.Tag = "FINE";
			this.rdoSendFINE.Text = "FINEで送信";
			this.rdoSendFINE.CheckedChanged += new System.EventHandler(this.rdoSend_CheckedChanged);
			// 
			// chkClearFINE
			// 
			this.chkClearFINE.Location = new System.Drawing.Point(24, 120);
			this.chkClearFINE.Name = "chkClearFINE";
			this.chkClearFINE.Size = new System.Drawing.Size(152, 24);
			this.chkClearFINE.TabIndex = 68;
			this.chkClearFINE.Text = "FINE送信後宛先をクリア";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 40);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(144, 24);
			this.label5.TabIndex = 77;
			this.label5.Text = "右クリックメニュー行数";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.numGhostMenuBreak);
			this.groupBox3.Controls.Add(this.chkSortGhostTXT);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Location = new System.Drawing.Point(392, 8);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(232, 72);
			this.groupBox3.TabIndex = 78;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "ゴースト選択";
			// 
			// numGhostMenuBreak
			// 
			this.numGhostMenuBreak.Location = new System.Drawing.Point(120, 40);
			this.numGhostMenuBreak.Name = "numGhostMenuBreak";
			this.numGhostMenuBreak.Size = new System.Drawing.Size(48, 19);
			this.numGhostMenuBreak.TabIndex = 78;
			this.numGhostMenuBreak.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// chkNotShowToolHint
			// 
			this.chkNotShowToolHint.Location = new System.Drawing.Point(8, 16);
			this.chkNotShowToolHint.Name = "chkNotShowToolHint";
			this.chkNotShowToolHint.Size = new System.Drawing.Size(144, 24);
			this.chkNotShowToolHint.TabIndex = 68;
			this.chkNotShowToolHint.Text = "ツールヒントを表示しない";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 344);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(184, 24);
			this.label6.TabIndex = 79;
			this.label6.Text = "DSSTP FMO名称";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtFmoName
			// 
			this.txtFmoName.Location = new System.Drawing.Point(112, 344);
			this.txtFmoName.Name = "txtFmoName";
			this.txtFmoName.Size = new System.Drawing.Size(264, 24);
			this.txtFmoName.TabIndex = 80;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 376);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(152, 24);
			this.label7.TabIndex = 79;
			this.label7.Text = "クライアントのタイトル";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtClientTitle
			// 
			this.txtClientTitle.Location = new System.Drawing.Point(112, 376);
			this.txtClientTitle.Name = "txtClientTitle";
			this.txtClientTitle.Size = new System.Drawing.Size(264, 24);
			this.txtClientTitle.TabIndex = 80;
			// 
			// chkTasktray
			// 
			this.chkTasktray.Location = new System.Drawing.Point(8, 40);
			this.chkTasktray.Name = "chkTasktray";
			this.chkTasktray.Size = new System.Drawing.Size(160, 24);
			this.chkTasktray.TabIndex = 68;
			this.chkTasktray.Text = "最小化時はタスクトレイへ";
			// 
			// txtFont
			// 
			this.txtFont.Location = new System.Drawing.Point(8, 16);
			this.txtFont.Name = "txtFont";
			this.txtFont.Size = new System.Drawing.Size(216, 24);
			this.txtFont.TabIndex = 80;
			// 
			// btnFontRef
			// 
			this.btnFontRef.Location = new System.Drawing.Point(152, 40);
			this.btnFontRef.Name = "btnFontRef";
			this.btnFontRef.Size = new System.Drawing.Size(72, 24);
			this.btnFontRef.TabIndex = 81;
			this.btnFontRef.Text = "参照";
			this.btnFontRef.Click += new System.EventHandler(this.btnFontRef_Click);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.txtGhostOptDir);
			this.groupBox4.Controls.Add(this.btnChgDefGOpt);
			this.groupBox4.Controls.Add(this.btnGhostOptDirRef);
			this.groupBox4.Controls.Add(this.label4);
			this.groupBox4.Location = new System.Drawing.Point(8, 40);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(368, 72);
			this.groupBox4.TabIndex = 82;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "ゴースト別オプション";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 16);
			this.label4.TabIndex = 64;
			this.label4.Text = "ディレクトリ";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// fDMain
			// 
			this.fDMain.FontMustExist = true;
			this.fDMain.ScriptsOnly = true;
			this.fDMain.ShowEffects = false;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.chkTasktray);
			this.groupBox5.Controls.Add(this.chkNotShowToolHint);
			this.groupBox5.Location = new System.Drawing.Point(392, 168);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(232, 72);
			this.groupBox5.TabIndex = 83;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "その他";
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.txtFont);
			this.groupBox6.Controls.Add(this.btnFontRef);
			this.groupBox6.Location = new System.Drawing.Point(392, 88);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(232, 72);
			this.groupBox6.TabIndex = 84;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "フォント（空白はデフォルト）";
			// 
			// ConfigDlg
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(634, 455);
			this.Controls.Add(this.groupBox6);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.txtClientTitle);
			this.Controls.Add(this.txtFmoName);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.txtTeikeiList);
			this.Controls.Add(this.txtTeikeiMenu);
			this.Controls.Add(this.txtGhostTXT);
			this.Controls.Add(this.btnTeikeiListRef);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnTeikeiMenuRef);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnGhostTXTRef);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.chkMsgboxatSend);
			this.Controls.Add(this.groupBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "ConfigDlg";
			this.ShowInTaskbar = false;
			this.Text = "共通の設定";
			this.Closed += new System.EventHandler(this.ConfigDlg_Closed);
			this.Load += new System.EventHandler(this.ConfigDlg_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numGhostMenuBreak)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Copies opt into the controls. opt must be set before the dialog is shown.
		/// numGhostMenuBreak keeps the default NumericUpDown range of 0 to 100, so a stored
		/// GhostMenuBreak outside that range throws here.
		/// </summary>
		private void ConfigDlg_Load(object sender, System.EventArgs e)
		{
			// 初期値セット
			txtGhostTXT.Text = opt.GhostTXTPath;
			// Paths are copied as stored, so relative paths stay relative in the text boxes.
			txtTeikeiMenu.Text = opt.TeikeiMenuPath;
			txtTeikeiList.Text = opt.TeikeiListPath;
			txtGhostOptDir.Text = opt.GhostOptDir;

			chkCheckCopyClipboard.Checked = opt.CheckCopyClipboard;
			chkSendCopyClipboard.Checked = opt.SendCopyClipboard;

			chkSortGhostTXT.Checked = opt.SortGhostTXT;
			chkMsgboxatSend.Checked = opt.WarningBeforeSend;
			numGhostMenuBreak.Value = opt.GhostMenuBreak;
			chkNotShowToolHint.Checked = opt.NotShowToolHint;
			chkReplaceHUOnCheck.Checked = opt.ReplaceHUOnCheck;
			// Set after the Checked values so the two sub-options start enabled only when copying
			// to the clipboard on check is on.
			chkReplaceHUOnCheck.Enabled = this.chkCheckCopyClipboard.Checked;
			chkDeleteYenE.Checked = opt.DeleteYenEOnCheck;
			chkDeleteYenE.Enabled = this.chkCheckCopyClipboard.Checked;
			// Free text, copied without checks in both directions.
			txtFmoName.Text = opt.FMOName;
			txtClientTitle.Text = opt.ClientTitle;
			chkClearFINE.Checked = opt.ClearSendToAtFINE;
			chkTasktray.Checked = opt.InsertTrayAtMinimized;
			// An empty name stays empty, which the group box caption describes as the default
			// font.
			txtFont.Text = opt.FontName;
			// Checking a radio button here raises rdoCheck_CheckedChanged, which writes the Tag
			// back into opt.CheckMethod. An unknown or empty value falls back to Client and is
			// stored as Client.
			switch(opt.CheckMethod)
			{
				case "Client":
					rdoCheckClient.Checked = true;
					break;
				case "DSSTP":
					rdoCheckDSSTP.Checked = true;
					break;
				case "FINE":
					rdoCheckFINE.Checked = true;
					break;
				default:
					rdoCheckClient.Checked = true;
					break;
			}
			// As above, an unknown SendMethod becomes Client. This also sets the starting Enabled
			// state of chkClearFINE.
			switch(opt.SendMethod)
			{
				case "Client":
					rdoSendClient.Checked = true;
					break;
				case "FINE":
					rdoSendFINE.Checked = true;
					break;
				default:
					rdoSendClient.Checked = true;
					break;
			}
		}

		private void btnGhostTXTRef_Click(object sender, System.EventArgs e)
		{
			DialogResult rst;

			rst = oFDConfig.ShowDialog(this);

			// The path is stored relative to the executable. Cancelling the dialog empties the
			// field instead of keeping the old path.
			if(rst == DialogResult.OK)
				txtGhostTXT.Text = PathChanger.Absolute2Relative(Application.ExecutablePath, oFDConfig.FileName);
			else
				txtGhostTXT.Text = "";
		}

		private void btnTeikeiMenuRef_Click(object sender, System.EventArgs e)
		{
			DialogResult rst;

			// The same dialog is reused, so its FileName can still hold the file picked by another
			// browse button.
			rst = oFDConfig.ShowDialog(this);

			// Relative to the executable, and cleared when the dialog is cancelled, as with
			// ghost.txt.
			if(rst == DialogResult.OK)
				txtTeikeiMenu.Text = PathChanger.Absolute2Relative(Application.ExecutablePath, oFDConfig.FileName);
			else
				txtTeikeiMenu.Text = "";
		}

		private void btnTeikeiListRef_Click(object sender, System.EventArgs e)
		{
			DialogResult rst;

			rst = oFDConfig.ShowDialog(this);

			// Relative to the executable, and cleared when the dialog is cancelled, as with
			// ghost.txt.
			if(rst == DialogResult.OK)
				txtTeikeiList.Text = PathChanger.Absolute2Relative(Application.ExecutablePath, oFDConfig.FileName);
			else
				txtTeikeiList.Text = "";
		}

		/// <summary>
		/// Runs on every close, whichever button dismissed the dialog. The check and send methods
		/// are not copied here because the radio handlers have already written them into opt.
		/// </summary>
		private void ConfigDlg_Closed(object sender, System.EventArgs e)
		{
			// 内容を opt に保存
			opt.GhostTXTPath = txtGhostTXT.Text;
			// Each assignment is independent of the others, so their order does not matter.
			opt.GhostOptDir = txtGhostOptDir.Text;
			opt.TeikeiMenuPath = txtTeikeiMenu.Text;
			opt.TeikeiListPath = txtTeikeiList.Text;
			opt.CheckCopyClipboard = chkCheckCopyClipboard.Checked;
			opt.SendCopyClipboard = chkSendCopyClipboard.Checked;

			opt.SortGhostTXT = chkSortGhostTXT.Checked;
			opt.WarningBeforeSend = chkMsgboxatSend.Checked;
			// NumericUpDown holds a decimal, so it is cast to int here.
			opt.GhostMenuBreak = (int)numGhostMenuBreak.Value;
			opt.NotShowToolHint = chkNotShowToolHint.Checked;
			opt.ReplaceHUOnCheck = chkReplaceHUOnCheck.Checked;
			// Saved even while the box is disabled, so the last checked state is kept for when
			// copying on check is turned back on.
			opt.DeleteYenEOnCheck = chkDeleteYenE.Checked;
			opt.FMOName = txtFmoName.Text;
			opt.ClientTitle = txtClientTitle.Text;
			// Like the two sub-options above, this is saved whether or not the box is currently
			// enabled.
			opt.ClearSendToAtFINE = chkClearFINE.Checked;
			opt.InsertTrayAtMinimized = chkTasktray.Checked;
			opt.FontName = txtFont.Text;
		}

		private void btnGhostOptDirRef_Click(object sender, System.EventArgs e)
		{
			DialogResult rst;

			// The browser starts from the executable's own path. The chosen folder is stored
			// relative to it, and cancelling empties the field.
			fBDConfig.SelectedPath = Application.ExecutablePath;
			rst = fBDConfig.ShowDialog(this);

			if(rst == DialogResult.OK)
				txtGhostOptDir.Text = PathChanger.Absolute2Relative(Application.ExecutablePath, fBDConfig.SelectedPath);
			else
				txtGhostOptDir.Text = "";
		}

		/// <summary>
		/// defgopt is replaced only when the sub-dialog returns OK. isChgDefGOpt then tells the
		/// caller that the per-ghost defaults need saving.
		/// </summary>
		private void btnChgDefGOpt_Click(object sender, System.EventArgs e)
		{
			// A fresh sub-dialog is created on each click and disposed below.
			GhostConfig dlg = new GhostConfig();

			dlg.opt = defgopt;

			DialogResult rst;

			rst = dlg.ShowDialog(this);

			if(rst == DialogResult.OK)
			{
				// Whatever object the sub-dialog holds in opt on OK becomes the new default set.
				defgopt = dlg.opt;
				// Nothing in this class sets the flag back to false, so one OK among several
				// clicks is enough to keep it true.
				isChgDefGOpt = true;
			}
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
			dlg.Dispose();
		}

		private void chkCheckCopyClipboard_CheckedChanged(object sender, System.EventArgs e)
		{
			// Also runs when Load sets Checked to true. When the stored value is false no event
			// fires, which is why Load sets Enabled itself.
			chkReplaceHUOnCheck.Enabled = this.chkCheckCopyClipboard.Checked;
			chkDeleteYenE.Enabled = this.chkCheckCopyClipboard.Checked;
		}

		/// <summary>
		/// Shared by all check radio buttons. Their Tag values must match the case labels in
		/// ConfigDlg_Load, or the choice falls back to Client on the next load. It writes the
		/// sender's Tag every time the event fires.
		/// </summary>
		private void rdoCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rdo = (RadioButton)sender;

			// Each of the three buttons gets its Tag ("Client", "DSSTP", "FINE") in
			// InitializeComponent; a button wired here without a Tag would throw on ToString.
			opt.CheckMethod = rdo.Tag.ToString();
		}

		/// <summary>
		/// Shared by both send radio buttons, with the same Tag rule as the check buttons. The
		/// clear-after-FINE option can only be changed while FINE sending is selected.
		/// </summary>
		private void rdoSend_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rdo = (RadioButton)sender;

			opt.SendMethod = rdo.Tag.ToString();

			// Reads rdoSendFINE directly instead of the sender, so the result matches the current
			// selection whichever button raised the event. For example, choosing Client disables
			// chkClearFINE, and choosing FINE enables it again.
			if(rdoSendFINE.Checked)
				chkClearFINE.Enabled = true;
			else
				chkClearFINE.Enabled = false;
		}

		/// <summary>
		/// Only the font's name is kept, and its size and style are dropped. Leaving the field
		/// empty means the default font.
		/// </summary>
		private void btnFontRef_Click(object sender, System.EventArgs e)
		{
			DialogResult rst = fDMain.ShowDialog(this);

			// Cancelling leaves the current font name unchanged, unlike the path browse buttons,
			// which empty their field.
			if(rst != DialogResult.OK)
				return;

			txtFont.Text = fDMain.Font.Name;
		}
	}
}
