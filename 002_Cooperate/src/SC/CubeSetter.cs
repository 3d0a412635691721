/*
 * Loads a dropped PSD into the page's shared ScData and builds the cube rows that show its layer
 * tree. TryPath stores the loaded bank, path and header, then replaces the top row's cubes with
 * one cube per top-level item. CreateLine adds an expandable row for a group on the page.
 * CreateRefLine adds a reference row hosted in the second panel. Each new load tears down the rows
 * in Lines but keeps the reference rows.
 */
using ImageConvert.BankLoad;
using IceDatas;
using PsdConvert;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cooperate.SC
{
    internal class CubeSetter
    {
        private ScPage Sc;
        private ScData Data;

        internal CubeSetter(ScPage sc)
        {
            Sc = sc;
            Data = Sc.Data;
        }

        internal void TryPath(string path)
        {
            PsdHeader h = null;
            IceBank bank = CreateBank(path, ref h);
            // On a failed load the previous data is kept, and only the status text changes.
            if (bank == null)
            {
                Sc.State("読み込めませんでした");
                return;
            }
            Data.PrimeBank = bank;
            Data.LoadPath = path;
            Data.PsdHead = h;
            Sc.State(path);


            CreateCubes(bank);
        }

        private IceBank CreateBank(string path, ref PsdHeader header)
        {
            // Null is passed on when the loader returns null. The header is written only on
            // success, so the caller's h stays null otherwise.
            PsdData psd = PsdTryLoader.Start(path);
            if (psd == null) return null;

            IceBank bank = BankLoader.MirrorLoad(psd.Layers);

            header = psd.Header;
            return bank;
        }

        private void CreateCubes(IceBank bank)
        {
            List<IceImage> li = bank.InDataList();
            int lv = li.Count;

            // Old rows are cleared first, because TopLine.CubeCreate appends to the same Cubes
            // list that ResetItems empties.
            ResetItems();
            for (int i = 0; i < lv; i++)
            {
                SetCube cb = Data.TopLine.CubeCreate();
                cb.Parent = Sc;
                cb.SetImage = li[i];
            }
        }



        internal void CreateLine(IceBank bank)
        {
            // The line is registered and given its owner before LineSetting, so its cubes report
            // to the page as soon as they exist.
            CubeLineCC cl = new CubeLineCC();
            Data.Lines.Add(cl);
            cl.SetOwner(Sc);
            LineSetting(cl, bank, Sc);
        }

        internal void CreateRefLine(IceBank bank, ScSecond sd)
        {
            CubeLineSecond cl = new CubeLineSecond();
            Data.LinesS.Add(cl);
            // Head and cubes are parented to the second panel, while the owner stays the page so
            // clicks still reach it. SetOwner must come before CompereStart, which reads Sc.Data.
            LineSetting(cl, bank, sd);
            cl.SetOwner(Sc);
            cl.CompereStart();
        }

        /// <summary>
        /// The bank is stored on the head core first. Then each item of the bank becomes one cube,
        /// in list order, parented to Prnt.
        /// </summary>
        private void LineSetting(CubeLineCC ln, IceBank bank, Control Prnt)
        {
            ln.SetBank(bank);
            ln.Head.Parent = Prnt;
            List<IceImage> li = bank.InDataList();
            foreach (IceImage bc in li)
            {
                SetCube cb = ln.CubeCreate();
                cb.Parent = Prnt;
                cb.SetImage = bc;
            }
        }



        /// <summary>
        /// Detaches the controls from their parents before the lists are cleared and drops the
        /// selection; reference rows in LinesS are kept.
        /// </summary>
        private void ResetItems()
        {
            Data.ActiveCube = null;
            List<CubeLineCC> li = Data.Lines;
            foreach (CubeLineCC ln in li)
            {
                ResetLine(ln);
            }
            foreach (SetCube cb in Data.Cubes)
            {
                cb.Parent = null;
            }
            li.Clear();
            Data.Cubes.Clear();

        }

        private void ResetLine(CubeLineCC ln)
        {
            // Only detaches the controls. The line's own Cubes list is left as it is and goes away
            // with the line when Lines is cleared.
            List<SetCube> li = ln.Cubes;
            foreach (SetCube cb in li)
            {
                cb.Parent = null;
            }
            ln.Head.Parent = null;
        }

    }
}
