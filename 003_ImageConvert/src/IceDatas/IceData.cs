/*
 * Turns parsed PSD layers into layer objects and defines the base layer type, whose virtual
 * members return neutral defaults: zero point and size, a default Pos, and no pixel data or image.
 * Each subclass overrides only what it carries. SetUnder and SetTop mark the ends of a layer
 * group. PosData applies its Pos to the layers it clips. ColorData keeps a colour, and its clip
 * operation does nothing.
 */
using System.Drawing;
using PsdConvert;

namespace IceDatas
{
    public class IceData
    {
        public virtual string Name{get=>"data";set{ }}
        public virtual bool Clip { get => false; set { } }
        public virtual bool AllClip { get => false; }
        public virtual bool PosLock { get => false; set { } }

        public bool PsdClip { get; set; }
        public bool PsdSopn { get; set; }
        public bool PsdCovr { get; set; }
        public bool PsdUnvs { get; set; }
        public virtual Point Point { get => new Point(0,0); set { } }
        public virtual Size Size { get => new Size(0, 0);set { } }
        public byte PsdOpac=255;
        public virtual byte[] Data { get => null;}
        public virtual Bitmap Img { get => null; set => _= value; }
        public virtual Pos Pos { get => Pos.Default; set { } }
        public virtual float OriginalZoom { get => Pos.PrimeZoom; }
        /// <summary>
        /// Base Data is null, so this returns null unless a subclass supplies bytes, which are then
        /// decoded as a bitmap of Size.
        /// </summary>
        protected virtual Bitmap BitmapCreate
          {
            get 
            {
                if (Data == null)return null;
                return ImageCD.BitmapConvert.ToBitmap(Data, Size); 
            }
        }

        /// <summary>
        /// Order matters: group markers are checked before size. A layer with zero width or height
        /// (for example W=0, H=10) becomes ZeroSizeData, which keeps its name and centre but has no
        /// pixels.
        /// </summary>
        public static IceData DataFromLy(LayerData ly)
        {
            if (ly.IsUnder)return new SetUnder();
            if (ly.IsTop) return new SetTop(ly);
            if (ly.W>0&&ly.H>0) return new IceByte(ly); 
            return new ZeroSizeData(ly);
        }
        public virtual void ClipOperate(IceData target) { }

    }

    public class SetUnder:IceData
    {
        public SetUnder()
        {
        }

        public override string Name { get => "</Layer set>"; set { } }
    }
    /// <summary>
    /// ViewBank compares exact types, so this is told apart from SetUnder even though it derives
    /// from it.
    /// </summary>
    public class SetViewTop : SetUnder
    {
        public SetViewTop()
        {
        }
    }
    public class SetTop:IceImage
    {
        public SetTop()
        {
        }

        public SetTop(LayerData ly)
        {
          InfoSet(ly,false);
        }

        public SetTop(IceData data)
        {
            InfoSet(data,false);
        }
    }
    public class PosData:IceData
    {
        Pos pos;
        public PosData(Pos p)
        {
            pos = p;
        }
        public override Pos Pos { get => pos; set=>pos=value; }
        /// <summary>
        /// Clip defaults to true, so ViewBank uses the Clip branch for it. The AllClip branch is
        /// reached only when Clip is set false.
        /// </summary>
        public override  bool Clip { get => clip; set => clip=value;  }
        public override bool AllClip { get => true;  }

        private bool clip = true;

        /// <summary>
        /// Pos.Plus scales the target's point by this zoom and then offsets it by this point. A
        /// locked target is left untouched, and only IceView lets PosLock be set.
        /// </summary>
        public override void ClipOperate(IceData target)
        {
            if (target.PosLock) return;
            target.Pos=target.Pos.Plus(pos);
        }
    }
    public class ColorData: IceData
    {
        public override bool Clip { get ; set ; } = true;

    public ColorData(Color c)
        {
            color = c;
        }

        Color color;

        public override void ClipOperate(IceData target)
        {
        }
}

}
