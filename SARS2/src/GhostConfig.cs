/*
 * Edits the GhostOption held in the public field opt as a modal dialog, so the caller has to set
 * opt before the form loads. On Load each option is copied into a control, with numbers clamped to
 * that control's range by inRange. On every close the controls are copied back into opt. The two
 * browse buttons share one file dialog and store the chosen path after passing it through
 * YCommon.PathChanger.Absolute2Relative. The custom clear script is edited in a separate
 * FrmTextBox and written to opt on OK only.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SARS2
{
	/// <summary>
	/// GhostConfig の概要の説明です。
	/// </summary>
	public class GhostConfig : System.Windows.Forms.Form
	{
		private System.Windows.Forms.NumericUpDown numGOChgSurW;
		private System.Windows.Forms.TextBox txtGOReplaceN;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.TextBox txtGOPrefix;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.CheckBox chkGOFitSelecter;
		private System.Windows.Forms.NumericUpDown numGOExW;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.NumericUpDown numGOMaruW;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.NumericUpDown numGOTenW;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.NumericUpDown numGOSecondN;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.NumericUpDown numGOChgSN;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.NumericUpDown numGOChangeW;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown numGODefaultU;

		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.CheckBox chkGOFirstisU;
		private System.Windows.Forms.CheckBox chkGODoubleSurface;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.CheckBox chkGOChainSurface;
		private System.Windows.Forms.Label label11;
		/// <summary>
		/// Read in GhostConfig_Load and written in GhostConfig_Closed; if it is null, both handlers
		/// throw at their first use of it and swallow the exception, so the controls keep their
		/// designer values and nothing is written.
		/// </summary>
		public GhostOption opt;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.NumericUpDown numGODefaultH;
		private System.Windows.Forms.TextBox txtGOSurfacesTXT;
		private System.Windows.Forms.Button btnGOSurfacesTXTRef;
		private System.Windows.Forms.TextBox txtGOTeikeiMenu;
		private System.Windows.Forms.Button btnGOTeikeiMenuRef;
		/// <summary>
		/// Stays null here, since InitializeComponent never assigns it, so Dispose has nothing
		/// extra to release.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Shared by both browse buttons, so its text-file filter and RestoreDirectory setting
		/// apply to each of them.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog oFDGConfig;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtGOCtrlSpc;
		private System.Windows.Forms.NumericUpDown numGONLUnit;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown numGOWaitUnit;
		private System.Windows.Forms.CheckBox chkParseS;
		private System.Windows.Forms.CheckBox chkEnterNewLine;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.NumericUpDown numScopeNum;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.NumericUpDown numAddNum;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.TextBox txtNotNormalize;
		private System.Windows.Forms.Button btnCustomClearScript;

		/// <summary>
		/// InitializeComponent has to run first, because the loop below walks the controls it adds
		/// to this.Controls; NumericUpDowns inside the group boxes would not be reached, but all of
		/// them sit directly on the form.
		/// </summary>
		public GhostConfig()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Mono lays the text box of a NumericUpDown under its buttons, where right-aligned
			// numbers are hidden: put the text box in front so the buttons are laid out first.
			foreach (Control c in this.Controls)
				if (c is NumericUpDown) c.Controls[1].BringToFront();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released when disposing, and components stays null
			// unless the designer creates it.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Called whether or not disposing is true, so the base Form always releases its own
			// resources.
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GhostConfig));
			this.numGOChgSurW = new System.Windows.Forms.NumericUpDown();
			this.txtGOReplaceN = new System.Windows.Forms.TextBox();
			this.label22 = new System.Windows.Forms.Label();
			this.txtGOPrefix = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.chkGOFitSelecter = new System.Windows.Forms.CheckBox();
			this.numGOExW = new System.Windows.Forms.NumericUpDown();
			this.label19 = new System.Windows.Forms.Label();
			this.numGOMaruW = new System.Windows.Forms.NumericUpDown();
			this.label18 = new System.Windows.Forms.Label();
			this.numGOTenW = new System.Windows.Forms.NumericUpDown();
			this.label17 = new System.Windows.Forms.Label();
			this.numGOSecondN = new System.Windows.Forms.NumericUpDown();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.numGONLUnit = new System.Windows.Forms.NumericUpDown();
			this.label13 = new System.Windows.Forms.Label();
			this.numGOChgSN = new System.Windows.Forms.NumericUpDown();
			this.label12 = new System.Windows.Forms.Label();
			this.numGOChangeW = new System.Windows.Forms.NumericUpDown();
			this.numGODefaultH = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.numGODefaultU = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.chkGOFirstisU = new System.Windows.Forms.CheckBox();
			this.chkGODoubleSurface = new System.Windows.Forms.CheckBox();
			this.label21 = new System.Windows.Forms.Label();
			this.chkGOChainSurface = new System.Windows.Forms.CheckBox();
			this.label11 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtGOSurfacesTXT = new System.Windows.Forms.TextBox();
			this.btnGOSurfacesTXTRef = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.txtGOTeikeiMenu = new System.Windows.Forms.TextBox();
			this.btnGOTeikeiMenuRef = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.oFDGConfig = new System.Windows.Forms.OpenFileDialog();
			this.label3 = new System.Windows.Forms.Label();
			this.txtGOCtrlSpc = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.numGOWaitUnit = new System.Windows.Forms.NumericUpDown();
			this.chkParseS = new System.Windows.Forms.CheckBox();
			this.chkEnterNewLine = new System.Windows.Forms.CheckBox();
			this.label23 = new System.Windows.Forms.Label();
			this.numScopeNum = new System.Windows.Forms.NumericUpDown();
			this.label24 = new System.Windows.Forms.Label();
			this.numAddNum = new System.Windows.Forms.NumericUpDown();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtNotNormalize = new System.Windows.Forms.TextBox();
			this.label25 = new System.Windows.Forms.Label();
			this.btnCustomClearScript = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numGOChgSurW)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOExW)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOMaruW)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOTenW)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOSecondN)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numGONLUnit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOChgSN)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOChangeW)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numGODefaultH)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numGODefaultU)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOWaitUnit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numScopeNum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numAddNum)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// numGOChgSurW
			// 
			this.numGOChgSurW.Location = new System.Drawing.Point(240, 72);
			this.numGOChgSurW.Maximum = new System.Decimal(new int[] {
                                                          999,
                                                          0,
                                                          0,
                                                          0});
			this.numGOChgSurW.Name = "numGOChgSurW";
			this.numGOChgSurW.Size = new System.Drawing.Size(56, 19);
			this.numGOChgSurW.TabIndex = 59;
			this.numGOChgSurW.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtGOReplaceN
			// 
			this.txtGOReplaceN.Location = new System.Drawing.Point(72, 200);
			this.txtGOReplaceN.Name = "txtGOReplaceN";
			this.txtGOReplaceN.Size = new System.Drawing.Size(232, 19);
			this.txtGOReplaceN.TabIndex = 58;
			this.txtGOReplaceN.Text = "";
			// 
			// label22
			// 
			this.label22.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label22.Location = new System.Drawing.Point(0, 192);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(312, 32);
			this.label22.TabIndex = 57;
			this.label22.Text = "改行を置換";
			this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtGOPrefix
			// 
			this.txtGOPrefix.Location = new System.Drawing.Point(72, 168);
			this.txtGOPrefix.Name = "txtGOPrefix";
			this.txtGOPrefix.Size = new System.Drawing.Size(232, 19);
			this.txtGOPrefix.TabIndex = 56;
			this.txtGOPrefix.Text = "";
			// 
			// label20
			// 
			this.label20.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label20.Location = new System.Drawing.Point(0, 160);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(312, 32);
			this.label20.TabIndex = 54;
			this.label20.Text = "プレフィックス";
			this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkGOFitSelecter
			// 
			this.chkGOFitSelecter.Location = new System.Drawing.Point(8, 40);
			this.chkGOFitSelecter.Name = "chkGOFitSelecter";
			this.chkGOFitSelecter.Size = new System.Drawing.Size(152, 24);
			this.chkGOFitSelecter.TabIndex = 53;
			this.chkGOFitSelecter.Text = "顔セレクタは画像サイズ";
			// 
			// numGOExW
			// 
			this.numGOExW.Location = new System.Drawing.Point(264, 136);
			this.numGOExW.Maximum = new System.Decimal(new int[] {
                                                         999,
                                                         0,
                                                         0,
                                                         0});
			this.numGOExW.Name = "numGOExW";
			this.numGOExW.Size = new System.Drawing.Size(40, 19);
			this.numGOExW.TabIndex = 48;
			this.numGOExW.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(224, 136);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(48, 20);
			this.label19.TabIndex = 49;
			this.label19.Text = "「！？」";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numGOMaruW
			// 
			this.numGOMaruW.Location = new System.Drawing.Point(176, 136);
			this.numGOMaruW.Maximum = new System.Decimal(new int[] {
                                                          999,
                                                          0,
                                                          0,
                                                          0});
			this.numGOMaruW.Name = "numGOMaruW";
			this.numGOMaruW.Size = new System.Drawing.Size(40, 19);
			this.numGOMaruW.TabIndex = 45;
			this.numGOMaruW.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(152, 136);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(32, 20);
			this.label18.TabIndex = 47;
			this.label18.Text = "「。」";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numGOTenW
			// 
			this.numGOTenW.Location = new System.Drawing.Point(104, 136);
			this.numGOTenW.Maximum = new System.Decimal(new int[] {
                                                         999,
                                                         0,
                                                         0,
                                                         0});
			this.numGOTenW.Name = "numGOTenW";
			this.numGOTenW.Size = new System.Drawing.Size(40, 19);
			this.numGOTenW.TabIndex = 46;
			this.numGOTenW.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(80, 136);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(32, 20);
			this.label17.TabIndex = 44;
			this.label17.Text = "「、」";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numGOSecondN
			// 
			this.numGOSecondN.DecimalPlaces = 1;
			this.numGOSecondN.Increment = new System.Decimal(new int[] {
                                                          5,
                                                          0,
                                                          0,
                                                          65536});
			this.numGOSecondN.Location = new System.Drawing.Point(144, 104);
			this.numGOSecondN.Maximum = new System.Decimal(new int[] {
                                                        999,
                                                        0,
                                                        0,
                                                        0});
			this.numGOSecondN.Name = "numGOSecondN";
			this.numGOSecondN.ReadOnly = true;
			this.numGOSecondN.Size = new System.Drawing.Size(56, 19);
			this.numGOSecondN.TabIndex = 42;
			this.numGOSecondN.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(112, 72);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(32, 20);
			this.label15.TabIndex = 41;
			this.label15.Text = "改行";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label14
			// 
			this.label14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label14.Location = new System.Drawing.Point(0, 96);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(312, 32);
			this.label14.TabIndex = 40;
			this.label14.Text = "２回目以降発言時";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numGONLUnit
			// 
			this.numGONLUnit.DecimalPlaces = 1;
			this.numGONLUnit.Increment = new System.Decimal(new int[] {
                                                         5,
                                                         0,
                                                         0,
                                                         65536});
			this.numGONLUnit.Location = new System.Drawing.Point(144, 232);
			this.numGONLUnit.Maximum = new System.Decimal(new int[] {
                                                       999,
                                                       0,
                                                       0,
                                                       0});
			this.numGONLUnit.Minimum = new System.Decimal(new int[] {
                                                       5,
                                                       0,
                                                       0,
                                                       65536});
			this.numGONLUnit.Name = "numGONLUnit";
			this.numGONLUnit.ReadOnly = true;
			this.numGONLUnit.Size = new System.Drawing.Size(56, 19);
			this.numGONLUnit.TabIndex = 39;
			this.numGONLUnit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numGONLUnit.Value = new System.Decimal(new int[] {
                                                      1,
                                                      0,
                                                      0,
                                                      0});
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(216, 72);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(24, 20);
			this.label13.TabIndex = 38;
			this.label13.Text = "\\w";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numGOChgSN
			// 
			this.numGOChgSN.DecimalPlaces = 1;
			this.numGOChgSN.Increment = new System.Decimal(new int[] {
                                                        5,
                                                        0,
                                                        0,
                                                        65536});
			this.numGOChgSN.Location = new System.Drawing.Point(144, 72);
			this.numGOChgSN.Maximum = new System.Decimal(new int[] {
                                                      999,
                                                      0,
                                                      0,
                                                      0});
			this.numGOChgSN.Name = "numGOChgSN";
			this.numGOChgSN.ReadOnly = true;
			this.numGOChgSN.Size = new System.Drawing.Size(56, 19);
			this.numGOChgSN.TabIndex = 37;
			this.numGOChgSN.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(112, 104);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(32, 20);
			this.label12.TabIndex = 29;
			this.label12.Text = "改行";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numGOChangeW
			// 
			this.numGOChangeW.Location = new System.Drawing.Point(240, 40);
			this.numGOChangeW.Maximum = new System.Decimal(new int[] {
                                                        999,
                                                        0,
                                                        0,
                                                        0});
			this.numGOChangeW.Name = "numGOChangeW";
			this.numGOChangeW.Size = new System.Drawing.Size(56, 19);
			this.numGOChangeW.TabIndex = 34;
			this.numGOChangeW.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// numGODefaultH
			// 
			this.numGODefaultH.Location = new System.Drawing.Point(144, 8);
			this.numGODefaultH.Maximum = new System.Decimal(new int[] {
                                                        9999,
                                                        0,
                                                        0,
                                                        0});
			this.numGODefaultH.Minimum = new System.Decimal(new int[] {
                                                        1,
                                                        0,
                                                        0,
                                                        -2147483648});
			this.numGODefaultH.Name = "numGODefaultH";
			this.numGODefaultH.Size = new System.Drawing.Size(56, 19);
			this.numGODefaultH.TabIndex = 36;
			this.numGODefaultH.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(112, 8);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(24, 20);
			this.label7.TabIndex = 28;
			this.label7.Text = "\\h";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(216, 8);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(24, 20);
			this.label8.TabIndex = 27;
			this.label8.Text = "\\u";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numGODefaultU
			// 
			this.numGODefaultU.Location = new System.Drawing.Point(240, 8);
			this.numGODefaultU.Maximum = new System.Decimal(new int[] {
                                                        9999,
                                                        0,
                                                        0,
                                                        0});
			this.numGODefaultU.Minimum = new System.Decimal(new int[] {
                                                        1,
                                                        0,
                                                        0,
                                                        -2147483648});
			this.numGODefaultU.Name = "numGODefaultU";
			this.numGODefaultU.Size = new System.Drawing.Size(56, 19);
			this.numGODefaultU.TabIndex = 35;
			this.numGODefaultU.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(216, 40);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(32, 20);
			this.label10.TabIndex = 30;
			this.label10.Text = "\\w";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label16
			// 
			this.label16.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label16.Location = new System.Drawing.Point(0, 128);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(312, 32);
			this.label16.TabIndex = 43;
			this.label16.Text = "句読点ウェイト";
			this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label6
			// 
			this.label6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label6.Location = new System.Drawing.Point(0, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(312, 32);
			this.label6.TabIndex = 32;
			this.label6.Text = "デフォルトサーフィス";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label9
			// 
			this.label9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label9.Location = new System.Drawing.Point(0, 32);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(312, 32);
			this.label9.TabIndex = 31;
			this.label9.Text = "\\hと\\u切り替え時";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkGOFirstisU
			// 
			this.chkGOFirstisU.Location = new System.Drawing.Point(8, 16);
			this.chkGOFirstisU.Name = "chkGOFirstisU";
			this.chkGOFirstisU.Size = new System.Drawing.Size(152, 24);
			this.chkGOFirstisU.TabIndex = 50;
			this.chkGOFirstisU.Text = "初期配置は\\uが先";
			// 
			// chkGODoubleSurface
			// 
			this.chkGODoubleSurface.Location = new System.Drawing.Point(8, 112);
			this.chkGODoubleSurface.Name = "chkGODoubleSurface";
			this.chkGODoubleSurface.Size = new System.Drawing.Size(152, 24);
			this.chkGODoubleSurface.TabIndex = 52;
			this.chkGODoubleSurface.Text = "先頭にサーフィス指定";
			// 
			// label21
			// 
			this.label21.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label21.Location = new System.Drawing.Point(0, 224);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(312, 32);
			this.label21.TabIndex = 55;
			this.label21.Text = "変更単位";
			this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkGOChainSurface
			// 
			this.chkGOChainSurface.Location = new System.Drawing.Point(8, 88);
			this.chkGOChainSurface.Name = "chkGOChainSurface";
			this.chkGOChainSurface.Size = new System.Drawing.Size(152, 24);
			this.chkGOChainSurface.TabIndex = 51;
			this.chkGOChainSurface.Text = "サーフィスを引き継ぐ";
			// 
			// label11
			// 
			this.label11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label11.Location = new System.Drawing.Point(0, 64);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(312, 32);
			this.label11.TabIndex = 33;
			this.label11.Text = "サーフィス切り替え時";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label1.Location = new System.Drawing.Point(0, 288);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(312, 32);
			this.label1.TabIndex = 55;
			this.label1.Text = "surfacetable.txtの位置";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtGOSurfacesTXT
			// 
			this.txtGOSurfacesTXT.Location = new System.Drawing.Point(120, 296);
			this.txtGOSurfacesTXT.Name = "txtGOSurfacesTXT";
			this.txtGOSurfacesTXT.ReadOnly = true;
			this.txtGOSurfacesTXT.Size = new System.Drawing.Size(152, 19);
			this.txtGOSurfacesTXT.TabIndex = 58;
			this.txtGOSurfacesTXT.Text = "";
			// 
			// btnGOSurfacesTXTRef
			// 
			this.btnGOSurfacesTXTRef.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnGOSurfacesTXTRef.Location = new System.Drawing.Point(272, 296);
			this.btnGOSurfacesTXTRef.Name = "btnGOSurfacesTXTRef";
			this.btnGOSurfacesTXTRef.Size = new System.Drawing.Size(40, 19);
			this.btnGOSurfacesTXTRef.TabIndex = 60;
			this.btnGOSurfacesTXTRef.Text = "参照";
			this.btnGOSurfacesTXTRef.Click += new System.EventHandler(this.btnGOSurfacesTXTRef_Click);
			// 
			// label2
			// 
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label2.Location = new System.Drawing.Point(0, 320);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(312, 32);
			this.label2.TabIndex = 55;
			this.label2.Text = "定型句の位置";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtGOTeikeiMenu
			// 
			this.txtGOTeikeiMenu.Location = new System.Drawing.Point(96, 328);
			this.txtGOTeikeiMenu.Name = "txtGOTeikeiMenu";
			this.txtGOTeikeiMenu.ReadOnly = true;
			this.txtGOTeikeiMenu.Size = new System.Drawing.Size(176, 19);
			this.txtGOTeikeiMenu.TabIndex = 58;
			this.txtGOTeikeiMenu.Text = "";
			// 
			// btnGOTeikeiMenuRef
			// 
			this.btnGOTeikeiMenuRef.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnGOTeikeiMenuRef.Location = new System.Drawing.Point(272, 328);
			this.btnGOTeikeiMenuRef.Name = "btnGOTeikeiMenuRef";
			this.btnGOTeikeiMenuRef.Size = new System.Drawing.Size(40, 19);
			this.btnGOTeikeiMenuRef.TabIndex = 61;
			this.btnGOTeikeiMenuRef.Text = "参照";
			this.btnGOTeikeiMenuRef.Click += new System.EventHandler(this.btnGOTeikeiMenuRef_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(472, 424);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 24);
			this.btnOK.TabIndex = 71;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(552, 424);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 70;
			this.btnCancel.Text = "Cancel";
			// 
			// oFDGConfig
			// 
			this.oFDGConfig.Filter = "テキストファイル(*.txt)|*.txt";
			this.oFDGConfig.RestoreDirectory = true;
			// 
			// label3
			// 
			this.label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label3.Location = new System.Drawing.Point(0, 256);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(312, 32);
			this.label3.TabIndex = 72;
			this.label3.Text = "Ctrl+Space";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtGOCtrlSpc
			// 
			this.txtGOCtrlSpc.Location = new System.Drawing.Point(72, 264);
			this.txtGOCtrlSpc.Name = "txtGOCtrlSpc";
			this.txtGOCtrlSpc.Size = new System.Drawing.Size(232, 19);
			this.txtGOCtrlSpc.TabIndex = 58;
			this.txtGOCtrlSpc.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(112, 232);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(32, 20);
			this.label4.TabIndex = 41;
			this.label4.Text = "改行";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(216, 232);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(24, 20);
			this.label5.TabIndex = 38;
			this.label5.Text = "\\w";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numGOWaitUnit
			// 
			this.numGOWaitUnit.Location = new System.Drawing.Point(240, 232);
			this.numGOWaitUnit.Maximum = new System.Decimal(new int[] {
                                                        999,
                                                        0,
                                                        0,
                                                        0});
			this.numGOWaitUnit.Minimum = new System.Decimal(new int[] {
                                                        1,
                                                        0,
                                                        0,
                                                        0});
			this.numGOWaitUnit.Name = "numGOWaitUnit";
			this.numGOWaitUnit.Size = new System.Drawing.Size(56, 19);
			this.numGOWaitUnit.TabIndex = 73;
			this.numGOWaitUnit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numGOWaitUnit.Value = new System.Decimal(new int[] {
                                                       1,
                                                       0,
                                                       0,
                                                       0});
			// 
			// chkParseS
			// 
			this.chkParseS.Location = new System.Drawing.Point(8, 64);
			this.chkParseS.Name = "chkParseS";
			this.chkParseS.Size = new System.Drawing.Size(152, 24);
			this.chkParseS.TabIndex = 53;
			this.chkParseS.Text = "\\sも分解";
			// 
			// chkEnterNewLine
			// 
			this.chkEnterNewLine.Location = new System.Drawing.Point(8, 136);
			this.chkEnterNewLine.Name = "chkEnterNewLine";
			this.chkEnterNewLine.Size = new System.Drawing.Size(152, 24);
			this.chkEnterNewLine.TabIndex = 52;
			this.chkEnterNewLine.Text = "Enterは\\n挿入";
			// 
			// label23
			// 
			this.label23.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label23.Location = new System.Drawing.Point(0, 352);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(312, 32);
			this.label23.TabIndex = 55;
			this.label23.Text = "このゴーストのスコープ数（普通は\\h\\uで２です）";
			this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numScopeNum
			// 
			this.numScopeNum.Location = new System.Drawing.Point(248, 360);
			this.numScopeNum.Maximum = new System.Decimal(new int[] {
                                                        10,
                                                        0,
                                                        0,
                                                        0});
			this.numScopeNum.Minimum = new System.Decimal(new int[] {
                                                        1,
                                                        0,
                                                        0,
                                                        0});
			this.numScopeNum.Name = "numScopeNum";
			this.numScopeNum.Size = new System.Drawing.Size(56, 19);
			this.numScopeNum.TabIndex = 36;
			this.numScopeNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numScopeNum.Value = new System.Decimal(new int[] {
                                                      2,
                                                      0,
                                                      0,
                                                      0});
			// 
			// label24
			// 
			this.label24.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label24.Location = new System.Drawing.Point(0, 384);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(312, 32);
			this.label24.TabIndex = 55;
			this.label24.Text = "行追加ボタンの数（普通は２です）";
			this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numAddNum
			// 
			this.numAddNum.Location = new System.Drawing.Point(248, 392);
			this.numAddNum.Maximum = new System.Decimal(new int[] {
                                                       10,
                                                       0,
                                                       0,
                                                       0});
			this.numAddNum.Minimum = new System.Decimal(new int[] {
                                                       1,
                                                       0,
                                                       0,
                                                       0});
			this.numAddNum.Name = "numAddNum";
			this.numAddNum.Size = new System.Drawing.Size(56, 19);
			this.numAddNum.TabIndex = 36;
			this.numAddNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numAddNum.Value = new System.Decimal(new int[] {
                                                     2,
                                                     0,
                                                     0,
                                                     0});
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkGOFitSelecter);
			this.groupBox1.Controls.Add(this.chkGOChainSurface);
			this.groupBox1.Controls.Add(this.chkParseS);
			this.groupBox1.Controls.Add(this.chkEnterNewLine);
			this.groupBox1.Controls.Add(this.chkGOFirstisU);
			this.groupBox1.Controls.Add(this.chkGODoubleSurface);
			this.groupBox1.Location = new System.Drawing.Point(320, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(304, 168);
			this.groupBox1.TabIndex = 74;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "その他";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txtNotNormalize);
			this.groupBox2.Controls.Add(this.label25);
			this.groupBox2.Location = new System.Drawing.Point(320, 176);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(304, 72);
			this.groupBox2.TabIndex = 75;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "スクリプト生成";
			// 
			// txtNotNormalize
			// 
			this.txtNotNormalize.AutoSize = false;
			this.txtNotNormalize.Location = new System.Drawing.Point(16, 32);
			this.txtNotNormalize.Name = "txtNotNormalize";
			this.txtNotNormalize.Size = new System.Drawing.Size(280, 24);
			this.txtNotNormalize.TabIndex = 1;
			this.txtNotNormalize.Text = "";
			// 
			// label25
			// 
			this.label25.Location = new System.Drawing.Point(8, 16);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(288, 16);
			this.label25.TabIndex = 0;
			this.label25.Text = "次の番号のサーフィスは最適化しない（カンマ区切り）";
			// 
			// btnCustomClearScript
			// 
			this.btnCustomClearScript.Location = new System.Drawing.Point(320, 256);
			this.btnCustomClearScript.Name = "btnCustomClearScript";
			this.btnCustomClearScript.Size = new System.Drawing.Size(304, 24);
			this.btnCustomClearScript.TabIndex = 76;
			this.btnCustomClearScript.Text = "カスタム初期化スクリプト編集";
			this.btnCustomClearScript.Click += new System.EventHandler(this.btnCustomClearScript_Click);
			// 
			// GhostConfig
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(634, 455);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                      this.btnCustomClearScript,
                                                                      this.groupBox2,
                                                                      this.groupBox1,
                                                                      this.numGOWaitUnit,
                                                                      this.btnOK,
                                                                      this.btnCancel,
                                                                      this.btnGOTeikeiMenuRef,
                                                                      this.btnGOSurfacesTXTRef,
                                                                      this.numGOChgSurW,
                                                                      this.txtGOReplaceN,
                                                                      this.label22,
                                                                      this.txtGOPrefix,
                                                                      this.numGOExW,
                                                                      this.label19,
                                                                      this.numGOMaruW,
                                                                      this.label18,
                                                                      this.numGOTenW,
                                                                      this.label17,
                                                                      this.numGOSecondN,
                                                                      this.label15,
                                                                      this.numGONLUnit,
                                                                      this.label13,
                                                                      this.numGOChgSN,
                                                                      this.label12,
                                                                      this.numGOChangeW,
                                                                      this.numGODefaultH,
                                                                      this.label7,
                                                                      this.label8,
                                                                      this.numGODefaultU,
                                                                      this.label10,
                                                                      this.label16,
                                                                      this.label6,
                                                                      this.label9,
                                                                      this.label11,
                                                                      this.label14,
                                                                      this.label20,
                                                                      this.txtGOSurfacesTXT,
                                                                      this.label1,
                                                                      this.txtGOTeikeiMenu,
                                                                      this.label2,
                                                                      this.txtGOCtrlSpc,
                                                                      this.label3,
                                                                      this.label4,
                                                                      this.label5,
                                                                      this.label21,
                                                                      this.numScopeNum,
                                                                      this.label23,
                                                                      this.numAddNum,
                                                                      this.label24});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "GhostConfig";
			this.ShowInTaskbar = false;
			this.Text = "GhostConfig";
			this.Load += new System.EventHandler(this.GhostConfig_Load);
			this.Closed += new System.EventHandler(this.GhostConfig_Closed);
			((System.ComponentModel.ISupportInitialize)(this.numGOChgSurW)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOExW)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOMaruW)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOTenW)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOSecondN)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numGONLUnit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOChgSN)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOChangeW)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numGODefaultH)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numGODefaultU)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numGOWaitUnit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numScopeNum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numAddNum)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Fields are copied in a fixed order inside one try, so a throw on any line leaves that
		/// control and every one after it at its designer value.
		/// </summary>
		private void GhostConfig_Load(object sender, System.EventArgs e)
		{
			// A value outside a control's Minimum or Maximum is shown as the nearest of the two,
			// since the Value setter would throw and the catch skip every assignment after it.
			try
			{
				// The option value is passed to inRange first so the Value setter only ever sees
				// an in-range number.
				this.numGOChangeW.Value = inRange(this.numGOChangeW, opt.WaitOnChangeHU);
				// The line-break counts are doubles held in controls with one decimal place and a
				// 0.5 step, for example 1.5.
				this.numGOChgSN.Value = inRange(this.numGOChgSN, (decimal)opt.NewLineOnChangeSurface);
				this.numGOChgSurW.Value = inRange(this.numGOChgSurW, opt.WaitOnChangeSurface);
				// The surface controls allow -1 up to 9999, since the designer's Minimum decimal
				// carries the sign bit in its flags word.
				this.numGODefaultH.Value = inRange(this.numGODefaultH, opt.DefaultSurfaceH);
				this.numGODefaultU.Value = inRange(this.numGODefaultU, opt.DefaultSurfaceU);
				this.numGOExW.Value = inRange(this.numGOExW, opt.WaitAtEx);
				this.numGOMaruW.Value = inRange(this.numGOMaruW, opt.WaitAtMaru);
				this.numGOSecondN.Value = inRange(this.numGOSecondN, (decimal)opt.NewLineOnSecondTalk);
				this.numGOTenW.Value = inRange(this.numGOTenW, opt.WaitAtTen);
				// The wait unit has a Minimum of 1, so a stored 0 is shown as 1.
				this.numGOWaitUnit.Value = inRange(this.numGOWaitUnit, opt.WaitChangeUnit);
				// The line-break unit control has a Minimum of 0.5, so a stored 0 is shown as 0.5.
				this.numGONLUnit.Value = inRange(this.numGONLUnit, (decimal)opt.NewLineChangeUnit);
				
				this.txtGOPrefix.Text = opt.Prefix;
				this.txtGOReplaceN.Text = opt.NewLineReplace;
				this.txtGOSurfacesTXT.Text = opt.SurfaceTablePath;
				this.txtGOTeikeiMenu.Text = opt.TeikeiMenuPath;
				this.txtGOCtrlSpc.Text = opt.CtrlSpace;

				this.chkGOChainSurface.Checked = opt.ChainSurface;
				this.chkGODoubleSurface.Checked = opt.DoubleSurface;
				this.chkGOFirstisU.Checked = opt.FirstIsU;
				this.chkGOFitSelecter.Checked = opt.FitSelector;

				this.chkParseS.Checked = opt.ParseSurface;
				this.chkEnterNewLine.Checked = opt.EnterisNewLine;
				
				// Scope and button count are clamped to 1 through 10; if opt is never reached, the
				// designer default of 2 stays.
				this.numScopeNum.Value = inRange(this.numScopeNum, opt.Scope);
				this.numAddNum.Value = inRange(this.numAddNum, opt.AddButton);

				// Assigned last, so an exception on any earlier line leaves this box empty.
				this.txtNotNormalize.Text = opt.NotNormalizeSurfaces;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 範囲外の値はそのコントロールの最小値か最大値にして返す。
		/// </summary>
		private static decimal inRange(NumericUpDown num, decimal v)
		{
			// Clamps from below, then from above; with Minimum 1 and Maximum 10, v = 0 gives
			// Max(1, 0) = 1 and Min(10, 1) = 1, while v = 12 gives Max(1, 12) = 12 and Min(10, 12)
			// = 10.
			return Math.Min(num.Maximum, Math.Max(num.Minimum, v));
		}

		/// <summary>
		/// This runs on every close, including Cancel and the title-bar close, so the values shown
		/// in the dialog are written back to opt whatever button ended it.
		/// </summary>
		private void GhostConfig_Closed(object sender, System.EventArgs e)
		{
			// If a line throws, the catch stops the copy there, so opt keeps the new values
			// written before it and its old values from that line on.
			try
			{
				// Casting decimal to int drops the fraction. The wait controls show no decimals,
				// so nothing is lost from them.
				opt.WaitOnChangeHU = (int)this.numGOChangeW.Value;
				// This keeps half steps, for example 2.5 line breaks.
				opt.NewLineOnChangeSurface = (double)this.numGOChgSN.Value;
				opt.WaitOnChangeSurface = (int)this.numGOChgSurW.Value;
				opt.DefaultSurfaceH = (int)this.numGODefaultH.Value;
				opt.DefaultSurfaceU = (int)this.numGODefaultU.Value;
				opt.WaitAtEx = (int)this.numGOExW.Value;
				opt.WaitAtMaru = (int)this.numGOMaruW.Value;
				opt.NewLineOnSecondTalk = (double)this.numGOSecondN.Value;
				opt.WaitAtTen = (int)this.numGOTenW.Value;
				opt.WaitChangeUnit = (int)this.numGOWaitUnit.Value;
				// Half steps carry over exactly, since 0.5 is represented exactly in both decimal
				// and double.
				opt.NewLineChangeUnit = (double)this.numGONLUnit.Value;

				opt.Prefix = txtGOPrefix.Text;
				opt.NewLineReplace = txtGOReplaceN.Text;
				opt.SurfaceTablePath = this.txtGOSurfacesTXT.Text;
				opt.TeikeiMenuPath = this.txtGOTeikeiMenu.Text;
				opt.CtrlSpace = this.txtGOCtrlSpc.Text;

				opt.ChainSurface = chkGOChainSurface.Checked;
				opt.DoubleSurface = chkGODoubleSurface.Checked;
				opt.FirstIsU = chkGOFirstisU.Checked;
				opt.FitSelector = chkGOFitSelecter.Checked;

				opt.ParseSurface = chkParseS.Checked;
				opt.EnterisNewLine = chkEnterNewLine.Checked;
				// Scope and button counts are limited to 1 through 10 by the controls.
				opt.Scope = (int)numScopeNum.Value;
				opt.AddButton = (int)numAddNum.Value;

				// Stored as the raw text, so splitting on commas and checking the numbers is left
				// to whatever reads this option.
				opt.NotNormalizeSurfaces = txtNotNormalize.Text;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// InitialDirectory is reset to the startup folder on each click, so the dialog opens there
		/// rather than at the last folder picked.
		/// </summary>
		private void btnGOSurfacesTXTRef_Click(object sender, System.EventArgs e)
		{
			//ファイル参照
			this.oFDGConfig.InitialDirectory = Application.StartupPath;
			// If the user cancels the dialog, the path is cleared rather than left unchanged.
			DialogResult dr = this.oFDGConfig.ShowDialog(this);
			// Only on OK is FileName passed to Absolute2Relative, with the executable path as the
			// first argument.
			if (dr == DialogResult.OK)
				this.txtGOSurfacesTXT.Text = YCommon.PathChanger.Absolute2Relative(Application.ExecutablePath, this.oFDGConfig.FileName);
			else
				this.txtGOSurfacesTXT.Text = "";
		}

		private void btnGOTeikeiMenuRef_Click(object sender, System.EventArgs e)
		{
			// This shares one dialog with the surface-table browse button, so the filter and
			// RestoreDirectory apply to both.
			this.oFDGConfig.InitialDirectory = Application.StartupPath;
			DialogResult dr = this.oFDGConfig.ShowDialog(this);
			// A cancel clears this read-only box, the same as for the surface table path.
			if (dr == DialogResult.OK)
				this.txtGOTeikeiMenu.Text = YCommon.PathChanger.Absolute2Relative(Application.ExecutablePath, this.oFDGConfig.FileName);
			else
				this.txtGOTeikeiMenu.Text = "";
		}

		private void btnCustomClearScript_Click(object sender, System.EventArgs e)
		{
			// A new text-box form is created on each click and disposed below, so no state is kept
			// between edits.
			FrmTextBox f = new FrmTextBox();
			f.Text = "カスタム初期化スクリプト設定";
			f.lblDescript.Text = "カスタム初期化スクリプト（初期化ボタン右クリック時に表示）を設定。\r\n複数行設定可能。//以降はコメントになります。";
			// The array is copied in both directions, so edits in the text box never reach opt
			// unless OK is pressed. A null script leaves the box empty.
			if (opt.CustomClearScript != null) f.txtMain.Lines = (string[])opt.CustomClearScript.Clone();
			DialogResult dr = f.ShowDialog(this);
			// Lines is read before Dispose so the text is taken while the form is still alive; it
			// holds one string per line of the box.
			string[] lines = f.txtMain.Lines;
			f.Dispose();
			// Any result other than OK keeps the previous script.
			if (dr != DialogResult.OK) return;
			//OK時
			opt.CustomClearScript = lines;
		}
	}
}
