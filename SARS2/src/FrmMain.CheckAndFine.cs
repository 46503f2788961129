/*
 * Sends a script to a checking or sending channel: an optional clipboard copy, then an external
 * client window, Direct SSTP with conflict retries, or a FINE SSTP message to another application.
 * It also keeps this window listed in the shared "Fine" file-mapping object, builds the help
 * menu's link entries from link.txt, steps sequential surface animations on a timer, and holds
 * small UI helpers. initAnime fills animbmp, seqsets and seqno, which anime reads on every tick.
 * btnFineConfig_Click creates and refreshes fineclientfmo and fills cboSendTo, and FINEMessageSend
 * later reads both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using YCommon;

namespace SARS2
{
	public partial class FrmMain:Form
	{
		/// <summary>
		/// Sequential layout keeps dwData, cbData and lpData in the order of the Win32
		/// COPYDATASTRUCT carried by WM_COPYDATA. Warning 649 is muted because no managed code
		/// assigns these fields.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct COPYDATASTRUCT
		{
#pragma warning disable 649
			public System.IntPtr dwData;
			public int cbData;
			public System.IntPtr lpData;
#pragma warning restore 649
		}
		
		public void Check(string script, string ifghost,string unyuname)
		{
			// Only the clipboard copy is rewritten; the check channel below still receives the
			// unchanged script.
			if (coption.CheckCopyClipboard) {
				string txt=script;
				if (coption.ReplaceHUOnCheck) {
					txt=System.Text.RegularExpressions.Regex.Replace(txt,@"([^\\])\\h","$1\\0");
					txt=System.Text.RegularExpressions.Regex.Replace(txt,@"([^\\])\\u","$1\\1");
				}
				
				if (coption.DeleteYenEOnCheck) {
					// Removes \e under the same rule, keeping the preceding character.
					txt=System.Text.RegularExpressions.Regex.Replace(txt,@"([^\\])\\e","$1");
				}
				
				setclipboard(txt);
			}
			
			switch(coption.CheckMethod){
				case "Client":
				// Any unrecognised CheckMethod value falls through to the client path.
				default:
					Client c;
					if (coption.ClientTitle==null || coption.ClientTitle=="") {
						c=new Client(debug);
					}else{
						c=new Client(coption.ClientTitle,debug);
					}
					bool ret=c.Check(script,ifghost);
					if(!ret){
						debug.Message("Client Error","クライアントでの確認に失敗しました。",this);
					}
					break;
				case "DSSTP":
					dsstp.Update();
					int count=0;
					bool sending=true;
					// Only Conflict is retried, 100 ms apart, and the loop gives up at the tenth
					// conflict, so there are at most ten sends. Any other result that is not Sent
					// stops the loop at once with a message.
					while(sending){
						SSTPLib.SSTPResult res=dsstp.Send14("SARS2",ifghost,script,null,true);
						switch(res){
							case SSTPLib.SSTPResult.Sent:
								sending=false;
								break;
							case SSTPLib.SSTPResult.Conflict:
								count++;
								if(count>=10){
									debug.Message("DSSTP Error","DSSTP送信失敗:Conflict回数オーバー",this);
									sending=false;
									break;
								}
								Thread.Sleep(100);
								break;
							default:
								debug.Message("DSSTP Error","DSSTP送信失敗:"+res.ToString(),this);
								sending=false;
								break;
						}
					}
					break;
				case "FINE":
					FINECheck(script,ifghost,unyuname);
					break;
			}
			// isAprilFoolDone is a form field, so aprilFool runs once, after the first check made
			// by this form instance.
			if(!isAprilFoolDone){
				isAprilFoolDone=true;
				aprilFool();
			}
		}
		
		private void switchShowMode()
		{
			switch(coption.ShowMode){
				case SHOWMODE_TEIKEILIST:
					lstTeikei.Visible=true;
					txtSubScript.Visible=false;
					break;
				case SHOWMODE_SUBSCRIPT:
					lstTeikei.Visible=false;
					txtSubScript.Visible=true;
					// On the SVG tab, rebuildScript runs before txtScript is copied, so the copy
					// is taken after the rebuild.
					if(tabMain.SelectedTab==tpSVG){
						rebuildScript();
					}
					txtSubScript.Text=txtScript.Text;
					break;
			}
		}

		private void loadLinkMenu()
		{
			//リンクメニュー読み込み
			string linkdatapath=PathChanger.Relative2Absolute(Application.StartupPath + "/", "link.txt");
			FileInfo fi=null;
			StreamReader sr=null;
			
			// Each link.txt line, read as Shift-JIS, is tab-separated into name, link and an
			// optional icon index. A line with fewer than two fields becomes a separator.
			List<LinkMenu> linklist=new List<LinkMenu>();
			
			System.IntPtr hInst = System.Runtime.InteropServices.Marshal.GetHINSTANCE ( Assembly.GetExecutingAssembly().GetModules()[0] ) ;//自分のプロセスのハンドルを得る。

			// ipos is shared by every ExtractAssociatedIcon call, passed by reference and never
			// reset per line. A line without a third field therefore reuses the value left by
			// earlier calls, and an unparsable third field sets it to 0.
			int ipos = 0;
			System.IntPtr hIcon=System.IntPtr.Zero;
			System.IntPtr hIconURL=System.IntPtr.Zero;
			
			
			//「このプログラムについて...」の空メニューを作る
			this.menuHelp.MenuItems.Clear();
			ImageMenuItem itemHelp=new ImageMenuItem("このプログラムについて...(&A)");
			itemHelp.Click+=new EventHandler(this.menuHelpAbout_Click);
			IntPtr hIconMine = ExtractAssociatedIcon(hInst,Application.ExecutablePath,ref ipos);
			itemHelp.Image=Icon.FromHandle(hIconMine).ToBitmap();
			menuHelp.MenuItems.Add(itemHelp);
			menuHelp.MenuItems.Add(new MenuItem("-"));
			
			//URLアイコンテスト
			try{
				// An empty .url file is created and deleted only to read the icon Windows
				// associates with URL files. Every http link reuses that handle, so if this step
				// fails hIconURL stays zero and those links are dropped later.
				string tmpURLPath=Application.StartupPath+"\\sars2test4url.url";
				FileStream fs=File.Create(tmpURLPath);
				fs.Close();
				hIconURL=ExtractAssociatedIcon(hInst,tmpURLPath,ref ipos);
				File.Delete(tmpURLPath);
			}catch(Exception ex){
				debug.Warning("URLファイルのテストに失敗しました："+ex.Message);
			}
			
			
			try{
				fi=new FileInfo(linkdatapath);
				sr=new StreamReader(fi.Open(FileMode.Open,FileAccess.Read,FileShare.ReadWrite),Encoding.GetEncoding("Shift-JIS"));
				string line;
				while((line=sr.ReadLine())!=null){
					string[] items=line.Split('\t');
					if(items.Length>=2){
						LinkMenu item=new LinkMenu();
						item.menuname=items[0];
						item.link=items[1];
						if(items.Length>=3){
							if(!int.TryParse(items[2],out ipos)){
								debug.Warning("アイコン読み込みに失敗しました");
							}
						}
						// A link starting with "http" in any letter case counts as a URL. Every
						// other link is resolved against the startup folder and stored as an
						// absolute path.
						if (item.link.ToLower().StartsWith("http")) {
							hIcon=hIconURL;
						}else{
							string linkpath=PathChanger.Relative2Absolute(Application.StartupPath + "/", item.link);
							item.link=linkpath;
							if(File.Exists(linkpath)){
								hIcon=ExtractAssociatedIcon(hInst,item.link,ref ipos);
							}else{
								hIcon=IntPtr.Zero;
							}
						}
						
						// Entries with no icon handle, such as a missing file or a failed URL
						// test, are left out of the menu entirely.
						if(hIcon!=IntPtr.Zero){
							item.icon=Icon.FromHandle(hIcon);
							linklist.Add(item);
						}
					}else{
						LinkMenu item=new LinkMenu();
						item.menuname="_separator_";
						linklist.Add(item);
					}
				}
			}catch(Exception ex){
				debug.Warning("リンクメニューファイルの読み込みに失敗しました："+ex.Message);
			}finally{
				if(sr!=null)sr.Close();
			}
			
			
			//画面上の高さを求める
			linkmenus=linklist.ToArray();
			// A column holds working-area height / 32 items. With a 1040 px working area that
			// gives 32, and an item starts a new column whenever the menu already holds a multiple
			// of 32 items, counting the About item and separators.
			int itemsPerColumn=Screen.GetWorkingArea(this).Height / 32;
			
			for(int i=0;i<linkmenus.Length;i++){
				if(linkmenus[i].menuname=="_separator_"){
					MenuItem sep=new MenuItem();
					sep.Text="-";
					menuHelp.MenuItems.Add(sep);
				}else{
					ImageMenuItem m=new ImageMenuItem(linkmenus[i].menuname);
					m.Image=linkmenus[i].icon.ToBitmap();
					m.Click+=new System.EventHandler(LinkMenu_Click);
					if((menuHelp.MenuItems.Count % itemsPerColumn)==0){
						m.Break=true;
					}
					menuHelp.MenuItems.Add(m);
				}
			}
		}
		
		/// <summary>
		/// Runs once per tick. Loop index -1 stands for picFirstSurface and firstSurface, and 0
		/// upward for picSurfaces and scriptsets. A counter n of 0 or more reads animationset[n]
		/// only for the codes -2 and -666 and shows animbmp[spriteid][n+1]. Slot 0 holds the
		/// resting frame.
		/// </summary>
		private void anime()
		{
			if(goption.SequentialAnimeStyle==SVG.SEQANIMESTYLE.DISABLE)return;
			if(tabMain.SelectedTab!=this.tpSVG)return;
			if(this.animbmp==null)return;
			
			
			//-1=firstSurface
			for(int sfno=-1;sfno<this.scriptsets.Count;sfno++){
				int spriteid=-1;
				ScriptSet ss=null;
				if(sfno!=-1){
					ss=scriptsets[sfno];
					spriteid=svg.GetSpriteId(ss.surfaceno);
				}else{
					spriteid=this.svg.GetSpriteId(this.firstSurface);
				}
				
				
				if(spriteid!=-1 && seqsets.ContainsKey(spriteid)){
					SVG.SequentialSet seqset=seqsets[spriteid];
					
					
					PictureBox target = null;
					if(sfno!=-1){
						target=this.picSurfaces[sfno];
					}else{
						target=this.picFirstSurface;
					}
					
					
					// ACTIVE animates every box. INVOLVE animates only the selected script set and
					// the first surface. Every other case takes the stop branch.
					if(goption.SequentialAnimeStyle==SVG.SEQANIMESTYLE.ACTIVE ||
					  ( goption.SequentialAnimeStyle==SVG.SEQANIMESTYLE.INVOLVE &&
					   sfno==selectedIndex )  ||
					  ( goption.SequentialAnimeStyle==SVG.SEQANIMESTYLE.INVOLVE &&
					   sfno==-1 )  ){
						//動かす
						int anime=-999;
						if(seqno[spriteid]>=0){
							anime=seqset.animationset[seqno[spriteid]];
						}
						
						// After -2 the counter is negative, so nothing is drawn until the pause
						// below runs out. After -666 the counter is 0, so frame 1 is drawn on this
						// same tick.
						if(anime!=-999){
							if(anime==-2){
								seqno[spriteid]=-21;//sacw対応。一つしかないパターンに止める。
							}else if(anime==-666){//破壊神
								seqno[spriteid]=0;//ストップ
							}
						}
						
						if(anime!=-999 && seqno[spriteid]>=0){
							Bitmap bmp=this.animbmp[spriteid][(seqno[spriteid]+1)];
							if(bmp!=null){
								target.Image=bmp;
							}
							if(sfno!=-1){
								// dirtyflag records that an animation frame replaced this box's
								// image, so the stop branch restores frame 0 once rather than on
								// every tick.
								ss.dirtyflag=true;
							}
						}
					}else{
						//止める
						if(sfno!=-1 && ss.dirtyflag){
							Bitmap bmp=this.animbmp[spriteid][0];
							if(bmp!=null){
								target.Image=bmp;
							}
							ss.dirtyflag=false;
						}
					}
				}
			}
			
			//animeindexの拡張
			int[] ints=new int[seqno.Keys.Count];
			seqno.Keys.CopyTo(ints,0);
			for(int i=0;i<ints.Length;i++){
				int spriteid=ints[i];
				
				// Every counter advances on each tick, even for sprites not drawn. Reaching the
				// sequence length sets -20, negative values climb by one, and -1 becomes 0. A
				// 5-step sequence thus shows steps 0 to 4, then has 19 ticks (-20 to -2) with no
				// new frame, then restarts at 0.
				seqno[spriteid]=seqno[spriteid]+1;
				if(seqno[spriteid]==seqsets[spriteid].animationset.Length){
					seqno[spriteid]=-20;
				}
				if(seqno[spriteid]==-1){
					seqno[spriteid]=0;
				}
			}
		}
		
		void tmrAnime_Tick(object sender, EventArgs e)
		{
			anime();
		}
		
		private void initAnime()
		{
			// Without a selector form or its picture nothing changes. If no bitmaps come back,
			// seqno keeps its old contents and anime returns early because animbmp is null.
			if(this.frmSelecter==null)return;
			if(this.frmSelecter.svgpicMain==null)return;
			this.animbmp=frmSelecter.svgpicMain.GetAnimationBitmaps();
			this.seqsets=frmSelecter.svgpicMain.GetSequentialSets();
			if(this.animbmp==null)return;
			this.seqno=new Dictionary<int, int>();
			foreach(int spid in seqsets.Keys){
				// Counters start at 0, so the first tick shows frame index 0.
				seqno[spid]=0;
			}
		}
		
		private int getDefaultSurface(int scope)
		{
			// Scope 0 maps to H, 1 to U and 2 to 9 to P2 to P9. Any other scope yields surface 0.
			switch(scope){
				case 0:
					return goption.DefaultSurfaceH;
				case 1:
					return goption.DefaultSurfaceU;
				case 2:
					return goption.DefaultSurfaceP2;
				case 3:
					return goption.DefaultSurfaceP3;
				case 4:
					return goption.DefaultSurfaceP4;
				case 5:
					return goption.DefaultSurfaceP5;
				case 6:
					return goption.DefaultSurfaceP6;
				case 7:
					return goption.DefaultSurfaceP7;
				case 8:
					return goption.DefaultSurfaceP8;
				case 9:
					return goption.DefaultSurfaceP9;
				default:
					return 0;
			}
		}

		
		private void initAddButton()
		{
			// btnAddH is enabled in every case; btnAddU is disabled only when AddButton is 1.
			int choice=goption.AddButton;
			int pos=176;
			if(choice==1){
				btnAddH.Enabled=true;
				btnAddU.Enabled=false;
			}else if(choice==2){
				btnAddH.Enabled=true;
				btnAddU.Enabled=true;
			}else{
				btnAddH.Enabled=true;
				btnAddU.Enabled=true;
			}
			// Tag must hold a boxed int, or the cast throws. Each button whose Tag is below the
			// choice is shown and pushes the later buttons 64 px right from 176. With two visible,
			// btnDelLine lands at 304 and btnSend at 496.
			for(int i=0;i<addButtons.Length;i++){
				if((int)addButtons[i].Tag<choice){
					addButtons[i].Visible=true;
					pos+=64;
				}else{
					addButtons[i].Visible=false;
				}
			}
			
			btnDelLine.Left=pos;
			btnClear.Left=pos+64;
			btnCheck.Left=pos+64*2;
			btnSend.Left=pos+64*3;
		}
		
		private void RegisterFINEFMO()
		{
			finefmo=new SSTPLib.FMO("Fine");
			string txt="";
			
			Encoding enc=Encoding.GetEncoding("Shift-JIS");
			
			try {
				if(!finefmo.LockFMO(true,true))return;
				// The mapping starts with a 4-byte length followed by NUL-terminated Shift-JIS
				// text of CRLF-separated lines. Bytes are copied until the first NUL or until
				// length-4 bytes have been read.
				int length=Marshal.ReadInt32(finefmo.m_hNativeAddress);
				byte[] ary;
				
				if(length>=4){
					ary=new byte[length];
					for(int i=0;i<ary.Length-4;i++){	// FMO 上の文字列取得
						byte a=Marshal.ReadByte(finefmo.m_hNativeAddress, 4+i );
						if( 0 == a ){	// 文字列末尾は 0 なのでその時点で終了
							break;
						}
						ary[i]=a;
					}
				}else{
					// A length under 4 counts as empty: the zero buffer decodes to NULs, which
					// TrimEnd removes.
					ary=new byte[65536];
				}
				
				
				//文字列読み取り
				txt=enc.GetString(ary);
				txt=txt.Replace("\r\n","\n");
				txt=txt.TrimEnd(new char[]{'\0','\n'});
				
				string[] bits=txt.Split(new char[]{'\n'});
				
				//書き込み
				ary=new byte[65536];
				MemoryStream ms=new MemoryStream(ary);
				BinaryWriter bw=new BinaryWriter(ms,Encoding.GetEncoding("Shift-JIS"));
				bw.Write(65536);
				// Skipping empty text keeps the single empty split result from adding a blank
				// first line.
				if(txt!=""){
					for(int i=0;i<bits.Length;i++){
						bw.Write(enc.GetBytes(bits[i]+"\r\n"));
					}
				}
				string head="SARS@"+this.Handle.ToString();
				bw.Write(enc.GetBytes(head+":HWnd:"+this.Handle+"\r\n"));
				bw.Write(enc.GetBytes(head+":Capability:SetScript,SetScriptPartial\r\n"));
				bw.Close();
				for(int i=0;i<ary.Length;i++){
					Marshal.WriteByte(finefmo.m_hNativeAddress,i,ary[i]);
				}
				
				
			} finally{
				finefmo.UnLockFMO();
			}
		}
		void UnRegisterFINEFMO()
		{
			finefmo=new SSTPLib.FMO("Fine");
			string txt="";
			
			Encoding enc=Encoding.GetEncoding("Shift-JIS");
			
			try {
				finefmo.LockFMO(true,true);
				int length=Marshal.ReadInt32(finefmo.m_hNativeAddress);
				byte[] ary;
				
				if(length>=4){
					ary=new byte[length];
					for(int i=0;i<ary.Length-4;i++){	// FMO 上の文字列取得
						byte a=Marshal.ReadByte(finefmo.m_hNativeAddress, 4+i );
						if( 0 == a ){	// 文字列末尾は 0 なのでその時点で終了
							break;
						}
						ary[i]=a;
					}
				}else{
					ary=new byte[65536];
				}
				
				
				//文字列読み取り
				txt=enc.GetString(ary);
				txt=txt.Replace("\r\n","\n");
				txt=txt.TrimEnd(new char[]{'\0','\n'});
				string[] bits=txt.Split(new char[]{'\n'});
				
				// The mapping is rewritten only when it holds text. Lines beginning with this
				// window's "SARS@<handle>" key, which are both lines RegisterFINEFMO adds, are
				// dropped, and other applications' lines are kept.
				if(txt!=""){
					//書き込み
					ary=new byte[65536];
					MemoryStream ms=new MemoryStream(ary);
					BinaryWriter bw=new BinaryWriter(ms,Encoding.GetEncoding("Shift-JIS"));
					bw.Write(65536);
					string head="SARS@"+this.Handle.ToString();
					
					
					for(int i=0;i<bits.Length;i++){
						if(!bits[i].StartsWith(head)){
							bw.Write(enc.GetBytes(bits[i]+"\r\n"));
						}
					}
					bw.Close();
					for(int i=0;i<ary.Length;i++){
						Marshal.WriteByte(finefmo.m_hNativeAddress,i,ary[i]);
					}
				}
				
				
			} finally{
				finefmo.UnLockFMO();
			}
		}
		
		private void btnFineConfig_Click(object sender,EventArgs e)
		{
			// fineclientfmo is created once and reused; FINEMessageSend reads the data refreshed
			// here.
			if(fineclientfmo==null){
				fineclientfmo=new SSTPLib.FineFMO();
			}
			fineclientfmo.Update(false);
			cboSendTo.Items.Clear();
			string[] ns=fineclientfmo.GetApplicationNames();
			if(ns==null)return;
			for(int i=0;i<ns.Length;i++){
				SSTPLib.FineFMOData d=fineclientfmo.GetApplicationData(ns[i]);
				string[] caps=d.GetProperty("Capability");
				string[] targets=d.GetProperty("Target");
				// Only applications whose first Capability value contains "MessageSend" and that
				// list targets are offered. Each target becomes a "target:appname" entry, the form
				// FINEMessageSend splits.
				if(caps!=null && caps[0].IndexOf("MessageSend")!=-1 && targets!=null){
					for(int j=0;j<targets.Length;j++){
						cboSendTo.Items.Add(targets[j]+":"+ns[i]);
					}
				}
			}
			// After Items.Clear nothing is selected, so the entry starting with DefaultSendTo is
			// chosen. If none matches, FindString gives -1 and the box stays unselected.
			if(cboSendTo.SelectedIndex==-1){
				int j=cboSendTo.FindString(coption.DefaultSendTo);
				cboSendTo.SelectedIndex=j;
			}
		}
		
		private void FINESend(string script,string ifghost,string unyuname)
		{
			// Sends ask for confirmation when WarningBeforeSend is on, and checks never do.
			// Otherwise they differ only in the first reference, "Send" or "Test".
			FINEMessageSend(script,ifghost,unyuname,false,coption.WarningBeforeSend);
		}
		private void FINECheck(string script,string ifghost,string unyuname)
		{
			FINEMessageSend(script,ifghost,unyuname,true,false);
		}
		private void FINEMessageSend(string script,string ifghost,string unyuname,bool isCheck,bool isMsgbox)
		{
			string line=cboSendTo.Text;
			// Text without a colon gives fewer than two parts and aborts with a message.
			string[] pair=line.Split(':');
			if(pair.Length<2)
			{
				debug.Message("FINEエラー","送信先が指定されていません",this);
				return;
			}
			string appname=pair[1];
			string target=pair[0];
			if(isMsgbox){
				DialogResult res= MessageBox.Show("送信します。よろしいですか？\r\n送信先アプリ:"+appname+"\r\nターゲット  :"+
				                                  target+"\r\nIfGhost     :"+
				                                  ifghost+"\r\n","最終確認",
				                                  MessageBoxButtons.YesNo,
				                                  MessageBoxIcon.Warning);
				if(res==DialogResult.No){
					return;
				}
			}
			
			SSTPLib.FineFMOData d=fineclientfmo.GetApplicationData(appname);
			if(d==null){
				debug.Message("送信失敗",appname+"がみつかりません",this);
				return;
			}
			string[] hwnds=d.GetProperty("HWnd");
			int hwnd=0;
			// Only the first HWnd value is used, and unparsable text leaves hwnd at 0, which is
			// reported as not found.
			int.TryParse(hwnds[0],out hwnd);
			
			if(hwnd==0){
				debug.Message("送信失敗","HWNDがみつかりません",this);
				return;
			}
			
			SSTPLib.SSTPMessage mes=new SSTPLib.SSTPMessage();
			mes.Method=SSTPLib.SSTPMethod.SEND;
			mes.HWnd=(int)dsstp.HWnd;
			mes.NotifyOption=0;
			mes.Sender="SARS";
			mes.Event="OnFINEMessageSend";
			mes.CharSet=SSTPLib.SSTPCharset.SHIFTJIS;
			
			string msg;
			if(isCheck){
				msg="Test";
			}else{
				msg="Send";
			}
			// The reference order is fixed: mode, target, ifghost, unyuname, script. The request
			// goes straight to the application's window, with dsstp.HWnd as the sender.
			mes.References=new string[]{msg,target,ifghost,unyuname,script};
			byte[] req=mes.GetRequest();
			SSTPLib.SSTPResult ret=dsstp.SendAndGetResult(new IntPtr(hwnd),req);
			if(ret!=SSTPLib.SSTPResult.Sent){
				if(ret==SSTPLib.SSTPResult.Unknown){
					//タイムアウトなどのエラーも
					debug.Message("送信失敗","未定義のエラー\r\n"+dsstp.Result,this);
				}else{
					debug.Message("送信失敗",ret.ToString(),this);
				}
			}
			
		}
		
		private void changeFont(string fontname)
		{
			try {
				// A throwaway 10-point font tests the name first, so a name that fails leaves
				// every control's font unchanged.
				Font tmp=new Font(fontname,10.0f);
			} catch (Exception e) {
				debug.Error("フォント"+fontname+"作成失敗："+e.Message);
				return;
			}
			
			changeFontSub(fontname,this);
		}
		
		private void changeFontSub(string fontname,Control c)
		{
			// Each control keeps its own size and only the family changes, recursively through all
			// children.
			c.Font=new Font(fontname,c.Font.Size);
			if(c.HasChildren){
				foreach(Control cc in c.Controls){
					changeFontSub(fontname,cc);
				}
			}
		}
		
		void setclipboard(string s)
		{
			try{
				// The second argument keeps the text on the clipboard after the program exits.
				Clipboard.SetDataObject(s,true);
			}catch(System.Runtime.InteropServices.ExternalException ex){
				debug.Error("クリップボード貼り付け失敗："+ex);
				//貼り付け失敗。
				//リトライする。
				
				bool succ=false;
				int count=0;
				// After the first failure, up to ten retries run 100 ms apart. count reaches 10
				// only if every retry fails, and only then is the user told.
				while(count<10 && !succ){
					succ=true;
					try {
						Clipboard.SetDataObject(s,true);
					} catch (System.Runtime.InteropServices.ExternalException) {
						succ=false;
						count++;
						Thread.Sleep(100);
					}
				}
				
				if(count==10){
					debug.Message("エラー","クリップボードへの貼り付けに失敗しました",this);
				}
			}
		}
		
		private void cMenuClear_Popup(object sender,EventArgs e)
		{
			// With no custom scripts configured, the menu keeps its existing items.
			if(goption.CustomClearScript==null || goption.CustomClearScript.Length==0)return;
			cMenuClear.MenuItems.Clear();
			for(int i=0;i<goption.CustomClearScript.Length;i++){
				if(goption.CustomClearScript[i]!=null && goption.CustomClearScript[i]!=""){
					string txt=goption.CustomClearScript[i];
					MenuItem item=new MenuItem(txt);
					item.Click+=new EventHandler(cMenuClear_Click);
					cMenuClear.MenuItems.Add(item);
				}
			}
		}
		
		private void cMenuClear_Click(object sender,EventArgs e)
		{
			MenuItem item=(MenuItem)sender;
			string txt=item.Text;
			// Text after "//" is a note. For example "\0\s[0] // reset" puts "\0\s[0]" into the
			// script box.
			int pos=txt.IndexOf("//");
			string script="";
			if(pos==-1){
				script=txt.Trim();
			}else{
				script=txt.Substring(0,pos).Trim();
			}
			// functionKey(5,true) runs before the text is set and refreshSVGView after it; focus
			// then moves to the first txtSSs box.
			functionKey(5,true);
			txtScript.Text=script;
			refreshSVGView();
			this.ActiveControl=txtSSs[0];
		}
	}
}
