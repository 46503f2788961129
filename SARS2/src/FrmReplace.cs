/*
 * A modal replace dialog whose text boxes and check boxes are public, so whoever opens it can fill
 * them beforehand and read them after it closes. Both replace buttons end the dialog with
 * DialogResult OK and differ only in isReplaceAll. キャンセル, and Escape through CancelButton, end it
 * with Cancel and leave isReplaceAll as it was.
 */
namespace SARS2 {
	/// <summary>
	/// 置換ダイアログ
	/// </summary>
	public class FrmReplace : System.Windows.Forms.Form {
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblBefore;
		private System.Windows.Forms.Label lblAfter;
		public System.Windows.Forms.TextBox txtBefore;
		public System.Windows.Forms.TextBox txtAfter;
		public System.Windows.Forms.CheckBox chkNotIgnoreCase;
		public System.Windows.Forms.CheckBox chkRegexp;
		public System.Windows.Forms.Button btnReplaceThis;
		private System.Windows.Forms.Button btnReplaceAll;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// true when 全て置換 closed the dialog, false for この項目を置換.
		/// </summary>
		public bool isReplaceAll;

		public FrmReplace() {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Only the two replace buttons change this, so a cancelled dialog keeps false.
			this.isReplaceAll = false;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.lblBefore = new System.Windows.Forms.Label();
			this.lblAfter = new System.Windows.Forms.Label();
			this.txtBefore = new System.Windows.Forms.TextBox();
			this.txtAfter = new System.Windows.Forms.TextBox();
			this.chkNotIgnoreCase = new System.Windows.Forms.CheckBox();
			this.chkRegexp = new System.Windows.Forms.CheckBox();
			this.btnReplaceThis = new System.Windows.Forms.Button();
			this.btnReplaceAll = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblBefore
			// 
			this.lblBefore.Location = new System.Drawing.Point(8, 12);
			this.lblBefore.Name = "lblBefore";
			this.lblBefore.Size = new System.Drawing.Size(56, 16);
			this.lblBefore.TabIndex = 0;
			this.lblBefore.Text = "置換前";
			// 
			// txtBefore
			// 
			this.txtBefore.Location = new System.Drawing.Point(64, 8);
			this.txtBefore.Name = "txtBefore";
			this.txtBefore.Size = new System.Drawing.Size(288, 19);
			this.txtBefore.TabIndex = 1;
			this.txtBefore.Text = "";
			// 
			// lblAfter
			// 
			this.lblAfter.Location = new System.Drawing.Point(8, 40);
			this.lblAfter.Name = "lblAfter";
			this.lblAfter.Size = new System.Drawing.Size(56, 16);
			this.lblAfter.TabIndex = 2;
			this.lblAfter.Text = "置換後";
			// 
			// txtAfter
			// 
			this.txtAfter.Location = new System.Drawing.Point(64, 36);
			this.txtAfter.Name = "txtAfter";
			this.txtAfter.Size = new System.Drawing.Size(288, 19);
			this.txtAfter.TabIndex = 3;
			this.txtAfter.Text = "";
			// 
			// chkNotIgnoreCase
			// 
			this.chkNotIgnoreCase.Location = new System.Drawing.Point(64, 64);
			this.chkNotIgnoreCase.Name = "chkNotIgnoreCase";
			this.chkNotIgnoreCase.Size = new System.Drawing.Size(160, 20);
			this.chkNotIgnoreCase.TabIndex = 4;
			this.chkNotIgnoreCase.Text = "大文字小文字を区別";
			// 
			// chkRegexp
			// 
			this.chkRegexp.Location = new System.Drawing.Point(232, 64);
			this.chkRegexp.Name = "chkRegexp";
			this.chkRegexp.Size = new System.Drawing.Size(120, 20);
			this.chkRegexp.TabIndex = 5;
			this.chkRegexp.Text = "正規表現";
			// 
			// btnReplaceThis
			// 
			this.btnReplaceThis.Location = new System.Drawing.Point(8, 96);
			this.btnReplaceThis.Name = "btnReplaceThis";
			this.btnReplaceThis.Size = new System.Drawing.Size(112, 24);
			this.btnReplaceThis.TabIndex = 6;
			this.btnReplaceThis.Text = "この項目を置換";
			this.btnReplaceThis.Click += new System.EventHandler(this.btnReplaceThis_Click);
			// 
			// btnReplaceAll
			// 
			this.btnReplaceAll.Location = new System.Drawing.Point(128, 96);
			this.btnReplaceAll.Name = "btnReplaceAll";
			this.btnReplaceAll.Size = new System.Drawing.Size(112, 24);
			this.btnReplaceAll.TabIndex = 7;
			this.btnReplaceAll.Text = "全て置換";
			this.btnReplaceAll.Click += new System.EventHandler(this.btnReplaceAll_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(248, 96);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(104, 24);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "キャンセル";
			// 
			// FrmReplace
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(360, 128);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblBefore,
																		  this.txtBefore,
																		  this.lblAfter,
																		  this.txtAfter,
																		  this.chkNotIgnoreCase,
																		  this.chkRegexp,
																		  this.btnReplaceThis,
																		  this.btnReplaceAll,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmReplace";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "置換";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnReplaceThis_Click(object sender, System.EventArgs e) {
			// OK with false means a single match is to be replaced.
			this.isReplaceAll = false;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void btnReplaceAll_Click(object sender, System.EventArgs e) {
			// OK with true means every match is to be replaced.
			this.isReplaceAll = true;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	}
}
