namespace Cooperate.OM
{
    partial class DisassembleControl
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true、破棄しない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlPoP = new System.Windows.Forms.Panel();
            this.cbAllOut = new System.Windows.Forms.CheckBox();
            this.pnlDrop = new System.Windows.Forms.Panel();
            this.pnlLoad = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.cb24bit = new System.Windows.Forms.CheckBox();
            this.tbIkichi = new System.Windows.Forms.TextBox();
            this.cbIkichi = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // pnlPoP
            // 
            this.pnlPoP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPoP.Location = new System.Drawing.Point(36, 44);
            this.pnlPoP.Name = "pnlPoP";
            this.pnlPoP.Size = new System.Drawing.Size(309, 44);
            this.pnlPoP.TabIndex = 0;
            // 
            // cbAllOut
            // 
            this.cbAllOut.AutoSize = true;
            this.cbAllOut.Location = new System.Drawing.Point(36, 345);
            this.cbAllOut.Name = "cbAllOut";
            this.cbAllOut.Size = new System.Drawing.Size(186, 19);
            this.cbAllOut.TabIndex = 1;
            this.cbAllOut.Text = "ヒットがない色レイヤも出力";
            this.cbAllOut.UseVisualStyleBackColor = true;
            // 
            // pnlDrop
            // 
            this.pnlDrop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDrop.Location = new System.Drawing.Point(228, 415);
            this.pnlDrop.Name = "pnlDrop";
            this.pnlDrop.Size = new System.Drawing.Size(117, 56);
            this.pnlDrop.TabIndex = 2;
            this.pnlDrop.Visible = false;
            // 
            // pnlLoad
            // 
            this.pnlLoad.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLoad.Location = new System.Drawing.Point(369, 331);
            this.pnlLoad.Name = "pnlLoad";
            this.pnlLoad.Size = new System.Drawing.Size(117, 140);
            this.pnlLoad.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 15);
            this.label1.TabIndex = 4;
            this.label1.Text = "出力画像形式";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(33, 109);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 15);
            this.label2.TabIndex = 5;
            this.label2.Text = "検出方法";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Location = new System.Drawing.Point(36, 127);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(309, 49);
            this.panel2.TabIndex = 6;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Location = new System.Drawing.Point(36, 234);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(309, 49);
            this.panel3.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(33, 216);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(142, 15);
            this.label3.TabIndex = 8;
            this.label3.Text = "検出ピクセル不透明度";
            // 
            // cb24bit
            // 
            this.cb24bit.AutoSize = true;
            this.cb24bit.Location = new System.Drawing.Point(36, 380);
            this.cb24bit.Name = "cb24bit";
            this.cb24bit.Size = new System.Drawing.Size(264, 19);
            this.cb24bit.TabIndex = 9;
            this.cb24bit.Text = "不透明画像で出力（背景白、pngのみ）";
            this.cb24bit.UseVisualStyleBackColor = true;
            // 
            // tbIkichi
            // 
            this.tbIkichi.Location = new System.Drawing.Point(197, 182);
            this.tbIkichi.Name = "tbIkichi";
            this.tbIkichi.Size = new System.Drawing.Size(100, 22);
            this.tbIkichi.TabIndex = 10;
            // 
            // cbIkichi
            // 
            this.cbIkichi.AutoSize = true;
            this.cbIkichi.Enabled = false;
            this.cbIkichi.Location = new System.Drawing.Point(102, 182);
            this.cbIkichi.Name = "cbIkichi";
            this.cbIkichi.Size = new System.Drawing.Size(89, 19);
            this.cbIkichi.TabIndex = 11;
            this.cbIkichi.Text = "閾値指定";
            this.cbIkichi.UseVisualStyleBackColor = true;
            // 
            // DisassembleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbIkichi);
            this.Controls.Add(this.tbIkichi);
            this.Controls.Add(this.cb24bit);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pnlLoad);
            this.Controls.Add(this.pnlDrop);
            this.Controls.Add(this.cbAllOut);
            this.Controls.Add(this.pnlPoP);
            this.Name = "DisassembleControl";
            this.Size = new System.Drawing.Size(533, 540);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlPoP;
        private System.Windows.Forms.CheckBox cbAllOut;
        private System.Windows.Forms.Panel pnlDrop;
        private System.Windows.Forms.Panel pnlLoad;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox cb24bit;
        private System.Windows.Forms.TextBox tbIkichi;
        private System.Windows.Forms.CheckBox cbIkichi;
    }
}
