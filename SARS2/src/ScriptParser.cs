/*
 * Turns a SakuraScript dialogue string into a list of ScriptSet segments, one per scope tag, and
 * builds a script back from them. reverseParse runs seven stages in a fixed order over the shared
 * fields buf and ss, and each stage relies on the ones before it. The stages cut off the text
 * before the first scope tag, split at scope tags, and move wait, newline, scope and surface tags
 * into fields. They then fill in missing surfaces, may lift out a leading surface-only segment,
 * swap the configured newline marker, and mark which segments keep their waits as written.
 * makeScript goes the other way: it writes tags from the fields, inserts waits after punctuation,
 * and passes the result through normalizeScript, which drops scope and surface tags that repeat
 * the current state. gopt must be assigned before either is called, because the stages and tag
 * builders read its options.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SARS2
{

    /// <summary>
    /// 台詞を自然にするパーサー
    /// </summary>
    public class ScriptParser
    {
        public static string[] scopestr = { "\\h", "\\u", "\\p[2]", "\\p[3]", "\\p[4]", "\\p[5]", "\\p[6]", "\\p[7]", "\\p[8]", "\\p[9]" };
        //人物によって変わる
        public static string[] waitstr = { "、", "。", "！？" };
        //改ページに関係なくwait付与
        public static string kinsoku = "[]、。！？」）\\\r\n";


        /// <summary>
        /// Everything before the first scope tag, set by rev_1 and written first by makeScript.
        /// </summary>
        public string prefix;

        /// <summary>
        /// Surface and scope of a leading surface-only segment lifted out by rev_5; -9999 means
        /// none was lifted.
        /// </summary>
        public int firstSurface;
        public int firstScope;

        /// <summary>
        /// Segments in script order: filled by rev_2, grown by rev_3 when a mid-text surface is
        /// split off, and shortened by rev_5.
        /// </summary>
        public List<ScriptSet> ss;

        public ScriptParser()
        {
            ss = new List<ScriptSet>();
            prefix = "";
            // -9999 is the "not set" value that rev_3, rev_4 and normalizeScript also compare
            // against.
            firstSurface = -9999;
            firstScope = -9999;
        }

        /// <summary>
        /// 時間短縮用の変数を初期化(変更したら必ずこの関数を読んでください)
        /// </summary>
        public GhostOption gopt
        {
            get
            {
                return _gopt;
            }
            set
            {
                _gopt = value;
                // Assigning rebuilds notnormalizes from the new options, so a later change to
                // NotNormalizeSurfaces on the same object is not seen until gopt is assigned
                // again.
                init();
            }
        }

        /// <summary>
        /// NotNormalizeSurface読み込み
        /// </summary>
        private void init()
        {
            // When the option is null, the existing notnormalizes array is kept as it is.
            if (_gopt.NotNormalizeSurfaces != null)
            {
                string str = _gopt.NotNormalizeSurfaces;
                // Entries that do not parse as an int are skipped, so "10,abc,,25" gives [10, 25].
                string[] strs = str.Split(',');

                List<int> nrs = new List<int>();

                for (int i = 0; i < strs.Length; i++)
                {
                    int surface;
                    if (int.TryParse(strs[i], out surface))
                    {
                        nrs.Add(surface);
                    }
                }
                // If no entry is a number, the array stays null, and isNotNormalizeSurface then
                // answers false for every surface.
                if (nrs.Count == 0)
                {
                    notnormalizes = null;
                    return;
                }
                notnormalizes = new int[nrs.Count];
                nrs.CopyTo(notnormalizes);
            }
        }

        /// <summary>
        /// 指定した表情番号を正規化しない場合、trueを返す。
        /// </summary>
        private bool isNotNormalizeSurface(int s)
        {
            if (notnormalizes == null)
            {
                return false;
            }
            for (int i = 0; i < notnormalizes.Length; i++)
			{
			    if (notnormalizes[i] == s)
			    {
                    return true;
			    }
			}
            return false;
        }
        /// <summary>
        /// デバッグ用
        /// </summary>
        public void DebugOut()
        {
            foreach (var item in ss)
            {
            } 
        }
        /// <summary>
        /// 人工文をSakuraSScriptに変換する関数
        /// </summary>
        public bool reverseParse(string script)
        {
            ///改行\n、改ページ\eを先に取り除く
            script = script.Replace("\r\n", "");
            // Line breaks and tabs are dropped first, so tag matching sees one continuous string
            // and a tab is free to stand in for an escaped backslash next.
            script = script.Replace("\n", "");
            script = script.Replace("\t", "");

            // An escaped backslash becomes a tab, so its second backslash is not read as the start
            // of a tag such as \h or \n. The loop at the end turns the tabs back.
            script = script.Replace("\\\\", "\t");
            
            ///改行を入れたために\eが\n\eになってしまう現象を防ぐため
            if (script.EndsWith("\\e"))
            {
                // A trailing \e is cut off because makeScript always appends one.
                script = script.Substring(0, script.Length - 2);
            }
            // buf is the working text that the first two stages read and cut.
            buf = script;

            bool ret;

            // The stages must run in this order. A false from any stage ends the parse, and ss may
            // then be left partly filled.
            ret = rev_1();

            if (ret == false)
            {
                return false;
            }
            DebugOut();

            ret = rev_2();

            if (ret == false)
            {
                return false;
            }
            DebugOut();

            ret = rev_3();

            if (ret == false)
            {
                return false;
            }
            DebugOut();

            ret = rev_4();

            if (ret == false)
            {
                return false;
            }
            DebugOut();

            ret = rev_5();

            if (ret == false)
            {
                return false;
            }
            DebugOut();

            ret = rev_6();

            if (ret == false)
            {
                return false;
            }
            DebugOut();

            ret = rev_7();
            if (ret == false)
            {
                return false;
            }
            DebugOut();

            foreach (var item in ss)
            {
                // Turns the placeholder tabs back into escaped backslashes in every segment's
                // text.
                item.script = item.script.Replace("\t", "\\\\");
            }

            return true;
        }

        /// <summary>
        /// SakuraScriptをパース1: 先頭のジャンプ命令を分離
        /// </summary>
        private bool rev_1()
        {
            //ジャンプ
            int indx = getNextHU(buf, 0);
            // With no scope tag there is nothing to split, so the parse fails. For "abc\hHi",
            // prefix becomes "abc" and buf becomes "\hHi".
            if (indx == -1)
            {
                return false;
            }
            prefix = buf.Substring(0, indx);
            //フキダシ前分割
            buf = buf.Substring(indx);
            return true;
        }
        /// <summary>
        /// strから、次の吹き出しの切れ目を探す。見つからなかったら-1を返す。
        /// </summary>
        private int getNextHU(string str, int start)
        {
            if (str.Length <= start)
            {
                return -1;
            }
            int next = int.MaxValue;
            for (int i = 0; i < scopestr.Length; i++)
            {
                int idx = buf.IndexOf(scopestr[i], start);
                if (idx != -1)
                {
                    if (next > idx)
                    {
                        next = idx;
                    }
                }
            }
            if (next == int.MaxValue)
            {
                return -1;
            }
            else
            {
                return next;
            }

        }

        /// <summary>
        /// SakuraScriptをパース2: 吹き出し分割
        /// </summary>
        private bool rev_2()
        {
            int nextHU;
            ScriptSet ssTmp;
            while ((nextHU = getNextHU(buf, 1)) != -1)
            {
                ssTmp = new ScriptSet();
                ssTmp.script = buf.Substring(0, nextHU);
                ss.Add(ssTmp);
                buf = buf.Substring(nextHU);
            }
            //残りを分割
            ssTmp = new ScriptSet();
            ssTmp.script = buf;
            ss.Add(ssTmp);
            return true;
        }

        /// <summary>
        /// wait(\w1 to \w9)の値を返す。
        /// </summary>
        private int str2intW(string wait)
        {
            int ret;
            // Only the last character is read, so "\w5" gives 5. A non-digit there gives -1, which
            // rev_3 turns into a failed parse.
            bool succ = int.TryParse(wait.Substring(wait.Length - 1, 1), out ret);
            if (succ)
            {
                return ret;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// SakuraScriptをパース3: wait, 改行, surface, scope分割
        /// </summary>
        private bool rev_3()
        {
            // ss.Count is read on every pass, so segments inserted below are processed later in
            // this same loop.
            for (int C = 0; C < ss.Count; C++)
            {
                string old = "";
                string now = ss[C].script;
                int i;
                /////scope取り出し
                for (i = 0; i < scopestr.Length; i++)
                {
                    // The first matching tag sets scopeno and is cut off. If none matches, scopeno
                    // is left unchanged.
                    if (now.StartsWith(scopestr[i]))
                    {
                        ss[C].scopeno = i;
                        now = now.Substring(scopestr[i].Length);
                        //旧\uや\hのために前と後ろを比べながら探す
                        break;
                    }
                }
                // The stripping steps repeat until a pass changes nothing, so tags may come in any
                // order. For example, "\s[5]\w3\nHello\w5" ends as surface 5, wait 3, newline 1
                // and text "Hello", and 5 is added to the next segment's wait.
                while (old != now)
                {
                    old = now;

                    ////終わり側wait削り
                    if (now.Length >= 3 && now.Substring(now.Length - 3, 2) == @"\w")
                    {

                        int numWait = str2intW(now.Substring(now.Length - 3, 3));
                        if (numWait == -1)
                        {
                            return false;
                        }
                        //次のscriptSetに移動
                        if (C != ss.Count - 1)
                        {
                            ss[C + 1].wait += numWait;
                            now = now.Substring(0, now.Length - 3);
                        }
                    }

                    ////頭側wait削り
                    if (now.Length >= 3 && now.StartsWith(@"\w"))
                    {
                        int numWait = str2intW(now.Substring(0, 3));
                        if (numWait == -1)
                        {
                            return false;
                        }
                        // Leading waits add up, so "\w3\w2" gives a wait of 5.
                        ss[C].wait += numWait;
                        now = now.Substring(3);
                    }
                    //////surface位置決定
                    ////先頭
                    //////surfaceがデフォルトかどうかをチェックしている。
                    if (now.Length >= 5 && ss[C].surfaceno == -9999 && (now.StartsWith(@"\s[")))
                    {
                        int endidx = now.IndexOf(']', 3);
                        if (endidx == -1)
                        {
                            // A surface tag without a closing bracket fails the whole parse.
                            return false;
                        }
                        int surface;
                        bool succ = int.TryParse(now.Substring(3, endidx - 3), out surface);
                        if (succ)
                        {
                            ss[C].surfaceno = surface;
                            now = now.Substring(endidx + 1);
                        }
                        else
                        {
                            return false;
                        }
                    }




                    /////新しくscopeを生成(2段?目以降のscopeを新しいhun扱いにする)
                    int indx = now.IndexOf(@"\s[");
                    // With ParseSurface on, a surface tag that is not at the head starts a new
                    // segment in the same scope, inserted right after this one. "Hi\s[3]there"
                    // becomes "Hi" and "\s[3]there", and the new segment gets surface 3 when the
                    // outer loop reaches it. Position 0 is excluded so that a head tag that was
                    // not taken is never split off again.
                    if (gopt.ParseSurface && indx != -1 && indx != 0)
                    {
                        string nextscope = now.Substring(indx);
                        ScriptSet ssnext = new ScriptSet();

                        ssnext.scopeno = ss[C].scopeno;

                        ssnext.script = nextscope;
                        ss.Insert(C + 1, ssnext);
                        now = now.Substring(0, indx);
                    }
                    ///////改行命令研磨
                    ////先頭半分
                    if (now.Length >= 8 && now.StartsWith(@"\n[half]"))
                    {
                        // A half line is stored as 0.5 so getNewLineTag can rebuild it. It is looked for
                        // before a whole one, which \n[half] also starts with.
                        ss[C].newline += 0.5;
                        now = now.Substring(8);
                    }
                    ////先頭側一個
                    if (now.Length >= 2 && now.StartsWith(@"\n"))
                    {
                        // A plain \n adds 1, so "\n\n" gives 2 over two passes.
                        ss[C].newline += 1;
                        now = now.Substring(2);
                    }
                }
                ss[C].script = now;
            }
            return true;
        }
        /// <summary>
        /// SakuraScriptをパース4: scope, surface正規化
        /// </summary>
        private bool rev_4()
        {
            int maxnum = ss.Count;
            for (int i = 0; i < maxnum; i++)
            {
                // An unset surface is taken from the nearest earlier segment in the same scope:
                // the last \s[ left in that segment's text if there is one, else that segment's
                // own surfaceno. If that is unset too, the search stops there.
                if (ss[i].surfaceno == -9999)
                {
                    //表情変換先を探す
                    //同じscope内だけ
                    for (int j = i - 1; j >= 0; j--)
                    {
                        if (ss[j].scopeno == ss[i].scopeno)
                        {
                            string s2 = ss[j].script;

                            ///表情検索
                            int endidx = s2.LastIndexOf("\\s[");

                            ////surfaceが見つからなければ、変更しない
                            if (endidx == -1)
                            {
                                if (ss[j].surfaceno == -9999)
                                {
                                    break;
                                }
                                ss[i].surfaceno = ss[j].surfaceno;
                                break;
                            }
                            // A \s[ in the text without a closing bracket fails the parse.
                            int endidx2 = s2.IndexOf(']', endidx + 1);

                            //なかったら
                            if (endidx2 == -1)
                            {
                                return false;
                            }
                            int surfacenum;
                            // The number starts three characters past the index, just after "\s[".
                            // "A\s[12]" gives "12".
                            string str = s2.Substring(endidx + 3, endidx2 - endidx - 3);

                            bool succ = int.TryParse(str, out surfacenum);
                            if (succ)
                            {
                                ss[i].surfaceno = surfacenum;
                                break;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            //デフォ
            for (int i = 0; i < maxnum; i++)
            {
                // Surfaces still unset default to 0 in scope 0 and to 10 in every other scope.
                if (ss[i].surfaceno == -9999)
                {
                    if (ss[i].scopeno == 0)
                    {
                        ss[i].surfaceno = 0;
                    }
                    else
                    {
                        ss[i].surfaceno = 10;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// SakuraScriptをパース5: フォーム分離(2画面化)
        /// </summary>
        private bool rev_5()
        {
            if (_gopt.DoubleSurface)
            {
                ScriptSet ss1st = ss[0];
                // A first segment with no text, wait or newline carries only a surface. It is
                // removed and remembered, and makeScript writes its scope and surface right after
                // prefix. ss[0] exists because rev_2 always adds a segment.
                if (ss1st.newline == 0 && ss1st.wait == 0 && ss1st.script == "")
                {
                    //表情だけ
                    firstSurface = ss1st.surfaceno;
                    firstScope = ss1st.scopeno;
                    ss.RemoveAt(0);
                }
            }
            return true;
        }

        /// <summary>
        /// SakuraScriptをパース6: 改行文字置き換え
        /// </summary>
        private bool rev_6()
        {
            //改行文字置き換え
            for (int i = 0; i < ss.Count; i++)
            {
                var s1 = ss[i];
                // The configured marker is turned into CRLF, so rev_7 and addWaitNewLine treat it
                // as a line break. A null or empty option leaves the text unchanged.
                if (gopt.NewLineReplace != null && gopt.NewLineReplace != "")
                {
                    s1.script = s1.script.Replace(gopt.NewLineReplace, "\r\n");
                }
            }
            return true;
        }
        /// <summary>
        /// SakuraScriptをパース7: 空白処理と禁則処理、plainモード決定
        /// </summary>

        private bool rev_7()
        {
            int maxnum = ss.Count;

            for (int i = 0; i < maxnum; i++)
            {
                string str = ss[i].script;
                bool plain = false;
                // A segment is plain when some punctuation mark is followed directly by ordinary
                // text or by \n, that is, where addWaitNewLine would put a wait and none is
                // present. The last character is not checked because nothing follows it.
                for (int j = 0; j < str.Length - 1; j++)
                {
                    char ch = str[j];
                    for (int k = 0; k < waitstr.Length; k++)
                    {
                        if (waitstr[k].IndexOf(ch) != -1)
                        {
                            // The \n test is needed because '\' is in kinsoku; without it "、\n"
                            // would never count.
                            if (kinsoku.IndexOf(str[j + 1]) == -1 || (j < str.Length - 2 && str[j + 1] == '\\' && str[j + 2] == 'n'))
                            {
                                plain = true;
                                break;
                            }
                        }
                    }
                }
                if (plain)
                {
                    ss[i].isplain = true;
                    // Plain segments get their line breaks turned back into the marker, because
                    // makeScript drops CRLF from plain text.
                    if (gopt.NewLineReplace != null && gopt.NewLineReplace != "")
                    {
                        ss[i].script = ss[i].script.Replace("\r\n", gopt.NewLineReplace);
                    }
                }
                else
                {
                    // Otherwise the waits that addWaitNewLine will add again are removed. With
                    // WaitAtTen 3, "はい、\w3そう" becomes "はい、そう", while a wait with any other number
                    // stays in the text.
                    str = str.Replace("、" + @"\w" + gopt.WaitAtTen.ToString(), "、");
                    str = str.Replace("。" + @"\w" + gopt.WaitAtMaru.ToString(), "。");
                    str = str.Replace("？" + @"\w" + gopt.WaitAtEx.ToString(), "？");
                    str = str.Replace("！" + @"\w" + gopt.WaitAtEx.ToString(), "！");
                    ss[i].script = str;
                }
            }
            return true;
        }

        /// <summary>
        /// scriptを作る。
        /// </summary>
        public string makeScript()
        {
            if (ss == null)
            {
                return "";
            }
            StringBuilder ret = new StringBuilder();
            ret.Append(prefix);
            // When rev_5 lifted nothing, these write "" and "\s[-9999]". normalizeScript drops the
            // latter as long as no scope has been set yet.
            ret.Append(getScopeTag(firstScope));
            ret.Append(getSurfaceTag(firstSurface));
            for (int i = 0; i < ss.Count; i++)
            {
                ScriptSet ssc = ss[i];

                //前
                ret.Append(getWaitTag(ssc.wait));
                ret.Append(getScopeTag(ssc.scopeno));
                ret.Append(getSurfaceTag(ssc.surfaceno));
                ret.Append(getNewLineTag(ssc.newline));
                if (ssc.isplain == true)
                {
                    //英語
                    ret.Append(ssc.script.Replace("\r\n", ""));
                }
                else
                {
                    ret.Append(addWaitNewLine(ssc.script));
                }
            }
            //改ページ
            ret.Append(@"\e");
            // The \e matches the one reverseParse cut off. normalizeScript then removes scope and
            // surface tags that repeat the current state.
            return normalizeScript(ret.ToString());
        }
        string addWaitNewLine(string script)
        {

            // Indexed like waitstr: comma, full stop, then ！ and ？.
            int[] waits = { _gopt.WaitAtTen, _gopt.WaitAtMaru, _gopt.WaitAtEx };
            //改行の付与
            script = script.Replace("\r\n", _gopt.NewLineReplace);
            StringBuilder ret = new StringBuilder();
            for (int i = 0; i < script.Length; i++)
            {
                char ch = script[i];
                ret.Append(ch);
                for (int j = 0; j < waitstr.Length; j++)
                {
                    if (waitstr[j].IndexOf(ch) != -1)
                    {
                        try
                        {
                            // A wait follows a mark when the next character is ordinary text or
                            // begins \n. With WaitAtTen 3, "はい、そう" becomes "はい、\w3そう". When the
                            // mark is last, or a backslash after it is last, indexing past the end
                            // throws, and the catch leaves that spot without a wait.
                            if (kinsoku.IndexOf(script[i + 1]) == -1 || (script[i + 1] == '\\' && script[i + 2] == 'n'))
                            {
                                ret.Append(getWaitTag(waits[j]));
                                // Only the first matching waitstr entry adds a wait for a
                                // character.
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return ret.ToString();
        }

        public static string getScopeTag(int scope)
        {
            // Any value outside 0 to 9, -9999 included, gives no tag.
            if (scope >= 0 && scope < scopestr.Length)
	        {
                return scopestr[scope];
	        }
            else
            {
                return "";
            }
        }

        public static string getSurfaceTag(int face)
        {
            // There is no range check, so -9999 gives "\s[-9999]".
            return @"\s[" + face.ToString() + "]";
        }
        string getWaitTag(int wait)
        {
            if (wait <= 0)
            {
                return "";
            }
            if (_gopt.WaitChangeUnit <= 0)
            {
                // An unit of zero or less is written back into the options as 9.
                _gopt.WaitChangeUnit = 9;
            }
            StringBuilder ret = new StringBuilder();
            int waitnow = _gopt.WaitChangeUnit;
            // A unit under 5 is treated as 9 for this call only and not stored.
            if (waitnow < 5)
            {
                waitnow = 9;
            }
            // The wait is split into unit-sized tags plus the rest. 12 with unit 9 gives "\w9\w3",
            // and 20 with unit 5 gives "\w5\w5\w5\w5".
            while (wait >= waitnow)
            {
                ret.Append(@"\w");
                ret.Append(waitnow.ToString());
                wait -= waitnow;
            }
            if (wait > 0)
            {
                ret.Append(@"\w");
                ret.Append(wait.ToString());
            }
            return ret.ToString();
        }
        string getNewLineTag(double newline)
        {
            if (newline <= 0)
            {
                return "";
            }
            StringBuilder ret = new StringBuilder();
            // Whole lines come first, then a half line if at least 0.5 is left. 2.5 gives
            // "\n\n\n[half]", and 0.3 gives "".
            while (newline >= 1.0)
            {
                ret.Append(@"\n");
                newline--;
            }
            if (newline >= 0.5)
            {
                ret.Append(@"\n[half]");
            }
            return ret.ToString();
        }

        private string normalizeScript(string str)
        {
            // Current surface for scopes 0 to 9. -9999 means none yet, so the first surface in
            // each scope is always written.
            int[] nowSurfacenums = { -9999, -9999, -9999, -9999, -9999, -9999, -9999, -9999, -9999, -9999 };
            // -1 means no scope yet, and surface tags met before any scope tag are removed.
            int scope = -1;
            // Set after a backslash, so the next character decides which tag this is.
            bool isEnableEscape = false;
            StringBuilder ret = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                if (isEnableEscape)
                {
                    switch (ch)
                    {
                        case '\\':
                            //とりあえず\を表示できるように、暫定処理
                            ret.Append(@"\\");
                            isEnableEscape = false;
                            break;
                        case 'h'://スコープ0
                            // A scope tag is written only when the scope changes:
                            // "\h\s[0]A\h\s[0]B" becomes "\h\s[0]AB".
                            if (scope != 0)
                            {
                                scope = 0;
                                ret.Append(@"\h");
                            }
                            isEnableEscape = false;
                            break;
                        case 'u'://スコープ1
                            if (scope != 1)
                            {
                                scope = 1;
                                ret.Append(@"\u");
                            }
                            isEnableEscape = false;
                            break;
                        case 's'://表情
                            // '[' and ']' are searched for anywhere after the 's', not only next
                            // to it. If either is missing, "\s" is copied as text.
                            int bn = str.IndexOf('[', i + 1);
                            //[が見つからない場合
                            if (bn == -1)
                            {
                                ret.Append('\\');
                                ret.Append(ch);
                                isEnableEscape = false;
                                break;
                            }
                            int en = str.IndexOf(']', i + 1);
                            //]が見つからない場合
                            if (en == -1)
                            {
                                ret.Append('\\');
                                ret.Append(ch);
                                isEnableEscape = false;
                                break;
                            }
                            int surfacenum = 0;
                            //スコープ未定義の場合
                            if (scope < 0)
                            {
                                // Setting i to the bracket makes the loop resume after the tag, so
                                // the whole tag is dropped.
                                i = en;
                                isEnableEscape = false;
                                continue;
                            }
                            
                            bool succ = int.TryParse(str.Substring(bn + 1, en - bn - 1), out surfacenum);
                            if (succ)
                            {
                                // A surface tag is written only when it differs from that scope's
                                // current surface, unless the number is in the not-normalize list
                                // or the scope is past the ten kept here, which is always written.
                                if (scope >= nowSurfacenums.Length || nowSurfacenums[scope] != surfacenum || isNotNormalizeSurface(surfacenum))
                                {
                                    // Scopes past the tracked ten are not recorded.
                                    if (scope < nowSurfacenums.Length) nowSurfacenums[scope] = surfacenum;
                                    ret.Append(@"\s[" + surfacenum.ToString() + "]");
                                }
                                i = en;
                                isEnableEscape = false;
                                break;
                            }
                            else
                            {
                                ret.Append('\\');
                                ret.Append(ch);
                                isEnableEscape = false;
                                break;
                            }
                        // \p[n] is compared by number with the current scope, so \p[0] right after
                        // \h is dropped. A changed scope is always written in \p[n] form.
                        case 'p': //スコープ2-9
                            int bn2 = str.IndexOf('[', i + 1);
                            //[が見つからない場合
                            if (bn2 == -1)
                            {
                                ret.Append('\\');
                                ret.Append(ch);
                                isEnableEscape = false;
                                break;
                            }
                            int en2 = str.IndexOf(']', i + 1);
                            //]が見つからない場合
                            if (en2 == -1)
                            {
                                ret.Append('\\');
                                ret.Append(ch);
                                isEnableEscape = false;
                                break;
                            }
                            int scopenum = 0;
                            bool succ2 = int.TryParse(str.Substring(bn2 + 1, en2 - bn2 - 1), out scopenum);
                            if (succ2)
                            {
                                if (scope != scopenum)
                                {
                                    scope = scopenum;
                                    ret.Append(@"\p[" + scopenum.ToString() + "]");
                                }
                                i = en2;
                                isEnableEscape = false;
                                break;
                            }
                            else
                            {
                                ret.Append('\\');
                                ret.Append(ch);
                                isEnableEscape = false;
                                break;
                            }
                        // Any other tag, such as \w, \n or \e, is copied. Its arguments follow as
                        // ordinary characters.
                        default:
                            isEnableEscape = false;
                            ret.Append('\\');
                            ret.Append(ch);
                            break;
                    }
                }
                else
                {
                    // The backslash is held back until the next character shows which tag it
                    // starts.
                    if (ch == '\\')
                    {
                        isEnableEscape = true;
                    }
                    else
                    {
                        ret.Append(ch);
                    }
                }
            }
            return ret.ToString();
        }

        /// <summary>
        /// Working text for rev_1 and rev_2.
        /// </summary>
        private string buf;
        /// <summary>
        /// 表情を正規化しない時、その表情番号を入れておく配列
        /// </summary>
        int[] notnormalizes;
        /// <summary>
        /// Backing field for gopt. It is null until gopt is assigned, and the stages,
        /// addWaitNewLine and getWaitTag read it.
        /// </summary>
        private GhostOption _gopt;
    }
}
