/*
 * Reusable mouse and layout helpers for WinForms controls. Most mouse helpers attach handlers to
 * one control and keep a bool state under a private lock, so repeated start or ON calls subscribe
 * only once and end or OFF calls unsubscribe only once. The click helpers run an action when the
 * button is released inside the control's draw rectangle. The drag helpers (SerectSystem,
 * PosModeSystem, MoveSystemPrime) hook MouseMove and MouseUp on a press, report positions or
 * per-move offsets, and unhook on release. ArrangeSystem, SeparateSystem and PopSystem place or
 * resize child controls, passing the sizing itself to DalnoBex.MyDocking with a SetPtn pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;

using DalnoBex;

namespace GeneralR
{
    /// <summary>
    /// Two-state switch: ON runs onAct only when the state is off, and OFF runs offAct only when it
    /// is on, so repeated calls in the same state do nothing. The flag is set after the action, so
    /// if the action throws, the state stays as it was and the next call tries again.
    /// </summary>
    public class SwitchSystem
    {
        object locker = new object();
        bool on;
        Action onAct;
        Action offAct;

        public SwitchSystem(Action a1,Action a2)
        {
            onAct = a1; offAct = a2;

        }

        public void ON()
        {
            lock (locker)
            {
                if (!on)
                {
                    if (onAct != null) onAct();
                    on = true;
                }
            }
        }
        public void OFF()
        {
            lock (locker)
            {
                if (on)
                {
                    if (offAct != null) offAct();
                    on = false;
                }
            }
        }
    }
    /// <summary>
    /// Runs the action on a complete click. The MouseUp handler exists only between a press on this
    /// control and the next release, so a release with no press on the control is ignored.
    /// </summary>
    public class ClickSystem
    {
        object locker = new object();
        bool on;
        Control c;
        protected Action act;
        public ClickSystem(Control cc, Action aa)
        {
            c = cc;act = aa;
            c.MouseDown += new MouseEventHandler(c_MouseDown);
        }

        /// <summary>
        /// The flag stops a second press before release (for example another button) from adding
        /// the MouseUp handler twice.
        /// </summary>
        void c_MouseDown(object sender, MouseEventArgs e)
        {
            lock (locker)
            {
                if (!on)
                {
                    c.MouseUp += new MouseEventHandler(c_MouseUp);
                    on = true;
                }
            }
        }
        void c_MouseUp(object sender, MouseEventArgs e)
        {
            lock (locker)
            {
                if (on)
                {
                    // The release point is tested against the control's draw rectangle. Releasing
                    // outside cancels the click, but the handler is still detached below.
                    Rectangle r = DalnoBex.Extend_Ciontrol.GetDrawRect(c);
                    Point p = DalnoBex.Extend_Once.GetPoint(e);
                    if (r.Contains(p))
                    {
                        ActRun(e);
                    }
                    c.MouseUp -= c_MouseUp;
                    on = false;
                }
            }
        }
        /// <summary>
        /// The base runs act for any button. Subclasses override this to choose an action by the
        /// button in e.
        /// </summary>
        protected virtual void ActRun(MouseEventArgs e)
        {
            if (act != null)
                act();
        }
    }
    /// <summary>
    /// Adds a right-button action. Under the DoubleTwo pattern, left runs the base action, right
    /// runs aR, and any other button runs nothing.
    /// </summary>
    public class ClickSystemLR : ClickSystem
    {
        Action actR;
        public ClickSystemLR(Control cc, Action aL, Action aR)
            : base(cc, aL)
        {
            actR = aR;
        }
        

        /// <summary>
        /// Nothing in this class changes ptn after this, so the DoubleTwo branch is the one that
        /// runs. DoubleOne would run the left action for every button.
        /// </summary>
        MousePtn ptn = MousePtn.DoubleTwo;
        enum MousePtn
        {
            DoubleOne,
            DoubleTwo
        }

        protected override void ActRun(MouseEventArgs e)
        {
            switch (ptn)
            {
                case MousePtn.DoubleOne:
                    if (act != null)
                        act();
                    break;
                case MousePtn.DoubleTwo:
                    MouseButtons mb = e.Button;
                    if (mb == MouseButtons.Left)
                    {
                        if (act != null) act();
                    }
                    else if (mb == MouseButtons.Right && actR != null)
                    {
                        actR();
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Passes every MouseMove point to the action while switched ON. The handler is attached only
    /// by ON, so nothing is reported after construction until ON is called.
    /// </summary>
    public class OnMoveSystem
    {
        public OnMoveSystem(Control c, Action<Point> a)
        {
            cont = c;
            act = a;

        }

        void c_MouseMove(object sender, MouseEventArgs e)
        {
            if (act != null)
                act(DalnoBex.Extend_Once.GetPoint(e));
        }

        /// <summary>
        /// The lock and flag keep ON idempotent, so the handler is never attached twice and the
        /// single removal in OFF fully detaches it.
        /// </summary>
        public void ON()
        {
            lock (locker)
            {
                if (!on)
                {
                    cont.MouseMove += new MouseEventHandler(c_MouseMove);
                    on = true;
                }
            }
        }
        public void OFF()
        {
            lock (locker)
            {
                if (on)
                {
                    cont.MouseMove -= c_MouseMove;
                    on = false;
                }
            }
        }

        Control cont;
        Action<Point> act;
        bool on;
        object locker = new object();
    }
    /// <summary>
    /// Starts a drag only after the pointer has moved more than dif pixels from the press point,
    /// then reports positions until release. There are two phases: pre, which waits for the
    /// threshold, and main, which is the drag. Prepare must run before any events. The actions are
    /// read on each event, so SetActs can be called at any time.
    /// </summary>
    public class SerectSystem
    {
        int dif;
        Control c;

        object locker = new object();
        Point memo;
        Action<Point> dmoving;
        Action dend;

        public SerectSystem()
        { }

        /// <summary>
        /// The press point recorded at the most recent accepted MouseDown, which is the drag origin
        /// for callers of dmoving.
        /// </summary>
        public Point ThisMemo { get { return memo; } }

        public void Prepare(Control cc,int dd)
        {
            c = cc; dif = dd;
            // The MouseDown subscription is an anonymous lambda, and no code here removes it.
            c.MouseDown += (s, e) => { PreStart(DalnoBex.Extend_Once.GetPoint(e)); };
        }
        public void SetActs(Action<Point> a1, Action a2)
        {
            dmoving = a1; dend = a2;
        }

        bool preOn;
        /// <summary>
        /// A press that arrives while the pre phase is already active does not overwrite memo.
        /// </summary>
        void PreStart(Point p)
        {
            lock (locker)
            {
                if (!preOn)
                {
                    memo = p;
                    c.MouseMove += new MouseEventHandler(c_MouseMove);
                    c.MouseUp += new MouseEventHandler(c_MouseUp);
                    preOn = true;
                }
            }
        }
        void PreEnd()
        {
            lock (locker)
            {
                if (preOn)
                {
                    c.MouseMove -= c_MouseMove;
                    c.MouseUp -= c_MouseUp;
                    preOn = false;
                }
            }
        }

        /// <summary>
        /// Releasing before the threshold is crossed only ends the pre phase; dend is not called,
        /// so a plain click produces no callbacks.
        /// </summary>
        void c_MouseUp(object sender, MouseEventArgs e)
        {
            PreEnd();
        }

        void c_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = DalnoBex.Extend_Once.GetPoint(e);
            // The threshold applies per axis and is strict. With dif = 3 and memo (10,10), a move
            // to (13,10) stays in pre, while (14,10) or (10,6) starts the drag. The crossing move
            // itself is not passed to dmoving, because the main handlers are added while this
            // event is already being dispatched.
            if(Math.Abs(p.X-memo.X)>dif||Math.Abs(p.Y-memo.Y)>dif)
            {
                // Ending pre before starting main means the two sets of handlers are never
                // attached together, so no move is handled twice.
                PreEnd();
                MainStart();
            }
        }

        void MainStart()
        {
            lock (locker)
            {
                if (!mainOn)
                {
                    c.MouseMove += new MouseEventHandler(cc_MouseMove);
                    c.MouseUp += new MouseEventHandler(cc_MouseUp);
                    mainOn = true;
                }
            }
        }
        void MainEnd()
        {
            lock (locker)
            {
                if (mainOn)
                {
                    c.MouseMove -= cc_MouseMove;
                    c.MouseUp -= cc_MouseUp;
                    mainOn = false;
                }
            }
        }
        bool mainOn;
        void cc_MouseMove(object sender, MouseEventArgs e)
        {
            if (dmoving != null)
                dmoving(DalnoBex.Extend_Once.GetPoint(e));
        }
        /// <summary>
        /// Release ends the drag: dend fires once, then the main handlers are removed so later
        /// moves are not reported.
        /// </summary>
        void cc_MouseUp(object sender, MouseEventArgs e)
        {
            if (dend != null)
                dend();
            MainEnd();
        }

        
    }
    /// <summary>
    /// PreStart arms the mode. While armed, each press asks dstart whether to begin; an accepted
    /// drag sends the movement since the previous event to dmoving until release calls dend. PreEnd
    /// only disarms future presses and does not stop a drag already in progress.
    /// </summary>
    public class PosModeSystem
    {
        object locker = new object();
        Control c;
        Point memo;
        Func<Point, bool> dstart;
        Action<Point> dmoving;
        Action dend;

        public PosModeSystem(Control cc, Func<Point, bool> f, Action<Point> a1, Action a2)
        {
            c = cc; dstart = f; dmoving = a1; dend = a2;
        }



        bool readyOn;
        bool mainOn;
        public void PreStart()
        {
            lock (locker)
            {
                if (!readyOn)
                {
                    c.MouseDown += new MouseEventHandler(c_MouseDown);
                    readyOn = true;
                }
            }
        }
        public void PreEnd()
        {
            lock (locker)
            {
                if (readyOn)
                {
                    c.MouseDown -= c_MouseDown;
                    readyOn = false;
                }
            }
        }

        void c_MouseDown(object sender, MouseEventArgs e)
        {
            MainStart(DalnoBex.Extend_Once.GetPoint(e));
        }

        void MainStart(Point p)
        {
            lock (locker)
            {
                if (!mainOn)
                {
                    // A null dstart rejects every press, so a drag can begin only when dstart
                    // returns true for the press point.
                    if (dstart == null || !dstart(p))
                        return;
                    memo = p;
                    c.MouseMove += new MouseEventHandler(cc_MouseMove);
                    c.MouseUp += new MouseEventHandler(cc_MouseUp);
                    mainOn = true;
                }
            }
        }
        void MainEnd()
        {
            lock (locker)
            {
                if (mainOn)
                {
                    c.MouseMove -= cc_MouseMove;
                    c.MouseUp -= cc_MouseUp;
                    mainOn = false;
                }
            }
        }


        void cc_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = DalnoBex.Extend_Once.GetPoint(e);
            // The offset is e.X/e.Y minus the last stored point. With memo (10,10) and a move
            // event at (15,8), dmoving receives (5,-2), and memo is then updated from this event
            // for the next move.
            Point new_memo = new Point(e.X - memo.X, e.Y - memo.Y);

            if (dmoving != null)
                dmoving(new_memo);

            memo = p;
        }
        void cc_MouseUp(object sender, MouseEventArgs e)
        {
            if (dend != null)
                dend();
            MainEnd();
        }
    }
    /// <summary>
    /// Places controls in a column (vert) or row inside under, with a gap from sps before each one,
    /// and repeats this on every size change of under. Control lengths for the ratio are taken once
    /// here, but placement uses each control's current height or width.
    /// </summary>
    public class ArrangeSystem
    {
        private Control under;
        private Control[] cs;
        /// <summary>
        /// cs and sps are matched by index, and a missing sps entry reads as 0 through IntsData.
        /// </summary>
        public ArrangeSystem(Control u, Control[] cs, int[] sps, bool vert)
        {
            under = u;
            this.cs = cs;
            VectVert = vert;

            Sps.SetList(sps);
            Hs.SetList(VectVert ?
                cs.Select(c => c.Height).ToArray() : cs.Select(c => c.Width).ToArray());
            under.SizeChanged += (s, e) => ArrangeMent();
        }

        bool VectVert;
        IntsData Sps = new IntsData();
        IntsData Hs = new IntsData();
        /// <summary>
        /// Int list whose indexer returns 0, instead of throwing, for any index that
        /// Extend_Once.IndexContains rejects. SetList replaces the contents rather than appending.
        /// </summary>
        public class IntsData
        {
            public int this[int i]
            {
                get
                {
                    if (DalnoBex.Extend_Once.IndexContains(list, i))
                        return list[i];
                    else
                        return 0;
                }
            }
            public void SetList(ICollection<int> data)
            {
                list.Clear();
                list.AddRange(data);
            }
            public int GetSum() { return list.Sum(); }

            List<int> list = new List<int>();
        }
        void ArrangeMent()
        {
            int all = VectVert ? under.Height : under.Width;
            int allLen = Hs.GetSum();
            int allSp = Sps.GetSum();

            float r = GetRatio(all, allLen, allSp);
            int pos = 0;
            for (int i = 0; i < cs.Length; i++)
            {
                Control c = cs[i];
                // Each gap is scaled by r and truncated to int; the first control sits at its own
                // scaled gap from 0.
                pos += (int)(Sps[i] * r);
                if (VectVert)
                {
                    c.Top = pos; pos += c.Height;
                }
                else
                {
                    c.Left = pos; pos += c.Width;
                }
            }
        }
        /// <summary>
        /// Shrinks the gaps to fit the free space. With all = 200, control lengths 150 and gaps
        /// 100, fillLen = 50 and r = 0.5, so each gap is halved. Free space of at least the gap
        /// total keeps r = 1 (gaps never stretch), and no free space gives r = 0, packing the
        /// controls edge to edge. When allSp = 0 the division is never reached.
        /// </summary>
        float GetRatio(int all, int allLen, int allSp)
        {
            int fillLen = all - allLen;
            float r = 1;
            if (fillLen < 1) r = 0;
            else if (fillLen < allSp)
            {
                r = (float)fillLen / allSp;
            }
            return r;
        }
    }
    /// <summary>
    /// Resizes sub inside under through MyDocking, then fits main into the remaining range. Bit 0
    /// of ptn chooses width and X versus height and Y; SideRev or VertRev flips the sign of the
    /// direction.
    /// </summary>
    public class SeparateSystem
    {
        DalnoBex.SetPtn ptn;
        private Control under;
        private Control main;
        private Control sub;
        public SeparateSystem(Control c1,Control c2,Control c3,DalnoBex.SetPtn p)
        {
            under = c1;
            main = c2;
            sub = c3;
            ptn = p;
        }

        /// <summary>
        /// Takes a movement offset. For a pattern with bit 0 set and no SideRev, a sub width of 100
        /// with p.X = 20 gives 80; with SideRev it gives 120.
        /// </summary>
        public void DifMove(Point p)
        {
            int i = ((int)ptn & 1) > 0 ? sub.Width : sub.Height;
            int pr = ((int)ptn & 1) > 0 ?
                ((ptn & DalnoBex.SetPtn.SideRev) == 0 ? -p.X : p.X) :
                ((ptn & DalnoBex.SetPtn.VertRev) == 0 ? -p.Y : p.Y);
            i += pr;
            DalnoBex.MyDocking.SetShort(under, sub, i, ptn);
            DalnoBex.MyDocking.SetRangeFit(under, main, sub, ptn, false);
        }

        /// <summary>
        /// Takes an absolute coordinate in under. Without the Rev flag, the sub length is the
        /// distance from xy to under's far edge (Width 500, xy 350 gives 150); with it, the length
        /// is xy itself.
        /// </summary>
        public void SetFromXY(int xy)
        {
            int i = ((int)ptn & 1) > 0 ?
                ((ptn & DalnoBex.SetPtn.SideRev) == 0 ? under.Width - xy : xy) :
                ((ptn & DalnoBex.SetPtn.VertRev) == 0 ? under.Height - xy : xy);
            DalnoBex.MyDocking.SetShort(under, sub, i, ptn);
            DalnoBex.MyDocking.SetRangeFit(under, main, sub, ptn, false);
        }
    }
    /// <summary>
    /// PopIn shrinks main, sizes sub to the rest of under and parents sub to under. PopOut removes
    /// sub and gives main the full area. Viewing makes both calls idempotent, and lengths run along
    /// the axis ptn selects.
    /// </summary>
    public class PopSystem
    {
        DalnoBex.SetPtn ptn;
        private Control under;
        private Control main;
        private Control sub;
        bool Viewing { get; set; }
        int SubLen { get; set; }
        public PopSystem(Control c1, Control c2, Control c3, DalnoBex.SetPtn p) : this(c1, c2, c3, p, 0) { }
        public PopSystem(Control c1, Control c2, Control c3, DalnoBex.SetPtn p, int len)
        {
            Control u = c1;
            Control m = c2;
            Control s = c3;

            under = u;
            main = m;
            sub = s;
            ptn = p;

            this.SubLen = len;
        }
        public void PopIn()
        {
            if (Viewing) return;

            under.SuspendLayout();
            // A positive SubLen fixes the sub length; otherwise sub's current length is used.
            int ss = (SubLen > 0) ? SubLen : GetShort(sub);
            int ml = GetShort(main);
            int si = GetShort(under);

            // SetShort returns main's length as read back after setting, and this read-back value,
            // not the requested one, is used below.
            int rm = ml - ss;
            rm = SetShort(main, rm);

            // sub gets whatever under has left after main's actual length. For under 400, main 400
            // and ss 100, main becomes 300 and sub 100; both branches set sub to ms.
            int ms = si - rm;
            if (ss == ms) SetShort(sub, ss);
            else SetShort(sub, ms);

            DalnoBex.MyDocking.SetFit(under, sub, ptn);
            // Sizing and parenting happen between SuspendLayout and ResumeLayout, so under lays
            // out once, with the final sizes.
            sub.Parent = under;


            under.ResumeLayout();
            Viewing = true;
        }
        public void PopOut()
        {
            if (!Viewing) return;

            under.SuspendLayout();
            // Setting Parent to null removes sub from under without disposing it, so a later PopIn
            // can attach it again.
            sub.Parent = null;

            DalnoBex.MyDocking.SetRectAll(under, main);
            under.ResumeLayout();
            Viewing = false;
        }

        int GetShort(Control c)
        {
            return DalnoBex.MyDocking.GetShort(c, ptn);
        }
        int SetShort(Control c, int len)
        {
            DalnoBex.MyDocking.SetShort(under, c, len, ptn);
            return GetShort(c);
        }
    }

    /// <summary>
    /// Base for simple drags: a press records memo and attaches MouseMove and MouseUp, release
    /// detaches them, and subclasses decide what each move does.
    /// </summary>
    public abstract class MoveSystemPrime
    {
        Control c;
        protected Point memo;
        protected Action<Point> action;

        public MoveSystemPrime(Control cc, Action<Point> act)
        {
            c = cc; action = act;
            c.MouseDown += new MouseEventHandler(c_MouseDown);
        }

        void c_MouseDown(object sender, MouseEventArgs e)
        {
            memo = DalnoBex.Extend_Once.GetPoint(e);
            c.MouseMove += new MouseEventHandler(c_MouseMove);
            c.MouseUp += new MouseEventHandler(c_MouseUp);
        }
        void c_MouseUp(object sender, MouseEventArgs e)
        {
            c.MouseMove -= c_MouseMove;
            c.MouseUp -= c_MouseUp;
        }

        protected abstract void c_MouseMove(object sender, MouseEventArgs e);
    }
    /// <summary>
    /// Reports the position of each move during a drag. ThisMemo exposes the press point and lets
    /// callers overwrite it; the move handler here does not read it.
    /// </summary>
    public class MoveSystemA : MoveSystemPrime
    {
        public Point ThisMemo { get { return memo; } set { memo = value; } }

        public MoveSystemA(Control cc, Action<Point> act) : base(cc, act) { }

        protected override void c_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = DalnoBex.Extend_Once.GetPoint(e);
            if (action != null)
            {
                action(p);
            }
        }
    }
}
