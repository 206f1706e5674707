namespace MireBex
{
    partial class EleRd
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.checkedListBox_dgxtc = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.butn_ok = new System.Windows.Forms.Button();
            this.butn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkedListBox_dgxtc
            // 
            this.checkedListBox_dgxtc.FormattingEnabled = true;
            this.checkedListBox_dgxtc.Location = new System.Drawing.Point(44, 62);
            this.checkedListBox_dgxtc.Name = "checkedListBox_dgxtc";
            this.checkedListBox_dgxtc.Size = new System.Drawing.Size(235, 264);
            this.checkedListBox_dgxtc.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(127, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "选择等高线图层：";
            // 
            // butn_ok
            // 
            this.butn_ok.Location = new System.Drawing.Point(28, 349);
            this.butn_ok.Name = "butn_ok";
            this.butn_ok.Size = new System.Drawing.Size(75, 23);
            this.butn_ok.TabIndex = 2;
            this.butn_ok.Text = "确 定";
            this.butn_ok.UseVisualStyleBackColor = true;
            this.butn_ok.Click += new System.EventHandler(this.butn_ok_Click);
            // 
            // butn_cancel
            // 
            this.butn_cancel.Location = new System.Drawing.Point(214, 349);
            this.butn_cancel.Name = "butn_cancel";
            this.butn_cancel.Size = new System.Drawing.Size(75, 23);
            this.butn_cancel.TabIndex = 3;
            this.butn_cancel.Text = "取 消";
            this.butn_cancel.UseVisualStyleBackColor = true;
            this.butn_cancel.Click += new System.EventHandler(this.butn_cancel_Click);
            // 
            // EleRd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(338, 390);
            this.Controls.Add(this.butn_cancel);
            this.Controls.Add(this.butn_ok);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkedListBox_dgxtc);
            this.Name = "EleRd";
            this.Text = "等高线高程取整";
            this.Load += new System.EventHandler(this.EleRd_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckedListBox checkedListBox_dgxtc;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butn_ok;
        private System.Windows.Forms.Button butn_cancel;
    }
}
