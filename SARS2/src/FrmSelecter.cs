/*
 * A picker window for surfaces: the Load handler reads the public location, size, selectedindex
 * and isFit fields, so they must be set before the form is first shown. The user then picks by
 * clicking the picture or pressing Return, which writes selectedindex and surfaceno and sets
 * DialogResult to OK, while Escape sets Cancel. View menu handlers only change display styles on
 * svgpicMain, and the menu's Popup event rebuilds the check marks from those styles. File, Save
 * writes the picture to a path chosen in a save dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SARS2 {
	/// <summary>
	/// サーフィスセレクタのフォーム
	/// </summary>
	public class FrmSelecter : System.Windows.Forms.Form {
		#region Fields
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Read at load to preset the picture's selection, then overwritten with the chosen sprite
		/// number.
		/// </summary>
		public int selectedindex;
		/// <summary>
		/// Stays -1 until a surface is chosen by click or Return.
		/// </summary>
		public int surfaceno = SVG.SVGDef.NOSURFACE;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuView;
		private System.Windows.Forms.MenuItem menuViewSurface;
		private System.Windows.Forms.MenuItem menuViewSprite;
		private System.Windows.Forms.MenuItem menuViewSurfaceHide;
		private System.Windows.Forms.MenuItem menuViewSurfaceOne;
		private System.Windows.Forms.MenuItem menuViewSurfaceAll;
		private System.Windows.Forms.MenuItem menuViewSpriteHide;
		private System.Windows.Forms.MenuItem menuViewSpriteShow;
		private System.Windows.Forms.MenuItem menuFit;
		/// <summary>
		/// Read only in the Load handler; size is applied as the client size, so the outer window
		/// ends up larger by the border and menu.
		/// </summary>
		public System.Drawing.Point location;
		public System.Drawing.Size size;
		/// <summary>
		/// Public so the caller can give it an image; menuFit_Click does nothing while its
		/// SVGBitmap is null.
		/// </summary>
		public SVG.SVGPicture svgpicMain;
		private MenuItem menuViewSeq;
		/// <summary>
		/// When true, the form is sized to the image at load.
		/// </summary>
		public bool isFit;
		private MenuItem menuViewSeqNo;
		private MenuItem menuViewSeqOnCursor;
		private MenuItem menuViewSeqAll;
		private MenuItem menuFile;
		private MenuItem menuFileSave;
		private SaveFileDialog sFDMain;
		public FrmMain parent;

		#endregion

		#region Constructor, Destructor

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FrmSelecter() {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			
			this.isFit = false;
		}	// FrmSelecter


		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if(disposing) {
				if (this.components != null) {
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}	// Dispose

		#endregion

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmSelecter));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuFileSave = new System.Windows.Forms.MenuItem();
			this.menuView = new System.Windows.Forms.MenuItem();
			this.menuViewSurface = new System.Windows.Forms.MenuItem();
			this.menuViewSurfaceHide = new System.Windows.Forms.MenuItem();
			this.menuViewSurfaceOne = new System.Windows.Forms.MenuItem();
			this.menuViewSurfaceAll = new System.Windows.Forms.MenuItem();
			this.menuViewSprite = new System.Windows.Forms.MenuItem();
			this.menuViewSpriteHide = new System.Windows.Forms.MenuItem();
			this.menuViewSpriteShow = new System.Windows.Forms.MenuItem();
			this.menuViewSeq = new System.Windows.Forms.MenuItem();
			this.menuViewSeqNo = new System.Windows.Forms.MenuItem();
			this.menuViewSeqOnCursor = new System.Windows.Forms.MenuItem();
			this.menuViewSeqAll = new System.Windows.Forms.MenuItem();
			this.menuFit = new System.Windows.Forms.MenuItem();
			this.svgpicMain = new SVG.SVGPicture();
			this.sFDMain = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuFile,
																					  this.menuView});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuFileSave});
			this.menuFile.Text = "ファイル(&F)";
			// 
			// menuFileSave
			// 
			this.menuFileSave.Index = 0;
			this.menuFileSave.Text = "保存(&S)";
			this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Click);
			// 
			// menuView
			// 
			this.menuView.Index = 1;
			this.menuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuViewSurface,
																					 this.menuViewSprite,
																					 this.menuViewSeq,
																					 this.menuFit});
			this.menuView.Text = "表示(&V)";
			this.menuView.Popup += new System.EventHandler(this.menuView_Popup);
			// 
			// menuViewSurface
			// 
			this.menuViewSurface.Index = 0;
			this.menuViewSurface.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuViewSurfaceHide,
																							this.menuViewSurfaceOne,
																							this.menuViewSurfaceAll});
			this.menuViewSurface.Text = "サーフィス番号(&F)";
			// 
			// menuViewSurfaceHide
			// 
			this.menuViewSurfaceHide.Index = 0;
			this.menuViewSurfaceHide.RadioCheck = true;
			this.menuViewSurfaceHide.Text = "表示しない(&H)";
			this.menuViewSurfaceHide.Click += new System.EventHandler(this.menuViewSurfaceHide_Click);
			// 
			// menuViewSurfaceOne
			// 
			this.menuViewSurfaceOne.Index = 1;
			this.menuViewSurfaceOne.RadioCheck = true;
			this.menuViewSurfaceOne.Text = "１つだけ表示(&O)";
			this.menuViewSurfaceOne.Click += new System.EventHandler(this.menuViewSurfaceOne_Click);
			// 
			// menuViewSurfaceAll
			// 
			this.menuViewSurfaceAll.Index = 2;
			this.menuViewSurfaceAll.RadioCheck = true;
			this.menuViewSurfaceAll.Text = "全て表示(&A)";
			this.menuViewSurfaceAll.Click += new System.EventHandler(this.menuViewSurfaceAll_Click);
			// 
			// menuViewSprite
			// 
			this.menuViewSprite.Index = 1;
			this.menuViewSprite.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuViewSpriteHide,
																							this.menuViewSpriteShow});
			this.menuViewSprite.Text = "スプライト番号(&S)";
			// 
			// menuViewSpriteHide
			// 
			this.menuViewSpriteHide.Index = 0;
			this.menuViewSpriteHide.RadioCheck = true;
			this.menuViewSpriteHide.Text = "表示しない(&H)";
			this.menuViewSpriteHide.Click += new System.EventHandler(this.menuViewSpriteHide_Click);
			// 
			// menuViewSpriteShow
			// 
			this.menuViewSpriteShow.Index = 1;
			this.menuViewSpriteShow.RadioCheck = true;
			this.menuViewSpriteShow.Text = "表示する(&S)";
			this.menuViewSpriteShow.Click += new System.EventHandler(this.menuViewSpriteShow_Click);
			// 
			// menuViewSeq
			// 
			this.menuViewSeq.Index = 2;
			this.menuViewSeq.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuViewSeqNo,
																						this.menuViewSeqOnCursor,
																						this.menuViewSeqAll});
			this.menuViewSeq.Text = "シーケンシャルスプライト(&Q)";
			// 
			// menuViewSeqNo
			// 
			this.menuViewSeqNo.Index = 0;
			this.menuViewSeqNo.RadioCheck = true;
			this.menuViewSeqNo.Text = "停止(&S)";
			this.menuViewSeqNo.Click += new System.EventHandler(this.menuViewSeqNo_Click);
			// 
			// menuViewSeqOnCursor
			// 
			this.menuViewSeqOnCursor.Index = 1;
			this.menuViewSeqOnCursor.RadioCheck = true;
			this.menuViewSeqOnCursor.Text = "カーソル上(&C)";
			this.menuViewSeqOnCursor.Click += new System.EventHandler(this.menuViewSeqOnCursor_Click);
			// 
			// menuViewSeqAll
			// 
			this.menuViewSeqAll.Index = 2;
			this.menuViewSeqAll.RadioCheck = true;
			this.menuViewSeqAll.Text = "全部(&F)";
			this.menuViewSeqAll.Click += new System.EventHandler(this.menuViewSeqAll_Click);
			// 
			// menuFit
			// 
			this.menuFit.Index = 3;
			this.menuFit.Text = "SVG画像にサイズを合わせる";
			this.menuFit.Click += new System.EventHandler(this.menuFit_Click);
			// 
			// svgpicMain
			// 
			this.svgpicMain.AutoScroll = true;
			this.svgpicMain.BackColor = System.Drawing.SystemColors.ControlText;
			this.svgpicMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.svgpicMain.isDrawAlias = false;
			this.svgpicMain.Location = new System.Drawing.Point(0, 0);
			this.svgpicMain.Name = "svgpicMain";
			this.svgpicMain.selectedIndex = -1;
			this.svgpicMain.SeqAnimeStyle = SVG.SEQANIMESTYLE.STOP;
			this.svgpicMain.Size = new System.Drawing.Size(292, 273);
			this.svgpicMain.SpriteNumberStyle = SVG.SPRITESTYLE.HIDE;
			this.svgpicMain.SurfaceNumberStyle = SVG.FACESTYLE.HIDE;
			this.svgpicMain.SVGBitmap = null;
			this.svgpicMain.SVGDef = null;
			this.svgpicMain.TabIndex = 0;
			this.svgpicMain.SelectPicture += new SVG.SVGPicture.SelectHandler(this.SelectPicture);
			// 
			// sFDMain
			// 
			this.sFDMain.DefaultExt = "png";
			this.sFDMain.Filter = "PNG形式(*.png)|*.png|JPG形式(*.jpg)|*.jpg|GIF形式(*.gif)|*.gif|BMP形式(*.bmp)|*.bmp";
			this.sFDMain.RestoreDirectory = true;
			this.sFDMain.Title = "保存ファイルを指定";
			// 
			// FrmSelecter
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.svgpicMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Name = "FrmSelecter";
			this.Text = "サーフィスセレクタ";
			this.Load += new System.EventHandler(this.FrmSelecter_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region イベントハンドラ

		#region FrmSelecter_Load : フォームがシステムにロードされるとき
		/// <summary>
		/// フォームが初期化され，最初に表示される直前に発生します。
		/// </summary>
		private void FrmSelecter_Load(object sender, System.EventArgs e) {
			System.Drawing.Point	prevPos;

			prevPos       = this.Location;
			// The requested position and size are applied first; the old position comes back only
			// if the whole window would fall outside this screen's working area.
			this.Location = this.location;
			this.ClientSize = this.size;
			// Copied into the picture so the first highlight matches the caller's choice; Return
			// later reads the picture's value back.
			this.svgpicMain.selectedIndex = this.selectedindex;
			
			// Uses the outer Size, so the test includes the border and menu, not only the client
			// area.
			System.Drawing.Rectangle rect = new Rectangle(this.Location,this.Size);
			// Uses the screen the form is on, unlike menuFit_Click, which measures against the
			// primary screen.
			Rectangle workingArea = System.Windows.Forms.Screen.GetWorkingArea(this);

			// Contains needs the whole window inside: with a 1920x1040 area, a 300-wide window at
			// x 1800 ends at 2100, so the old position is restored while the new size stays.
			if(!workingArea.Contains(rect)) {
				this.Location = prevPos;
			}

			// A client area under 64 pixels in either direction counts as unusable and is
			// refitted; menuFit_Click ignores its arguments, so nulls are fine.
			if(this.ClientRectangle.Width < 64 ||
				this.ClientRectangle.Height < 64 ||
				this.isFit) {
				// The fit runs after the position check, so that check used the requested size,
				// not the fitted one.
				this.menuFit_Click(null, null);
			}
		}
		#endregion

		#region SelectPicture : サーフィスのクリック時
		/// <summary>
		/// サーフィスのクリック時
		/// </summary>
		private void SelectPicture(object sender, SVG.SVGPicture.SelectEventArgs e) {
			// The clicked sprite number replaces the preset index, and the surface number is
			// stored separately; callers read both after the dialog returns.
			this.selectedindex = e.spriteno;
			this.surfaceno = e.surfaceno;

			// Setting DialogResult closes the form when it was shown with ShowDialog.
			this.DialogResult = DialogResult.OK;
		}
		#endregion

		#region ProcessDialogKey : キーの押し下げ
		protected override bool ProcessDialogKey(Keys keyData) {
			if(keyData == Keys.Escape) {
				// Escape leaves selectedindex and surfaceno as they were, so a caller can see the
				// preset index even on Cancel.
				this.DialogResult = DialogResult.Cancel;
			}
			if(keyData == Keys.Return) {
				// Return takes whatever the picture has highlighted, so it can hand back -1 if
				// nothing is selected.
				this.selectedindex = this.svgpicMain.selectedIndex;
				// The face comes from the picture's own selection, not from any click event.
				this.surfaceno = this.svgpicMain.selectedFace;
				this.DialogResult = DialogResult.OK;
			}
			// The key still goes to the base class after the result is set.
			return base.ProcessDialogKey(keyData);
		}
		#endregion

		#region menuViewSurfaceHide_Click : サーフィス番号->表示しない
		private void menuViewSurfaceHide_Click(object sender, System.EventArgs e) {
			this.svgpicMain.SurfaceNumberStyle =  SVG.FACESTYLE.HIDE;
		}
		#endregion

		#region menuViewSurfaceOne_Click : サーフィス番号->１つだけ表示
		private void menuViewSurfaceOne_Click(object sender, System.EventArgs e) {
			this.svgpicMain.SurfaceNumberStyle =  SVG.FACESTYLE.ONE;
		}
		#endregion

		#region menuViewSurfaceAll_Click : サーフィス番号->すべて表示
		private void menuViewSurfaceAll_Click(object sender, System.EventArgs e) {
			this.svgpicMain.SurfaceNumberStyle =  SVG.FACESTYLE.ALL;
		}
		#endregion

		#region menuViewSpriteHide_Click : スプライト番号->表示しない
		private void menuViewSpriteHide_Click(object sender, System.EventArgs e) {
			this.svgpicMain.SpriteNumberStyle = SVG.SPRITESTYLE.HIDE;
		}
		#endregion

		#region menuViewSpriteShow_Click : スプライト番号->表示する
		private void menuViewSpriteShow_Click(object sender, System.EventArgs e) {
			this.svgpicMain.SpriteNumberStyle = SVG.SPRITESTYLE.SHOW;
		}
		#endregion

		#region menuFit_Click : SVG画像にフォームのサイズをあわせる
		private void menuFit_Click(object sender, System.EventArgs e) {
			// Without a bitmap the form keeps the size set in Load, even when that size is under
			// 64 pixels.
			if(this.svgpicMain != null && this.svgpicMain.SVGBitmap != null) {
				this.ClientSize = this.svgpicMain.SVGBitmap.Size;
				// Limits use the primary screen, not the screen the form is on; a 400x2000 image
				// on a 1040-high area gives Height 1040, Top 0, Width 430.
				if(this.Size.Height > Screen.PrimaryScreen.WorkingArea.Height) {
					this.Top = 0;
					this.Height = Screen.PrimaryScreen.WorkingArea.Height;
					// The width is recomputed here from the image, and the width check below then
					// runs on this new value, so a wide and tall image is clamped in both
					// directions.
					this.Width = svgpicMain.SVGBitmap.Width + 30;
				}
				if(this.Size.Width > Screen.PrimaryScreen.WorkingArea.Width) {
					this.Left = 0;
					this.Width = Screen.PrimaryScreen.WorkingArea.Width;
				}
			}
		}
		#endregion

		#region menuViewSeqNo_Click : シーケンシャルスプライト->停止
		private void menuViewSeqNo_Click(object sender, EventArgs e) {
			this.svgpicMain.SeqAnimeStyle = SVG.SEQANIMESTYLE.STOP;
		}
		#endregion

		#region menuViewSeqOnCursor_Click : シーケンシャルスプライト->カーソル上
		private void menuViewSeqOnCursor_Click(object sender, EventArgs e) {
			this.svgpicMain.SeqAnimeStyle = SVG.SEQANIMESTYLE.ONCURSOR;
		}
		#endregion

		#region menuViewSeqAll_Click : シーケンシャルスプライト->全部
		private void menuViewSeqAll_Click(object sender, EventArgs e) {
			this.svgpicMain.SeqAnimeStyle = SVG.SEQANIMESTYLE.ALLSPRITE;
		}
		#endregion

		#region menuView_Popup : 表示メニュー->ポップアップ
		/// <summary>
		/// Checks are rebuilt from the picture's current styles each time the menu opens, so the
		/// click handlers only set the style.
		/// </summary>
		private void menuView_Popup(object sender, EventArgs e) {
			// None of the three switches has a default, so a style value not listed leaves that
			// group's checks as they were.
			switch(this.svgpicMain.SurfaceNumberStyle) {
				case SVG.FACESTYLE.HIDE:
					this.menuViewSurfaceHide.Checked = true;
					this.menuViewSurfaceOne.Checked  = false;
					this.menuViewSurfaceAll.Checked  = false;
					break;
				case SVG.FACESTYLE.ONE:
					this.menuViewSurfaceHide.Checked = false;
					this.menuViewSurfaceOne.Checked  = true;
					this.menuViewSurfaceAll.Checked  = false;
					break;
				case SVG.FACESTYLE.ALL:
					this.menuViewSurfaceHide.Checked = false;
					this.menuViewSurfaceOne.Checked  = false;
					this.menuViewSurfaceAll.Checked  = true;
					break;
			}

			switch(this.svgpicMain.SpriteNumberStyle) {
				case SVG.SPRITESTYLE.HIDE:
					this.menuViewSpriteHide.Checked = true;
					this.menuViewSpriteShow.Checked = false;
					break;
				case SVG.SPRITESTYLE.SHOW:
					this.menuViewSpriteHide.Checked = false;
					this.menuViewSpriteShow.Checked = true;
					break;
			}
			// Mirrors the two switches above; each case sets exactly one radio item in its group.
			switch(this.svgpicMain.SeqAnimeStyle) {
				case SVG.SEQANIMESTYLE.STOP:
					this.menuViewSeqNo.Checked = true;
					this.menuViewSeqOnCursor.Checked = false;
					this.menuViewSeqAll.Checked = false;
					break;
				case SVG.SEQANIMESTYLE.ONCURSOR:
					this.menuViewSeqNo.Checked = false;
					this.menuViewSeqOnCursor.Checked = true;
					this.menuViewSeqAll.Checked = false;
					break;
				case SVG.SEQANIMESTYLE.ALLSPRITE:
					this.menuViewSeqNo.Checked = false;
					this.menuViewSeqOnCursor.Checked = false;
					this.menuViewSeqAll.Checked = true;
					break;
			}

		}
		#endregion

		#region menuFileSave_Click : ファイルメニュー->保存
		private void menuFileSave_Click(object sender, EventArgs e) {
			// RestoreDirectory puts the process's current directory back after the dialog closes,
			// so browsing here does not change later relative paths.
			DialogResult res = this.sFDMain.ShowDialog();
			// A cancelled dialog writes nothing.
			if(res != DialogResult.OK) {
				return;
			}
			// Only the file name is passed on; the filter entry picked in the dialog is not, so
			// any choice of format is left to SavePicture.
			this.svgpicMain.SavePicture(sFDMain.FileName);
		}
		#endregion

		#endregion
	}	// FrmSelecter
}
