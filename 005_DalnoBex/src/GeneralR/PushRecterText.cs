/*
 * Text buttons on PushRecter. PushRecterText draws Text centered without wrapping in an 8-point
 * sans-serif font. PushRecterTextBlue adds an On state that is filled pale blue while not pressed.
 * PushRecterTextSw flips On on each mouse release.
 */
using System.Drawing;
using DalnoBex;

namespace GeneralR {
    public class PushRecterText:PushRecter {
        Font myFont = new Font(FontFamily.GenericSansSerif,8,FontStyle.Regular);
        StringFormat myFormat;
        protected override void TextDraw(Graphics g, Rectangle rect) {
            var str = Text;
            if (str == null) return;
            StringFormat sf = GetMyFormat();
            g.DrawString(str, myFont, DrawTool.BlackBrush, rect, sf);
        }

        /// <summary>
        /// The format is created on first use and reused by later draws of the same instance.
        /// </summary>
        private StringFormat GetMyFormat() {
            if (myFormat == null) {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                myFormat = sf;
                return sf;
            } else {
                return myFormat;
            }
        }

    }

    public class PushRecterTextBlue : PushRecterText {

        protected override void FillDraw(Graphics g, Rectangle rect) {
            // While pushing, the base fill is used; otherwise nothing is filled unless On is true.
            if(this.pushing) {
                base.FillDraw(g, rect);
            } else {
                if(this.On) {
                    g.FillRectangle(DrawToolS.PaleBlue, rect);
                }
            }
        }

        public bool On { get; set; }
    }

    public class PushRecterTextSw : PushRecterTextBlue {
        public PushRecterTextSw() : base() {
            this.MouseUp += Push_MouseUp2;
        }

        private void Push_MouseUp2(object sender, System.Windows.Forms.MouseEventArgs e) {
            On = !On;
        }
    }

}
