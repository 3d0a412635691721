/*
 * Keeps a list of loaded .psd documents and a list of index routes into their cipe trees, and
 * offers right-click menus to add and delete entries. RightImageSection turns a dropped file into
 * a PsdOne in the PsdBox. It also turns a chosen bank into a RouteOne by asking RightSearch for
 * the index path from the active document's root cipe. PsdBox and RouteBox refuse an entry whose
 * cipe is already held by another, and on success make the new entry the active one. RouteOne
 * replays its indices over the tree and renumbers them so skipped children don't count, while
 * RouteSelectTree records which path is open in a document.
 */
using DalnoBex;
using GeneralR;
using ImageCD;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;

namespace Cooperate.SSR
{
    internal class RightMenusSection:SsSection
    {
        /// <summary>
        /// Offers deletion only when the clicked object is a PsdOne; any other object gets no menu.
        /// </summary>
        internal void TopMenu(MouseEventArgs e, object o)
        {
            Point pos = e.GetPoint();
            if (!(o is PsdOne one))
                return;

            ContextMenuStrip cms = new ContextMenuStrip();
            cms.AddItem("削除", () => 
            {
                U.Rit.Img.EraseData(one);
            });
            cms.Show_MouseDif();
        }


        /// <summary>
        /// For a RouteOne, offers deletion and an item that passes the route's last cipe to
        /// U.Cip.AddCipe.
        /// </summary>
        internal void UnderMenu(MouseEventArgs e, object o)
        {
            if (!(o is RouteOne one))
                return;

            ContextMenuStrip cms = new ContextMenuStrip();
            cms.AddItem("削除", () =>
            {
                U.Rit.Img.EraseData(one);
            });
            cms.AddItem("test追加", () =>
            {
                U.Cip.AddCipe(one.LastCipe);
            });
            cms.Show_MouseDif();
        }


        /// <summary>
        /// Only an ICbank can become a route; the menu item builds the route from the active
        /// document.
        /// </summary>
        internal void MiddleMenu(MouseEventArgs e, object o)
        {
            Point pos = e.GetPoint();
            if (!(o is ICbank cipe))
                return;

            ContextMenuStrip cms = new ContextMenuStrip();
            cms.AddItem("追加", () =>
            {
                U.Rit.Img.AddRouteFromCipe(cipe);
            });
            cms.Show_MouseDif();
        }
    }


    internal class RightImageSection : SsSection
    {
        /// <summary>
        /// State and RightReload run for any non-null path, even when AddPsdFromPath rejected the
        /// file, because that method reports nothing back.
        /// </summary>
        internal void DragDrop(DragEventArgs e)
        {
            string path = e.TryGetOneDropFile();
            if (path != null)
            {
                AddPsdFromPath(path);
                Uni.Rel.State(path);
                Uni.Rel.RightReload();
            }
        }

        /// <summary>
        /// Returns silently at each failed step: missing file, an extension other than .psd
        /// (compared case-insensitively), a loader returning null, or a conversion returning null.
        /// Head is the file name without extension, so "face.psd" gives "face".
        /// </summary>
        internal void AddPsdFromPath(string path)
        {
            if (path == null)
                return;
            if (!System.IO.File.Exists(path))
                return;
            if (System.IO.Path.GetExtension(path).ToLowerInvariant() != ".psd")
                return;
            PsdConvert.PsdData psd = PsdConvert.PsdTryLoader.Start(path);
            if (psd == null)
                return;
            ICipe wp = Psd_O_Cipe.Convert(psd);
            if (wp == null)
                return;

            PsdOne one = new PsdOne();
            one.Cipe = wp;
            one.Path = path;
            one.Head = System.IO.Path.GetFileNameWithoutExtension(path);
            AddData(one);
        }

        /// <summary>
        /// Nothing is added when no document is active, when its Cipe is null, or when target
        /// cannot be reached from it. The braced block only narrows the scope of its locals.
        /// </summary>
        internal void AddRouteFromCipe(ICipe target)
        {
            PsdOne data = D.Pox.GetActive();
            if (data == null)
                return;

            ICipe parent;
            string id;
            { 
                ICipe one = data.Cipe;
                string path = data.Path;
                id = data.ID;
                parent = one;
            }
            if (parent == null)
                return;

            // An empty route means target is the root itself, and that still produces a RouteOne.
            List<int> route = RightSearch.GetRoute(parent, target);
            if (route != null)
            {
                RouteOne sub = new RouteOne(data);
                sub.DataID = id;
                sub.LastCipe = target;
                sub.SetRoute(route);
                AddData(sub);
            }
        }



        /// <summary>
        /// The new entry is appended last, so setting Index to Count - 1 makes it active. On a
        /// duplicate, Index stays as it was and the state line shows the duplicate error.
        /// </summary>
        internal void AddData(PsdOne data)
        {
            PsdBox box = Dat.Pox;
            if (box.CheckAndAdd(data))
            {
                box.Index = box.List.Count - 1;
                U.Rel.RightRePoint();
                return;
            }
            U.Rel.State("重複エラー");
        }

        internal void AddData(RouteOne data)
        {
            RouteBox box = Dat.Rox;
            if (box.CheckAndAdd(data))
            {
                box.Index = box.List.Count - 1;
                U.Rel.RightRePoint();
                return;
            }
            U.Rel.State("重複エラー");
        }

        /// <summary>
        /// Removes by reference; if the entry is not in the list, only the repaint happens.
        /// </summary>
        internal void EraseData(PsdOne data)
        {
            List<PsdOne> list = Dat.Pox.List;
            list.Remove(data);
            U.Rel.RightRePoint();
        }

        internal void EraseData(RouteOne data)
        {
            List<RouteOne> list = Dat.Rox.List;
            list.Remove(data);
            U.Rel.RightRePoint();
        }


        internal void Repath(PsdOne data)
        {
        }
    }




    internal static class RightSearch
    {
        /// <summary>
        /// Depth-first search that returns the child indices leading from bank down to target. It
        /// gives null if either argument is null or target is not found, and an empty list if both
        /// are the same object. Example: if target is child 1 of bank's child 2, the inner call
        /// returns [1], and 2 is inserted in front to give [2, 1].
        /// </summary>
        internal static List<int> GetRoute(ICipe bank, ICipe target)
        {
            if ((bank == null || target == null))
                return null;
            if (bank == target)
                return new List<int>();
            return GetRouteLoop(bank.InCdatas(), target);
        }

        private static List<int> GetRouteLoop(List<ICipe> cs, ICipe target)
        {
            for(int i = 0; i < cs.Count; i++)
            {
                ICipe one = cs[i];
                if (one == target)
                    return new List<int>() { i };

                // Only ICbank nodes are searched further; the first match in child order wins.
                if (one is ICbank cb)
                {
                    List<int> result = GetRouteLoop(cb.InCdatas(), target);
                    if (result != null)
                    {
                        result.Insert(0, i);
                        return result;
                    }
                }
            }
            return null;
        }
    }






    internal class RightData
    {
        internal RightMapData Map { get; } = new RightMapData();

        /// <summary>
        /// Rectangles keyed by object; lookups use the keys' own equality.
        /// </summary>
        internal Dictionary<object, System.Drawing.RectangleF> Rectic { get; } = new Dictionary<object, RectangleF>();
    }




    internal class PsdBox
    {
        /// <summary>
        /// Selected position in List. It is not range-checked here, and the readers below go
        /// through IndexTryGet.
        /// </summary>
        internal int Index { get; set; }

        /// <summary>
        /// Refuses null, an entry without a Cipe, and any entry whose Cipe is the same object as
        /// one already listed.
        /// </summary>
        internal bool CheckAndAdd(PsdOne one)
        {
            if (one == null)
                return false;
            ICipe cp = one.Cipe;
            if (cp == null)
                return false;

            foreach (PsdOne sub in List)
            {
                if (cp == sub.Cipe)
                    return false;
            }
            List.Add(one);
            return true;
        }

        internal PsdOne GetActive()
            => DalnoBex.Extend_Once.IndexTryGet(List, Index);

        internal ICipe GetActiveCipe()
            => DalnoBex.Extend_Once.IndexTryGet(List, Index)?.Cipe;


        /// <summary>
        /// Returns the Cipe of the first entry whose Path is an exact string match, or null for a
        /// null path or no match.
        /// </summary>
        internal ICipe GetCipeFromPath(string path)
        {
            if(path != null)
            {
                foreach(PsdOne one in List)
                {
                    if(one.Path == path)
                        return one.Cipe;
                }
            }
            return null;
        }

        /// <summary>
        /// The first entry with a matching ID wins; null for a null id or no match.
        /// </summary>
        internal ICipe GetCipeFromID(string id)
        {
            if(id != null)
            {
                return List.Where(o => o.ID == id).FirstOrDefault()?.Cipe;
            }
            return null;
        }


        internal List<PsdOne> List { get; } = new List<PsdOne>();
    }
    internal class PsdOne
    {

        internal string Head { get; set; }

        internal string Path { get; set; }

        internal ICipe Cipe { get; set; }

        internal ICipe Selected { get; set; }


        /// <summary>
        /// Created once in the constructor and tied back to this document; it can only be replaced
        /// from inside.
        /// </summary>
        internal RouteSelectTree Current { get; private set; }

        /// <summary>
        /// Set at construction; RouteOne.DataID keeps a copy of it to refer back to the document.
        /// </summary>
        internal string ID { get; set; } = MyRandom.Get(8);

        internal PsdOne()
        {
            Current = new RouteSelectTree(this);
        }

        internal string GetText()
        {
            return "Path:" + Path;
        }
    }





    internal class RouteBox
    {
        internal int Index { get; set; }

        /// <summary>
        /// Same rule as PsdBox, keyed on LastCipe: two routes ending at the same cipe are never
        /// both stored.
        /// </summary>
        internal bool CheckAndAdd(RouteOne one)
        {
            if (one == null)
                return false;
            ICipe cipe = one.LastCipe;
            if (cipe == null)
                return false;

            foreach (RouteOne sub in List)
            {
                if (cipe == sub.LastCipe)
                    return false;
            }
            List.Add(one);
            return true;
        }

        internal List<RouteOne> List { get; } = new List<RouteOne>();
    }
    internal class RouteOne
    {
        internal PsdOne Parent { get; set; }//これ大事。

        internal List<RoutePiece> SaveRoute { get; } = new List<RoutePiece>();

        /// <summary>
        /// Raw child indices from Parent.Cipe down to LastCipe, as returned by
        /// RightSearch.GetRoute.
        /// </summary>
        internal List<int> AbsRoute { get; set; } = new List<int>();

        internal RouteOne(PsdOne data)
        {
            Parent = data;
        }

        internal string DataID { get; set; }

        internal ICipe LastCipe { get; set; }




        /// <summary>
        /// Follows AbsRoute from the root and collects the root and each bank passed. It stops at
        /// an out-of-range index or at the first non-bank, so a plain target is not included.
        /// Example: for route [2, 1], where child 2 is a bank and its child 1 is a plain cipe, the
        /// result is [root, child 2].
        /// </summary>
        internal List<ICipe> GetCipeRoute()
        {
            List<ICipe> re = new List<ICipe>();

            ICipe current = Parent.Cipe;
            if(current != null)
            {
                re.Add(current);

                foreach(int one in AbsRoute)
                {
                    current = current.InCdatas().IndexTryGet(one);
                    if (current == null)
                        break;
                    if (!(current is ICbank))
                        break;

                    re.Add(current);
                }
            }

            return re;
        }

        internal void SetRoute(List<int> ints)
        {
            AbsRoute = ints;
        }

        /// <summary>
        /// Converts each absolute index into a save index that ignores skipped siblings. The i-th
        /// node of the cipe route is paired with the i-th route index, the loop stops at the
        /// shorter list, and any step that cannot be resolved makes the whole result null.
        /// </summary>
        internal List<int> GetSaveRoute()
        {
            List<ICipe> lci = GetCipeRoute();
            List<int> li = AbsRoute;
            List<int> result = new List<int>();

            for(int i = 0, j = 0; i < lci.Count && j < li.Count; i++, j++)
            {
                List<ICipe> cs = lci[i].InCdatas();
                int abs = li[j];
                ICipe one = cs.IndexTryGet(abs);
                int sub = GetSaveIndex(cs, one);
                if (sub < 0)
                    return null;
                else
                    result.Add(sub);
            }
            return result;
        }

        /// <summary>
        /// Position of target among the children that are neither named "omit" nor clipped.
        /// Example: children [omit, A, B] with target B gives 1. Returns -1 if target is null,
        /// absent, or skipped itself.
        /// </summary>
        private int GetSaveIndex(List<ICipe> cs, ICipe target)
        {
            bool IsSkip(ICipe f)
            {
                if (f.Name == "omit")
                    return true;
                if (f.FlagData.GetClip())
                    return true;
                return false;
            }

            if (target != null)
            {
                if (cs.Contains(target))
                {
                    int count = 0;
                    foreach (ICipe one in cs)
                    {
                        if (IsSkip(one))
                            continue;
                        if (one == target)
                            return count;
                        count++;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds "[Head] " followed by the save route joined with " &gt; " by CommonJoin, or
        /// "Error" when GetSaveRoute returns null.
        /// </summary>
        internal string GetText()
        {
            List<int> li = GetSaveRoute();
            if (li != null)
            {
                string head = Parent.Head;
                string tail = li.CommonJoin(" > ");
                return "[" + head + "] " + tail;
            }
            return "Error";
        }
    }



    /// <summary>
    /// Open path of one document: AbsRoute holds child indices from the root cipe down to the
    /// deepest open node.
    /// </summary>
    internal class RouteSelectTree
    {
        internal PsdOne Parent { get; set; }

        internal List<int> AbsRoute { get; set; } = new List<int>();

        internal RouteSelectTree(PsdOne data)
        {
            Parent = data;
        }

        /// <summary>
        /// Unlike RouteOne.GetCipeRoute, this keeps nodes of any kind and stops only on an index
        /// that cannot be resolved.
        /// </summary>
        internal List<ICipe> GetCipeRoute()
        {
            List<ICipe> re = new List<ICipe>();

            ICipe current = Parent.Cipe;
            if (current != null)
            {
                re.Add(current);

                foreach (int one in AbsRoute)
                {
                    current = current.InCdatas().IndexTryGet(one);
                    if (current == null)
                        break;
                    re.Add(current);
                }
            }
            return re;
        }

        /// <summary>
        /// Walks the current open path, recording each node's index in its parent's children, and
        /// stops at the first node that has slct as a direct child. The path is kept up to that
        /// node, with slct's index appended only if slct is a bank. Example: with open path [root,
        /// A], A at index 2 under root, and a bank slct at index 3 under A, the new AbsRoute is [2,
        /// 3]. If slct is found nowhere, AbsRoute is unchanged and false is returned.
        /// </summary>
        internal bool SetOpenRoute(ICipe slct)
        {
            if (slct == null)
                return false;

            List<int> np = new List<int>();

            List<ICipe> li = GetCipeRoute();
            List<ICipe> bef = null;
            foreach (ICipe target in li)
            {
                if (bef != null)
                {
                    int sub = bef.IndexOf(target);
                    if (0 > sub)
                        break;
                    np.Add(sub);
                }

                List<ICipe> ncd = target.InCdatas();
                int index = ncd.IndexOf(slct);
                if (0 <= index)
                {
                    if (slct is ICbank)
                        np.Add(index);
                    AbsRoute = np;
                    return true;
                }
                bef = ncd;
            }
            return false;
        }
    }

    internal class RoutePiece
    {
        internal int Index { get; set; }
    }
}
