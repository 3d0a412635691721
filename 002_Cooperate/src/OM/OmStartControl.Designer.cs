namespace Cooperate.OM
{
    partial class OmStartControl
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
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
            this.btExp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btExp
            // 
            this.btExp.Location = new System.Drawing.Point(147, 88);
            this.btExp.Name = "btExp";
            this.btExp.Size = new System.Drawing.Size(103, 38);
            this.btExp.TabIndex = 0;
            this.btExp.Text = "エクスプローラ";
            this.btExp.UseVisualStyleBackColor = true;
            this.btExp.Click += new System.EventHandler(this.btExp_Click);
            // 
            // OmStartControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btExp);
            this.Name = "OmStartControl";
            this.Size = new System.Drawing.Size(435, 390);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btExp;
    }
}
