/*
 * Shows a tone curve built from a SineCurver and previews its effect on a 256-step ramp. The
 * up-down controls rebuild the curver from their values, and the combo box picks the pattern. Both
 * then repaint the curve graph and the converted strip. GetConv applies the stored pattern to the
 * current curver each time it runs, so a chosen pattern survives a rebuild. The paint handlers
 * rebuild their bitmaps on every paint from GetSampleLine, and pbAfter passes that line through
 * the curve first.
 */
using System.Drawing;
using ImageCD;
using DalnoBex;


namespace Utility.Forms {

    public class SineForm : System.Windows.Forms.Form {

        private readonly Brush BR = new SolidBrush(Color.White);
        private readonly Pen PN = new Pen(Color.Black);
        /// <summary>
        /// Draws the light-gray centre cross over the curve graph.
        /// </summary>
        private readonly Pen GP = new Pen(Color.LightGray);

        private DalnoBex.SineCurver sn = null;
        private DalnoBex.SineCurver.ConvPtn ptn;

        /// <summary>
        /// Setting each Value raises udNum_ValueChanged, which rebuilds sn from whatever the other
        /// controls hold at that moment. Once udBst is set last, sn is SineCurver(50, 50) with
        /// BoostPer 100. The Maximum is raised before that so udBst can later go up to 1000.
        /// </summary>
        public SineForm() {
            InitializeComponent();
            this.udBst.Maximum = 1000;
            sn = new SineCurver(50,50);
            this.udNum.Value = 50;
            this.udSep.Value = 50;
            this.udBst.Value = 100;
        }

        /// <summary>
        /// Wraps the curver in a SineConv whose indexer maps a byte input to an output value.
        /// </summary>
        private ConvData GetConv() {
            sn.MyPtn = ptn;
            return new SineConv(sn);
        }

        /// <summary>
        /// The rectangle is one pixel smaller than the control because DrawRectangle covers width+1
        /// by height+1 pixels. Without that, the right and bottom border would fall outside.
        /// </summary>
        private Rectangle ActiveRect(object sender, out int w, out int h) {
            var pb = sender as System.Windows.Forms.Control;
            var rv =  new Rectangle(0, 0, pb.Width - 1, pb.Height - 1);
            {
                w = pb.Width - 1;
                h = pb.Height - 1;
            }
            return rv;
        }

        private void pbGraph_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
            var gr = e.Graphics;
            var rc = ActiveRect(sender, out var w, out var h);
            gr.FillRectangle(BR, rc);
            gr.DrawRectangle(PN, rc);
            // The centre lines are drawn after the curve, so they lie on top of it.
            gr.DrawLines(PN, GetPoints(w,h));
            {
                var x = w / 2F;
                var y = h / 2F;
                gr.DrawLine(GP, x, 0, x, h);
                gr.DrawLine(GP, 0, y, w, y);
            }
        }

        /// <summary>
        /// Samples all 256 inputs. With w=258, input 255 lands at x=258. Output 0 lands at y=h, the
        /// bottom, because screen y grows downward.
        /// </summary>
        private PointF[] GetPoints(int w, int h) {
            var curve = GetConv();
            var tx = new System.Collections.Generic.List<PointF>();
            for(int i=0;i<256;i++) {
                var b = curve[(byte)i];
                var x = (i / 255F) * w;
                var y = (b / 255F) * h;
                y = h - y;
                tx.Add(new PointF(x, y));
            }
            return tx.ToArray();
        }

        /// <summary>
        /// Shared by udNum, udSep and udBst. num and sep go to the constructor, so sn is replaced,
        /// while ptn stays in its field.
        /// </summary>
        private void udNum_ValueChanged(object sender, System.EventArgs e) {
            var num = 50;
            var sep = 50;
            var bst = 100;
            int.TryParse(this.udNum.Value.ToString(),out num);
            int.TryParse(this.udSep.Value.ToString(),out sep);


            this.sn = new SineCurver(num, sep);

            // BoostPer is changed only when the parse succeeds.
            if(int.TryParse(this.udBst.Value.ToString(),out bst)) {
                this.sn.BoostPer = bst;
            }
            MyRefresh();
        }

        /// <summary>
        /// The blank list entries match none of the names, so the pattern is left unchanged and the
        /// view just repaints.
        /// </summary>
        private void cbPtn_SelectedIndexChanged(object sender, System.EventArgs e) {
            var str = this.cbPtn.SelectedItem as string;
            if(str == null) return;

            if(str == "Normal") this.ptn = SineCurver.ConvPtn.Normal;
            if(str == "Dual") this.ptn = SineCurver.ConvPtn.Dual;
            if(str == "Triple") this.ptn = SineCurver.ConvPtn.Three;
            if(str == "OneHalf") this.ptn = SineCurver.ConvPtn.OneHalf;
            if(str == "None") this.ptn = SineCurver.ConvPtn.None;
            MyRefresh();
        }


        /// <summary>
        /// pbPrime is not invalidated because its ramp does not depend on the curve settings.
        /// </summary>
        private void MyRefresh() {
            this.pbCurve.Invalidate();
            this.pbAfter.Invalidate();
        }

        private void button1_Click(object sender, System.EventArgs e) {
        }

        private void pbPrime_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
            var gr = e.Graphics;
            var rc = ActiveRect(sender, out var w, out var h);

            var img = GetSampleCloud(h);

            var bmp = WhiteComposit(img);
            gr.DrawImage(bmp, 0,0);
            gr.DrawRectangle(PN, rc);
        }

        private void pbAfter_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
            var gr = e.Graphics;
            var rc =  ActiveRect(sender, out var w, out var h);

            var img = GetAfterCloud(h);
            var bmp = WhiteComposit(img);
            gr.DrawImage(bmp, 0,0);
            gr.DrawRectangle(PN, rc);
        }

        private Bitmap GetAfterCloud(int h) {
            var line = this.GetSampleLine();

            LineConvert(line);
            // The converted line is copied into every row, giving a strip of height h. Each pixel
            // takes 4 bytes, so the width is Length / 4 = 256.
            var bin = new byte[line.Length * h];
            for(var i=0;i<h;i++) {
                System.Buffer.BlockCopy(line, 0, bin, line.Length * i, line.Length);
            }
            return BitmapConvert.ToBitmap(bin, new Size(line.Length / 4, h));
        }

        private Bitmap GetSampleCloud(int h) {
            var line = this.GetSampleLine();
            var bin = new byte[line.Length * h];
            for(var i=0;i<h;i++) {
                System.Buffer.BlockCopy(line, 0, bin, line.Length * i, line.Length);
            }
            return BitmapConvert.ToBitmap(bin, new Size(line.Length / 4, h));
        }


        /// <summary>
        /// Builds one 256-pixel row where the fourth byte of pixel i is i and the other bytes stay
        /// 0. The i &lt; 256 test keeps the byte cast in range if w grows.
        /// </summary>
        private byte[] GetSampleLine() {
            var w = 256;
            var rv = new byte[w * 4];
            for(var i=0;i<w;i++) {
                var p = i * 4;
                if(i < 256) rv[p + 3] = (byte)i;
            }
            return rv;
        }


        /// <summary>
        /// Returns a new same-size bitmap, filled white, with the source drawn over it.
        /// </summary>
        private Bitmap WhiteComposit(Bitmap dog) {
            var rv = new Bitmap(dog.Width, dog.Height);
            using(var gr = Graphics.FromImage(rv)) {
                gr.FillRectangle(BR, 0,0, rv.Width, rv.Height);
                gr.DrawImage(dog, 0,0);
            }
            return rv;
        }

        /// <summary>
        /// Converts the fourth byte of each pixel in place. If the curve maps 128 to 200, pixel 128
        /// gets 200. Pixels beyond index 255 are left as they are.
        /// </summary>
        private void LineConvert(byte[] line) {
            var cv = GetConv();
            var num = line.Length / 4;
            for(int i=0;i<num;i++) {
                if(i >= 256) continue;
                var p = i * 4;
                line[p + 3] = cv[line[p + 3]];
            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.pbCurve = new System.Windows.Forms.PictureBox();
            this.udNum = new System.Windows.Forms.NumericUpDown();
            this.udSep = new System.Windows.Forms.NumericUpDown();
            this.button1 = new System.Windows.Forms.Button();
            this.pbPrime = new System.Windows.Forms.PictureBox();
            this.pbAfter = new System.Windows.Forms.PictureBox();
            this.cbPtn = new System.Windows.Forms.ComboBox();
            this.udBst = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.pbCurve)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPrime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAfter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udBst)).BeginInit();
            this.SuspendLayout();
            // 
            // pbCurve
            // 
            this.pbCurve.Location = new System.Drawing.Point(38, 32);
            this.pbCurve.Name = "pbCurve";
            this.pbCurve.Size = new System.Drawing.Size(259, 215);
            this.pbCurve.TabIndex = 0;
            this.pbCurve.TabStop = false;
            this.pbCurve.Paint += new System.Windows.Forms.PaintEventHandler(this.pbGraph_Paint);
            // 
            // udNum
            // 
            this.udNum.Location = new System.Drawing.Point(349, 77);
            this.udNum.Name = "udNum";
            this.udNum.Size = new System.Drawing.Size(120, 22);
            this.udNum.TabIndex = 1;
            this.udNum.ValueChanged += new System.EventHandler(this.udNum_ValueChanged);
            // 
            // udSep
            // 
            this.udSep.Location = new System.Drawing.Point(349, 137);
            this.udSep.Name = "udSep";
            this.udSep.Size = new System.Drawing.Size(120, 22);
            this.udSep.TabIndex = 2;
            this.udSep.ValueChanged += new System.EventHandler(this.udNum_ValueChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(367, 348);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(102, 39);
            this.button1.TabIndex = 3;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // pbPrime
            // 
            this.pbPrime.Location = new System.Drawing.Point(38, 296);
            this.pbPrime.Name = "pbPrime";
            this.pbPrime.Size = new System.Drawing.Size(282, 38);
            this.pbPrime.TabIndex = 4;
            this.pbPrime.TabStop = false;
            this.pbPrime.Paint += new System.Windows.Forms.PaintEventHandler(this.pbPrime_Paint);
            // 
            // pbAfter
            // 
            this.pbAfter.Location = new System.Drawing.Point(38, 349);
            this.pbAfter.Name = "pbAfter";
            this.pbAfter.Size = new System.Drawing.Size(282, 38);
            this.pbAfter.TabIndex = 5;
            this.pbAfter.TabStop = false;
            this.pbAfter.Paint += new System.Windows.Forms.PaintEventHandler(this.pbAfter_Paint);
            // 
            // cbPtn
            // 
            this.cbPtn.FormattingEnabled = true;
            this.cbPtn.Items.AddRange(new object[] {
            "Normal",
            "Dual",
            "",
            "Triple",
            "OneHalf",
            "",
            "None"});
            this.cbPtn.Location = new System.Drawing.Point(348, 247);
            this.cbPtn.Name = "cbPtn";
            this.cbPtn.Size = new System.Drawing.Size(121, 23);
            this.cbPtn.TabIndex = 7;
            this.cbPtn.Text = "変換パターン";
            this.cbPtn.SelectedIndexChanged += new System.EventHandler(this.cbPtn_SelectedIndexChanged);
            // 
            // udBst
            // 
            this.udBst.Location = new System.Drawing.Point(348, 296);
            this.udBst.Name = "udBst";
            this.udBst.Size = new System.Drawing.Size(120, 22);
            this.udBst.TabIndex = 8;
            this.udBst.ValueChanged += new System.EventHandler(this.udNum_ValueChanged);
            // 
            // SineForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(496, 410);
            this.Controls.Add(this.udBst);
            this.Controls.Add(this.cbPtn);
            this.Controls.Add(this.pbAfter);
            this.Controls.Add(this.pbPrime);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.udSep);
            this.Controls.Add(this.udNum);
            this.Controls.Add(this.pbCurve);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SineForm";
            this.Text = "SineCurve";
            ((System.ComponentModel.ISupportInitialize)(this.pbCurve)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPrime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAfter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udBst)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pbCurve;
        private System.Windows.Forms.NumericUpDown udNum;
        private System.Windows.Forms.NumericUpDown udSep;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.PictureBox pbPrime;
        private System.Windows.Forms.PictureBox pbAfter;
        /// <summary>
        /// The handler matches the items by their text, so renaming an item needs the same change
        /// there.
        /// </summary>
        private System.Windows.Forms.ComboBox cbPtn;
        private System.Windows.Forms.NumericUpDown udBst;
    }
}
