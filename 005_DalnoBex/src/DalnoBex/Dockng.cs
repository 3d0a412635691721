/*
 * Places a child control inside a parent ("under") by setting its Left, Top, Width, Height and
 * Anchor from the parent's current size, so later resizing keeps the child attached to chosen
 * edges. MyDockingL and MyDocking split the parent between a main control and a sub strip along an
 * edge picked by SetPtn flags, which SetPtnC turns into named tests. MyDockingP and MyDockingS pin
 * a control to the edges named by a BordPtn, with optional offsets or insets. Each routine sizes
 * first, then positions, then anchors, because position depends on the size and the anchor keeps
 * the distances that exist at that point.
 */
using System;
using System.Linq;
using System.Windows.Forms;


namespace DalnoBex {
	/// <summary>
	/// *L Long  
	/// *P Padding
	/// *S Stacking
	/// *
	/// </summary>
	public static class MyDockingL {


		//対象とそれよりｘｐｘ大きい範囲にフィット
		public static void SetRangeFit(this Control under, Control main, Control sub, int subLen, SetPtn ptnE) {
			var ptn = new SetPtnC(ptnE);
			// A pattern with the All bit has no single edge to split along, so it is rejected with
			// a plain Exception.
			if(ptn.IsAll) throw new Exception();
			// A subLen of zero or less keeps the sub control's current thickness.
			if(subLen > 0) SetShort(under, sub, subLen, ptn);
			SetWH(under, sub, ptn);
			SetLocat(under, sub, ptn);
			SetMainRect(under, main, sub, ptn);
			SetAnchorAll(main);
			SetAnchor(sub, ptn);
			// Both controls are parented last, after their geometry and anchors are in place.
			main.Parent = under;
			sub.Parent = under;
		}


		private static void SetShort(Control under, Control on, int len, SetPtnC ptn) {
			// The requested thickness goes through MyMath.MinMax with limits 10 and all - 10.
			int Adjust(int all) => MyMath.MinMax(len, 10, all - 10);
			if(ptn.IsSide) on.Width = Adjust(under.Width);
			if(ptn.IsVert) on.Height = Adjust(under.Height);
		}
		private static void SetMainRect(Control under, Control main, Control sub, SetPtnC ptn) {
			// Along the split axis, main gets what the strip leaves; on the other axis it copies
			// sub, which SetWH already set to the full parent size. Example: under 300x200 with a
			// left strip 80 wide gives main 220x200 at Left 80.
			main.Width = ptn.IsSide ? under.Width - sub.Width : sub.Width;
			main.Height = ptn.IsVert ? under.Height - sub.Height : sub.Height;
			main.Left = ptn.IsLeft ? sub.Width : 0;
			main.Top = ptn.IsTop ? sub.Height : 0;
		}


		private static void SetWH(Control under, Control on, SetPtnC ptn) {
			if(ptn.IsSide) on.Height = under.Height;
			if(ptn.IsVert) on.Width = under.Width;
		}


		private static void SetLocat(Control under, Control c, SetPtnC ptn) {
			// The strip goes to the right or bottom edge unless it is on the left or top, in which
			// case it starts at 0.
			c.Left = ptn.IsRight ? under.Width - c.Width : 0;
			c.Top = ptn.IsBottom ? under.Height - c.Height : 0;
		}


		/// <summary>
		/// IsLeft is tested before IsSide, so a side strip reaching the final side branch is a
		/// right strip and is anchored right; IsTop and IsVert work the same way for top and
		/// bottom.
		/// </summary>
		private static void SetAnchor(Control c, SetPtnC ptn) {
			if(ptn.IsAll) {
				c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			} else if(ptn.IsLeft) {
				c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			} else if(ptn.IsSide) {
				c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			} else if(ptn.IsTop) {
				c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			} else if(ptn.IsVert) {
				c.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			}
		}


		private static void SetAnchorAll(Control c) {
			c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		}

		public static void SetAllFit(this Control under, Control main) {
			main.Left = 0;
			main.Top = 0;
			main.Width = under.Width;
			main.Height = under.Height;
			SetAnchorAll(main);
			main.Parent = under;
		}
	}

	public static class MyDockingP {

		public static void SetFirst(this Control under, Control on, BordPtn ptn) {
			on.Parent = under;
			SetTouchAnc(under, on, ptn);
		}
		/// <summary>
		/// Offsets are applied after the control is moved against its edges, so they count inward
		/// from those edges.
		/// </summary>
		public static void SetFirst(this Control under, Control on, int difX, int difY, BordPtn ptn) {
			on.Parent = under;
			SetTouchAnc(under, on, ptn);
			SlideXY(on, difX, difY, ptn);
		}
		public static void SetFirst(this Control under, Control on, int difX, int difY, int w, int h, BordPtn ptn) {
			on.Parent = under;
			//setWH
			on.Width = w;
			on.Height = h;
			SetTouchAnc(under, on, ptn);
			SlideXY(on, difX, difY, ptn);
		}


		/// <summary>
		/// The child fills the parent minus four insets. Example: parent 200 wide, difX 5 and difR
		/// 10 give Left 5 and width 185.
		/// </summary>
		public static void SetFirstPad(this Control under, Control on, int difX, int difY, int difR, int difB, BordPtn ptn = BordPtn.All) {
			on.Parent = under;
			Extend_Ciontrol.LocatRect(on, difX, difY, under.Width - (difX + difR), under.Height - (difY + difB));
			SetAnchor(on, ptn);
		}

		private static void SetTouchAnc(Control under, Control on, BordPtn ptn) {
			SetTouch(under, on, ptn);
			SetAnchor(on, ptn);
		}

		//onをunderに密着させる
		private static void SetTouch(Control under, Control on, BordPtn ptn) {
			// Only Right, TRB, RT and RB move the control to the right edge; every other pattern,
			// including All, puts Left at 0. The second switch does the same for the bottom edge
			// with Bottom, RBL, LB and RB.
			switch(ptn) {
				case BordPtn.Right:
				case BordPtn.TRB:
				case BordPtn.RT:
				case BordPtn.RB:
					on.Left = under.Width - on.Width;
					break;
				default:
					on.Left = 0;
					break;
			}
			switch(ptn) {
				case BordPtn.Bottom:
				case BordPtn.RBL:
				case BordPtn.LB:
				case BordPtn.RB:
					on.Top = under.Height - on.Height;
					break;
				default:
					on.Top = 0;
					break;
			}
		}

		//ｘｙ参照アンカー
		private static void SetAnchor(Control c, BordPtn ptn) {
			// Each BordPtn maps to the matching AnchorStyles edges; any value outside this list
			// throws.
			if(ptn == BordPtn.None) {
				c.Anchor = AnchorStyles.None;
			} else if(ptn == BordPtn.All) {
				c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			} else if(ptn == BordPtn.TRB) {
				c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			} else if(ptn == BordPtn.RBL) {
				c.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			} else if(ptn == BordPtn.BLT) {
				c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			} else if(ptn == BordPtn.LTR) {
				c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			} else if(ptn == BordPtn.RT) {
				c.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			} else if(ptn == BordPtn.RB) {
				c.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			} else if(ptn == BordPtn.LB) {
				c.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			} else if(ptn == BordPtn.LT) {
				c.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			} else if(ptn == BordPtn.Right) {
				c.Anchor = AnchorStyles.Right;
			} else if(ptn == BordPtn.Bottom) {
				c.Anchor = AnchorStyles.Bottom;
			} else if(ptn == BordPtn.Left) {
				c.Anchor = AnchorStyles.Left;
			} else if(ptn == BordPtn.Top) {
				c.Anchor = AnchorStyles.Top;
			} else {
				throw new Exception();
			}
		}



		private static void SlideXY(Control on, int x, int y) {
			on.Left += x;
			on.Top += y;
		}

		//ここだけptn参照・その他はptn前提disposableMethod
		private static void SlideXY(Control on, int x, int y, BordPtn ptn) {
			// For patterns pinned to the right or bottom, the offset is subtracted so a positive
			// value still moves inward. Example: parent width 200, control 50, RB, difX 10 gives
			// Left 150, then 140.
			switch(ptn) {
				case BordPtn.Right:
				case BordPtn.TRB:
				case BordPtn.RT:
				case BordPtn.RB:
					on.Left -= x;
					break;
				default:
					on.Left += x;
					break;
			}
			switch(ptn) {
				case BordPtn.Bottom:
				case BordPtn.RBL:
				case BordPtn.LB:
				case BordPtn.RB:
					on.Top -= y;
					break;
				default:
					on.Top += y;
					break;
			}
		}
	}


	public static class MyDocking {

		/// <summary>
		/// Uses an empty fill list, so no control gets DockStyle.Fill.
		/// </summary>
		public static void StackRange(Control[] cs) {
			StackRange(cs, new Control[0]);
		}

		/// <summary>
		/// Nests each control inside the one before it. A null entry breaks the chain, since it
		/// becomes prev and the next control is not parented: for [a, b, null, c, d], b goes into a
		/// and d into c. The first element is never reparented.
		/// </summary>
		public static void StackRange(Control[] cs, Control[] fills) {
			Control prev = null;
			Control cur = null;
			for(int i = 0; i < cs.Length; i++) {
				cur = cs[i];
				if(cur != null && prev != null) {
					cur.Parent = prev;
					if(fills.Contains(cur)) {
						cur.Dock = DockStyle.Fill;
					}
				}
				prev = cur;
			}
		}


		public static void AnchorDocking(Control under, Control on) {
			SetRectAll(under, on);
			SetAnchorAll(on);
		}

		public static void SetRectAll(Control under, Control on) {
			on.Left = 0;
			on.Top = 0;
			on.Width = under.Width;
			on.Height = under.Height;
		}
		public static void SetAnchorAll(Control c) {
			c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		}


		public static void SetFit(Control under, Control on, SetPtn ptn) {
			SetWH(under, on, ptn);
			SetLocat(under, on, ptn);
			SetAnchor(on, ptn);
		}

		public static void SetWH(Control under, Control on, SetPtn ptn) {
			if((ptn & SetPtn.Side) > 0 || (ptn & SetPtn.Bottom) == 0) on.Height = under.Height;
			if((ptn & SetPtn.Vert) > 0 || (ptn & SetPtn.Right) == 0) on.Width = under.Width;
		}



		/// <summary>
		/// The control goes to the right or bottom edge only when that axis bit is set and its
		/// reversed bit is clear.
		/// </summary>
		public static void SetLocat(Control under, Control c, SetPtn ptn) {
			c.Left = ((ptn & SetPtn.Side) > 0 && (ptn & SetPtn.SideRev) == 0)
				? under.Width - c.Width : 0;
			c.Top = ((ptn & SetPtn.Vert) > 0 && (ptn & SetPtn.VertRev) == 0)
				? under.Height - c.Height : 0;
		}


		public static void SetAnchor(Control c, SetPtn ptn) {
			// With both the Side and Vert bits set, the control's Anchor is not changed.
			if((ptn & SetPtn.Side) > 0 && (ptn & SetPtn.Vert) > 0) {
				//both directions: the anchor is left as it is
			} else if((ptn & SetPtn.Side) > 0) {
				//サイド追従方向
				if((ptn & SetPtn.SideRev) > 0) {
					c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
				} else {
					c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
				}
			} else if((ptn & SetPtn.Vert) > 0) {
				//上下
				if((ptn & SetPtn.VertRev) > 0) {
					c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				} else {
					c.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				}
			}
		}

		public static int SetShort(Control under, Control on, int len, SetPtn ptn) {
			return SetShort(under, on, len, ptn, 1f);
		}
		/// <summary>
		/// maxR caps the length at a fraction of the parent's span before the limits are applied.
		/// Example: width 400, maxR 0.5, len 300 gives min(200, 300) = 200, which is then passed to
		/// MyMath.MinMax with limits 10 and 390. Returns the length that was set, and throws when
		/// neither branch applies.
		/// </summary>
		public static int SetShort(Control under, Control on, int len, SetPtn ptn, float maxR) {
			if((ptn & SetPtn.Side) > 0 || (ptn & SetPtn.Bottom) == 0) {
				on.Width = ShortAdjust(len, under.Width, maxR);
				return on.Width;
			} else if((ptn & SetPtn.Vert) > 0 || (ptn & SetPtn.Right) == 0) {
				on.Height = ShortAdjust(len, under.Height, maxR);
				return on.Height;
			}
			throw new Exception();
		}
		static int ShortAdjust(int len, int all, float maxR) => MyMath.MinMax(Math.Min((int)(all * maxR), len), 10, all - 10);
		/// <summary>
		/// Reads back the strip thickness along the axis named by ptn, and throws when neither axis
		/// bit is set.
		/// </summary>
		public static int GetShort(Control on, SetPtn ptn) {
			if((ptn & SetPtn.Side) > 0) {
				return on.Width;
			} else if((ptn & SetPtn.Vert) > 0) {
				return on.Height;
			}
			throw new Exception();
		}


		public static void SetRangeFit(Control under, Control main, Control sub, SetPtn ptn) {
			SetRangeFit(under, main, sub, ptn, true);
		}
		/// <summary>
		/// Unlike MyDockingL.SetRangeFit, this sets no Parent, so callers must parent both controls
		/// themselves. When ancSet is false, existing anchors are left alone.
		/// </summary>
		public static void SetRangeFit(Control under, Control main, Control sub, SetPtn ptn, bool ancSet) {
			SetWH(under, sub, ptn);
			SetLocat(under, sub, ptn);
			main.Width = (ptn & SetPtn.Side) > 0 ? under.Width - sub.Width : sub.Width;
			main.Height = (ptn & SetPtn.Vert) > 0 ? under.Height - sub.Height : sub.Height;
			// main moves past the strip only when the strip is on the left or top; otherwise main
			// starts at 0.
			main.Left = ((ptn & SetPtn.Side) > 0 && (ptn & SetPtn.SideRev) > 0) ? sub.Width : 0;
			main.Top = ((ptn & SetPtn.Vert) > 0 && (ptn & SetPtn.VertRev) > 0) ? sub.Height : 0;
			if(ancSet) {
				SetAnchorAll(main);
				SetAnchor(sub, ptn);
			}
		}



		public static void SetRangeAll(Control under, Control main, Control sub, int len, SetPtn ptn) {
			SetShort(under, sub, len, ptn);
			SetRangeFit(under, main, sub, ptn, true);
		}


		/// <summary>
		/// Parents sub first, then sets its thickness, size, location and anchor in that order.
		/// </summary>
		public static void SetFitFirst(Control under, Control sub, int len, SetPtn ptn) {
			sub.Parent = under;
			SetShort(under, sub, len, ptn);
			SetFit(under, sub, ptn);
		}
	}
    
    public static class MyDockingS {

        public static void SetFirst(Control under, Control on, BordPtn ptn) {
            on.Parent = under;
            SetTouchAnc(under, on, ptn);
        }
        public static void SetFirst(Control under, Control on, BordPtn ptn, int difX, int difY) {
            on.Parent = under;
            SetTouchAnc(under, on, ptn);
            SlideXY(on, difX, difY);
        }
        /// <summary>
        /// The explicit insets replace the edge position from SetTouchAnc; only the anchor chosen
        /// from ptn is kept.
        /// </summary>
        public static void SetFirst(Control under, Control on, BordPtn ptn,int l, int t, int r, int b) {
            on.Parent = under;
            SetTouchAnc(under, on, ptn);
            on.Left = l;
            on.Top = t;
            on.Width = under.Width - l - r;
            on.Height = under.Height - t - b;
        }

        public static void SetTouchAnc(Control under, Control on, BordPtn ptn) {
            SetTouch(under, on, ptn);
            SetAnchor(on, ptn);
        }

        //onをunderに密着させる
        public static void SetTouch(Control under, Control on, BordPtn ptn) {
            // Unlike MyDockingP, coordinates on edges the pattern does not name are left
            // unchanged. For LTR and RBL the first switch moves the control to the right, and the
            // third switch then sets Left back to 0, so the left edge wins.
            switch(ptn) {
                case BordPtn.Right:
                case BordPtn.RT:
                case BordPtn.RB:
                case BordPtn.TRB:
                case BordPtn.RBL:
                case BordPtn.LTR:
                    on.Left = under.Width - on.Width;
                    break;
                default:
                    break;
            }
            switch(ptn) {
                case BordPtn.Bottom:
                case BordPtn.LB:
                case BordPtn.RB:
                case BordPtn.TRB:
                case BordPtn.RBL:
                case BordPtn.BLT:
                    on.Top = under.Height - on.Height;
                    break;
                default:
                    break;
            }
            switch(ptn) {
                case BordPtn.Left:
                case BordPtn.LB:
                case BordPtn.LT:
                case BordPtn.LTR:
                case BordPtn.RBL:
                case BordPtn.BLT:
                    on.Left = 0;
                    break;
                default:
                    break;
            }
            switch(ptn) {
                case BordPtn.Top:
                case BordPtn.RT:
                case BordPtn.LT:
                case BordPtn.TRB:
                case BordPtn.LTR:
                case BordPtn.BLT:
                    on.Top = 0;
                    break;
                default:
                    break;
            }
        }

        //ｘｙ参照アンカー
        public static void SetAnchor(Control c, BordPtn ptn) {
            if(ptn == BordPtn.None) {
                c.Anchor = AnchorStyles.None;
            } else if(ptn == BordPtn.All) {
                c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            } else if(ptn == BordPtn.TRB) {
                c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            } else if(ptn == BordPtn.RBL) {
                c.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            } else if(ptn == BordPtn.BLT) {
                c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            } else if(ptn == BordPtn.LTR) {
                c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            } else if(ptn == BordPtn.RT) {
                c.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            } else if(ptn == BordPtn.RB) {
                c.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            } else if(ptn == BordPtn.LB) {
                c.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            } else if(ptn == BordPtn.LT) {
                c.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            } else if(ptn == BordPtn.Right) {
                c.Anchor = AnchorStyles.Right;
            } else if(ptn == BordPtn.Bottom) {
                c.Anchor = AnchorStyles.Bottom;
            } else if(ptn == BordPtn.Left) {
                c.Anchor = AnchorStyles.Left;
            } else if(ptn == BordPtn.Top) {
                c.Anchor = AnchorStyles.Top;
            } else {
                throw new Exception();
            }
        }

        public static void SlideXY(Control on, int x, int y) {
            on.Left += x;
            on.Top += y;
        }
        /// <summary>
        /// Moves the top-left corner while shrinking the size, so the right and bottom edges stay
        /// put. Example: Left 10, Width 100, x 5 gives Left 15, Width 95, with the right edge still
        /// at 110.
        /// </summary>
        public static void SlideWH(Control on, int x, int y) {
            on.Left += x;
            on.Width -= x;
            on.Top += y;
            on.Height -= y;
        }
        public static void SetTopHeight(Control under, Control on, int difT, int difB) {
            on.Top = difT;
            on.Height = under.Height - (difT + difB);
        }
        /// <summary>
        /// Despite the parameter names, both insets apply horizontally, as left and right.
        /// </summary>
        public static void SetLeftWidth(Control under, Control on, int difT, int difB) {
            on.Left = difT;
            on.Width = under.Width - (difT + difB);
        }
        
    }


	/// <summary>
	/// Exposes the bits of a SetPtn as named tests: IsLeft and IsTop read the reversed bits, and
	/// IsRight and IsBottom need the axis bit set with its reversed bit clear.
	/// </summary>
	public class SetPtnC {
		SetPtn ptn;
		public SetPtnC(SetPtn p) {
			ptn = p;
		}

		public bool IsAll => (ptn & SetPtn.All) > 0;
		public bool IsSide => (ptn & SetPtn.Side) > 0;
		public bool IsVert => (ptn & SetPtn.Vert) > 0;
		public bool IsLeft => (ptn & SetPtn.SideRev) > 0;
		public bool IsTop => (ptn & SetPtn.VertRev) > 0;
		public bool IsRight => ((ptn & SetPtn.Side) > 0) && (ptn & SetPtn.SideRev) == 0;
		public bool IsBottom => ((ptn & SetPtn.Vert) > 0) && (ptn & SetPtn.VertRev) == 0;
	}
}
