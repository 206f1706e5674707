namespace MireBex
{
    partial class TKInfo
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
            this.label_blc = new System.Windows.Forms.Label();
            this.comboBox_blc = new System.Windows.Forms.ComboBox();
            this.label_name = new System.Windows.Forms.Label();
            this.textBox_name = new System.Windows.Forms.TextBox();
            this.label_dh = new System.Windows.Forms.Label();
            this.textBox_dh = new System.Windows.Forms.TextBox();
            this.label_cty = new System.Windows.Forms.Label();
            this.textBox_cty = new System.Windows.Forms.TextBox();
            this.label_tdy = new System.Windows.Forms.Label();
            this.textBox_tdy = new System.Windows.Forms.TextBox();
            this.label_shy = new System.Windows.Forms.Label();
            this.textBox_shy = new System.Windows.Forms.TextBox();
            this.label_jcy = new System.Windows.Forms.Label();
            this.textBox_jcy = new System.Windows.Forms.TextBox();
            this.label_sv = new System.Windows.Forms.Label();
            this.textBox_sv = new System.Windows.Forms.TextBox();
            this.button_browse = new System.Windows.Forms.Button();
            this.label_note = new System.Windows.Forms.Label();
            this.textBox_note = new System.Windows.Forms.TextBox();
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_blc
            // 
            this.label_blc.AutoSize = true;
            this.label_blc.Location = new System.Drawing.Point(30, 33);
            this.label_blc.Name = "label_blc";
            this.label_blc.Size = new System.Drawing.Size(82, 15);
            this.label_blc.TabIndex = 0;
            this.label_blc.Text = "比例尺：";
            // 
            // comboBox_blc
            // 
            this.comboBox_blc.FormattingEnabled = true;
            this.comboBox_blc.Items.AddRange(new object[] {
            "1:500",
            "1:1000",
            "1:2000"});
            this.comboBox_blc.Location = new System.Drawing.Point(120, 30);
            this.comboBox_blc.Name = "comboBox_blc";
            this.comboBox_blc.Size = new System.Drawing.Size(200, 23);
            this.comboBox_blc.TabIndex = 1;
            // 
            // label_name
            // 
            this.label_name.AutoSize = true;
            this.label_name.Location = new System.Drawing.Point(30, 69);
            this.label_name.Name = "label_name";
            this.label_name.Size = new System.Drawing.Size(82, 15);
            this.label_name.TabIndex = 2;
            this.label_name.Text = "图名：";
            // 
            // textBox_name
            // 
            this.textBox_name.Location = new System.Drawing.Point(120, 66);
            this.textBox_name.Name = "textBox_name";
            this.textBox_name.Size = new System.Drawing.Size(200, 25);
            this.textBox_name.TabIndex = 3;
            // 
            // label_dh
            // 
            this.label_dh.AutoSize = true;
            this.label_dh.Location = new System.Drawing.Point(30, 105);
            this.label_dh.Name = "label_dh";
            this.label_dh.Size = new System.Drawing.Size(82, 15);
            this.label_dh.TabIndex = 4;
            this.label_dh.Text = "带号：";
            // 
            // textBox_dh
            // 
            this.textBox_dh.Location = new System.Drawing.Point(120, 102);
            this.textBox_dh.Name = "textBox_dh";
            this.textBox_dh.Size = new System.Drawing.Size(200, 25);
            this.textBox_dh.TabIndex = 5;
            // 
            // label_cty
            // 
            this.label_cty.AutoSize = true;
            this.label_cty.Location = new System.Drawing.Point(30, 141);
            this.label_cty.Name = "label_cty";
            this.label_cty.Size = new System.Drawing.Size(82, 15);
            this.label_cty.TabIndex = 6;
            this.label_cty.Text = "测图员：";
            // 
            // textBox_cty
            // 
            this.textBox_cty.Location = new System.Drawing.Point(120, 138);
            this.textBox_cty.Name = "textBox_cty";
            this.textBox_cty.Size = new System.Drawing.Size(200, 25);
            this.textBox_cty.TabIndex = 7;
            // 
            // label_tdy
            // 
            this.label_tdy.AutoSize = true;
            this.label_tdy.Location = new System.Drawing.Point(30, 177);
            this.label_tdy.Name = "label_tdy";
            this.label_tdy.Size = new System.Drawing.Size(82, 15);
            this.label_tdy.TabIndex = 8;
            this.label_tdy.Text = "土调员：";
            // 
            // textBox_tdy
            // 
            this.textBox_tdy.Location = new System.Drawing.Point(120, 174);
            this.textBox_tdy.Name = "textBox_tdy";
            this.textBox_tdy.Size = new System.Drawing.Size(200, 25);
            this.textBox_tdy.TabIndex = 9;
            // 
            // label_shy
            // 
            this.label_shy.AutoSize = true;
            this.label_shy.Location = new System.Drawing.Point(30, 213);
            this.label_shy.Name = "label_shy";
            this.label_shy.Size = new System.Drawing.Size(82, 15);
            this.label_shy.TabIndex = 10;
            this.label_shy.Text = "数化员：";
            // 
            // textBox_shy
            // 
            this.textBox_shy.Location = new System.Drawing.Point(120, 210);
            this.textBox_shy.Name = "textBox_shy";
            this.textBox_shy.Size = new System.Drawing.Size(200, 25);
            this.textBox_shy.TabIndex = 11;
            // 
            // label_jcy
            // 
            this.label_jcy.AutoSize = true;
            this.label_jcy.Location = new System.Drawing.Point(30, 249);
            this.label_jcy.Name = "label_jcy";
            this.label_jcy.Size = new System.Drawing.Size(82, 15);
            this.label_jcy.TabIndex = 12;
            this.label_jcy.Text = "检查员：";
            // 
            // textBox_jcy
            // 
            this.textBox_jcy.Location = new System.Drawing.Point(120, 246);
            this.textBox_jcy.Name = "textBox_jcy";
            this.textBox_jcy.Size = new System.Drawing.Size(200, 25);
            this.textBox_jcy.TabIndex = 13;
            // 
            // label_sv
            // 
            this.label_sv.AutoSize = true;
            this.label_sv.Location = new System.Drawing.Point(30, 285);
            this.label_sv.Name = "label_sv";
            this.label_sv.Size = new System.Drawing.Size(82, 15);
            this.label_sv.TabIndex = 14;
            this.label_sv.Text = "保存路径：";
            // 
            // textBox_sv
            // 
            this.textBox_sv.Location = new System.Drawing.Point(120, 282);
            this.textBox_sv.Name = "textBox_sv";
            this.textBox_sv.Size = new System.Drawing.Size(200, 25);
            this.textBox_sv.TabIndex = 15;
            // 
            // button_browse
            // 
            this.button_browse.Location = new System.Drawing.Point(330, 281);
            this.button_browse.Name = "button_browse";
            this.button_browse.Size = new System.Drawing.Size(75, 27);
            this.button_browse.TabIndex = 16;
            this.button_browse.Text = "浏 览";
            this.button_browse.UseVisualStyleBackColor = true;
            this.button_browse.Click += new System.EventHandler(this.button_browse_Click);
            // 
            // label_note
            // 
            this.label_note.AutoSize = true;
            this.label_note.Location = new System.Drawing.Point(30, 321);
            this.label_note.Name = "label_note";
            this.label_note.Size = new System.Drawing.Size(52, 15);
            this.label_note.TabIndex = 17;
            this.label_note.Text = "附注：";
            // 
            // textBox_note
            // 
            this.textBox_note.Location = new System.Drawing.Point(120, 318);
            this.textBox_note.Multiline = true;
            this.textBox_note.Name = "textBox_note";
            this.textBox_note.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_note.Size = new System.Drawing.Size(285, 100);
            this.textBox_note.TabIndex = 18;
            // 
            // button_ok
            // 
            this.button_ok.Location = new System.Drawing.Point(100, 438);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(75, 29);
            this.button_ok.TabIndex = 19;
            this.button_ok.Text = "确 定";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.Location = new System.Drawing.Point(260, 438);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(75, 29);
            this.button_cancel.TabIndex = 20;
            this.button_cancel.Text = "取 消";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // TKInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 488);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.textBox_note);
            this.Controls.Add(this.label_note);
            this.Controls.Add(this.button_browse);
            this.Controls.Add(this.textBox_sv);
            this.Controls.Add(this.label_sv);
            this.Controls.Add(this.textBox_jcy);
            this.Controls.Add(this.label_jcy);
            this.Controls.Add(this.textBox_shy);
            this.Controls.Add(this.label_shy);
            this.Controls.Add(this.textBox_tdy);
            this.Controls.Add(this.label_tdy);
            this.Controls.Add(this.textBox_cty);
            this.Controls.Add(this.label_cty);
            this.Controls.Add(this.textBox_dh);
            this.Controls.Add(this.label_dh);
            this.Controls.Add(this.textBox_name);
            this.Controls.Add(this.label_name);
            this.Controls.Add(this.comboBox_blc);
            this.Controls.Add(this.label_blc);
            this.Name = "TKInfo";
            this.Text = "自动生成图框";
            this.Load += new System.EventHandler(this.TKInfo_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label_blc;
        private System.Windows.Forms.ComboBox comboBox_blc;
        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.TextBox textBox_name;
        private System.Windows.Forms.Label label_dh;
        private System.Windows.Forms.TextBox textBox_dh;
        private System.Windows.Forms.Label label_cty;
        private System.Windows.Forms.TextBox textBox_cty;
        private System.Windows.Forms.Label label_tdy;
        private System.Windows.Forms.TextBox textBox_tdy;
        private System.Windows.Forms.Label label_shy;
        private System.Windows.Forms.TextBox textBox_shy;
        private System.Windows.Forms.Label label_jcy;
        private System.Windows.Forms.TextBox textBox_jcy;
        private System.Windows.Forms.Label label_sv;
        private System.Windows.Forms.TextBox textBox_sv;
        private System.Windows.Forms.Button button_browse;
        private System.Windows.Forms.Label label_note;
        private System.Windows.Forms.TextBox textBox_note;
        private System.Windows.Forms.Button button_ok;
        private System.Windows.Forms.Button button_cancel;
    }
}
