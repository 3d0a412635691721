/*
 * A control that shows a width and a height side by side with a slash between them and lets the
 * user edit either half. Values are integers clamped to 0..99999. In PerMode they read as tenths
 * of a percent, so 1000 shows as 100%, and NullMode shows dashes instead. SizeTexterV opens a
 * drop-down text box over the clicked half and SizeTexterV2 puts a text box directly on the
 * control. Both commit through EndToolStripInput, which parses the text, stores it and raises
 * WHChanged.
 */
using System;
using System.Drawing;

using System.Windows.Forms;

using DalnoBex;

namespace GeneralR {
    public class SizeTexter : UserControl {

        int _w = 100;
        int _h = 100;

        /// <summary>
        /// When true, both halves show dashes whatever values are stored.
        /// </summary>
        public bool NullMode;

        /// <summary>
        /// パーセント表示
        /// </summary>
        public bool PerMode;

        /// <summary>
        /// Public delegate field invoked by EventStart; in this code only EndToolStripInput calls
        /// that, after a successful parse.
        /// </summary>
        public EventHandler WHChanged;

        public int GetWidth { get => _w; }
        public int GetHeight { get => _h; }
        public Size GetSize { get => new Size(_w, _h); }
        public (int, int) GetWH { get => (_w, _h); }

        public void SetWidth(int w) {
            _w = w;

            // Out-of-range input is clamped rather than rejected: -5 stores 0 and 120000 stores
            // 99999.
            if (_w < 0) _w = 0;
            if (99999 < _w) _w = 99999;
        }

        public void SetHeight(int h) {
            _h = h;

            if (_h < 0) _h = 0;
            if (99999 < _h) _h = 99999;
        }

        public void SetSize(Size size) => SetSize(size.Width, size.Height);

        public void SetSize(int w, int h) {
            SetWidth(w);
            SetHeight(h);
        }

        public float GetWidthPerPrime() => _w / 1000f;
        public float GetHeightPerPrime() => _h / 1000f;
        public void SetWidthPerPrime(float w) {
            // A fraction of 1.0 maps to 1000 and the result is clamped to 0..1000. So 0.5 stores
            // 500, shown as 50% in PerMode, and 1.3 stores 1000.
            var per = ((int)(w * 1000));

            if (per < 0) per = 0;
            if (1000 < per) per = 1000;

            SetWidth(per);
        }

        public void SetHeightPerPrime(float h) {
            var per = ((int)(h * 1000));

            if (per < 0) per = 0;
            if (1000 < per) per = 1000;

            SetHeight(per);
        }

        public SizeTexter() {
            this.Height = 24;
            this.Width = 120;
            this.DoubleBuffered = true;
            this.Paint += SizeTexter_Paint_ptn2;
        }

        public SizeTexter(int i) : this() { }

        /// <summary>
        /// スリム版に更新
        /// </summary>
        private void SizeTexter_Paint_ptn2(object sender, PaintEventArgs e) {
            var g = e.Graphics;
            var myrect = this.GetDrawRect();
            // A disabled control draws only a gray outline and no values.
            if (this.Enabled == false) {
                g.DrawRectangle(DrawTool.PreGrayPen, myrect);
                return;
            }

            var left_r = GetHalfRect(myrect, true);
            var right_r = GetHalfRect(myrect, false);

            var texts = GetTexts();

            // texts[0] is drawn over the whole rectangle so the slash sits in the middle, with the
            // width in the left half and the height in the right. The format is disposed after the
            // three draws.
            using (var sf = DrawTemp.GetFormat()) {
                g.DrawString(texts[0], DrawTool.Font9, DrawTool.BlackBrush, myrect, sf);
                g.DrawString(texts[1], DrawTool.Font9, DrawTool.BlackBrush, left_r, sf);
                g.DrawString(texts[2], DrawTool.Font9, DrawTool.BlackBrush, right_r, sf);
            }

            var pen = DrawTool.Pen;
            g.DrawRectangle(pen, myrect);
        }

        /// <summary>
        /// 矩形の左半分あるいは右半分を切り出す
        /// </summary>
        /// <param name="prime"></param>
        /// <param name="left"></param>
        /// <returns></returns>
        private Rectangle GetHalfRect(Rectangle prime, bool left) {
            // Both halves use the truncated half width, and the right one is anchored at Right. An
            // odd width therefore leaves the middle pixel column in neither half.
            var half = prime.Width / 2;
            if (left)
                return new Rectangle(prime.X, prime.Y, half, prime.Height);
            else
                return new Rectangle(prime.Right - half, prime.Y, half, prime.Height);
        }

        /// <summary>
        /// 描画する文章を取得
        /// </summary>
        /// <returns></returns>
        private String[] GetTexts() {
            var memori = "/";
            if (NullMode) {
                return new string[] { memori, "──", "──" };
            } else if (PerMode) {
                var st1 = (_w / 10f).ToString() + "%";
                var st2 = (_h / 10f).ToString() + "%";
                return new string[] { memori, st1, st2 };
            } else {
                var st1 = _w.ToString();
                var st2 = _h.ToString();
                return new string[] { memori, st1, st2 };
            }
        }

        protected void EventStart() {
            if(WHChanged != null) {
                WHChanged(this, new EventArgs());
            }
        }

    }

    /// <summary>
    /// 上下式
    /// </summary>
    public class SizeTexterV : SizeTexter {//SizeTexter system key

        public SizeTexterV() :base(){

            this.MouseClick += (SizeTexterV_MouseClick);
        }

        private void SizeTexterV_MouseClick(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) return;
            // A click left of the middle edits the width; anywhere else edits the height.
            var half = this.Width / 2;
            var left = (e.X < half);
            StartToolStripInput(half, left);
        }

        /// <summary>
        /// 半分の横幅を持ち入力を受け取る
        /// </summary>
        /// <param name="half"></param>
        /// <param name="left"></param>
        protected virtual void StartToolStripInput(int half,bool left) {
            var tb = new TextBox();
            var pn = new Panel();

            tb.Size = new Size(half, this.Height);
            tb.Parent = pn;

            // x lines the input up with the clicked half.
            var x = left ? 0 : half;

            var tool = pn.GetDDStraight();
            tool.Show_ControlUnder(this, new Point(x, -5));

            // Return or a click away closes the drop-down; the value is committed when it closes.
            tb.KeyDown += ((s, e) => {
                if (e.KeyCode == Keys.Return) {
                    tool.Close();
                }
            });
            tool.Closed += ((s, e) => EndToolStripInput(tb, left));
            tb.Focus(); 
        }

        /// <summary>
        /// 入力が完了した時
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="left"></param>
        protected void EndToolStripInput(TextBox tb,bool left) {
            var value = tb.Text;
            
            if (PerMode) {
                // In PerMode the typed number is a percent: "50" becomes 0.5, then 500 through
                // SetWidthPerPrime or SetHeightPerPrime.
                if (float.TryParse(value, out float per)) {
                    per = per / 100;
                    if (left)
                        SetWidthPerPrime(per);
                    else
                        SetHeightPerPrime(per);

                    EventStart();
                }
            } else {
                if (int.TryParse(value, out int num)) {
                    if (left)
                        SetWidth(num);
                    else
                        SetHeight(num);

                    EventStart();
                }
            }

            // Unparsable text changes nothing and raises no event, but the text box is still
            // disposed and the control repainted.
            tb.Dispose();
            this.Invalidate();
        }

    }

    /// <summary>
    /// 上下式
    /// </summary>
    public class SizeTexterV2 : SizeTexterV {
        TextBox mytb;

        protected override void StartToolStripInput(int half, bool left) {
            var tb = mytb = new TextBox();
            tb.TextAlign = HorizontalAlignment.Center;
            tb.Left = left ? 0 : half;
            tb.Size = new Size(half, this.Height);
            tb.Parent = this;
            // Return moves focus to the control, which makes the text box lose focus and so
            // commits the value through the LostFocus handler.
            tb.KeyDown += ((s, e) => {
                if (e.KeyCode == Keys.Return) {
                    this.Focus();
                }
            });
            tb.LostFocus += ((s, e) => EndToolStripInput(tb, left));
            tb.Focus();
        }

        public void TextVanish() {
            // mytb holds only the latest box. The IsDisposed check covers a box already disposed
            // by EndToolStripInput.
            if (mytb != null && !mytb.IsDisposed) {
                mytb.Dispose();
            }
        }
    }

}
