/*
 * Collects two layer names and a map scale, then starts one of two intersection checks. On load it
 * reads every layer name of the working database in one transaction, sorts them, fills both layer
 * boxes and preselects layers named 8110 and 8120 when they exist. OK checks that all three boxes
 * have a choice and stores them in static fields of Inters. It then closes the dialog and calls
 * SelfInts or Ints, chosen by MainClass.Flag, which also sets the title.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;

namespace MireBex
{
    /// <summary>
    /// 线自相交/线线相交检查的图层与比例尺对话框。MainClass.Flag决定标题和确定后运行的检查。
    /// </summary>
    public class Conn : Form
    {
        private Label label_Sqx;
        private ComboBox comboBox_sqx;
        private Label label_Jqx;
        private ComboBox comboBox_jqx;
        private Label label_Blc;
        private ComboBox comboBox_blc;
        private Button btn_OK;
        private Button btn_Cancel;
        private System.ComponentModel.IContainer components = null;

        public Conn()
        {
            InitializeComponent();
        }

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
            this.label_Sqx = new System.Windows.Forms.Label();
            this.comboBox_sqx = new System.Windows.Forms.ComboBox();
            this.label_Jqx = new System.Windows.Forms.Label();
            this.comboBox_jqx = new System.Windows.Forms.ComboBox();
            this.label_Blc = new System.Windows.Forms.Label();
            this.comboBox_blc = new System.Windows.Forms.ComboBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_Sqx
            // 
            this.label_Sqx.AutoSize = true;
            this.label_Sqx.Location = new System.Drawing.Point(79, 36);
            this.label_Sqx.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_Sqx.Name = "label_Sqx";
            this.label_Sqx.Size = new System.Drawing.Size(150, 15);
            this.label_Sqx.TabIndex = 0;
            this.label_Sqx.Text = "首曲线所在图层选择:";
            // 
            // comboBox_sqx
            // 
            this.comboBox_sqx.FormattingEnabled = true;
            this.comboBox_sqx.Location = new System.Drawing.Point(248, 33);
            this.comboBox_sqx.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox_sqx.MaxDropDownItems = 30;
            this.comboBox_sqx.Name = "comboBox_sqx";
            this.comboBox_sqx.Size = new System.Drawing.Size(161, 23);
            this.comboBox_sqx.TabIndex = 1;
            // 
            // label_Jqx
            // 
            this.label_Jqx.AutoSize = true;
            this.label_Jqx.Location = new System.Drawing.Point(79, 94);
            this.label_Jqx.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_Jqx.Name = "label_Jqx";
            this.label_Jqx.Size = new System.Drawing.Size(150, 15);
            this.label_Jqx.TabIndex = 2;
            this.label_Jqx.Text = "计曲线所在图层选择:";
            // 
            // comboBox_jqx
            // 
            this.comboBox_jqx.FormattingEnabled = true;
            this.comboBox_jqx.Location = new System.Drawing.Point(248, 86);
            this.comboBox_jqx.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox_jqx.MaxDropDownItems = 30;
            this.comboBox_jqx.Name = "comboBox_jqx";
            this.comboBox_jqx.Size = new System.Drawing.Size(161, 23);
            this.comboBox_jqx.TabIndex = 3;
            // 
            // label_Blc
            // 
            this.label_Blc.AutoSize = true;
            this.label_Blc.Location = new System.Drawing.Point(79, 151);
            this.label_Blc.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_Blc.Name = "label_Blc";
            this.label_Blc.Size = new System.Drawing.Size(90, 15);
            this.label_Blc.TabIndex = 4;
            this.label_Blc.Text = "比例尺选择:";
            // 
            // comboBox_blc
            // 
            this.comboBox_blc.FormattingEnabled = true;
            this.comboBox_blc.Items.AddRange(new object[] {
            "1:500",
            "1:1000",
            "1:2000",
            "1:5000"});
            this.comboBox_blc.Location = new System.Drawing.Point(248, 143);
            this.comboBox_blc.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox_blc.Name = "comboBox_blc";
            this.comboBox_blc.Size = new System.Drawing.Size(161, 23);
            this.comboBox_blc.TabIndex = 5;
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(140, 200);
            this.btn_OK.Margin = new System.Windows.Forms.Padding(4);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(100, 29);
            this.btn_OK.TabIndex = 6;
            this.btn_OK.Text = "确 定";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(291, 200);
            this.btn_Cancel.Margin = new System.Windows.Forms.Padding(4);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(100, 29);
            this.btn_Cancel.TabIndex = 7;
            this.btn_Cancel.Text = "取 消";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // Conn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 260);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.comboBox_blc);
            this.Controls.Add(this.label_Blc);
            this.Controls.Add(this.comboBox_jqx);
            this.Controls.Add(this.label_Jqx);
            this.Controls.Add(this.comboBox_sqx);
            this.Controls.Add(this.label_Sqx);
            this.Name = "Conn";
            this.Text = "线相交检查";
            this.Load += new System.EventHandler(this.Conn_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// 标题随MainClass.Flag；填充图层列表，有8110/8120时预选
        /// </summary>
        private void Conn_Load(object sender, EventArgs e)
        {
            // When Flag matches neither value, the designer title stays, and OK closes the dialog
            // without running any check.
            if (MainClass.Flag == "SelfIntersect")
            {
                this.Text = "检查线自相交";
            }
            if (MainClass.Flag == "EachIntersect")
            {
                this.Text = "检查线线相交";
            }
            // DropDownList stops typed text, so each box's Text is either a listed item or empty;
            // the empty-text checks in OK therefore only catch "nothing chosen".
            comboBox_blc.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_sqx.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_jqx.DropDownStyle = ComboBoxStyle.DropDownList;
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                List<string> lstLayer = new List<string>();
                LayerTable lyTable = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                foreach (ObjectId layerId in lyTable)
                {
                    LayerTableRecord lyRecord = tr.GetObject(layerId, OpenMode.ForRead) as LayerTableRecord;
                    lstLayer.Add(lyRecord.Name);
                }
                //对图层名称进行排序
                lstLayer.Sort();
                // Both boxes get the same sorted list in the same order, so a position in lstLayer
                // is also the item index in each box, which is what lets IndexOf set SelectedIndex
                // directly.
                for (int num = 0; num < lstLayer.Count; num++)
                {
                    comboBox_sqx.Items.Add(lstLayer[num]);
                    comboBox_jqx.Items.Add(lstLayer[num]);
                }
                if (lstLayer.Contains("8110"))
                {
                    comboBox_sqx.SelectedIndex = lstLayer.IndexOf("8110");
                }
                if (lstLayer.Contains("8120"))
                {
                    comboBox_jqx.SelectedIndex = lstLayer.IndexOf("8120");
                }
                tr.Commit();
            }
        }
        /// <summary>
        /// 确定按钮
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            // The checks run in order and stop at the first missing choice; the alert leaves the
            // dialog open so the user can fix it.
            if (comboBox_sqx.Text == "")
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请选择首曲线图层");
            }
            else if (comboBox_jqx.Text == "")
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请选择计曲线图层");
            }
            else if (comboBox_blc.Text == "")
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请选择比例尺");
            }
            else
            {
                Inters.sqx = comboBox_sqx.Text;
                Inters.jqx = comboBox_jqx.Text;
                string str = comboBox_blc.Text;
                // The number after the last colon becomes the scale denominator: "1:2000" has the
                // colon at index 1, Substring(2) gives "2000", so blc = 2000.
                int index = str.LastIndexOf(':');
                Inters.blc = Convert.ToInt32(str.Substring(index + 1));
                // The static fields are assigned before this point, so the chosen values are
                // already in place when a new Inters instance runs the check after the dialog
                // closes.
                Close();
                if (MainClass.Flag == "SelfIntersect")
                {
                    new Inters().SelfInts();
                }
                else if (MainClass.Flag == "EachIntersect")
                {
                    new Inters().Ints();
                }
            }
        }
        /// <summary>
        /// 取消按钮
        /// </summary>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
