/*
 * Builds reference rows for the source page. A CubeLineSecond carries a RefHead, and the head's
 * RefData records where the row's layer group sits inside the loaded PSD tree. CompereStart reads
 * the page's load path and root bank together with the line's own bank. It therefore has to run
 * after SetOwner and SetBank. RefData checks those inputs, records the child-index route from the
 * root to the target, and counts nodes that share its name. Clicking the head writes the result
 * text to the status label.
 */
using DalnoBex;
using IceDatas;
using System;
using System.Collections.Generic;


namespace Cooperate.SC
{
    internal class CubeLineSecond : CubeLineCC
    {


        /// <summary>
        /// Unlike the base, this creates a RefHead and sets no size. It wires MouseDown and
        /// DoubleClick as the base does, and adds Click to report the reference result.
        /// </summary>
        protected override void HeadCreate()
        {
            Head = new RefHead();
            Head.MouseDown += new System.Windows.Forms.MouseEventHandler(Head_MouseDown);
            Head.DoubleClick += new EventHandler(Head_DoubleClick);
            Head.Click += new EventHandler(RefHead_Click);
        }




        /// <summary>
        /// Empty override: double-clicking a cube in a reference row does nothing, where the base
        /// would expand it.
        /// </summary>
        protected override void cb_DoubleClick(object sender, EventArgs e)
        {
        }

        private void RefHead_Click(object sender, EventArgs e)
        {
            RefHead g = sender as RefHead;
            if (g == null) return;
            RefData h = g.Refer;
            // Refer stays null until CompereStart runs; until then the click does nothing.
            if (h != null)
            {
                Sc.State(h.GetRefResult());
            }
        }

        protected override void Head_DoubleClick(object sender, EventArgs e)
        {
            if(Sc!=null)
            {
                SetHead head = sender as SetHead;
                Sc.DragDClick(head);
            }
        }




        /// <summary>
        /// Sc must already be set through SetOwner, because Sc.Data supplies the load path and root
        /// bank. MyBank comes from this line's head core, filled by SetBank.
        /// </summary>
        internal void CompereStart()
        {
            RefHead s = Head as RefHead;
            if (s == null) throw new Exception();

            string load = Sc.Data.LoadPath;
            IceBank a = Sc.Data.PrimeBank;
            IceBank b = MyBank;
            s.Refer = new RefData(load,a,b);
        }
    }




    internal class RefHead : SetHead
    {
        /// <summary>
        /// Null until CubeLineSecond.CompereStart assigns it.
        /// </summary>
        internal RefData Refer;

        protected override void ThisPaint(System.Drawing.Graphics g, System.Drawing.Rectangle rect)
        {
            g.FillRectangle(DrawToolS.FMarkG, rect);
            g.DrawRectangle(DrawTool.Pen, rect);
        }
    }

    internal class RefData
    {
        enum ErrorPoint
        {
            CreateError,
            LoadError
        }

        /// <summary>
        /// A bit set. IsError (0x1) is contained in ObjError 0x3, RouteMissing 0x5 and NameMissing
        /// 0x9, so any failure sets it. For example, RouteMissing | NameMissing = 0xD, and 0xD
        /// &amp; 0x1 = 1. Seccess (0x80) is a separate bit.
        /// </summary>
        enum RefResult
        {
            None = 0,
            IsError = 1,    //Case need error flag

            ObjError=0x3,
            RouteMissing=0x5,
            NameMissing=0x9,

            Seccess=0x80
        }

        private string loadPath;
        private IceBank primeBank;
        private IceBank targetBank;
        private List<int> ints;
        private string targetName;

        /// <summary>
        /// Filled only by CheckObjError. When this list is non-empty, GetRefResult reports just
        /// these messages.
        /// </summary>
        private List<string> Errors = new List<string>();

        /// <summary>
        /// Starts at None. CheckRouteError adds bits with |=, while an object error assigns
        /// ObjError outright.
        /// </summary>
        private RefResult RR;

        /// <summary>
        /// The whole check runs here, so the result reflects the tree as it was when the row was
        /// created.
        /// </summary>
        internal RefData(string load , IceBank prime, IceBank target)
        {
            loadPath = load;
            primeBank = prime;
            targetBank = target;
            CompereStart();
        }



        /// <summary>
        /// Returns one of two texts: the object-error messages joined with " / ", or the route
        /// indices joined with "&gt;" followed by the target's name.
        /// </summary>
        internal string GetRefResult()
        {
            string n = "";
            if (Errors.Count != 0)
            {
                n = string.Join(" / ", Errors);
            }
            else
            {
                // True after any route or name failure, because each failure value includes the
                // IsError bit.
                if ((RR & RefResult.IsError) > 0)
                {
                    n = "エラー発生したみたい:";
                }

                // ints is non-null here: an empty Errors list means the object check passed and
                // CheckRouteError created the list.
                n = n + MyNumText.NumberJoin(ints, ">") + " and ";
                n =n+(targetName?? "null") ;
            }
            return n;
        }



        private void CompereStart()
        {
            // Returns before the tree walks, which would dereference the null banks.
            if (CheckObjError())
            {
                RR= RefResult.ObjError;
                return;
            }

            CheckRouteError();
        }

        private bool CheckObjError()
        {
            bool d = false;
            if (loadPath == null)
            {
                Errors.Add("loadファイルが存在しません");
                d = true;
            }

            if (primeBank == null)
            {
                Errors.Add("psdデータが存在しません");
                d = true;
            }

            if (targetBank == null)
            {
                Errors.Add("対象のレイヤーデータが存在しません");
                d = true;
            }

            return d;
        }

        private void CheckRouteError()
        {
            ints = new List<int>();
            // ScanRoute adds indices on the way back out of the recursion, innermost first. For
            // example, a target at child 1 of child 2 of the root yields [1, 2], which is reversed
            // to [2, 1].
            if (ScanRoute(targetBank, primeBank, ints) == true)
            {
                ints.Reverse();
                // The route check and the name check each set their own bit, so Seccess can sit
                // beside a failure bit. Callers test IsError, not Seccess.
                RR |= RefResult.Seccess;
            }
            else
            {
                RR |= RefResult.RouteMissing;
            }

            targetName = targetBank.Name;
            if (targetName == null)
            {
                RR |= RefResult.NameMissing;
                return;
            }

            // s counts every node under the root whose Name equals the target's, the target itself
            // included. Only exactly one match counts as success; zero matches or duplicates both
            // set NameMissing.
            int s=0;
            ScanName(targetBank, primeBank,targetName , ref s);

            if (s == 1)
            {
                RR |= RefResult.Seccess;
            }
            else if (s == 0)
            {
                RR |= RefResult.NameMissing;
            }
            else
            {
                RR |= RefResult.NameMissing;
            }


        }

        /// <summary>
        /// Depth-first test of whether target appears anywhere below prnt, compared by reference.
        /// </summary>
        private bool CheckScan(IceBank target, IceBank prnt)
        {
            foreach (IceImage cell in prnt.InDataList())
            {
                if (target == cell)
                {
                    return true;
                }

                IceBank cc = cell as IceBank;
                if (cc != null && CheckScan(target, cc) ==true)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Depth-first search. On a hit, list holds one child index per level, innermost first. A
        /// failed branch adds nothing, because indices are appended only while returning from a
        /// hit.
        /// </summary>
        private bool ScanRoute(IceBank target, IceBank prnt, List<int> list)
        {
            List<IceImage> candis = prnt.InDataList();
            for (int i = 0; i < candis.Count; i++)
            {
                IceImage cell = candis[i];
                if (target == cell)
                {
                    list.Add(i);
                    return true;
                }

                IceBank cc = cell as IceBank;
                if (cc != null )
                {
                    bool ret = ScanRoute(target, cc, list);
                    if (ret == true)
                    {
                        list.Add(i);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Visits every node below prnt and keeps counting after a match, so duplicates in
        /// different groups are all counted.
        /// </summary>
        private void ScanName(IceBank target, IceBank prnt,string name ,ref int count)
        {
            List<IceImage> candis = prnt.InDataList();
            for (int i = 0; i < candis.Count; i++)
            {
                IceData dc = (IceData)candis[i];
                if (dc.Name == name)
                {
                    count++;
                }

                IceBank ddc = dc as IceBank;
                if (ddc != null)
                {
                    ScanName(target, ddc, name, ref count);
                }


            }


        }

        /// <summary>
        /// Follows list from position row, one child index per level, and returns the bank reached.
        /// An exhausted route returns prnt itself. An out-of-range index, or one landing on a
        /// non-bank item, returns null. For example, [2, 1] from row 0 takes child 2, then that
        /// child's child 1.
        /// </summary>
        private IceBank SrchRoute(IceBank prnt, List<int> list, int row)
        {
            if (list.Count-1 < row) return prnt;

            List<IceImage> candis = prnt.InDataList();
            int e = list[row];
            if (candis.Count - 1 < e) return null;
            IceBank g = candis[e] as IceBank;
            if (g == null) return null;

            int n = row + 1;
            return SrchRoute(g, list, n);
        }

    }
}
