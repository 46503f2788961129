namespace SARS2 {
	/// <summary>
	/// 瓶マネージャ：このセッションで保存したスクリプト（瓶）の一覧
	/// </summary>
	public class FrmManager : System.Windows.Forms.Form {
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ListBox lstBottles;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnRestore;
		private System.Windows.Forms.Button btnDelete;
		/// <summary>
		/// The main window whose script is kept and put back.
		/// </summary>
		public FrmMain parent;
		/// <summary>
		/// The kept scripts, in the same order as the list's items.
		/// </summary>
		private System.Collections.Generic.List<string> bottles;

		public FrmManager() {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			this.bottles = new System.Collections.Generic.List<string>();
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
			this.lstBottles = new System.Windows.Forms.ListBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnRestore = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstBottles
			// 
			this.lstBottles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lstBottles.HorizontalScrollbar = true;
			this.lstBottles.IntegralHeight = false;
			this.lstBottles.ItemHeight = 12;
			this.lstBottles.Location = new System.Drawing.Point(8, 8);
			this.lstBottles.Name = "lstBottles";
			this.lstBottles.Size = new System.Drawing.Size(304, 184);
			this.lstBottles.TabIndex = 0;
			// 
			// btnSave
			// 
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnSave.Location = new System.Drawing.Point(8, 200);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(72, 24);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "保存";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnRestore
			// 
			this.btnRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnRestore.Location = new System.Drawing.Point(88, 200);
			this.btnRestore.Name = "btnRestore";
			this.btnRestore.Size = new System.Drawing.Size(72, 24);
			this.btnRestore.TabIndex = 2;
			this.btnRestore.Text = "復帰";
			this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDelete.Location = new System.Drawing.Point(168, 200);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(72, 24);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.Text = "削除";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// FrmManager
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(320, 232);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lstBottles,
																		  this.btnSave,
																		  this.btnRestore,
																		  this.btnDelete});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmManager";
			this.Text = "瓶マネージャ";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmManager_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main window keeps this form and shows it again, so closing it by the user only hides
		/// it. Other closings (the application ending) go ahead.
		/// </summary>
		private void FrmManager_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
			if (e.CloseReason == System.Windows.Forms.CloseReason.UserClosing) {
				e.Cancel = true;
				this.Hide();
			}
		}

		/// <summary>
		/// 保存：keeps the current script of the main window as a new bottle.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e) {
			// On the line tab, txtScript is rebuilt first so the bottle holds the current lines.
			if (this.parent.tabMain.SelectedTab == this.parent.tpSVG)
				this.parent.rebuildScript();
			string script = this.parent.txtScript.Text;
			this.bottles.Add(script);
			this.lstBottles.Items.Add(System.DateTime.Now.ToString("HH:mm:ss") + "  " + script);
			this.lstBottles.SelectedIndex = this.lstBottles.Items.Count - 1;
		}

		/// <summary>
		/// 復帰：puts the selected bottle back into the editor.
		/// </summary>
		private void btnRestore_Click(object sender, System.EventArgs e) {
			int i = this.lstBottles.SelectedIndex;
			if (i < 0)
				return;
			this.parent.txtScript.Text = this.bottles[i];
			this.parent.refreshSVGView();
		}

		/// <summary>
		/// 削除：removes the selected bottle.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e) {
			int i = this.lstBottles.SelectedIndex;
			if (i < 0)
				return;
			this.bottles.RemoveAt(i);
			this.lstBottles.Items.RemoveAt(i);
		}
	}
}
