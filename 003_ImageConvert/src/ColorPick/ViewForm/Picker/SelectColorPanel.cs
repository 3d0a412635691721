/*
 * Shows one picked color as a filled square with R, G and B labels and a name label. ColorSet
 * stores the color, updates the labels and repaints. A color with alpha 0 means no color: the
 * labels show dashes and the square stays unfilled. Right-clicking inside the square opens a menu
 * that copies a 100x100 bitmap of the color to the clipboard.
 */
using DalnoBex;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ColorPick.ViewForm.Picker
{
    public class SelectColorPanel : UserControl
    {
        #region Field
        Label lbR;
        Label lbG;
        Label lbB;
        Label lbName;
        Color Color;
        /// <summary>
        /// Fixed layout: the name label is at the top and the R, G and B labels are stacked 23
        /// pixels apart below the swatch area.
        /// </summary>
        void InitializeComponent()
        {
            this.lbR = new Label();
            this.lbG = new Label();
            this.lbB = new Label();
            this.lbName = new Label();
            this.SuspendLayout();
            // 
            // lbR
            // 
            this.lbR.AutoSize = true;
            this.lbR.Location = new Point(15, 102);
            this.lbR.Name = "lbR";
            this.lbR.Size = new Size(43, 15);
            this.lbR.TabIndex = 0;
            this.lbR.Text = "label1";
            // 
            // lbG
            // 
            this.lbG.AutoSize = true;
            this.lbG.Location = new Point(15, 125);
            this.lbG.Name = "lbG";
            this.lbG.Size = new Size(43, 15);
            this.lbG.TabIndex = 1;
            this.lbG.Text = "label2";
            // 
            // lbB
            // 
            this.lbB.AutoSize = true;
            this.lbB.Location = new Point(15, 148);
            this.lbB.Name = "lbB";
            this.lbB.Size = new Size(43, 15);
            this.lbB.TabIndex = 2;
            this.lbB.Text = "label3";
            // 
            // lbName
            // 
            this.lbName.AutoSize = true;
            this.lbName.Location = new Point(0, 0);
            this.lbName.Name = "lbName";
            this.lbName.Size = new Size(43, 15);
            this.lbName.TabIndex = 4;
            this.lbName.Text = "label4";
            // 
            // SelectColorPanel
            // 
            this.AutoScaleDimensions = new SizeF(8F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.lbB);
            this.Controls.Add(this.lbG);
            this.Controls.Add(this.lbR);
            this.Name = "SelectColorPanel";
            this.Size = new Size(80, 160);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// The swatch spans y 22 to 67, between the name label and the R label at y 102.
        /// </summary>
        Rectangle Crect { get; } = new Rectangle(15, 22, 45, 45);
        #endregion
        #region New
        public SelectColorPanel()
        {
            InitializeComponent();
            // Starting with Color.Empty makes the labels show dashes until a color is set.
            ColorSet(Color.Empty);
            this.DoubleBuffered = true;
            this.Paint += pbColor_Paint;
            this.MouseClick += SelectColorPanel_MouseClick;
        }
        #endregion
        #region Succes
        public void NameSet(string st)
        {
            lbName.Text = st;
        }
        public void ColorSet(Color c)
        {
            Color = c;
            lbR.Text = "R: " + c.R.ToString();
            lbG.Text = "G: " + c.G.ToString();
            lbB.Text = "B: " + c.B.ToString();
            // The numeric texts set above are replaced with dashes for a transparent color.
            if (c.A == 0)
            {
                lbR.Text = "R: --";
                lbG.Text = "G: --";
                lbB.Text = "B: --";
            }
            // Refresh repaints at once, so the square matches the new labels.
            Refresh();
        }
        public Color ColorGet()
        {
            return Color;
        }
        #endregion
        #region Event
        private void pbColor_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rec = Crect;
            if (Color.A != 0)
            {
                using (SolidBrush b = new SolidBrush(Color))
                {
                    g.FillRectangle(b, rec);
                }
            }
            // The outline is drawn even when no color is set.
            g.DrawRectangle(DrawTool.Pen, rec);
        }
        private void SelectColorPanel_MouseClick(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    if (!Crect.Contains(e.Location)) return;
                    // The color is captured now, so the menu action copies the color shown at the
                    // moment of the click.
                    var c = Color;
                    if (c.A == 0) return;
                    var cms = MyMenu.EmptyCms();
                    MyMenu.AddItem(cms, "色画像をクリップ", () => ClipColor(c));
                    Extend_Cms.Show_MouseDif(cms);
                    break;
            }
        }
        private void ClipColor(Color c)
        {
            if (c.A == 0) return;
            var b = new Bitmap(100, 100);
            using (var g = Graphics.FromImage(b))
            using (var sb = new SolidBrush(c))
                g.FillRectangle(sb, 0, 0, b.Width, b.Height);
            Clipboard.SetDataObject(b);
        }
        #endregion
    }
}
