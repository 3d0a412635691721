/*
 * Turns mouse positions on the right panel into cell indices on a grid, and cell indices back into
 * rectangles for drawing. SetMap builds the column and row boundary arrays from item centres
 * shifted back by half their spacing, plus a top strip that runs between topH and the first row.
 * Two independent cursors share the grid: the view cursor (the v fields) marks a clicked cell, and
 * the moving cursor (the m fields) marks a frame several cells wide for drops and drags. Until
 * SetMap is called, mouse lookups assign no cell and every rectangle is empty.
 */
using System;
using System.Drawing;
using System.Linq;
using static DalnoBex.Extend_Once;

namespace Cooperate.BR
{
    class BrMaper
    {
        #region メンバー

        /// <summary>
        /// topH is the upper edge of the top strip. Xs and Ys hold cell boundaries, so n boundaries
        /// give n-1 cells.
        /// </summary>
        int topH;
        
        int[] Xs;
        int[] Ys;

        enum Maptn
        {
            None,Top,Head,Cont
        }

        Maptn vPtn;
        int vX;
        int vY;

        Maptn mPtn;
        int mX;
        int mY;
        int mLen;

        #endregion

        #region 座標枠考察分析　初期化メソッド

        //すべてのデータの座標枠を考察し設定する
        internal void SetMap(LensData lns,LensData hns,int t)
        {
            topH = t;

            Xs = OneCreate(lns.Ps, lns.Sp);
            Ys = OneCreate(hns.Ps, hns.Sp);
        }

        //一方を作成まで
        int[] OneCreate(int[] dogs, int sp)
        {
            //六角形間隔の半分
            int eightSp = (sp / 2);

            //六角形の座標から間隔の半分だけ手前へずらす
            int[] temps = new int[dogs.Length];
            for (int i = 0; i < dogs.Length; i++)
            {
                temps[i] = dogs[i] - eightSp;
            }

            return temps;
        }

        #endregion

        #region 座標枠考察分析　マウス座標ごとにマップ板を登録

        void SetFromMouse(int mouseX, int mouseY, ref Maptn ptn, ref int X, ref int Y)
        {
            //初期化が完了しているか
            if (IsEmpty)
            {
                return;
            }

            //マスの横幅以内にマウスは含まれるか
            if (Xs[0] < mouseX && mouseX < Xs[Xs.Length - 1])
            {
                //マスの先頭ラインより下に含まれるか
                if (Ys[0] < mouseY)
                {
                    ptn = Maptn.Cont;
                    X = CheckVct(mouseX, Xs);
                    Y = CheckVct(mouseY, Ys);
                    return;
                }
                // When the point is above the first row but below topH, it is in the top strip;
                // only X is updated and the Y field keeps its old value.
                if (topH < mouseY)
                {
                    ptn = Maptn.Top;
                    X = CheckVct(mouseX, Xs);
                    return;
                }
            }

            // In this case X and Y keep their previous values.
            ptn = Maptn.None;
        }

        /// <summary>
        /// Returns the cell whose left boundary is the last one not greater than mx. For example,
        /// with boundaries {0,40,80}, 50 gives 1, 39 gives 0, and 200 gives 1, the last cell.
        /// </summary>
        int CheckVct(int mx, int[] ps)
        {
            //マウスの値が枠内か枠外のどちらで取るかの算出
            //枠内を取る際のインデックス
            int index = 0;
            //先頭から順に調べる
            for (int i = 1; i < ps.Length; i++)
            {
                if (mx < ps[i])
                {
                    //indexは枠内左側になる
                    return index;
                }
                index++;
            }
            //枠外を取られた際は右端の判定になる
            return index - 1;
        }

        internal void SetVPoint(int x,int y)
        {
            SetFromMouse(x, y, ref vPtn, ref vX, ref vY);
        }
        
        /// <summary>
        /// The length is raised to at least 1. Any result other than a content cell, including the
        /// top strip, sets the moving cursor to None and returns false.
        /// </summary>
        internal bool SetMPoint(int x,int y,int len)
        {
            mLen = Math.Max(len, 1);
            SetFromMouse(x, y, ref mPtn, ref mX, ref mY);
            if (mPtn == Maptn.Cont)
            {
                return true;
            }
            mPtn = Maptn.None;
            return false;
        }

        #endregion

        #region 座標枠考察分析　インデックスから座標枠を取得

        /// <summary>
        /// 修正なし
        /// </summary>
        internal Rectangle GetVRect()
        {
            //動いている最終地点は非表示にしたいため
            if (vPtn == Maptn.Cont && IsBottomV)
            {
                return Rectangle.Empty;
            }

            return GetBlockRect(vPtn, vX, vY);
        }

        /// <summary>
        /// 動く予定の枠情報を売る
        /// </summary>
        internal Rectangle GetMRect()
        {
            return GetBlockRect(mPtn, mX, mY, mLen);
        }

        //mPtnの最終座標を売る
        internal bool TryMContPoint(out Point p)
        {
            if (mPtn == Maptn.Cont)
            {
                p = new Point(mX, mY);
                return true;
            }
            p = Point.Empty;
            return false;
        }

        //指定座標の路線検索
        internal bool TryContPoint(int x,int y,out Point p)
        {
            Maptn ptn = Maptn.None;
            int gX=0;
            int gY=0;
            SetFromMouse(x, y, ref ptn, ref gX, ref gY);
            if (ptn == Maptn.Cont)
            {
                p = new Point(gX, gY);
                return true;
            }
            p = Point.Empty;
            return false;
        }

        //mPtnをIndexで直接指定
        internal void SetDirectM(int x,int y,int len)
        {
            mPtn = Maptn.Cont;
            mX = x;
            mY = y;
            mLen = len;
        }

        internal bool IsViewTop()
        {
            return vPtn == Maptn.Top;
        }
        internal bool IsViewCont()
        {
            return vPtn == Maptn.Cont;
        }
        internal Point GetVPoint()
        {
            return new Point(vX, vY);
        }

        #region GetBlockRect関連

        /// <summary>
        /// 汎用型
        /// </summary>
        Rectangle GetBlockRect(Maptn ptn, int x, int y,int len=1)
        {
            //Emptyの場合Indexが取れないので空を返す
            if(!IsEmpty)
            { 
                switch (ptn)
                {
                    case Maptn.Top:
                        return BlockRect_Top(x);
                    case Maptn.Cont:
                        return BlockRect_Cont(x, y,len);
                }
            }
            return Rectangle.Empty;
        }
        /// <summary>
        /// TopUpperのIndex表記
        /// </summary>
        Rectangle BlockRect_Top(int x)
        {
            //横座標の記録
            int bX = x;
            // The top strip spans one column, from topH down to the first row boundary.
            int eX = x + 1;

            if (-1 < bX && Xs.IndexContains(eX))
            {
                int ty = topH;
                int xs = Xs[bX];
                int w = Xs[eX] - Xs[bX];
                int h = Ys[0] - topH;

                return new Rectangle(xs, ty, w, h);
            }

            return Rectangle.Empty;
        }
        /// <summary>
        /// Body配置のIndex表記
        /// len=先端-始端
        /// </summary>
        Rectangle BlockRect_Cont(int x, int y, int len)
        {
            // For example, with boundaries {0,40,80,120} (three cells), x=1, y=0 and len=3, eX=4
            // is clamped to 3, so the frame spans 40 to 120 and is cut at the right edge rather
            // than dropped.
            int bX = x;
            int eX = x + len;
            int bY = y;
            int eY = y + 1;
            
            //逆片などに対処
            eX = Math.Min(eX, Xs.Length-1);

            // A start at or past the last boundary gives zero width and therefore an empty
            // rectangle.
            if (eX - bX < 1)
                return Rectangle.Empty;

            if (-1 < bX && Xs.IndexContains(eX) && -1 < bY && Ys.IndexContains(eY))
            {
                int tx = Xs[bX];
                int ty = Ys[bY];
                int w = Xs[eX] - Xs[bX];
                int h = Ys[eY] - Ys[bY];

                return new Rectangle(tx, ty, w, h);
            }

            return Rectangle.Empty;
        }


        #endregion

        #endregion

        #region プロパティー

        bool IsEmpty
        {
            get
            {
                if (Xs == null)
                {
                    return true;
                }
                if (Ys == null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True when the view row is the last cell row, which CheckVct also returns for points
        /// below the grid. Requires SetMap to have set Ys.
        /// </summary>
        internal bool IsBottomV
        {
            get
            {
                if (vY == Ys.Length - 2)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

        //確認用
        internal string GetState()
        {
            // Debug text for the view cursor, for example "Cont/2/1".
            String ans = "";

            //View-様子見のマウス座標
            ans += vPtn.ToString();
            ans += "/" + vX.ToString() + "/" + vY.ToString();

            return ans;
        }
    }
}
