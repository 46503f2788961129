/*
 * An About dialog that shows caller-supplied version text above a grid of clickable banner images,
 * each of which opens the address stored in its Tag. The caller must set versiontxt before the
 * form loads, because the Load handler copies it into the text box at that point. On each load, a
 * one-in-three random draw moves the hidden pbALYU banner's image, link and tooltip into the
 * pbHimawari slot. Every visible banner shares one click handler, which launches its Tag and sends
 * any failure to a debug dump.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace SARS2
{
    /// <summary>
    /// FrmAbout の概要の説明です。
    /// </summary>
    public class FrmAbout : System.Windows.Forms.Form
    {
        // バージョンテキスト
        public string versiontxt;

        /// <summary> 閉じるボタンのデザイナー変数 </summary>
        private System.Windows.Forms.Button btnOK;
        public bool isUnyu;

        /// <summary> 説明文欄のデザイナー変数ですよ♪</summary>
        private System.Windows.Forms.TextBox txtMain;

        private System.Windows.Forms.PictureBox pbHepa;

        private System.Windows.Forms.PictureBox pbSF;

        private System.Windows.Forms.PictureBox pbSVG;

        private System.Windows.Forms.PictureBox pbTorleTec;

        private System.Windows.Forms.ToolTip tpAbout;

        private System.Windows.Forms.PictureBox pbHimawari;
        private System.Windows.Forms.PictureBox pbFINE;
        private System.Windows.Forms.PictureBox pbALYU;
        private System.Windows.Forms.PictureBox pbBottle;
        private System.ComponentModel.IContainer components;

        public FrmAbout()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components owns the ToolTip, so disposing it also releases the tooltip.
                if (components != null) 
				{
					components.Dispose();
				}
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( FrmAbout ) );

            /* デザイナー変数の初期化 */
            this.btnOK = new System.Windows.Forms.Button();
            txtMain    = new System.Windows.Forms.TextBox();
            pbHepa     = new System.Windows.Forms.PictureBox();
            pbSF       = new System.Windows.Forms.PictureBox();
            pbSVG      = new System.Windows.Forms.PictureBox();
            pbTorleTec    = new System.Windows.Forms.PictureBox();
            tpAbout    = new System.Windows.Forms.ToolTip( components );
            this.pbHimawari = new System.Windows.Forms.PictureBox();
            this.pbFINE = new System.Windows.Forms.PictureBox();
            this.pbALYU = new System.Windows.Forms.PictureBox();
            this.pbBottle = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Font = new System.Drawing.Font( "MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 128 ) ) );
            this.btnOK.Location = new System.Drawing.Point( 216, 144 );
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size( 200, 40 );
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "閉じる";

            // 
            // txtMain
            // 
            txtMain.AutoSize = false;
            txtMain.BackColor = System.Drawing.Color.Black;
            txtMain.ForeColor = System.Drawing.Color.Lime;
            txtMain.Location = new System.Drawing.Point( 8, 8 );
            txtMain.Multiline = true;
            txtMain.Name = "txtMain";
            txtMain.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtMain.Size = new System.Drawing.Size( 408, 128 );
            txtMain.TabIndex = 4;
            txtMain.Text = "";
            txtMain.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

            // 
            // pbHepa
            // 
            pbHepa.Cursor = System.Windows.Forms.Cursors.Hand;
            pbHepa.Image = ((System.Drawing.Image)(resources.GetObject( "pbHepa.Image" )));
            pbHepa.Location = new System.Drawing.Point( 216, 240 );
            pbHepa.Name = "pbHepa";
            pbHepa.Size = new System.Drawing.Size( 200, 40 );
            pbHepa.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pbHepa.TabIndex = 5;
            pbHepa.TabStop = false;
            pbHepa.Tag = "http://ssp.shillest.net/heper/";
            tpAbout.SetToolTip( pbHepa, "へパ。" );
            pbHepa.Click += new System.EventHandler( this.Banner_Click );

            // 
            // pbSF
            // 
            pbSF.Cursor = System.Windows.Forms.Cursors.Hand;
            pbSF.Image = ((System.Drawing.Image)(resources.GetObject( "pbSF.Image" )));
            pbSF.Location = new System.Drawing.Point( 8, 240 );
            pbSF.Name = "pbSF";
            pbSF.Size = new System.Drawing.Size( 200, 40 );
            pbSF.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pbSF.TabIndex = 5;
            pbSF.TabStop = false;
            pbSF.Tag = "http://illustrator-one.example/";
            tpAbout.SetToolTip( pbSF, "由加の絵ありがとう。" );
            pbSF.Click += new System.EventHandler( this.Banner_Click );
            // 
            // pbSVG
            // 
            pbSVG.Cursor = System.Windows.Forms.Cursors.Hand;
            pbSVG.Image = ((System.Drawing.Image)(resources.GetObject( "pbSVG.Image" )));
            pbSVG.Location = new System.Drawing.Point( 8, 192 );
            pbSVG.Name = "pbSVG";
            pbSVG.Size = new System.Drawing.Size( 200, 40 );
            pbSVG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pbSVG.TabIndex = 5;
            pbSVG.TabStop = false;
            pbSVG.Tag = "http://sakura.nanika.jp/sstpviewer/svg/svg_doc.html";
            tpAbout.SetToolTip( pbSVG, "SVGのすべてのはじまり" );
            pbSVG.Click += new System.EventHandler( this.Banner_Click );

            // 
            // pbTorleTec
            // 
            pbTorleTec.Cursor = System.Windows.Forms.Cursors.Hand;
            pbTorleTec.Image = ((System.Drawing.Image)(resources.GetObject( "pbTorleTec.Image" )));
            pbTorleTec.Location = new System.Drawing.Point( 8, 144 );
            pbTorleTec.Name = "pbTorleTec";
            pbTorleTec.Size = new System.Drawing.Size( 200, 40 );
            pbTorleTec.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pbTorleTec.TabIndex = 5;
            pbTorleTec.TabStop = false;
            pbTorleTec.Tag = "http://distributor.example/";
            tpAbout.SetToolTip( pbTorleTec, "配布元" );
            pbTorleTec.Click += new System.EventHandler( this.Banner_Click );
            // 
            // pbHimawari
            // 
            this.pbHimawari.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbHimawari.Image = ( (System.Drawing.Image)( resources.GetObject( "pbHimawari.Image" ) ) );
            this.pbHimawari.Location = new System.Drawing.Point( 8, 288 );
            this.pbHimawari.Name = "pbHimawari";
            this.pbHimawari.Size = new System.Drawing.Size( 200, 40 );
            this.pbHimawari.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbHimawari.TabIndex = 6;
            this.pbHimawari.TabStop = false;
            this.pbHimawari.Tag = "http://illustrator-two.example/index.htm";
            tpAbout.SetToolTip( pbHimawari, "ミナト先生の絵ありがとう。" );
            this.pbHimawari.Click += new System.EventHandler( this.Banner_Click );
            // 
            // pbFINE
            // 
            this.pbFINE.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbFINE.Image = ( (System.Drawing.Image)( resources.GetObject( "pbFINE.Image" ) ) );
            this.pbFINE.Location = new System.Drawing.Point( 216, 192 );
            this.pbFINE.Name = "pbFINE";
            this.pbFINE.Size = new System.Drawing.Size( 200, 40 );
            this.pbFINE.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbFINE.TabIndex = 7;
            this.pbFINE.TabStop = false;
            this.pbFINE.Tag = "http://spec-author.example/";
            tpAbout.SetToolTip( pbFINE, "FINE規格ありがとう。" );
            this.pbFINE.Click += new System.EventHandler( this.Banner_Click );
            // 
            // pbALYU
            // 
            this.pbALYU.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbALYU.Image = ( (System.Drawing.Image)( resources.GetObject( "pbALYU.Image" ) ) );
            this.pbALYU.Location = new System.Drawing.Point( 192, 80 );
            this.pbALYU.Name = "pbALYU";
            this.pbALYU.Size = new System.Drawing.Size( 200, 40 );
            this.pbALYU.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbALYU.TabIndex = 6;
            this.pbALYU.TabStop = false;
            this.pbALYU.Tag = "http://illustrator-two.example/atoti/index2.htm";
            tpAbout.SetToolTip( pbALYU, "アレなバナー。" );
            this.pbALYU.Visible = false;
            // 
            // pbBottle
            // 
            this.pbBottle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbBottle.Image = ( (System.Drawing.Image)( resources.GetObject( "pbBottle.Image" ) ) );
            this.pbBottle.Location = new System.Drawing.Point( 216, 288 );
            this.pbBottle.Name = "pbBottle";
            this.pbBottle.Size = new System.Drawing.Size( 200, 40 );
            this.pbBottle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbBottle.TabIndex = 5;
            this.pbBottle.TabStop = false;
            this.pbBottle.Tag = "http://bottle.mikage.to/";
            tpAbout.SetToolTip( this.pbBottle, "すべてはここから" );
            this.pbBottle.Click += new System.EventHandler( this.Banner_Click );
            // 
            // FrmAbout
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, 12 );
            this.ClientSize = new System.Drawing.Size( 426, 334 );
            this.Controls.Add( this.pbFINE );
            this.Controls.Add( this.pbHimawari );
            this.Controls.Add( pbHepa );
            this.Controls.Add( this.btnOK );
            this.Controls.Add( pbSF );
            this.Controls.Add( pbSVG );
            this.Controls.Add( pbBottle );
            this.Controls.Add( pbTorleTec );
            this.Controls.Add( this.pbALYU );
            this.Controls.Add( txtMain );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAbout";
            this.ShowInTaskbar = false;
            this.Text = "このプログラムについて";
            this.Load += new System.EventHandler( this.frmAbout_Load );
            this.ResumeLayout( false );

        }
        #endregion

        private void frmAbout_Load(object sender, System.EventArgs e)
        {
            // 表示内容を構築
            txtMain.Text = versiontxt;

            // ユニュー最終出撃イベント
            Random rand = new Random();
            // Next(3) returns 0, 1 or 2, so the swap happens on about one load in three.
            if ( rand.Next( 3 ) == 0 )
            {
                // pbALYU stays hidden and has no Click handler. Its data is shown through
                // pbHimawari, whose existing handler then opens pbALYU's link.
                this.pbHimawari.Image = this.pbALYU.Image;
                this.pbHimawari.Tag   = this.pbALYU.Tag;
                tpAbout.SetToolTip( pbHimawari, tpAbout.GetToolTip( pbALYU ) );
            }
        }

        #region Banner_Click(sender, e) -- バナークリック関数
        /// <summary>
        /// バナーをクリックしたら洒落にならんスピードでリンク先のHPが立ち上がる。
        /// </summary>
        private void Banner_Click(object sender, System.EventArgs e)
        {
            PictureBox pbx = (PictureBox)sender;
            try
            {
                // Launching an address string this way hands it to the shell's default handler,
                // such as the browser.
                Process.Start( pbx.Tag.ToString() );
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the dialog stays open.
                YCommon.Debug.DumpException( ex );
            }
        }
        #endregion
    }
}
