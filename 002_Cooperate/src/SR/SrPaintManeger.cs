/*
 * Paints the SR grid view in layers on each Paint event of lcl.Main. SrPaintManeger owns one
 * helper per layer and gives the SrUnderUnit helpers the shared data, local state and unit.
 * Paint_Core calls the helpers in a fixed order, so later layers draw over earlier ones: optional
 * background picture, floor-level header bars and filter bands, grid lines, the selected cell,
 * cubes, selection and drag rectangles, send regions and groups, then drag and check marks.
 * Nothing is drawn while the pointer is empty. Several helpers use ExcludeClip to paint only a
 * frame and then call ResetClip so later layers are not clipped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DalnoBex;

namespace Cooperate.SR
{
    class SrPaintManeger
    {
        SrData data; SrLocal lcl;SrUnit unit;

        GridDrawUnit GridDraw = new GridDrawUnit();
        MarkPaintUnit MarkDraw = new MarkPaintUnit();
        SerectPaintUnit SlctDraw = new SerectPaintUnit();
        RegionPaintUnit RegiDraw = new RegionPaintUnit();
        /// <summary>
        /// CubeDrawUnit gets no DataSet call: it is not an SrUnderUnit and receives data as a
        /// parameter of CubesDraw.
        /// </summary>
        CubeDrawUnit CubeDraw = new CubeDrawUnit();
        AnotherPicPnit PicDraw = new AnotherPicPnit();
        

        internal SrPaintManeger(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt; lcl = local; unit = uni;
            GridDraw.DataSet(data, lcl, unit);
            MarkDraw.DataSet(data, lcl, unit);
            SlctDraw.DataSet(data, lcl, unit);
            RegiDraw.DataSet(data, lcl, unit);
            PicDraw.DataSet(data, lcl, unit);

            // The handler is hooked once here, so every repaint of lcl.Main runs Main_Paint.
            lcl.Main.Paint += Main_Paint;
        }





        internal void Main_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = lcl.Main.GetDrawRect();
            SrPointer Ps = lcl.Pointer;
            // Without pointer data there is no cell geometry, so the whole view is skipped.
            if (Ps.NotEmpty()) { Paint_Core(g, rect, Ps); }
        }

        private void Paint_Core(Graphics g, Rectangle rect, SrPointer Ps)
        {
            // Drawn first so every other layer appears on top of it.
            if (unit.Prm.AnotherPic) { PicDraw.Draw2(g, rect); }

            GridDraw.HeadFill2(g, rect, Ps,data.FloorV);//章の背景、フロア警告含む
            GridDraw.GridLineDraw(g, rect, Ps);//目盛り

            MarkDraw.SelectedFill(g, rect, lcl, Ps);//選択中の表示マーク

            CubeDraw.CubesDraw(g, rect, data);//CD立方体表示
            
            SlctDraw.SelectRegionFill(g, rect);//選択領域表示（青）
            SlctDraw.SeRectDraw(g, rect);//でドラッグによる選択
            SlctDraw.TopRegionFill(g, rect);//上選択（緑）
            SlctDraw.HeadRegionFill(g, rect);//章選択（黄）

            RegiDraw.SendRegionFill(g, rect);//送信領域表示
            RegiDraw.GroupFill(g, rect);//グループ表示

            MarkDraw.DragCheckAncFill(g, rect);//ドラッグ動作黄色
            MarkDraw.CheckFill(g, rect);//確認動作オレンジ

        }


    }


    //グリッド表示
    class GridDrawUnit : SrUnderUnit
    {
        internal void HeadFill2(Graphics g, Rectangle rect,SrPointer Ps,SrFloorData flv)
        {
            //HEADER（対する列情報）を強調し、
            Ps.GetPoints(out int[] xPoint,out int[] yPoint);

            flv.GetDatas(out byte[] totals,out bool[] opens);

            // totals and opens are read index for index, so opens must be at least as long as
            // totals. Table row i is drawn in header cell (0, i + 1).
            for (int i = 0; i < totals.Length; i++)
            {
                int v = totals[i];
                Rectangle head = Ps.GetRegion(0, i + 1);

                if (head.IsEmpty==false)
                {
                    // The bar's left edge moves right with the floor level, so deeper rows show
                    // shorter bars.
                    Rectangle two = GetDeflate(head, v);
                    Fill_CheckOpen(g, two, opens[i]);
                    CheckFilt(g, i, head, rect);
                }
            }
        }



        //オーバーフロー
        private void Fill_CheckOpen(Graphics g,Rectangle box,bool open)
        {
            if (open)
            {
                // Open rows get a four-point polygon instead of a plain rectangle; one point is
                // lifted from the bottom-right by a quarter of the height.
                Point[] ps = GetOpenPoints(box);
                g.FillPolygon(SrdTool.PaleRedBrush, ps);
                return;
            }

            g.FillRectangle(SrdTool.PaleRedBrush, box);
        }

        private void CheckFilt(Graphics g, int vr,Rectangle box,Rectangle all)
        {
            // The head row index is converted by RowChangeFull, and the band is drawn only when a
            // filter exists for the result.
            int full = unit.FL.Base.RowChangeFull(vr);
            if (unit.FT.List.GetFilt_FromFull(full) != null)
            {
                using (SolidBrush br = new SolidBrush(Color.FromArgb(32, Color.Yellow)))
                {
                    // The band spans the whole drawing width at the head cell's height. Alpha 32
                    // of 255 keeps it faint over earlier layers.
                    g.FillRectangle(br, all.X, box.Y, all.Width, box.Height);
                }

                
            }
        }

        //余白上限　10
        private Rectangle GetDeflate(Rectangle box, int floor)
        {
            int num = 10 * floor;
            // Example: width 60 and level 2 give a 20px shift and width 40. Level 7 would need
            // 70px, so the shift stops at 60 and the width becomes 0 rather than negative.
            if (box.Width < num) { num = box.Width; }//制限を抜けたら高さが逆転する

            return new Rectangle(box.X + num, box.Y, box.Width - num, box.Height);
        }

        private Point[] GetOpenPoints(Rectangle box)
        {
            // Integer division: a height of 20 gives 5.
            int space = box.Height / 4;
            return new Point[]
            {
                box.CornerPoint(true,true),
                box.CornerPoint(true,false),
                new Point(box.Right,box.Bottom-space),
                box.CornerPoint(false,true)
            };
        }



        internal void GridLineDraw(Graphics g, Rectangle rect, SrPointer Ps)
        {
            Ps.GetPoints(out int[] xPoint,out int[] yPoint);

            int fullW = rect.Width;
            int fullH = rect.Height;

            // xPoint[1] is the divider after the header column. It is drawn darker at full height,
            // and row lines change color at it. xPoint[0] gets no line.
            int setX = xPoint[1];
            g.DrawLine(DrawTool.GrayPen, setX, 0, setX, fullH);

            for (int i = 2; i < xPoint.Length; i++)
            {
                // Points are read in order, and drawing stops at the first one past the visible
                // width.
                if (fullW < xPoint[i]) { break; }
                g.DrawLine(DrawTool.LightGrayPen, xPoint[i], 0, xPoint[i], fullH);
            }

            for(int i = 1; i < yPoint.Length; i++)
            {
                if(fullH < yPoint[i]) { break; }
                // Row lines are darker in the header part left of the divider and lighter to its
                // right.
                g.DrawLine(DrawTool.GrayPen, 0, yPoint[i], setX, yPoint[i]);
                g.DrawLine(DrawTool.LightGrayPen, setX, yPoint[i], fullW, yPoint[i]);
            }
        }

    }


    //マーク表示
    class MarkPaintUnit : SrUnderUnit
    {
        //選択領域を示す
        internal void SelectedFill(Graphics g,Rectangle rect, SrLocal lcl,SrPointer Ps)
        {
            Point pt = lcl.SelectPoint;
            if (pt.IsEmpty) { return; }//空のときは無視
           
            Rectangle box = Ps.GetRegion(pt);
            if (box != Rectangle.Empty)
            {
                //箱を重複させない
                g.ExcludeClip(GetSelectOutRegion(box));
                // With the inner shape excluded, only the frame around it receives the fill.
                g.FillRectangle(SrdTool.PaleBlueBrush, box);
                g.ResetClip();
            }
            
        }

        private Region GetSelectOutRegion(Rectangle r)
        {
            float w = r.Width;
            float h = r.Height;

            float left = r.X + w / 2;
            float up = r.Y + h / 2;

            float p = 0.95f;
            // The inner shape is 95% of the cell, centered, with corners cut by 20% of its width.
            // A 100x100 cell gives a 95x95 eight-point shape with 19px cuts, so the fill is a thin
            // frame that widens at the corners.
            w *= p;h *= p;

            RectangleF box = new RectangleF(left - w / 2, up - h / 2, w, h );

            PointF a = box.CornerPoint(true, true);
            PointF b = box.CornerPoint(true, false);
            PointF c = box.CornerPoint(false, false);
            PointF d = box.CornerPoint(false, true);

            float space = w * 0.2f;
            PointF[] ps = new PointF[]
            {
                new PointF(a.X + space, a.Y),
                new PointF(a.X, a.Y + space),
                new PointF(b.X, b.Y - space),
                new PointF(b.X + space, b.Y),
                new PointF(c.X - space, c.Y),
                new PointF(c.X, c.Y- space),
                new PointF(d.X, d.Y + space),
                new PointF(d.X - space, d.Y)
            };


            GraphicsPath gp = new GraphicsPath();
            gp.AddPolygon(ps);

            return new Region(gp);;
        }

        //ドラッグ動作表示
        internal void DragCheckAncFill(Graphics g, Rectangle rect)
        {
            if (unit.Prm.IsCubeDragging)
            {
                Point pt = lcl.CheckPoint;
                if (!pt.IsEmpty)
                {
                    Rectangle box = lcl.Pointer.GetRegion(pt);
                    // The drag start cell is pale red. The drop cell is also painted pale green
                    // once it is set and differs from the start.
                    g.FillRectangle(SrdTool.PaleRedBrush, box);

                    Point port = lcl.DropPoint;
                    
                    if(!port.IsEmpty&&pt!=port)
                    {
                        Rectangle outBox = lcl.Pointer.GetRegion(port);
                        g.FillRectangle(SrdTool.PaleGreenBrush, outBox);
                    }
                    
                }
                else
                {
                    // Runs on every repaint while dragging without a check point, so the status
                    // message is set again on each paint.
                    unit.Rel.State("ドラッグ開始ポイントが不明");
                }

            }
        }

        //チェックフィル
        internal void CheckFill(Graphics g, Rectangle rect)
        {
            if (unit.Prm.IsRightReady)
            {
                Point pt = lcl.CheckPoint;
                if (!pt.IsEmpty)
                {
                    Rectangle rg = lcl.Pointer.GetRegion(pt);

                    // Only head-part cells with CheckPtUnder set get the bottom band; every other
                    // checked cell gets the frame.
                    if(PreAddress.GetPart(pt)== MapPart.Head && lcl.CheckPtUnder)
                    {
                        CheckFill_Under(g, rg);
                        return;
                    }

                    CheckFill_Normal(g, rg);
                    


                }
            }
        }

        private void CheckFill_Normal(Graphics g,Rectangle rg)
        {
            //外周10pxを始点に指定した領域を不可視とした再描画
            Rectangle include = rg.GetDeflate(10, 10);
            g.ExcludeClip(include);
            g.FillRectangle(SrdTool.PaleRedBrush, rg);
            g.ResetClip();

        }

        private void CheckFill_Under(Graphics g, Rectangle rg)
        {
            int high = rg.Height / 3;
            // Example: height 30 gives high 10, so the band covers the bottom 10px, starting at Y
            // + 20.
            Rectangle fill = new Rectangle(rg.X, rg.Y + (rg.Height - high), rg.Width, high);
            g.FillRectangle(SrdTool.PaleRedBrush, fill);
        }

    }

    //セレクト領域
    class SerectPaintUnit : SrUnderUnit
    {
        internal void SeRectDraw(Graphics g, Rectangle rect)
        {
            Rectangle box = lcl.Selecter;

            // Rectangle.IsEmpty is true only when position and size are all zero. A zero-width or
            // zero-height drag that has a position still reaches the checks below and is drawn as
            // a single line.
            if(!box.IsEmpty)
            {
                if (box.Width == 0)
                {
                    g.DrawLine(DrawTool.Pen, box.X, box.Y, box.X, box.Bottom);
                    return;
                }

                if (box.Height == 0)
                {
                    g.DrawLine(DrawTool.Pen, box.X, box.Y, box.Right, box.Y);
                    return;
                }

                g.DrawRectangle(DrawTool.Pen, box);

            }
        }

        internal void SelectRegionFill(Graphics g, Rectangle rect)
        {
            Rectangle box = lcl.SelectRegion.Drawer;
            
            if (!box.IsEmpty)
            {
                // The pen is disposed after this one outline.
                using(Pen pen =DrawTemp.GetPen(Color.Green, 72, 5))
                {
                    g.DrawRectangle(pen, box);
                }
                
            }
        }

        internal void TopRegionFill(Graphics g, Rectangle rect)
        {
            RegionSideData rd = lcl.Slct.TopRegion;

            if (!rd.IsEmpty)
            {
                Point rg = rd.GetData();

                //ここでは変換値が必要
                int a = PreAddress.CompoToAll(rg.X);
                int b = PreAddress.CompoToAll(rg.Y);
                Rectangle aRect = lcl.Pointer.GetRegion(a, 0);
                Rectangle bRect = lcl.Pointer.GetRegion(b, 0);

                // The box runs from the near edges of cell a to the far edges of cell b, so both
                // end cells are covered. HeadRegionFill does the same along the other coordinate
                // of GetRegion.
                Rectangle box = new Rectangle(aRect.Left, aRect.Top, bRect.Right - aRect.Left, bRect.Bottom - aRect.Top);
                g.FillRectangle(SrdTool.PaleGreenBrush, box);
            }
        }

        internal void HeadRegionFill(Graphics g, Rectangle rect)
        {

            RegionSideData rd = lcl.Slct.HeadRegion;

            if (!rd.IsEmpty)
            {
                Point rg = rd.GetData();

                //ここでは変換値が必要
                int a = PreAddress.CompoToAll(rg.X);
                int b = PreAddress.CompoToAll(rg.Y);
                Rectangle aRect = lcl.Pointer.GetRegion(0, a);
                Rectangle bRect = lcl.Pointer.GetRegion(0, b);

                Rectangle box = new Rectangle(aRect.Left, aRect.Top, bRect.Right - aRect.Left, bRect.Bottom - aRect.Top);
                g.FillRectangle(SrdTool.PaleBlueBrush, box);
            }
        }


    }




    //送信領域
    class RegionPaintUnit : SrUnderUnit
    {
        internal void GroupFill(Graphics g ,Rectangle rect)
        {
            foreach (GroupData gp in data.Groups)
            {
                RegionData rd = gp.Region;
                // CreateNewGroup never adds a group with an empty region. An empty one here throws
                // from inside the paint handler.
                if (rd.IsEmpty) { throw new Exception(); }

                InGroup(g, gp);

                Rectangle box = rd.Drawer;
                Rectangle surface = box.GetDeflate(2, 2);
                // Excluding the area 2px inside the border leaves only a 2px rim for the fill.
                g.ExcludeClip(surface);
                g.FillRectangle(SrdTool.GroupBrownBrush, box);
                g.ResetClip();

            }
        }

        private void InGroup(Graphics g, GroupData gp)
        {
            g.DrawRectangle(SrdTool.SendHeadPenP, gp.HeadRect);
            g.DrawString("Group", DrawTool.Font9, SrdTool.SendStringBrP, gp.HeadRect, SrdTool.CenterFormat);
        }





        internal void SendRegionFill(Graphics g, Rectangle rect)
        {
            foreach(RegionDataS rd in data.SendList)
            {
                if (rd.IsEmpty) { throw new Exception(); }

                // High-active regions get full backgrounds, a category title and four action
                // buttons; all others get only an "Active" label.
                if (rd.HighActive)
                {
                   Send_High(g, rd);
                }
                else
                {
                    Send_Low(g, rd);
                }

                
                Rectangle box = rd.Drawer;
                Rectangle surface = box.GetDeflate(2, 2);
                g.ExcludeClip(surface);
                g.FillRectangle(SrdTool.SendBlueBrush, box);
                g.ResetClip();

            }
        }

        private void Send_Low(Graphics g, RegionDataS sd)
        {
            g.DrawRectangle(SrdTool.SendHeadPenP, sd.HeadRect);
            g.DrawString("Active", DrawTool.Font9, SrdTool.SendStringBrP, sd.HeadRect,SrdTool.CenterFormat);
        }





        private void Send_High(Graphics g, RegionDataS sd)
        {
            // The title text comes from the region's Option through the send info unit.
            string cate = unit.SD.Info.GetViewName(sd.Option);

            g.FillRectangle(SrdTool.SendBackBrA, sd.Drawer);
            g.FillRectangle(SrdTool.SendBackBrH, sd.HeadRect);
            g.DrawString(cate, DrawTool.Font9, SrdTool.SendStringBrA, sd.HeadRect, SrdTool.CenterFormat);
            g.DrawRectangle(SrdTool.SendHeadPenA, sd.HeadRect);
            


            //送信カテゴリ
            //送信ありかつ経路がおｋ
           
            Send_HighUnder(g, sd, true);
            Send_HighUnder(g, sd, false);

            Send_HighUnder2(g, sd, true);
            Send_HighUnder2(g, sd, false);


        }

        private void Send_HighUnder(Graphics g, RegionDataS sd, bool isSend)
        {
            // One method serves both buttons. isSend picks SdRect and Check_SendOK; otherwise it
            // picks RtRect and Check_ReturnOK. An empty rectangle means the button is not shown.
            Rectangle box = isSend ? sd.SdRect : sd.RtRect;
            if (box.IsEmpty) { return; }
            string text = isSend ? "Send" : "Return";


            //送信経路の有無を検出し、
            if (isSend ? unit.SD.Path.Check_SendOK(sd) : unit.SD.Path.Check_ReturnOK(sd))
            {
                g.FillRectangle(SrdTool.SendBackBrU, box);
                g.DrawRectangle(SrdTool.SendHeadPenU, box);
                g.DrawString(text, DrawTool.Font9, SrdTool.SendStringBrA, box, SrdTool.CenterFormat);
                return;
            }

            g.DrawRectangle(SrdTool.SendHeadPenP, box);
            g.DrawString(text, DrawTool.Font9, SrdTool.SendStringBrP, box, SrdTool.CenterFormat);
        }

        private void Send_HighUnder2(Graphics g, RegionDataS sd, bool isConf)
        {
            Rectangle box = isConf ? sd.CofRect : sd.RunRect;
            if (box.IsEmpty) { return; }
            string text = isConf ? "Config" : "Run";


            //送信経路の有無を検出し、
            if (isConf?true: unit.SD.Path.Check_ReturnOK(sd))
            {
                g.FillRectangle(SrdTool.SendBackBrU, box);
                g.DrawRectangle(SrdTool.SendHeadPenU, box);
                g.DrawString(text, DrawTool.Font9, SrdTool.SendStringBrA, box, SrdTool.CenterFormat);
                return;
            }

            g.DrawRectangle(SrdTool.SendHeadPenP, box);
            g.DrawString(text, DrawTool.Font9, SrdTool.SendStringBrP, box, SrdTool.CenterFormat);
        }


    }



    //立方体部分の描画
    class CubeDrawUnit
    {


        internal void CubesDraw(Graphics g, Rectangle all, SrData data)
        {
            foreach(SrCube cb in data.Cubes)
            {
                // Cubes are drawn in list order, so later entries of data.Cubes paint over earlier
                // ones.
                if (cb.IsBank)
                {
                    One_Bank(g, cb.Rect, cb);
                    continue;
                }
                One_Layer(g, cb.Rect, cb);
            }
        }


        //deep(奥の領域用の描画）現在保留
        private void One_Deep(Graphics g, Rectangle rect, SrCube cb)
        {
            g.FillPolygon(SrdTool.DeepBankBrush, rect.BankCForFill());
            g.DrawLines(DrawTool.GrayPen, rect.BankClose8());

            foreach(Point[] ps in rect.DeepIn())
            {
                g.DrawLines(DrawTool.GrayPen, ps);
            }


        }

        //ADDRESSのtopにある領域の描画を決定
        private void One_Bank(Graphics g, Rectangle rect,SrCube cb)
        {
            // The fill shape is the same for open and closed banks; only the outline differs.
            g.FillPolygon(SrdTool.BankBrush, rect.BankCForFill());
            if (cb.Open)
            {
                g.DrawLines(DrawTool.GrayPen, rect.BankOpen8());
                return;
            }
            g.DrawLines(DrawTool.GrayPen, rect.BankClose8());
        }


        //子の描写を決定
        private void One_Layer(Graphics g, Rectangle rect, SrCube cb)
        {
            //大きさを５%カットの指定位置から開始
            rect.Inflate((int)-(rect.Width * 0.05f), (int)-(rect.Height * 0.05f));

            // Rectangle is a struct, so the Inflate above changes only this copy and cb.Rect stays
            // as it is. A 40x20 cell shrinks by 2 and 1 per side to 36x18 before the shape is
            // built.
            Point[] ps = rect.Layer6();
            if (cb.IsZero)//ゼロの場合
            {
                // Zero cubes get a dash-dot outline and no fill, whatever IsDeep says.
                g.DrawLines(SrdTool.DashDotPen, ps);
                return;
            }

            //depthの場合、
            if (cb.IsDeep)
            {
                // Deep layers are filled before the outline, so the line stays visible on top.
                g.FillPolygon(SrdTool.DeepBankBrush, ps);
            }
            g.DrawLines(DrawTool.GrayPen, ps);
        }




        /// <summary>
        /// Outline-only form of One_Bank and One_Layer: the same shapes and 5% shrink, with no
        /// fills and no zero or deep styling.
        /// </summary>
        private void ContDraw_One(Graphics g, Rectangle rect,SrCube cb)
        {
            if (cb.IsBank)
            {
                if (cb.Open)
                {
                    g.DrawLines(DrawTool.GrayPen, rect.BankOpen8());
                    return;
                }
                g.DrawLines(DrawTool.GrayPen, rect.BankClose8());
                return;
            }

            //大きさを５%カットの指定位置から開始
            rect.Inflate((int)-(rect.Width * 0.05f), (int)-(rect.Height * 0.05f));
            g.DrawLines(DrawTool.GrayPen, rect.Layer6());
        }
    }








    class AnotherPicPnit : SrUnderUnit
    {
        internal void Draw2(Graphics g, Rectangle rect)
        {
            Size s = unit.CB.Data.GetSize();

            List<ImageCD.CipeView> list = unit.CB.Data.GetData_Cipe();

            // A null list draws nothing here; the remaining layers still paint.
            if (list != null)
            {
                // Receives the data's size together with the size of the drawing area.
                MyRoot.RootDraw.SubViewNewDraw(g, list, s, rect.Size);
            }

        }

    }


}
