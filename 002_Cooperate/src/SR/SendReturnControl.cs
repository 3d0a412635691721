/*
 * Hosts the send-return editor in its own window. SendReturnForm creates a SendReturnControl,
 * whose constructor runs SrCore.Prepare to build every manager and the layout. The form then sizes
 * its client area to the control's 740x520 and copies its caption. SetFormEvent hooks Shown and
 * FormClosing, so settings are loaded when the form first appears and saved as it closes.
 */
using System;

using DalnoBex;

using draw = System.Drawing;
using forms = System.Windows.Forms;




namespace Cooperate.SR
{
    public class SendReturnForm:forms.Form
    {
        public SendReturnForm()
        {
            var sc = new SendReturnControl();
            sc.SetFormEvent(this);
            sc.Parent = this;
            ClientSize = sc.Size;
            Text = sc.Text;
            sc.BorderStyle = forms.BorderStyle.FixedSingle;
            // Anchoring on all four sides keeps the control filling the form as the form is
            // resized.
            sc.Anchor = forms.AnchorStyles.Top | forms.AnchorStyles.Bottom | forms.AnchorStyles.Left | forms.AnchorStyles.Right;
        }

    }

    internal class SendReturnControl:forms.UserControl
    {
        SrCore Core=new SrCore();
        internal SendReturnControl()
        {
            Size = new draw.Size(740, 520);
            Text = "センドリターンウィンドウ";
            Core.Prepare(this);

            AllowDrop = true;
            DragEnter += new forms.DragEventHandler((s, e) =>
            {
                Extend_Ciontrol.ParentActive(this);
            });
        }

        internal void SetFormEvent(forms.Form fm)
        {
            fm.Shown += new EventHandler((s, e) =>
            {
                Core.SrUnit.SV.Setting.Load();
            });

            fm.FormClosing += new forms.FormClosingEventHandler((s, e) => {
                Core.SrUnit.SV.Setting.Save();
            });
        }

        internal object GetOutConnectUnit()
        {
            return null;
        }

    }
}
