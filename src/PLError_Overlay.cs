/*
 * Dialog that collects an elevation-point layer, two contour layers and a map scale, then starts
 * one of two checks chosen by MainClass.Flag. On load it fills the three layer lists from the
 * working drawing's layer table and preselects layers named 8300, 8110 and 8120 when they exist.
 * On OK it validates every choice, copies the layer names and the parsed scale denominator into
 * static fields of CheckPLOverlay (flag PLOverlap) or ChPLContradiction (flag PLError), closes,
 * and calls contourch on a new instance. Any other flag value leaves the designer title and makes
 * OK do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Application = GrxCAD.ApplicationServices.Application;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using GrxCAD.DatabaseServices;
using GrxCAD.Runtime;
using GrxCAD.ApplicationServices;
using System.Windows.Forms;
using MireBex;

namespace MireBex
{
    public class PLError_Overlay : Form
    {
        private Label label_ElePoint;
        private ComboBox comboBox_blc;
        private Label label_Jqx;
        private Label label_Blc;
        private ComboBox comboBox_ElePoint;
        private ComboBox comboBox_jqx;
        private ComboBox comboBox_sqx;
        private Label label_Sqx;
        private Button btn_Cancel;
        private Button btn_OK;
        private System.ComponentModel.IContainer components = null;

        public PLError_Overlay()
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
            this.label_Jqx = new System.Windows.Forms.Label();
            this.label_Blc = new System.Windows.Forms.Label();
            this.comboBox_ElePoint = new System.Windows.Forms.ComboBox();
            this.comboBox_jqx = new System.Windows.Forms.ComboBox();
            this.comboBox_sqx = new System.Windows.Forms.ComboBox();
            this.label_Sqx = new System.Windows.Forms.Label();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_ElePoint
            // 
            this.label_ElePoint.AutoSize = true;
            this.label_ElePoint.Location = new System.Drawing.Point(79, 36);
            this.label_ElePoint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_ElePoint.Name = "label_ElePoint";
            this.label_ElePoint.Size = new System.Drawing.Size(150, 15);
            this.label_ElePoint.TabIndex = 52;
            this.label_ElePoint.Text = "高程点所在图层选择:";
            // 
            // comboBox_blc
            // 
            this.comboBox_blc.FormattingEnabled = true;
            this.comboBox_blc.Items.AddRange(new object[] {
            "1:500",
            "1:1000",
            "1:2000",
            "1:5000"});
            this.comboBox_blc.Location = new System.Drawing.Point(248, 201);
            this.comboBox_blc.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox_blc.Name = "comboBox_blc";
            this.comboBox_blc.Size = new System.Drawing.Size(161, 23);
            this.comboBox_blc.TabIndex = 59;
            // 
            // label_Jqx
            // 
            this.label_Jqx.AutoSize = true;
            this.label_Jqx.Location = new System.Drawing.Point(79, 151);
            this.label_Jqx.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_Jqx.Name = "label_Jqx";
            this.label_Jqx.Size = new System.Drawing.Size(150, 15);
            this.label_Jqx.TabIndex = 56;
            this.label_Jqx.Text = "计曲线所在图层选择:";
            // 
            // label_Blc
            // 
            this.label_Blc.AutoSize = true;
            this.label_Blc.Location = new System.Drawing.Point(79, 204);
            this.label_Blc.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_Blc.Name = "label_Blc";
            this.label_Blc.Size = new System.Drawing.Size(90, 15);
            this.label_Blc.TabIndex = 58;
            this.label_Blc.Text = "比例尺选择:";
            // 
            // comboBox_ElePoint
            // 
            this.comboBox_ElePoint.FormattingEnabled = true;
            this.comboBox_ElePoint.Location = new System.Drawing.Point(248, 33);
            this.comboBox_ElePoint.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox_ElePoint.MaxDropDownItems = 30;
            this.comboBox_ElePoint.Name = "comboBox_ElePoint";
            this.comboBox_ElePoint.Size = new System.Drawing.Size(161, 23);
            this.comboBox_ElePoint.TabIndex = 53;
            // 
            // comboBox_jqx
            // 
            this.comboBox_jqx.FormattingEnabled = true;
            this.comboBox_jqx.Location = new System.Drawing.Point(248, 143);
            this.comboBox_jqx.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox_jqx.MaxDropDownItems = 30;
            this.comboBox_jqx.Name = "comboBox_jqx";
            this.comboBox_jqx.Size = new System.Drawing.Size(161, 23);
            this.comboBox_jqx.TabIndex = 57;
            // 
            // comboBox_sqx
            // 
            this.comboBox_sqx.FormattingEnabled = true;
            this.comboBox_sqx.Location = new System.Drawing.Point(248, 86);
            this.comboBox_sqx.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox_sqx.MaxDropDownItems = 30;
            this.comboBox_sqx.Name = "comboBox_sqx";
            this.comboBox_sqx.Size = new System.Drawing.Size(161, 23);
            this.comboBox_sqx.TabIndex = 55;
            // 
            // label_Sqx
            // 
            this.label_Sqx.AutoSize = true;
            this.label_Sqx.Location = new System.Drawing.Point(79, 94);
            this.label_Sqx.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_Sqx.Name = "label_Sqx";
            this.label_Sqx.Size = new System.Drawing.Size(150, 15);
            this.label_Sqx.TabIndex = 54;
            this.label_Sqx.Text = "首曲线所在图层选择:";
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(291, 257);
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
            this.btn_OK.Location = new System.Drawing.Point(140, 256);
            this.btn_OK.Margin = new System.Windows.Forms.Padding(4);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(100, 29);
            this.btn_OK.TabIndex = 60;
            this.btn_OK.Text = "确 定";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // PLError_Overlay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 316);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.label_ElePoint);
            this.Controls.Add(this.comboBox_blc);
            this.Controls.Add(this.label_Jqx);
            this.Controls.Add(this.label_Blc);
            this.Controls.Add(this.comboBox_ElePoint);
            this.Controls.Add(this.comboBox_jqx);
            this.Controls.Add(this.comboBox_sqx);
            this.Controls.Add(this.label_Sqx);
            this.Name = "PLError_Overlay";
            this.Text = "点线矛盾检查";
            this.Load += new System.EventHandler(this.PLError_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private void PLError_Load(object sender, EventArgs e)
        {
            // Only the window title differs between the two modes; both use the same controls.
            if (MainClass.Flag == "PLError")
            {
                this.Text = "点线矛盾";
            }
            if (MainClass.Flag == "PLOverlap")
            {
                this.Text = "点线重叠";
            }
            // DropDownList stops typed entries, so each combo's Text is either empty or one of its
            // list items, which the OK checks and the scale parsing rely on.
            comboBox_ElePoint.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_blc.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_sqx.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_jqx.DropDownStyle = ComboBoxStyle.DropDownList;
            Database db = HostApplicationServices.WorkingDatabase;
            // The layer table is only read; the transaction gives access to each LayerTableRecord
            // so its name can be collected.
            using (Transaction tr = db.TransactionManager.StartTransaction())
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
                // All three combos get the same sorted list in the same order, so an index in
                // lstLayer is also the matching index in every combo, which the preselection below
                // uses.
                for (int num = 0; num < lstLayer.Count; num++)
                {
                    comboBox_ElePoint.Items.Add(lstLayer[num]);
                    comboBox_sqx.Items.Add(lstLayer[num]);
                    comboBox_jqx.Items.Add(lstLayer[num]);
                }
                // An absent name leaves that combo with no selection, so its Text stays empty and
                // OK asks the user to choose.
                if (lstLayer.Contains("8300"))
                {
                    int index = lstLayer.IndexOf("8300");
                    comboBox_ElePoint.SelectedIndex = index;
                }
                if (lstLayer.Contains("8110"))
                {
                    int index = lstLayer.IndexOf("8110");
                    comboBox_sqx.SelectedIndex = index;
                }
                if (lstLayer.Contains("8120"))
                {
                    int index = lstLayer.IndexOf("8120");
                    comboBox_jqx.SelectedIndex = index;
                }
                tr.Commit();
            }
        }
        /// <summary>
        /// 确定按钮
        /// </summary>

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Each missing choice shows an alert and returns, so no static field is set until all
            // four are present.
            if (MainClass.Flag == "PLOverlap")
            {
                if (comboBox_ElePoint.Text == "")
                {
                    Application.ShowAlertDialog("请选择高程点图层");
                    return;
                }
                if (comboBox_blc.Text == "")
                {
                    Application.ShowAlertDialog("请选择比例尺");
                    return;
                }
                if (comboBox_sqx.Text == "")
                {
                    Application.ShowAlertDialog("请选择首曲线图层");
                    return;
                }
                if (comboBox_jqx.Text == "")
                {
                    Application.ShowAlertDialog("请选择计曲线图层");
                    return;
                }

                CheckPLOverlay.EleLayerName = comboBox_ElePoint.Text;
                CheckPLOverlay.sqx = comboBox_sqx.Text;
                CheckPLOverlay.jqx = comboBox_jqx.Text;
                string str = comboBox_blc.Text;
                // The scale is the part after the last colon; for 1:1000, LastIndexOf gives 1,
                // Substring(2) is 1000 and blc becomes 1000.
                int index = str.LastIndexOf(':');
                string strblc = str.Substring(index + 1);
                CheckPLOverlay.blc = Convert.ToInt32(strblc);

                // Close is called before the check starts; the check itself still runs inside this
                // click handler.
                Close();
                CheckPLOverlay pl = new CheckPLOverlay();
                pl.contourch();
            }
            // Same checks as the overlap branch, written as an else-if chain so only the first
            // missing choice is reported.
            if (MainClass.Flag == "PLError")
            {
                if (comboBox_ElePoint.Text == "")
                {
                    Application.ShowAlertDialog("请选择高程点图层");
                }
                else if (comboBox_blc.Text == "")
                {
                    Application.ShowAlertDialog("请选择比例尺");
                }
                else if (comboBox_sqx.Text == "")
                {
                    Application.ShowAlertDialog("请选择首曲线图层");
                }
                else if (comboBox_jqx.Text == "")
                {
                    Application.ShowAlertDialog("请选择计曲线图层");
                }
                else
                {
                    // ChPLContradiction names its elevation layer field elevationLayer, unlike
                    // EleLayerName on CheckPLOverlay.
                    ChPLContradiction.elevationLayer = comboBox_ElePoint.Text;
                    ChPLContradiction.sqx = comboBox_sqx.Text;
                    ChPLContradiction.jqx = comboBox_jqx.Text;
                    string str = comboBox_blc.Text;
                    int index = str.LastIndexOf(':');
                    string strblc = str.Substring(index + 1);
                    int scale = Convert.ToInt32(strblc);
                    ChPLContradiction.blc = scale;
                    Close();
                    ChPLContradiction cp = new ChPLContradiction();
                    cp.contourch();
                }
            }
        }
        /// <summary>
        /// 取消按钮
        /// </summary>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Closes without setting any checker fields or running a check.
            Close();
        }
    }
}
