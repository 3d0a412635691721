/*
 * Composites a fixed set of ICipe layers onto one shared canvas whose size and position
 * CipeStatic.GetSizePoint derives from the whole set. Effects are queued with StackItem and
 * consumed by the next OneCompoStart2 call. With none queued the layer is composited plainly; one
 * effect is applied directly or to a copy of the layer; several are applied in queue order to a
 * copy, which is then composited plainly. ResultKeeping wraps the canvas with its size and
 * position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DalnoBex;
using GeneralR;
using IceDatas;
using ImageCD;
using ImageCD.PalletData;

namespace ImageConvert.Compositer
{
    class CustomComper
    {
        Size mySz;
        Point myPt;
        byte[] myData;
        List<CusComItem> Items = new List<CusComItem>();
        /// <summary>
        /// Layers that OneCompoStart2 accepts; duplicates in the constructor list collapse into one
        /// entry.
        /// </summary>
        HashSet<ICipe> hash;

        internal CustomComper(List<ICipe> prime)
        {
            var (a, b) = CipeStatic.GetSizePoint(prime);
            hash = new HashSet<ICipe>(prime.ToHashSet());

            mySz = a;
            myPt = b;

            // When the size is flagged unused, myData stays null and every compose call returns at
            // once.
            if(!mySz.IsUnUse())
            {
                myData = new byte[(mySz.Height * mySz.Width) * 4];
            }
        }


        internal void OneCompoStart2(ICipe ly)
        {
            if (IsEmpty()) return;

            // A layer that was not passed to the constructor throws a plain Exception.
            if (!hash.Contains(ly)) throw new Exception();
            
            if (Items.Count == 0)
            {
                OneCompo_Normal(ly);
                return;
            }
            else if(Items.Count == 1)
            {
                SingleItemCompoStart(ly,Items[0]);
            }
            else
            {
                MultiItemsCompoStart(ly);
            }

            // Queued effects apply to this one layer only. The no-item path returns earlier, with
            // nothing to clear.
            Items.Clear();
        }

        
        void OneCompo_Normal(ICipe ly)
        {
            Point dif = GetDif(ly);
            ByteComposite.ByteCanvas(myData, mySz, dif, ly.Data, ly.Size);
        }
        internal void OneCompo_Normal(byte[] bt,Size btS, Point btP)
        {
            Point dif = GetDif(myPt, btP);
            ByteComposite.ByteCanvas(myData, mySz, dif, bt, btS);
        }

        void MultiItemsCompoStart(ICipe ly)
        {
            var ShadowAll = ly.Data;
            if (ShadowAll == null)
                return;

            // The layer's own data is copied, so the queued effects never change it.
            byte[] ShadowData = ShadowAll.Clone() as byte[];
            foreach (var it in Items)
            {
                SingleItemEffect(ShadowData, ly.Size, ly.Point, it);
            }

            OneCompo_Normal(ShadowData, ly.Size, ly.Point);
        }

        void SingleItemCompoStart(ICipe ly, CusComItem item)
        {
            if (item == null) throw new Exception();

            var body = ly.Data;
            if (body == null) return;

            // Colour and convert items filter straight onto the canvas, while mask and erase items
            // first need a changed copy of the layer. Any other item type draws nothing.
            if (item is CstmOneColor || item is CstmConvertLine)
            {
                OneCompoWithItem(myData, mySz, myPt, body, ly.Size,ly.Point, item);
            }

            if (item is CstmMaskLine || item is CstmEraseLine)
            {
                body = body.Clone() as byte[];
                SingleItemEffect(body, ly.Size, ly.Point, item);
                OneCompo_Normal(body, ly.Size, ly.Point);
            }
        }

        void OneCompoWithItem(byte[] canvas, Size canS, Point canP, byte[] bt, Size btS, Point btP, CusComItem item)
        {
            if (item is CstmOneColor it)
            {
                byte[] colc = ColorBit.IntToByte(it.cint);
                Point dif = GetDif(canP, btP);
                ByteCompositeF.OneLayerFlt_OneColor(canvas, canS, dif, bt, btS, colc);
                return;
            }
            if (item is CstmConvertLine til)
            {
                Point dif = GetDif(canP, btP);
                ByteCompositeF.OneLayerFlt_Convert(canvas, canS, dif, bt, btS, til.dic, til.Through);
                return;
            }
            throw new Exception();
        }

        void SingleItemEffect(byte[] canvas, Size canS, Point canP, CusComItem item)
        {
            if (item is CstmMaskLine ma)
            {
                ColorMaskDraw(canvas,canS,canP,ma.Mask,ma.Three, ma.Conv);
                return;
            }
            if(item is CstmEraseLine er)
            {
                EraseDraw(canvas,canS,canP,er.Mask, er.Conv);
                return;
            }
            // In the multi-item path, colour and convert items rewrite the whole copy in place
            // with the OneScan variants, because the copy is composited only afterwards.
            if(item is CstmOneColor it)
            {
                byte[] colc = ColorBit.IntToByte(it.cint);
                ByteCompositeF.OneScan_OneColor(canvas, colc);
                return;
            }
            if(item is CstmConvertLine til)
            {
                ByteCompositeF.OneScan_Convert(canvas, til.dic, til.Through);
                return;
            }
        }

        void ColorMaskDraw(byte[] canvas,Size canS, Point canP, ICipe mask, byte[] color, ConvData conv)
        {
            Point dif = GetDif(canP, mask.Point);
            ByteCompositeF.OneLayer_ColorMask(canvas, canS, dif, mask.Data, mask.Size, color, conv);
        }


        void EraseDraw(byte[] canvas, Size canS, Point canP, ICipe mask, ConvData conv)
        {
            Point dif = GetDif(canP, mask.Point);
            ByteCompositeF.OneLayer_Erase(canvas, canS, dif, mask.Data, mask.Size, conv);
        }
  
        internal void StackItem(CusComItem item )
        {
            Items.Add(item);
        }

        bool IsEmpty()
        {
            if (myData == null)
                return true;
            return false;
        }
        Point GetDif(ICipe ly)
        {
            return GetDif(myPt,ly.Point);
        }
        Point GetDif(Point canP, Point lyP)
        {
            // Position of the layer relative to the canvas; a layer at (15, 20) over a canvas at
            // (10, 5) gives (5, 15).
            return new Point(lyP.X - canP.X, lyP.Y - canP.Y);
        }

        /// <summary>
        /// Wraps myData, which is null when the canvas size was flagged unused.
        /// </summary>
        public IceKeeping ResultKeeping()
        {
            return new IceKeeping(myData,mySz,myPt);
        }

     }

 


    /// <summary>
    /// Base type for queued effects; NeedCopy is always false.
    /// </summary>
    class CusComItem
    {
        internal bool NeedCopy => false;

    }

    class CstmMaskLine : CusComItem
    {
        internal ICipe Mask
        {
            get; set;
        }
        /// <summary>
        /// Passed as the colour argument of OneLayer_ColorMask.
        /// </summary>
        internal byte[] Three
        {
            get; set;
        }
        internal ConvData Conv { get; set; }

        internal CstmMaskLine(ICipe mask, byte[] three, ConvData conv)
        {
            Mask = mask;
            Three = three;
            Conv = conv;
        }
    }

    class CstmEraseLine : CusComItem
    {
        internal ICipe Mask { get; set; }
        internal ConvData Conv { get; set; }

        internal CstmEraseLine(ICipe mask, ConvData conv)
        {
            Mask = mask;
            Conv = conv;
        }
    }

    class CstmOneColor : CusComItem
    {
        /// <summary>
        /// Converted with ColorBit.IntToByte before each use.
        /// </summary>
        internal int cint { get; private set; }

        internal CstmOneColor(int cint)
        {
            this.cint = cint;
        }
    }

    class CstmConvertLine : CusComItem
    {
        /// <summary>
        /// dic and Through are passed unchanged to the ByteCompositeF convert routines.
        /// </summary>
        internal Dictionary<int, byte[]> dic { get; private set; }
        internal bool Through { get; private set; }

        internal CstmConvertLine(Dictionary<int, byte[]> d, bool t)
        {
            this.dic = d;
            this.Through = t;
        }
    }
 
}
