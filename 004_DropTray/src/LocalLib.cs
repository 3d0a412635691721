/*
 * Shared static helpers for the main window: a busy flag for click handlers, checks that the main
 * IceForm still exists, lookup and redraw dispatch for the top form, freezer, raw and view,
 * process-wide settings, and builders that fill context menus. Most members reach the current
 * window through the static IceForm members MainForm, Free and MyView, so they act on whatever is
 * current when they run. The menu builders append items to a ContextMenuStrip passed in by the
 * caller. Their check marks show the settings at build time. Their click handlers change IceParam,
 * ViewState or IceKeeping values or the freezer's position, then ask IceForm to redraw.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DropTray;
using DropTray.Raws;
using DropTray.Forms;
using DropTray.Raws.Joint;
using DropTray.Raws.Test;
using DropTray.Raws.OldLines;
using DropTray.Rawser;
using DropTray.OnView;
using DalnoBex;
using GeneralR;
using DropTray.Freeze;
using DropTray.Files;
using DropTray.Files.Out;
using DropTray.Act;
using IceDatas;
using ImageCD;

namespace DropTray
{
    /// <summary>
    /// Reentrancy guard and main-form existence checks used by handlers that must not run twice at
    /// once.
    /// </summary>
    static class IceSub
    {
        /// <summary>
        /// Set while a guarded operation runs; it is static, so one flag covers every caller in the
        /// process.
        /// </summary>
        private static bool btLock;



        /// <summary>
        /// Returns true when the lock is already held, meaning the caller should skip its work;
        /// otherwise it takes the lock and returns false, so a call to BtLockOff must follow.
        /// </summary>
        public static bool BtLockOn()
        {
            if (btLock) return true;
            btLock = true;
            return false;
        }

        /// <summary>
        /// Pending window messages are pumped before the flag clears, so clicks queued during the
        /// busy period are processed while the lock is still held and are turned away by BtLockOn.
        /// </summary>
        public static void BtLockOff()
        {
            Application.DoEvents();
            btLock = false;
        }


        /// <summary>
        /// True when there is no main form or it has been disposed, i.e. it can no longer be used.
        /// </summary>
        public static bool MainIsEmpty()
        {
            IceForm ice = IceForm.MainForm;
            if (ice == null) return true;
            if (ice.IsDisposed) return true;
            return false;
        }

        //リファレンスを得たい場合
        public static bool MainIsEmpty(ref IceForm basket)
        {
            // basket is only assigned when the form is usable (return false); on a true result it
            // keeps whatever the caller passed in.
            IceForm ice = IceForm.MainForm;
            if (ice == null) return true;
            if (ice.IsDisposed) return true;
            basket = ice;
            return false;
        }


    }

    //トップを用いて表示更新
    static class IceTop
    {


        //トップ操作の上条件
        public static bool MainIsEmpty()
        {
            // Same test as IceSub.MainIsEmpty, repeated here so IceTop callers need no other
            // class.
            IceForm ice = IceForm.MainForm;
            if (ice == null) return true;
            if (ice.IsDisposed) return true;
            return false;
        }


        //トップ操作時にチェック付きで返す
        public static Object GetWithCheck(IceTopElm ptn)
        {
            // Each step guards the next member access: a null Free or Raw returns null instead of
            // letting Get dereference it.
            if (MainIsEmpty()) return null;
            if (IceForm.Free == null) return null;
            if (IceForm.Free.Raw == null) return null;
            return Get(ptn);
        }

        /// <summary>
        /// Get does no checks, so TopRaw and TopTray need IceForm.Free to be set. TopTray uses an
        /// as cast, so it yields null when the current raw is not a MainTray. Unknown values return
        /// null.
        /// </summary>
        public static Object Get(IceTopElm ptn)
        {
            if (ptn == IceTopElm.TopForm) return IceForm.MainForm;
            if (ptn == IceTopElm.TopFree) return IceForm.Free;
            if (ptn == IceTopElm.TopRaw) return IceForm.Free.Raw;
            if (ptn == IceTopElm.TopTray) return IceForm.Free.Raw as MainTray;
            if (ptn == IceTopElm.TopView) return IceForm.MyView;
            return null;
        }

        //対象を取って処理
        internal static void LoL(IceTopElm ele, IceTopOpr opr)
        {
            // opr == (opr | Check) is true exactly when the Check flag is set; for example
            // reDraw|Check goes through GetWithCheck, plain reDraw through Get.
            Object tp = null;
            if (opr == (opr | IceTopOpr.Check)) tp = GetWithCheck(ele);
            else tp = Get(ele);
            // Only the freezer and the view have handlers; any other element reaches the throw
            // below.
            if (ele == IceTopElm.TopFree)
            {
                LoLFree(tp as Freezer, opr);
                return;
            }
            else if (ele == IceTopElm.TopView)
            {
                LoLView(tp as Control, opr);
                return;
            }
            throw new Exception();
        }

        /// <summary>
        /// A null target, such as one returned by GetWithCheck when the form is gone, is skipped
        /// silently.
        /// </summary>
        private static void LoLFree(Freezer fr, IceTopOpr opr)
        {
            if (fr == null) return;
            // reDraw is tested first, so with reDraw|SizeChange only Invalidate runs. An opr
            // carrying neither flag, such as Check alone, throws.
            if (opr == (opr | IceTopOpr.reDraw))
            {
                fr.Invalidate();
                return;
            }
            if (opr == (opr | IceTopOpr.SizeChange))
            {
                // The size-changed handler is called directly with null sender and args, so it
                // must not rely on them.
                fr.RawSize_Changed(null, null);
                return;
            }
            throw new Exception();
        }

        /// <summary>
        /// The view supports only reDraw; every other operation throws once the control is
        /// non-null.
        /// </summary>
        private static void LoLView(Control fr, IceTopOpr opr)
        {
            if (fr == null) return;
            if (opr == (opr | IceTopOpr.reDraw))
            {
                fr.Invalidate();
                return;
            }
            throw new Exception();
        }

        /// <summary>
        /// Unchecked shortcut: assumes IceForm.Free is set.
        /// </summary>
        internal static void ReFree()
        {
            IceForm.Free.Invalidate();
        }

        /// <summary>
        /// Unchecked shortcut: assumes IceForm.MyView is set.
        /// </summary>
        internal static void ReView()
        {
            IceForm.MyView.Invalidate();
        }

    }




    /// <summary>
    /// Shared RunLocker; the master menu's launcher item calls Run on this one instance.
    /// </summary>
    public static class LauncherConnect
    {
        public static DalnoBex.RunLocker LauncherShow = new RunLocker();
    }

    /// <summary>
    /// Process-wide settings read by drawing, output and menu code.
    /// </summary>
    public static class IceParam
    {
        /// <summary>
        /// Both modes are read from IceConnect on every access rather than stored here.
        /// </summary>
        internal static bool MasterMode { get { return ImageCD.IceConnect.IsMasterMode; } }
        internal static bool AdvanceMode { get { return ImageCD.IceConnect.IsAdvanceMode; } }
        internal static bool WindowSizeSave = false;

        private static byte _numbersNumber = 1;
        /// <summary>
        /// Clamped to 1..3 on assignment: 0 becomes 1, 5 becomes 3, 2 stays 2.
        /// </summary>
        internal static byte NumbersNumber
        {
            get { return _numbersNumber; }
            set
            {
                if (value < 1) _numbersNumber = 1;
                else if (value > 3) _numbersNumber = 3;
                else _numbersNumber = value;

            }
        }
        internal static bool GrayNumbersDraw = false;

        internal static bool NotPallarelCompo = false;

        internal static bool UseCrossVerB_View = false;
        internal static bool UseCrossVerB_OutPut = false;

        private static bool _frameSkip = true;
        public static bool FrameSkip
        {
            get { return _frameSkip; }
            set { _frameSkip = value; }
        }

        /// <summary>
        /// Display interval in milliseconds.
        /// </summary>
        private static int _viewSpeed = 100;//msec
        public static int ViewSpeed
        {
            get { return _viewSpeed; }
            set { _viewSpeed = value; }
        }

        private static bool _dRenewSelect = false;
        /// <summary>
        /// The two tcRenew update items write this value, setting it false or true.
        /// </summary>
        public static bool DefaultRenewSelect
        {
            get { return _dRenewSelect; }
            set { _dRenewSelect = value; }
        }

        /// <summary>
        /// Toggled by the auto-trace item in tcRenew.
        /// </summary>
        public static bool AutoTrace = false;

        public static bool PreviewStateStop = false;

        /// <summary>
        /// True when the current raw is a FreeLine or a subclass; false when there is no freezer,
        /// and also when Raw is null, since the as cast then gives null.
        /// </summary>
        public static bool IsTimeLine
        {
            get
            {
                if (IceForm.Free == null) return false;
                return (IceForm.Free.Raw as FreeLine) != null;
            }
        }
    }

    //メニューを統一的に作る
    static class MenusC
    {
        //基本menu
        //作成 , 入力      --RawBar向けメニュー
        public static void RawPos1(ContextMenuStrip cms)
        {
            //初期化
            ToolStripMenuItem tool = new ToolStripMenuItem("初期化");
            // Each handler reads IceForm.Free when clicked, not when the menu is built.
            cms.Items.Add(tool);
            tool.Click += (s, e) => { IceForm.Free.CurrentPos = Pos.Default; IceForm.ReFree(ViewReflect.Freeze); };
            //数値入力
            ToolStripMenuItem pos = new ToolStripMenuItem("数値入力");
            cms.Items.Add(pos);
            // Redraw runs even when the dialog is cancelled; the position changes only on OK,
            // after PosSet has moved the dialog's values into form.pos.
            pos.Click += (s, e) =>
            {
                PosSetForm form = new PosSetForm(IceForm.Free.CurrentPos);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    form.PosSet();
                    IceForm.Free.CurrentPos = form.pos;
                }
                IceForm.ReFree(ViewReflect.Freeze);
            };
        }

        //clip/Cut/Copy     --RawBar向けメニュー
        public static void RawPos2(ContextMenuStrip cms)
        {
            // Cut and copy appear only when the current position is not the default, decided at
            // build time.
            if (IceForm.Free.CurrentPos.IsNotD)
            {
                ToolStripMenuItem cut = new ToolStripMenuItem("切り取り");
                // The true argument makes PosCopy act as cut, so the freezer needs a redraw; copy
                // passes false and skips it.
                cut.Click += (s, e) => { RawSub.PosCopy(IceForm.Free, true); IceForm.ReFree(ViewReflect.Freeze); };

                ToolStripMenuItem copy = new ToolStripMenuItem("コピー");
                copy.Click += (s, e) => { RawSub.PosCopy(IceForm.Free, false); };
                cms.Items.AddRange(new ToolStripMenuItem[] { cut, copy });
            }

            // Paste is offered only when the clipboard holds a Pos.
            if (IceForm.Clip != null && IceForm.Clip is Pos)
            {
                ToolStripMenuItem tool = new ToolStripMenuItem("貼り付け");
                tool.Click += (s, e) => { RawSub.PosPaste(IceForm.Free); IceForm.ReFree(ViewReflect.Freeze); };
                cms.Items.Add(tool);
            }
        }

        //viewメニューを作る
        public static void ViewPos1(ContextMenuStrip cms)
        {
            ToolStripMenuItem tool = new ToolStripMenuItem("初期化");
            tool.Click += (s, e) =>
            {
                // Reset keeps the view's default blank alpha instead of the alpha in Pos.Default.
                Pos pos = Pos.Default; pos.Alpha = (float)ViewState.DefaultBlankAlpha;
                ViewState.ViewPos = pos; IceForm.ReView(ViewReflect.Freeze);
            };
            cms.Items.Add(tool);
        }

        public static void ViewPos2(ContextMenuStrip cms)
        {
            // Percentages for the kept image quality; each becomes a fraction, e.g. 80 gives 0.8f.
            int[] arr = new int[] { 100, 80, 50, 20 };
            ToolStripMenuItem[] are = new ToolStripMenuItem[arr.Length];
            for (int i = 0; i < are.Length; i++)
            {
                // num and sng are declared inside the loop, so each click lambda captures its own
                // value rather than the last one.
                int num = arr[i];
                float sng = num / 100f;
                are[i] = new ToolStripMenuItem(num.ToString() + "%");
                // Exact float comparison: a ReadDefault that is not one of these four fractions
                // leaves every item unchecked.
                if (IceKeeping.ReadDefault == sng) are[i].Checked = true;
                are[i].Click += (s, e) => { IceKeeping.ReadDefault = sng; };
            }
            ToolStripMenuItem read = new ToolStripMenuItem("保持する画質");
            read.DropDownItems.AddRange(are);
            cms.Items.Add(read);

            // ON and OFF act as a pair; check marks show FrameSkip at build time and only update
            // when the menu is rebuilt.
            ToolStripMenuItem sknoff = new ToolStripMenuItem("ＯＦＦ");
            if (!IceParam.FrameSkip) sknoff.Checked = true;
            sknoff.Click += (s, e) => { IceParam.FrameSkip = false; };

            ToolStripMenuItem sknon = new ToolStripMenuItem("ＯＮ");
            if (IceParam.FrameSkip) sknon.Checked = true;
            sknon.Click += (s, e) => { IceParam.FrameSkip = true; };

            ToolStripMenuItem skn = new ToolStripMenuItem("フレームスキップ");
            skn.DropDownItems.AddRange(new ToolStripMenuItem[] { sknon, sknoff });
            cms.Items.Add(skn);
        }

        public static void ViewPos3(ContextMenuStrip cms)//blankout viewfilter
        {
            cms.Items.Add(new ToolStripSeparator());

            //出力
            ToolStripMenuItem bln = new ToolStripMenuItem("余白画像出力");
            bln.Click += (s, e) => { ImageOut.BlankOut(); };
            cms.Items.Add(bln);

            //フィルタ
            ToolStripMenuItem vf0, vf1;

            // Builds one item per filter, checked when it is the active filter; clicking it sets
            // the filter and redraws the view.
            Func<ImageCD.ViewFilter, ToolStripMenuItem> vfr = (ImageCD.ViewFilter f) =>
            {
                ToolStripMenuItem tl = new ToolStripMenuItem(f.ToString());
                if (ViewState.VFilter == f) tl.Checked = true;
                tl.Click += (s, e) =>
                {
                    ViewState.VFilter = f;
                    IceForm.ReView(ViewReflect.Freeze);
                };
                return tl;
            };

            vf0 = vfr(ImageCD.ViewFilter.Normal);
            vf1 = vfr(ImageCD.ViewFilter.Helf);

            ToolStripMenuItem vws = new ToolStripMenuItem("Viewフィルター");
            // The parent item is checked whenever a filter other than Normal is active.
            if (ViewState.VFilter != ImageCD.ViewFilter.Normal) vws.Checked = true;
            vws.DropDownItems.AddRange(new ToolStripMenuItem[] { vf0, vf1 });
            cms.Items.Add(vws);
        }

        //タブコントロールで骨格を変えるにはは
        public static void tcRenew(ContextMenuStrip cms)
        {
            // Disabled item used only as a section label.
            ToolStripMenuItem con0 = new ToolStripMenuItem("--デフォルト動作--");
            con0.Enabled = false;
            // con1 and con2 act as a radio pair over DefaultRenewSelect; neither redraws.
            ToolStripMenuItem con1 = new ToolStripMenuItem("更新(選択範囲無視)");
            if (!IceParam.DefaultRenewSelect) con1.Checked = true;
            con1.Click += (s, e) => { IceParam.DefaultRenewSelect = false; };
            ToolStripMenuItem con2 = new ToolStripMenuItem("更新(選択範囲のみ)");
            if (IceParam.DefaultRenewSelect) con2.Checked = true;
            con2.Click += (s, e) => { IceParam.DefaultRenewSelect = true; };
            ToolStripMenuItem con3 = new ToolStripMenuItem("全て更新");
            // Forces a full update of the current raw, then redraws the freezer.
            con3.Click += (s, e) => { IceForm.Free.Raw.MainWatchChange(null, true); IceForm.ReFree(ViewReflect.Freeze); };
            ToolStripMenuItem con4 = new ToolStripMenuItem("オートトレース");
            if (IceParam.AutoTrace == true) con4.Checked = true;
            // Flips the flag; the check mark is only refreshed when the menu is rebuilt.
            con4.Click += (s, e) => { IceParam.AutoTrace = !IceParam.AutoTrace; };
            //冒頭表示追加
            cms.Items.AddRange(new ToolStripItem[]{ con0,con1 ,con2 , new ToolStripSeparator(),
            con3, new ToolStripSeparator(), con4 });
        }
    }

    //filemenu
    static class MenuF
    {

        public static void Freeze1(ContextMenuStrip cms, Freezer free)
        {
            // raw is captured when the menu is built, so the handlers act on that raw even if the
            // freezer's raw changes later.
            RawBar raw = free.Raw;

            //サイズ/fps
            ToolStripMenuItem siz = new ToolStripMenuItem("サイズ/fps 設定");
            siz.Click += (s, e) => { Trigger.SizeFpsConfig(); };
            //倍率変更
            ToolStripMenuItem size = new ToolStripMenuItem("トレイ倍率変更");
            size.Click += (s, e) =>
            {
                NumForm form = new NumForm("倍率入力");
                // The dialog limits input to 10..500 percent.
                form.SetMinMax(10, 500);
                int ans;
                // The zoom changes only on OK and when a number can be read.
                if (form.ShowDialog() == DialogResult.OK && form.TryGet_Num(out ans))
                {
                    raw.ViewSet.ZoomChange(ans);
                    Pos pos = raw.Pos;
                    // PrimeZoom is multiplied by the percentage as a fraction: 200 gives a factor
                    // of 2, so 1.5 becomes 3.0. The position is read into a local, scaled and
                    // assigned back through raw.Pos.
                    pos.PrimeZoom *= ans / 100f;
                    raw.Pos = pos;

                    IceForm.IcePartsRefresh();
                    IceForm.ReFree(ViewReflect.Freeze);
                }
            };
            cms.Items.AddRange(new ToolStripMenuItem[] { siz, size });
            cms.Items.Add(new ToolStripSeparator());

            //環境設定
            ToolStripMenuItem env = new ToolStripMenuItem("環境設定");
            env.Click += (s, e) =>
            {
                ConfSetting form = new ConfSetting();
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Status text is set before the settings are applied and the freezer is
                    // redrawn.
                    IceForm.State.Text = "設定変更";
                    form.SettingsOperate();
                    IceForm.ReFree(ViewReflect.Freeze);
                }
            };
            //パス設定
            ToolStripMenuItem pth = new ToolStripMenuItem("パス設定");
            pth.Click += (s, e) =>
            {
                PathsForm form = new PathsForm();
                form.ShowDialog();
            };
            cms.Items.AddRange(new ToolStripMenuItem[] { env, pth });
            cms.Items.Add(new ToolStripSeparator());

            //用紙設定/印刷
            ToolStripMenuItem trp = new ToolStripMenuItem("用紙作成");
            trp.Click += (s, e) =>
            {
                RawBar cu = null;
                MapPoint mp = free.OperatePoint;
                // A sub-raw is passed only when the operate point lies on the Head or Top map;
                // otherwise null goes to NewPsdCreate.
                if (mp.Map == MapName.Head || mp.Map == MapName.Top)
                    cu = raw.GetOperateRaw(free.OperatePoint);
                ImageOut.NewPsdCreate(raw.Pos.PrimeZoom, cu);
            };
            cms.Items.AddRange(new ToolStripMenuItem[] { trp });

            //editner
            ToolStripMenuItem edt = new ToolStripMenuItem("パレット編集画面");
            edt.Click += (s, e) => { PalletViewAgent.ShowForm(); };
            cms.Items.AddRange(new ToolStripMenuItem[] { edt });
        }

        //いつもの3項目（ver, line, close
        public static void Freeze2(ContextMenuStrip cms, Freezer free)
        {
            RawBar raw = free.Raw;

            //新型へ変更
            if (raw is OldLine)
            {
                cms.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem line1 = new ToolStripMenuItem("新ライン変換");
                cms.Items.Add(line1);
                line1.Click += (s, e) => { Rawser.Remad.RawConvert.ChangeNewLine(raw as OldLine); };
            }
            if (raw is OpenLine)
            {
                cms.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem line1 = new ToolStripMenuItem("新ライン変換");
                cms.Items.Add(line1);
                line1.Click += (s, e) => { Rawser.Remad.RawConvert.ChangeNewLine(raw as OpenLine); };
            }


            cms.Items.Add(new ToolStripSeparator());
            //バージョン
            ToolStripMenuItem ver = new ToolStripMenuItem("バージョンの表示");
            // Shows the file version of the running executable.
            ver.Click += (s, e) => { MessageBox.Show(System.Diagnostics.FileVersionInfo.GetVersionInfo(Application.ExecutablePath).FileVersion); };
            //閉じる
            ToolStripMenuItem cls = new ToolStripMenuItem("閉じる");
            cls.Click += (s, e) => { IceForm.CurrentTabClose(); };

            cms.Items.AddRange(new ToolStripMenuItem[] { ver, cls });
        }

        //master用メニュー
        public static void MasterMenu(ContextMenuStrip cms, Freezer free)
        {
            //env settings
            ToolStripMenuItem env = new ToolStripMenuItem("環境設定");
            // Same settings handler as in Freeze1.
            env.Click += (s, e) =>
            {
                ConfSetting form = new ConfSetting();
                if (form.ShowDialog() == DialogResult.OK)
                {
                    IceForm.State.Text = "設定変更";
                    form.SettingsOperate();
                    IceForm.ReFree(ViewReflect.Freeze);
                }
            };
            cms.Items.AddRange(new ToolStripMenuItem[] { env });
            cms.Items.Add(new ToolStripSeparator());

            //複数のform立ち上げ
            ToolStripMenuItem ss0 = new ToolStripMenuItem("PaletteForm");
            ss0.Click += (s, e) => { PalletViewAgent.ShowForm(); };
            ToolStripMenuItem lnc = new ToolStripMenuItem("ランチャー表示");
            // Runs the shared launcher locker from LauncherConnect.
            lnc.Click += (s, e) => { LauncherConnect.LauncherShow.Run(); };
            cms.Items.AddRange(new ToolStripMenuItem[] { ss0, lnc });

            cms.Items.Add(new ToolStripSeparator());

            //exe位置をエクスプローラで
            ToolStripMenuItem exe = new ToolStripMenuItem("exeの場所を開く");
            exe.Click += (s, e) =>
            {
                // Opens Explorer at the top folder path.
                string dic = ProjectPath.IceTopFolder;
                System.Diagnostics.Process.Start("EXPLORER.EXE", dic);
            };

            cms.Items.AddRange(new ToolStripMenuItem[] { exe });
            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add(new ToolStripSeparator());
        }

        //header_contMenu
        //test menu
        public static void TestMenu(ContextMenuStrip cms, Freezer free)
        {
            //collect
            ToolStripMenuItem cllct = new ToolStripMenuItem("ガベージコレクト");
            // Forces a full garbage collection.
            cllct.Click += (s, e) => { GC.Collect(); };
            ToolStripMenuItem old = new ToolStripMenuItem("旧ライン使用");
            // Opens a new freezer on a fresh OldLine.
            old.Click += (s, e) => { IceForm.Freezer_Open(new OldLine()); };
            cms.Items.AddRange(new ToolStripMenuItem[] { old, cllct });
            cms.Items.Add(new ToolStripSeparator());
            //pallet
            ToolStripMenuItem palletRowTestItem = new ToolStripMenuItem("パレットrowテスト");
            palletRowTestItem.Click += (s, e) =>
            {
                // The first two calls' results are discarded; only the third string is shown.
                ImageCD.PalletData.ProwNumTest.GetByteLineString();
                ImageCD.PalletData.ProwNumTest.GetDownDicString();
                MessageBox.Show(ImageCD.PalletData.ProwNumTest.GetUpDicString());

            };
            cms.Items.Add(palletRowTestItem);
            //testrgx
            ToolStripMenuItem rgxTestItem = new ToolStripMenuItem("rgxテスト");
            rgxTestItem.Click += (s, e) =>
            {
                string ss = "-0=231,120,82";
                // Group 1 is one digit with an optional minus and group 2 is the trimmed rest. For
                // "-0=231,120,82", group 1 is "-0", which parses to 0, so the box shows " 0 +
                // 231,120,82".
                var rgx = new System.Text.RegularExpressions.Regex("^(-?[0-9])=[\\s]*(.+?)[\\s]*$");
                if (rgx.IsMatch(ss))
                {
                    System.Text.RegularExpressions.Match res = rgx.Match(ss);
                    if (res.Success)
                    {
                        int num;
                        int.TryParse(res.Groups[1].Value, out num);
                        MessageBox.Show(string.Format(" {0} + {1}", num, res.Groups[2]));
                    }
                }
            };
            cms.Items.Add(rgxTestItem);
            //rgx test
            ToolStripMenuItem st2 = new ToolStripMenuItem("rgxテスト2");
            st2.Click += (s, e) =>
            {
                // Shows the result of CheckTag for a padded closing tag with the flag set to true.
                bool ans = MyMatchB.CheckTag("      </testestes>     ", "testestes", true);
                MessageBox.Show(string.Format("{0}", ans));
            };
            cms.Items.Add(st2);
        }

    }














}
