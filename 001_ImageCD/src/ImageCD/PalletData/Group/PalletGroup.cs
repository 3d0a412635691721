/*
 * Keeps named position ranges that are shifted, shrunk or grown as positions are removed or
 * inserted, and that a context menu creates, renames or deletes through text dialogs. DoubleCheck
 * sorts by Start and trims overlaps after each add, and FreeSerect relies on that order. Menu
 * handlers change the list, then call Invalidate on the given control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ImageCD.PalletData.Group {
	public class PalletGroup {
		public int Start;
		public int Len;
		public string Name;
		public PalletGroup(int s,int l,string n = null) { Start=s; Len=l; Name=n; }
		/// <summary>
		/// Last covered position: Start 3 with Len 4 gives 6.
		/// </summary>
		public int Right { get { return Start+Len-1; } }

	}//Class

	public class PalletGroupList : List<PalletGroup> {
		public PalletGroup GetActive(int x) {
			foreach ( PalletGroup g in this ) {
				// Matches Start <= x <= Right; the first match in list order is returned.
				if ( g.Start-1<x && x<g.Start+g.Len ) { return g; }//あたってる
			}
			return null;
		}

		/// <summary>
		/// Sorts, then lifts each Start to at least 0 and past the previous Start; a backward pass
		/// sets Len to at least 1 and cuts it to end before the next Start, or at 999 for the last
		/// group. E.g. (2,5),(4,3) becomes (2,2),(4,3).
		/// </summary>
		public void DoubleCheck() {
			Sort( (PalletGroup a,PalletGroup b) => a.Start-b.Start );

			//Hitの右寄せ
			int prigo = -1;
			foreach ( PalletGroup pg in this ) {
				int ans = pg.Start;
				if ( ans<0 ) { ans=0; }
				if ( ans<prigo+1)  { ans=prigo+1; }
				if ( pg.Start  != ans ) { pg.Start=ans; }
				prigo = ans;
			}
			prigo = 1000;
			for(int i = 0; i<Count; i++ ) {
				int proc = Count-i-1;
				PalletGroup pg = this[proc];
				int ans = pg.Start;
				int len = pg.Len;
				if ( len<1 ) { len=1; }
				int ansRigo = ans+len;
				if (prigo-1<ansRigo) { len=prigo-ans; }
				if ( pg.Len!=len ) { pg.Len=len; }
				prigo = ans;
			}
		}
		/// <summary>
		/// True when x is some group's Start (left), its Right, or with moreRight the position just
		/// after its Right.
		/// </summary>
		public bool IsGroupSide(int x,bool left,bool moreRight=false) {
			foreach ( PalletGroup pg in this ) {
				if (left) {
					if ( pg.Start!=x ) { continue; }
					return true;
				}
				if ( moreRight==false ) {
					if ( pg.Right!=x ) { continue; }
					return true;
				}
				if ( pg.Right+1==x ) { return true; }
			}
			return false;
		}

		//====================================
		//位置操作
		//====================================
		public void SpaceOut(int x) {
			PalletGroup hit = GetActive(x);
			if ( hit!=null ) {
				// A one-position group is removed rather than left at length zero.
				if ( hit.Len<2 ) { Remove( hit ); } else {
					hit.Len--;
				}
			}
			//全体を左にずらす
			GroupsPush( x,false );
		}
		public void SpaceIn(int x,PalletGroup hit) { 
			if ( hit!=null ) {
				// A member group grows by one and the groups starting after it move right; a new
				// group is placed at x after the groups from x onward move aside.
				if(Contains(hit)==true) { hit.Len++; GroupsPush( hit.Start,true );return; }
				GroupsPush( x - 1,true );
				hit.Start=x; hit.Len =1;
				Add( hit );
				DoubleCheck();
				return;
			}
			//全体を右にずらす
			GroupsPush(x-1,true);
		}

		/// <summary>
		/// Moves every group whose Start is greater than x by one position.
		/// </summary>
		private void GroupsPush(int x,bool vctRight) {//入ってきた時点での
			foreach ( PalletGroup pg in this ) {
				if ( x >= pg.Start ) { continue; }
				if ( vctRight ) { pg.Start++; } else { pg.Start--; }
			}
		}

		//====================================
		//メニュー
		//====================================
		public void Menu(ContextMenuStrip cms,int x,int w, int click , Control view ) {
			PalletGroup hit = GetActive(click);
			if ( hit == null ) {
				Menu_NewCreate( cms,x,w,click,view );
			} else {
				Menu_Operate( cms,hit,view );
			}
		}
		//hit空白の時
		private void Menu_NewCreate(ContextMenuStrip cms,int x,int w,int click , Control view ) {
			Point safe = FreeSerect(x,w,click);
			//点の方が大きかったら、選択できない
			if ( safe.Y < 1 ) { return; }
			ToolStripMenuItem newTS = new ToolStripMenuItem("新規グループ");
			newTS.Click+=( object a,EventArgs b ) => {
				PalletGroup pg = __Create_Form( safe.X,safe.Y );
				if (pg!=null) {
					Add( pg );
					DoubleCheck();
					view.Invalidate();
				}
			};
			cms.Items.AddRange( new ToolStripItem[] { newTS } );
		}

		//hit有りの時
		private void Menu_Operate(ContextMenuStrip cms,PalletGroup group , Control view ) {
			ToolStripMenuItem BasicTS = new ToolStripMenuItem("グループ名変更");
			BasicTS.Click+=( object a,EventArgs b ) => {
				string str = group.Name;
				if ( __NameChange_Form( ref str ) ) {
					group.Name = str;
					view.Invalidate();
				}
			};
			ToolStripMenuItem DeleteTS = new ToolStripMenuItem("グループ削除");
			DeleteTS.Click+=( object a,EventArgs b ) => {
				Remove( group );
				view.Invalidate();
			};
			//ブロック
			cms.Items.AddRange( new ToolStripItem[] { BasicTS ,DeleteTS} );
		}

		private Point FreeSerect(int selectX,int w,int click) {//実質選択部
			// The next group is the first in list order starting after click; with none, free
			// space stops at click+100, and prime is 0 unless a group lies before it.
			PalletGroup nextGroup = this.FirstOrDefault( (PalletGroup g) => {
				return ( click < g.Start );
			} );
			int next = ( nextGroup == null )?(click+100):(nextGroup.Start-1);
			int back = IndexOf( nextGroup );
			int prime = 0;
			if ( back < 0&&0<Count )
				prime = this[Count-1].Right+1;
			else if ( 0 < back )
				prime = this[back-1].Right+1;
			int start = Math.Max( prime,selectX );
			// E.g. groups (0,3),(10,2), click 5, selectX 4, w 10: next 9, prime 3, start 4, length
			// 6.
			int len = ( Math.Min(next,selectX+w-1)-start )+1;
			return new Point( start,len );
		}

		//FormView
		private bool __NameChange_Form(ref string prime) {
			GeneralR.PaletteTextForm ptf = new GeneralR.PaletteTextForm( prime );
			if ( ptf.ShowDialog()==DialogResult.OK ) {
				string str = ptf.GetText();
				// Returns true only on OK with changed text.
				if ( prime!=str ) { prime = str; return true; }
			}
			return false;
		}
		private PalletGroup __Create_Form(int x,int w) {
			GeneralR.PaletteTextForm ptf = new GeneralR.PaletteTextForm();
			if ( ptf.ShowDialog()==DialogResult.OK ) {
				string str = ptf.GetText();
				return new PalletGroup( x,w,str );
			}
			return null;
		}

	}//Class
}
