/*
 * Hosts a PalletViewControl that fills a tool window and attaches two optional panels to it: a
 * color picker below it and a name panel to its right. Each panel is created on first use and
 * created again if it has been disposed. Because MyCtrl is anchored on all sides, each resize
 * saves its height before changing the form and restores it afterwards, so the added space goes to
 * the attached panel. The picker's ColorSelected event is routed into MyCtrl.CPF_ColorSelected.
 */
using ColorPick.ViewForm.Append;
using ColorPick.ViewForm.Picker;
using System.Drawing;
using System.Windows.Forms;

namespace ColorPick.ViewForm
{
    /// <summary>
    /// 画像のパレット情報を表示・編集するControlを
    /// Parentとする最も単純なフォーム
    /// </summary>
    public class PalletViewForm : Form
    {
        /// <summary>
        /// 基本Control。加え、これの可視不可視で色ピッカ等付帯の表示
        /// </summary>
        public PalletViewControl MyCtrl;

        /// <summary>
        /// Both panels are created on first use and created again after being disposed.
        /// </summary>
        ColorPickControl cpc;
        PalletAndAppend pnc;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PalletViewForm()
        {
            MyCtrl = new PalletViewControl();
            // Sizing the client area to the control before parenting it leaves no anchor margins,
            // so the control follows the form's edges exactly.
            ClientSize = MyCtrl.Size;
            MyCtrl.Parent = this;
            MyCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            Text = "PaletteView";
            ResumeLayout(false);
        }

        /// <summary>
        /// 色ピッカーを表示します。
        /// </summary>
        public ColorPickControl ColorPickOn()
        {
            if (cpc==null || cpc.IsDisposed)
                _ColorPickCreate();

            MyCtrl.BtColorOpen.Text = "閉じる";

            // Growing the form would stretch MyCtrl through its anchors, so its height is saved
            // and restored; a height of 393 plus a picker of height h gives a client height of
            // 393+h with the picker at Top 393.
            var mc = MyCtrl.Height;
            ClientSize = new Size(ClientSize.Width, MyCtrl.Height + cpc.Height);
            MyCtrl.Height = mc;
            if (pnc != null && !pnc.IsDisposed)
                pnc.Height = mc;
            cpc.Top = MyCtrl.Height;
            cpc.Width = ClientSize.Width;
            cpc.Visible = true;

            return cpc;
        }
        /// <summary>
        /// 色ピッカーを非表示にします。
        /// </summary>
        public void ColorPickOff()
        {
            cpc.Visible = false;
            MyCtrl.BtColorOpen.Text = "再表示";

            // Shrinks the client area back to MyCtrl's height, and setting the height again undoes
            // any stretch from the anchors.
            var w = ClientSize.Width;
            var s = MyCtrl.Size;
            ClientSize = new Size(w, s.Height);
            MyCtrl.Height = s.Height;
            if (pnc != null && !pnc.IsDisposed)
                pnc.Height = s.Height;
        }

        /// <summary>
        /// 色ピッカーを作成します。
        /// 最初に起動する場合、または前回作成物がDisposeされている場合。
        /// </summary>
        void _ColorPickCreate()
        {
       
            cpc = new ColorPickControl();
            cpc.Parent = this;
            cpc.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            cpc.ColorSelected += (s, e) => MyCtrl.CPF_ColorSelected(s, e);
        }

        public void NameControlOn()
        {
            if (pnc == null || pnc.IsDisposed)
                _NameControlCreate();

            // MyCtrl gives up exactly the panel's width, and the panel fills the strip to its
            // right at the same height.
            var pW = pnc.Width;
            MyCtrl.Width = ClientSize.Width - pW;
            pnc.Left = MyCtrl.Right;
            pnc.Height = MyCtrl.Height;
            pnc.Visible = true;
        }

        public void NameControlOff()
        {
            pnc.Visible = false;
            MyCtrl.Width = ClientSize.Width;
        }
        void _NameControlCreate()
        {
            pnc = new PalletAndAppend();
            pnc.Parent = this;
            pnc.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
        }

        public void SetDropStartFile(string path)
        {
            // Loading waits until the form is first shown and painted, and each call adds another
            // handler.
            Shown += (s, e) =>
            {
                Refresh();
                MyCtrl.PalletFromPath(path);
            };
        }


    }
}
