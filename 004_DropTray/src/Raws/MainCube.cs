/*
 * A cube with its own frame count, 2 by default, which Len and SecretLen both clamp to at least 1,
 * so setting 0 or -3 stores 1. Its menu offers a length change plus the state menu, without the
 * frame-range check used in CubePrime.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DropTray.Raws.Joint;

namespace DropTray.Raws
{
    //3種あるキューブのうち
    //フレーム数のあるキューブ
    class MainCube : CubePrime
    {
        //フレーム
        protected int frame = 2;

        public override int Len
        {
            get => frame;
            set => frame = Math.Max(1, value);
        }

        public override int SecretLen
        {
            set => frame = Math.Max(1, value);
        }

        public MainCube() : base() { }

        public override void ContMenusAdd(ContextMenuStrip cms, Point p, MenuOption mode)
        {
            MenuRM.LenChange(cms, this);
            cms.Items.Add(new ToolStripSeparator());
            MenuAdd_State(cms);
            cms.Items.Add(new ToolStripSeparator());
        }
    }
}
