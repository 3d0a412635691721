/*
 * Builds the window layout at startup in four steps: it nests the panels into docked areas,
 * attaches draggable separators between them, places the test button and status label, and wires a
 * toggle button that pops the C2_Pop side panel in and out. Every step reads its panels and
 * controls from Lcl, so those objects must exist before Prepare is called.
 */
using DalnoBex;
using GeneralR;

namespace Cooperate.SSR;

internal class LayoutSection : SsSection
{
    internal override void Prepare()
    {
        // The panels are split first, and the separators and pop system are then attached to those
        // same panels.
        PreparePs(); PrepareBorder();
        PrepareBt(); PreparePop();
    }

    internal void PreparePs()
    {
        LocalPanels p = Lcl.Panels;
        p.Mother   . SetRangeFit   (p.C0 ,p.C0_State,17,SetPtn.Bottom); //下部ステータスバー
        // C0 gets C1 plus a C1_Bottom strip of size 120 at the bottom.
        p.C0       . SetRangeFit   (p.C1 ,p.C1_Bottom,120,SetPtn.Bottom); 
        p.C1       . SetAllFit     (p.C2);
        p.C2       . SetRangeFit   (p.C3Main,p.C3_Border,0,SetPtn.Bottom); //メインレール
        p.C2_Pop   . SetRangeFit   (p.R3_Main,p.R3_Border,0,SetPtn.Left);
        // C1_Bottom is split so that B2_Right, of size 200, sits on the right and B2 takes the
        // rest.
        p.C1_Bottom. SetRangeFit   (p.B2,p.B2_Right,200,SetPtn.Right);
    }
    internal void PrepareBorder()
    { 
        LocalPanels p = Lcl.Panels;
        {
            // Each block builds its own pair: the MoveSystemA on the border panel is given the
            // separator's DifMove as its callback.
            SeparateSystem sepa = new(p.C0,p.C1,p.C1_Bottom,SetPtn.Bottom);
            MoveSystemA m     = new(p.C3_Border, sepa.DifMove);
        }
        {
            SeparateSystem sepa = new (p.C1, p.C2, p.C2_Pop, SetPtn.Right);
            MoveSystemA m       = new(p.R3_Border, sepa.DifMove);
        }
    }
    internal void PrepareBt()
    {
        LocalPanels p = Lcl.Panels;
        LocalControls con = Lcl.Controls;
        var bt = con.BtTest;
        bt.Text = "test";
        // The button sits at offset 12,10 with size 90x35, placed by BordPtn.RB inside B2.
        p.B2. SetFirst(bt, 12, 10, 90, 35, BordPtn.RB);
        // Clicking calls MainRePoint, which recomputes the main points and repaints.
        bt.Click += (s, e) => { Uni.Rel.MainRePoint(); };
        con.State.DockOn(p.C0_State);
        con.State.Text = "test";
    }

    internal void PreparePop()
    {
        LocalPanels p = Lcl.Panels;
        LocalControls c = Lcl.Controls;
        PopSystem pop = new(p.C1, p.C2, p.C2_Pop, SetPtn.Right);
        p.C2_Pop.Width = 250;

        var tn = c.TurnBt;
        p.MainA.SetFirst(tn, 0, 0, 15, 40, BordPtn.LT);
        tn.Click += (s, e) =>
        {
            // On records which state is shown. Each click flips it, then calls PopIn when it
            // becomes true and PopOut otherwise.
            tn.On = !tn.On;
            if (tn.On) { pop.PopIn(); }
            else { pop.PopOut(); }
        };
        // Starts popped in, with the flag set to match, so the first click pops the panel out.
        tn.On = true;
        pop.PopIn();
    }
}
