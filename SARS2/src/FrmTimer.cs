namespace SARS2 {
	/// <summary>
	/// 謎タイマー（分・秒のカウントダウン）。アラームの予告にも使われる。
	/// </summary>
	public class FrmTimer : System.Windows.Forms.Form {
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		public System.Windows.Forms.NumericUpDown numMinutes;
		public System.Windows.Forms.NumericUpDown numSeconds;
		private System.Windows.Forms.Label lblMinutes;
		private System.Windows.Forms.Label lblSeconds;
		private System.Windows.Forms.Button btnGO;
		private System.Windows.Forms.Timer tmrCount;
		/// <summary>
		/// The main window that opened this timer.
		/// </summary>
		public FrmMain mainfrm;
		/// <summary>
		/// For an alarm: the time of day of the alarm, shown when the countdown ends.
		/// </summary>
		public System.TimeSpan alarmtime;
		/// <summary>
		/// true when the timer was opened for a timer.txt alarm.
		/// </summary>
		public bool isAlarm;
		/// <summary>
		/// The moment the countdown reaches zero.
		/// </summary>
		private System.DateTime dtEnd;
		/// <summary>
		/// The window's title before the first GO, put back on each GO.
		/// </summary>
		private string title;

		public FrmTimer() {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			this.isAlarm = false;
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
			this.numMinutes = new System.Windows.Forms.NumericUpDown();
			this.lblMinutes = new System.Windows.Forms.Label();
			this.numSeconds = new System.Windows.Forms.NumericUpDown();
			this.lblSeconds = new System.Windows.Forms.Label();
			this.btnGO = new System.Windows.Forms.Button();
			this.tmrCount = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.numMinutes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSeconds)).BeginInit();
			this.SuspendLayout();
			// 
			// numMinutes
			// 
			this.numMinutes.Location = new System.Drawing.Point(8, 8);
			this.numMinutes.Maximum = new System.Decimal(new int[] {
																	   999,
																	   0,
																	   0,
																	   0});
			this.numMinutes.Name = "numMinutes";
			this.numMinutes.Size = new System.Drawing.Size(48, 19);
			this.numMinutes.TabIndex = 0;
			this.numMinutes.Value = new System.Decimal(new int[] {
																	 3,
																	 0,
																	 0,
																	 0});
			// 
			// lblMinutes
			// 
			this.lblMinutes.Location = new System.Drawing.Point(58, 10);
			this.lblMinutes.Name = "lblMinutes";
			this.lblMinutes.Size = new System.Drawing.Size(20, 16);
			this.lblMinutes.TabIndex = 1;
			this.lblMinutes.Text = "分";
			// 
			// numSeconds
			// 
			this.numSeconds.Location = new System.Drawing.Point(80, 8);
			this.numSeconds.Maximum = new System.Decimal(new int[] {
																	   59,
																	   0,
																	   0,
																	   0});
			this.numSeconds.Name = "numSeconds";
			this.numSeconds.Size = new System.Drawing.Size(40, 19);
			this.numSeconds.TabIndex = 2;
			// 
			// lblSeconds
			// 
			this.lblSeconds.Location = new System.Drawing.Point(122, 10);
			this.lblSeconds.Name = "lblSeconds";
			this.lblSeconds.Size = new System.Drawing.Size(20, 16);
			this.lblSeconds.TabIndex = 3;
			this.lblSeconds.Text = "秒";
			// 
			// btnGO
			// 
			this.btnGO.Location = new System.Drawing.Point(148, 6);
			this.btnGO.Name = "btnGO";
			this.btnGO.Size = new System.Drawing.Size(48, 24);
			this.btnGO.TabIndex = 4;
			this.btnGO.Text = "GO";
			this.btnGO.Click += new System.EventHandler(this.btnGO_Click);
			// 
			// tmrCount
			// 
			this.tmrCount.Interval = 1000;
			this.tmrCount.Tick += new System.EventHandler(this.tmrCount_Tick);
			// 
			// FrmTimer
			// 
			this.AcceptButton = this.btnGO;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(204, 36);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.numMinutes,
																		  this.lblMinutes,
																		  this.numSeconds,
																		  this.lblSeconds,
																		  this.btnGO});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmTimer";
			this.Text = "謎タイマー";
			((System.ComponentModel.ISupportInitialize)(this.numMinutes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSeconds)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Starts (or starts again) the countdown from the minutes and seconds shown. The numbers
		/// count down once a second; at zero the window's title tells the user.
		/// </summary>
		public void btnGO_Click(object sender, System.EventArgs e) {
			if (this.title == null)
				this.title = this.Text;
			this.Text = this.title;
			this.tmrCount.Stop();
			this.dtEnd = System.DateTime.Now
				+ new System.TimeSpan(0, (int)this.numMinutes.Value, (int)this.numSeconds.Value);
			this.tmrCount.Start();
			this.showRest();
		}

		private void tmrCount_Tick(object sender, System.EventArgs e) {
			this.showRest();
		}

		/// <summary>
		/// Shows the time left in the numbers; at zero stops the timer and sets the title.
		/// </summary>
		private void showRest() {
			System.TimeSpan rest = this.dtEnd - System.DateTime.Now;
			// Rounded up to whole seconds, so the numbers reach 0:00 at the end and not a second
			// early.
			int seconds = (int)System.Math.Ceiling(rest.TotalSeconds);
			if (seconds <= 0) {
				this.tmrCount.Stop();
				this.numMinutes.Value = 0;
				this.numSeconds.Value = 0;
				if (this.isAlarm)
					this.Text = this.title + "（" + this.alarmtime.Hours.ToString("00") + ":" + this.alarmtime.Minutes.ToString("00") + " です）";
				else
					this.Text = "時間です";
				this.Activate();
				return;
			}
			this.numMinutes.Value = System.Math.Min(seconds / 60, (int)this.numMinutes.Maximum);
			this.numSeconds.Value = seconds % 60;
		}
	}
}
