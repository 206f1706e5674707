namespace MireBex
{
    partial class Dgxthrorvrd_Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckedListBox checkedListBox_dgx;
        private System.Windows.Forms.CheckedListBox checkedListBox_rvrd;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkedListBox_dgx = new System.Windows.Forms.CheckedListBox();
            this.checkedListBox_rvrd = new System.Windows.Forms.CheckedListBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(35, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(127, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "等高线所在图层：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(305, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(172, 15);
            this.label2.TabIndex = 1;
            this.label2.Text = "河流道路房屋所在图层：";
            // 
            // checkedListBox_dgx
            // 
            this.checkedListBox_dgx.FormattingEnabled = true;
            this.checkedListBox_dgx.Location = new System.Drawing.Point(38, 76);
            this.checkedListBox_dgx.Name = "checkedListBox_dgx";
            this.checkedListBox_dgx.Size = new System.Drawing.Size(205, 164);
            this.checkedListBox_dgx.TabIndex = 2;
            // 
            // checkedListBox_rvrd
            // 
            this.checkedListBox_rvrd.FormattingEnabled = true;
            this.checkedListBox_rvrd.Location = new System.Drawing.Point(308, 76);
            this.checkedListBox_rvrd.Name = "checkedListBox_rvrd";
            this.checkedListBox_rvrd.Size = new System.Drawing.Size(205, 164);
            this.checkedListBox_rvrd.TabIndex = 3;
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(168, 283);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 31);
            this.button_OK.TabIndex = 4;
            this.button_OK.Text = "确 认";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Location = new System.Drawing.Point(326, 283);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 30);
            this.button_Cancel.TabIndex = 5;
            this.button_Cancel.Text = "取 消";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // Dgxthrorvrd_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(558, 349);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.checkedListBox_rvrd);
            this.Controls.Add(this.checkedListBox_dgx);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "Dgxthrorvrd_Form";
            this.Text = "过河流道路的等高线裁剪";
            this.Load += new System.EventHandler(this.Dgxthrorvrd_Form_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
