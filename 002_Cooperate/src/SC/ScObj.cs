/*
 * Defines the pieces of a cube row. A CubeLineCC pairs a head control, whose core stores the row's
 * bank, with the SetCube controls the line creates. It forwards their mouse events to its owning
 * ScPage, and ignores them until SetOwner supplies a page. The top line is the root row: clicking
 * its head clears the selection, and double-clicking it adds a reference row for the whole loaded
 * file. SetCube keeps its item and paints it as empty, group or plain layer, with an active mark
 * when On is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using DalnoBex;
using IceDatas;
using Cooperate.MyRoot;

namespace Cooperate.SC
{
    internal abstract class RootHeaderC : RootRecterC
    {
        /// <summary>
        /// CubeLineCC reads and writes the row's bank through this core.
        /// </summary>
        internal abstract HeadCore ThisCore
        {
            get;
            set;
        }
    }

    internal class CubeLineCC
    {
        internal SetHead Head;
        internal List<SetCube> Cubes = new List<SetCube>();

        protected ScPage Sc;

        /// <summary>
        /// Reading gives null, and writing does nothing, when there is no head or no core.
        /// </summary>
        protected IceBank MyBank
        {
            get
            {
                if (Head == null) return null;
                if (Head.ThisCore == null) return null;
                return Head.ThisCore.GetBank();
            }
            set
            {
                if (Head == null) return;
                if (Head.ThisCore == null) return;
                Head.ThisCore.SetBank(value);
            }
        }



        internal CubeLineCC()
        {
            // A virtual call, so a subclass picks its head type here and Head is set as soon as
            // the constructor returns.
            HeadCreate();
        }


        internal void SetOwner(ScPage sc)
        {
            Sc = sc;
        }

        internal void SetBank(IceBank bank)
        {
            MyBank = bank;
        }

        internal bool MatchBank(IceBank bank)
        {
            if (bank == null) return false;
            // Compares banks by reference; a null argument never matches.
            if (MyBank == bank) return true;
            return false;
        }

        protected virtual void HeadCreate()
        {
            Head = new SetHead();
            Head.Size = new Size(35, 35);
            Head.MouseDown += new MouseEventHandler(Head_MouseDown);
            Head.DoubleClick += new EventHandler(Head_DoubleClick);
        }

        internal SetCube CubeCreate()
        {
            SetCube cube = new SetCube();
            // Each cube is added to this line's list and wired to this line's handlers. The caller
            // sets its parent and item.
            Cubes.Add(cube);
            cube.Click += new EventHandler(cb_Click);
            cube.DoubleClick += new EventHandler(cb_DoubleClick);

            return cube;
        }

        protected void Head_MouseDown(object sender, MouseEventArgs e)
        {
            SetHead h = sender as SetHead;
            if (Sc != null) Sc.DragPrepare(h, e);
        }

        protected virtual void Head_DoubleClick(object sender, EventArgs e)
        {
            if (Sc != null)
            {
                IceBank bk = MyBank;
                // Double-clicking a row head adds a reference row from that row's bank, or reports
                // a fetch error when the bank is missing.
                if (bk != null) Sc.RefImport(bk);
                else Sc.State("セット取得エラー");
                
            }
        }

        protected void cb_Click(object sender, EventArgs e)
        {
            SetCube cb = sender as SetCube;
            
            if (cb == null) return;
            if (Sc != null) Sc.ActiveClick(cb);
        }

        protected virtual void cb_DoubleClick(object sender, EventArgs e)
        {
            SetCube cb = sender as SetCube;
            if (Sc != null) Sc.CubeOpen(cb); 
        }
    }

    internal class TopCubeLineCC : CubeLineCC
    {
        protected override void HeadCreate()
        {
            base.HeadCreate();
            Head.Size = new Size(50, 35);
            Head.Click += new EventHandler( Top_Click);
        }

        private void Top_Click(object sender, EventArgs e)
        {
            // The top line must have an owner before its head can be clicked. Null is passed on to
            // clear the selection.
            if (Sc == null) throw new Exception();
            Sc.ActiveClick(null);
        }

        protected override void Head_DoubleClick(object sender, EventArgs e)
        {
            if (Sc != null)
            {
                // Uses the whole loaded file's bank, not the head core.
                IceBank bk = Sc.Data.PrimeBank;
                if (bk != null) Sc.RefImport(bk);
            }
        }
    }

    internal class SetHead : RootHeaderC
    {
        private Cooperate.MyRoot.BankHeadCore head = new Cooperate.MyRoot.BankHeadCore();



        /// <summary>
        /// The setter ignores its value, so the core is always the one created with the head.
        /// </summary>
        internal override Cooperate.MyRoot.HeadCore ThisCore
        { get { return head; } set { } }

        protected override void ThisPaint(Graphics g, Rectangle rect)
        {
            g.FillRectangle(DrawToolS.FMarkR, rect);
            base.ThisPaint(g, rect);
        }
    }


    internal class SetCube : RootRecterC
    {
        private IceImage myImageData;
        /// <summary>
        /// Setting also caches a paint pattern: 0 for null, 2 for a bank (a group), 1 for any other
        /// item.
        /// </summary>
        internal IceImage SetImage
        {
            get { return myImageData; }
            set
            {
                if (value == null)
                {
                    bankPattern = 0;
                }
                else if (value is IceBank)
                {
                    bankPattern = 2;
                }
                else 
                {
                    bankPattern = 1;
                }
                myImageData = value; 
            }
        }




        internal int PointIndex;
        internal bool On;
        internal bool Open;


        private int bankPattern;


        protected override void ThisPaint(Graphics g, Rectangle rect)
        {
            // Pattern 1 gets no extra fill; every pattern still gets the active mark when On and
            // the base paint.
            if (bankPattern == 0) RootDraw.NullCube(g, rect);
            else if (bankPattern == 2) RootDraw.BankCube(g, rect);
            if (On) RootDraw.ActivePointa(g, rect, true);

            base.ThisPaint(g, rect);
        }

    }

    internal class StringRecterC : RootRecterC
    {
        private string myText;

        internal StringRecterC(string st)
        {
            myText = st;
            Size = new Size(50, 30); 
        }

        protected override void ThisPaint(Graphics g, Rectangle rect)
        {
            if (myText != null)
            {
                // A new format is made for each paint and disposed after the draw.
                using (StringFormat format = DrawTemp.GetFormat())
                {
                    g.DrawString(myText, DrawTool.Font10, DrawTool.BlackBrush, rect, format);
                }
            }

            base.ThisPaint(g, rect);
        }
    }
}
