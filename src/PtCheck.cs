/*
 * Dialog for the elevation point check: it lists the working drawing's layers sorted by name,
 * preselects a layer named 8300 if present, and offers one of four scales. On OK it stores the
 * layer name and the scale denominator in static fields of ElePtCheck, closes and calls pointcheck
 * on a new instance.
 */
using GrxCAD.DatabaseServices;
using MireBex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Application = GrxCAD.ApplicationServices.Application;
using System.Windows.Forms;

namespace MireBex
{
    public class PtCheck : Form
    {
        private Label label_ElePoint;
        private ComboBox comboBox_blc;
        private Label label_Blc;
        private ComboBox comboBox_ElePoint;
        private Button btn_Cancel;
        private Button btn_OK;
        private System.ComponentModel.IContainer components = null;

        public PtCheck()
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
            this.label_ElePoint = new System.Windows.Forms.Label();
            this.comboBox_blc = new System.Windows.Forms.ComboBox();
            this.label_Blc = new System.Windows.Forms.Label();
            this.comboBox_ElePoint = new System.Windows.Forms.ComboBox();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_ElePoint
            // 
            this.label_ElePoint.AutoSize = true;
            this.label_ElePoint.Location = new System.Drawing.Point(58, 38);
            this.label_ElePoint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_ElePoint.Name = "label_ElePoint";
            this.label_ElePoint.Size = new System.Drawing.Size(157, 15);
            this.label_ElePoint.TabIndex = 52;
            this.label_ElePoint.Text = "高程点所在图层选择：";
            // 
            // comboBox_blc
            // 
            this.comboBox_blc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_blc.FormattingEnabled = true;
            this.comboBox_blc.Items.AddRange(new object[] {
            "1:500",
            "1:1000",
            "1:2000",
            "1:5000"});
            this.comboBox_blc.Location = new System.Drawing.Point(221, 93);
            this.comboBox_blc.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox_blc.Name = "comboBox_blc";
            this.comboBox_blc.Size = new System.Drawing.Size(160, 23);
            this.comboBox_blc.TabIndex = 59;
            // 
            // label_Blc
            // 
            this.label_Blc.AutoSize = true;
            this.label_Blc.Location = new System.Drawing.Point(116, 96);
            this.label_Blc.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_Blc.Name = "label_Blc";
            this.label_Blc.Size = new System.Drawing.Size(97, 15);
            this.label_Blc.TabIndex = 58;
            this.label_Blc.Text = "比例尺选择：";
            // 
            // comboBox_ElePoint
            // 
            this.comboBox_ElePoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_ElePoint.FormattingEnabled = true;
            this.comboBox_ElePoint.Location = new System.Drawing.Point(221, 35);
            this.comboBox_ElePoint.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox_ElePoint.MaxDropDownItems = 30;
            this.comboBox_ElePoint.Name = "comboBox_ElePoint";
            this.comboBox_ElePoint.Size = new System.Drawing.Size(160, 23);
            this.comboBox_ElePoint.TabIndex = 53;
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(263, 154);
            this.btn_Cancel.Margin = new System.Windows.Forms.Padding(4);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(100, 29);
            this.btn_Cancel.TabIndex = 61;
            this.btn_Cancel.Text = "取 消";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(107, 154);
            this.btn_OK.Margin = new System.Windows.Forms.Padding(4);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(100, 29);
            this.btn_OK.TabIndex = 60;
            this.btn_OK.Text = "确 定";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // PtCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(456, 206);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.label_ElePoint);
            this.Controls.Add(this.comboBox_blc);
            this.Controls.Add(this.label_Blc);
            this.Controls.Add(this.comboBox_ElePoint);
            this.Name = "PtCheck";
            this.Text = "高程点检查";
            this.Load += new System.EventHandler(this.PtCheck_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private void PtCheck_Load(object sender, EventArgs e)
        {
            // Both combos are already DropDownList in the designer code; this repeats it for the
            // layer list, so Text is empty until a layer is picked.
            comboBox_ElePoint.DropDownStyle = ComboBoxStyle.DropDownList;
            this.MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Database db = HostApplicationServices.WorkingDatabase;
            // A read-only pass over the layer table that collects every layer name; nothing is
            // modified before Commit.
            using (var tr = db.TransactionManager.StartTransaction())
            {
                List<string> lstLayer = new List<string>();
                LayerTable LayerTable = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                foreach (ObjectId layerId in LayerTable)
                {
                    LayerTableRecord LayerTableRecord = tr.GetObject(layerId, OpenMode.ForRead) as LayerTableRecord;
                    lstLayer.Add(LayerTableRecord.Name);
                }
                //对图层名称进行排序
                lstLayer.Sort();
                for (int num = 0; num < lstLayer.Count; num++)
                {
                    comboBox_ElePoint.Items.Add(lstLayer[num]);
                }
                // Items were added in lstLayer order, so its IndexOf is also the combo index;
                // without a layer named 8300 nothing is selected.
                if (lstLayer.Contains("8300"))
                {
                    int index = lstLayer.IndexOf("8300");
                    comboBox_ElePoint.SelectedIndex = index;
                }
                tr.Commit();
            }
        }
        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Only the first empty choice is reported, and no ElePtCheck field is set until both
            // are chosen.
            if (comboBox_ElePoint.Text == "")
            {
                Application.ShowAlertDialog("请选择高程点图层");
            }
            else if (comboBox_blc.Text == "")
            {
                Application.ShowAlertDialog("请选择比例尺");
            }
            else
            {
                ElePtCheck.EleLayerName = comboBox_ElePoint.Text;
                string str = comboBox_blc.Text;
                int index = str.LastIndexOf(':');
                string strblc = str.Substring(index + 1);
                // For "1:2000" the digits after the last ':' give 2000, the scale denominator.
                ElePtCheck.blc = Convert.ToInt32(strblc);
                // The check runs inside this handler after Close is called.
                Close();
                ElePtCheck check = new ElePtCheck();
                check.pointcheck();
            }
        }
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Closes without touching ElePtCheck.
            Close();
        }
    }
}
