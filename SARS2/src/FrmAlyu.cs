/*
 * Shows a borderless, disabled popup with a label over its background image. On load, the window
 * is clipped to the image's shape, treating the top-left pixel's colour as transparent. A
 * one-second timer closes the form once three or more seconds have passed since load.
 */
namespace SARS2 {
	/// <summary>
	/// フォームあるゅうのメッセージ表示
	/// </summary>
	public class FrmAlyu : System.Windows.Forms.Form {
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		public System.Windows.Forms.Label lblText;
		private System.Drawing.Region region;
		private System.Windows.Forms.Timer tmrClose;
		private System.DateTime dtStart;

		public FrmAlyu() {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmAlyu));
			this.lblText = new System.Windows.Forms.Label();
			this.tmrClose = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblText
			// 
			this.lblText.BackColor = System.Drawing.Color.Transparent;
			this.lblText.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblText.Location = new System.Drawing.Point(8, 48);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(120, 56);
			this.lblText.TabIndex = 0;
			this.lblText.Text = "減点３０。";
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tmrClose
			// 
			this.tmrClose.Interval = 1000;
			this.tmrClose.Tick += new System.EventHandler(this.tmrClose_Tick);
			// 
			// FrmAlyu
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(338, 288);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblText});
			this.Enabled = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmAlyu";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "あるゅう先生";
			this.Load += new System.EventHandler(this.FrmAlyu_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FrmAlyu_Load(object sender, System.EventArgs e) {
			System.Drawing.Bitmap bm = (System.Drawing.Bitmap)this.BackgroundImage;
			// The key comes from pixel (0,0), so that corner of the image must hold the background
			// colour.
			this.region = BitmapToRegion.Convert(bm, bm.GetPixel(0,0), TransparencyMode.ColorKeyTransparent);
			this.Region = this.region;
			this.dtStart = System.DateTime.Now;
			this.tmrClose.Start();
		}

		private void tmrClose_Tick(object sender, System.EventArgs e) {
			// Ticks arrive roughly once a second, so the form closes at the first tick at or after
			// three seconds.
			if ((System.DateTime.Now - this.dtStart).TotalSeconds >= 3.0) {
				this.Enabled = true; // Mono does not close a disabled form
				this.Close();
			}
		}
	}
}
