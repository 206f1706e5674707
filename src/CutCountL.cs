/*
 * Lets the user pick a map scale, the two contour layers and three numeric values for contour
 * cutting, then runs the cut. On load, the drawing's layer names are read in one transaction,
 * sorted and offered in both layer lists. Layers named "8110" and "8120" are preselected when they
 * exist. On OK, every field is checked in a fixed order and the numbers are parsed. The values are
 * then written to static fields of CutContourLine before a new instance's ccls runs, so those
 * fields carry the settings from this form to the cutter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GrxCAD.EditorInput;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using GrxCAD.Colors;
namespace MireBex
{
    //等高线裁剪窗口
    public class CutCountL : System.Windows.Forms.Form
    {
        private Label label17;
        private RichTextBox richTextBox2;
        /// <summary>
        /// Per their labels, gcc holds the elevation difference between two index contours, hlcd
        /// the cut length that may be ignored and cjjl the cut distance, the last two in metres.
        /// </summary>
        private TextBox dgxCJ_gcc_te;
        private Label dgxCJ_gcc_la;
        private TextBox dgxCJ_hlcd_te;
        private Label dgxCJ_hlcd_la;
        private TextBox dgxCJ_cjjl_te;
        private Label dgxCJ_cjjl_la;
        private ComboBox dgxCJ_jqx_co;
        private Label dgxCJ_jqx_la;
        private ComboBox dgxCJ_sqx_co;
        private Label dgxCJ_sqx_la;
        private ComboBox dgxCJ_blc_co;
        private Label dgxCJ_blc_la;
        private Button Cancel;
        private Button OK;
        private System.ComponentModel.IContainer components = null;
        public CutCountL()
        {
            InitializeComponent();
        }
        //加载窗口 添加比例尺及图层名
        private void CutCountL_Load(object sender, EventArgs e)
        {
            // With DropDownList the Text stays empty until an item is picked, which is what the
            // empty-text checks in OK_Click rely on.
            this.dgxCJ_blc_co.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dgxCJ_jqx_co.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dgxCJ_sqx_co.DropDownStyle = ComboBoxStyle.DropDownList;
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                List<string> lst = new List<string>();
                LayerTable lt = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                foreach (ObjectId item in lt)
                {
                    LayerTableRecord ltr = tr.GetObject(item, OpenMode.ForRead) as LayerTableRecord;
                    lst.Add(ltr.Name);
                }
                lst.Sort();
                // Both layer lists get the same sorted sequence, so an index into lst is also a
                // valid index into each ComboBox.
                for (int i = 0; i < lst.Count; i++)
                {
                    this.dgxCJ_jqx_co.Items.Add(lst[i]);
                    this.dgxCJ_sqx_co.Items.Add(lst[i]);
                }
                if (lst.Contains("8110"))
                {
                    int location = lst.IndexOf("8110");
                    this.dgxCJ_sqx_co.SelectedIndex = location;
                }
                if (lst.Contains("8120"))
                {
                    int location = lst.IndexOf("8120");
                    this.dgxCJ_jqx_co.SelectedIndex = location;
                }
                // Nothing was opened for write; committing only ends the read-only transaction.
                tr.Commit();
            }

        }
        //点击确定按钮
        private void OK_Click(object sender, EventArgs e)
        {
            // Checks run in this order and stop at the first empty field, so one click shows at
            // most one alert.
            if (dgxCJ_blc_co.Text == "")
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请选择比例尺");
                return;
            }
            else if (dgxCJ_sqx_co.Text == "")
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请选择首曲线图层");
                return;
            }
            else if (dgxCJ_jqx_co.Text == "")
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请选择计曲线图层");
                return;
            }
            else if (dgxCJ_gcc_te.Text == "")
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请输入计曲线高程差");
                return;
            }
            else if (dgxCJ_hlcd_te.Text == "")
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请输入可忽略的裁剪长度");
                return;
            }
            else if (dgxCJ_cjjl_te.Text == "")
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请输入裁剪距离");
                return;
            }
            else
            {
                double gcc, hlcd, cjjl;
                // The || operators stop at the first text that is not a number, so gcc, hlcd and
                // cjjl are only all assigned when every parse succeeds.
                if (!double.TryParse(dgxCJ_gcc_te.Text, out gcc) || !double.TryParse(dgxCJ_hlcd_te.Text, out hlcd) || !double.TryParse(dgxCJ_cjjl_te.Text, out cjjl))
                {
                    GrxCAD.ApplicationServices.Application.ShowAlertDialog("计曲线高程差、可忽略的裁剪长度和裁剪距离须为数字");
                    return;
                }
                CutContourLine.sqxlayer = dgxCJ_sqx_co.Text;
                CutContourLine.jqxlayer = dgxCJ_jqx_co.Text;
                CutContourLine.eledvalue = gcc;
                CutContourLine.lenIgnore = hlcd;
                CutContourLine.scalelen = cjjl;
                // The scale comes from the text after the last colon, e.g. "1:2000" gives colon
                // index 1, substring "2000" and mapscale 2000.
                string blc = dgxCJ_blc_co.Text;
                int location = blc.LastIndexOf(':');
                string bl = blc.Substring(location + 1);
                CutContourLine.mapscale = Convert.ToInt32(bl);
                // The settings are already copied into static fields, so closing the form first
                // loses nothing the cutter is given.
                this.Close();
                CutContourLine cutter = new CutContourLine();
                cutter.ccls();
            }
        }
        //点击取消按钮
        private void Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary> 
        /// 清理所有正在使用的资源。 
        /// </summary> 
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param> 
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CutCountL));
            this.label17 = new System.Windows.Forms.Label();
            this.richTextBox2 = new System.Windows.Forms.RichTextBox();
            this.dgxCJ_gcc_te = new System.Windows.Forms.TextBox();
            this.dgxCJ_gcc_la = new System.Windows.Forms.Label();
            this.dgxCJ_hlcd_te = new System.Windows.Forms.TextBox();
            this.dgxCJ_hlcd_la = new System.Windows.Forms.Label();
            this.dgxCJ_cjjl_te = new System.Windows.Forms.TextBox();
            this.dgxCJ_cjjl_la = new System.Windows.Forms.Label();
            this.dgxCJ_jqx_co = new System.Windows.Forms.ComboBox();
            this.dgxCJ_jqx_la = new System.Windows.Forms.Label();
            this.dgxCJ_sqx_co = new System.Windows.Forms.ComboBox();
            this.dgxCJ_sqx_la = new System.Windows.Forms.Label();
            this.dgxCJ_blc_co = new System.Windows.Forms.ComboBox();
            this.dgxCJ_blc_la = new System.Windows.Forms.Label();
            this.Cancel = new System.Windows.Forms.Button();
            this.OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(319, 20);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(52, 15);
            this.label17.TabIndex = 27;
            this.label17.Text = "说明：";
            // 
            // richTextBox2
            // 
            this.richTextBox2.Location = new System.Drawing.Point(322, 44);
            this.richTextBox2.Name = "richTextBox2";
            this.richTextBox2.Size = new System.Drawing.Size(430, 319);
            this.richTextBox2.TabIndex = 26;
            this.richTextBox2.Text = resources.GetString("richTextBox2.Text");
            // 
            // dgxCJ_gcc_te
            // 
            this.dgxCJ_gcc_te.Location = new System.Drawing.Point(174, 313);
            this.dgxCJ_gcc_te.Name = "dgxCJ_gcc_te";
            this.dgxCJ_gcc_te.Size = new System.Drawing.Size(121, 25);
            this.dgxCJ_gcc_te.TabIndex = 25;
            // 
            // dgxCJ_gcc_la
            // 
            this.dgxCJ_gcc_la.AutoSize = true;
            this.dgxCJ_gcc_la.Location = new System.Drawing.Point(48, 285);
            this.dgxCJ_gcc_la.Name = "dgxCJ_gcc_la";
            this.dgxCJ_gcc_la.Size = new System.Drawing.Size(142, 15);
            this.dgxCJ_gcc_la.TabIndex = 24;
            this.dgxCJ_gcc_la.Text = "两计曲线间高程差：";
            // 
            // dgxCJ_hlcd_te
            // 
            this.dgxCJ_hlcd_te.Location = new System.Drawing.Point(174, 244);
            this.dgxCJ_hlcd_te.Name = "dgxCJ_hlcd_te";
            this.dgxCJ_hlcd_te.Size = new System.Drawing.Size(121, 25);
            this.dgxCJ_hlcd_te.TabIndex = 23;
            // 
            // dgxCJ_hlcd_la
            // 
            this.dgxCJ_hlcd_la.AutoSize = true;
            this.dgxCJ_hlcd_la.Location = new System.Drawing.Point(48, 217);
            this.dgxCJ_hlcd_la.Name = "dgxCJ_hlcd_la";
            this.dgxCJ_hlcd_la.Size = new System.Drawing.Size(180, 15);
            this.dgxCJ_hlcd_la.TabIndex = 22;
            this.dgxCJ_hlcd_la.Text = "可忽略的裁剪长度（m）：";
            // 
            // dgxCJ_cjjl_te
            // 
            this.dgxCJ_cjjl_te.Location = new System.Drawing.Point(174, 176);
            this.dgxCJ_cjjl_te.Name = "dgxCJ_cjjl_te";
            this.dgxCJ_cjjl_te.Size = new System.Drawing.Size(121, 25);
            this.dgxCJ_cjjl_te.TabIndex = 21;
            // 
            // dgxCJ_cjjl_la
            // 
            this.dgxCJ_cjjl_la.AutoSize = true;
            this.dgxCJ_cjjl_la.Location = new System.Drawing.Point(48, 179);
            this.dgxCJ_cjjl_la.Name = "dgxCJ_cjjl_la";
            this.dgxCJ_cjjl_la.Size = new System.Drawing.Size(120, 15);
            this.dgxCJ_cjjl_la.TabIndex = 20;
            this.dgxCJ_cjjl_la.Text = "裁剪距离（m）：";
            // 
            // dgxCJ_jqx_co
            // 
            this.dgxCJ_jqx_co.FormattingEnabled = true;
            this.dgxCJ_jqx_co.Location = new System.Drawing.Point(174, 136);
            this.dgxCJ_jqx_co.Name = "dgxCJ_jqx_co";
            this.dgxCJ_jqx_co.Size = new System.Drawing.Size(121, 23);
            this.dgxCJ_jqx_co.TabIndex = 19;
            // 
            // dgxCJ_jqx_la
            // 
            this.dgxCJ_jqx_la.AutoSize = true;
            this.dgxCJ_jqx_la.Location = new System.Drawing.Point(48, 139);
            this.dgxCJ_jqx_la.Name = "dgxCJ_jqx_la";
            this.dgxCJ_jqx_la.Size = new System.Drawing.Size(97, 15);
            this.dgxCJ_jqx_la.TabIndex = 18;
            this.dgxCJ_jqx_la.Text = "计曲线图层：";
            // 
            // dgxCJ_sqx_co
            // 
            this.dgxCJ_sqx_co.FormattingEnabled = true;
            this.dgxCJ_sqx_co.Location = new System.Drawing.Point(174, 93);
            this.dgxCJ_sqx_co.Name = "dgxCJ_sqx_co";
            this.dgxCJ_sqx_co.Size = new System.Drawing.Size(121, 23);
            this.dgxCJ_sqx_co.TabIndex = 17;
            // 
            // dgxCJ_sqx_la
            // 
            this.dgxCJ_sqx_la.AutoSize = true;
            this.dgxCJ_sqx_la.Location = new System.Drawing.Point(48, 97);
            this.dgxCJ_sqx_la.Name = "dgxCJ_sqx_la";
            this.dgxCJ_sqx_la.Size = new System.Drawing.Size(97, 15);
            this.dgxCJ_sqx_la.TabIndex = 16;
            this.dgxCJ_sqx_la.Text = "首曲线图层：";
            // 
            // dgxCJ_blc_co
            // 
            this.dgxCJ_blc_co.FormattingEnabled = true;
            this.dgxCJ_blc_co.Items.AddRange(new object[] {
            "1:200",
            "1:500",
            "1:1000",
            "1:2000",
            "1:5000",
            "1:10000"});
            this.dgxCJ_blc_co.Location = new System.Drawing.Point(174, 51);
            this.dgxCJ_blc_co.Name = "dgxCJ_blc_co";
            this.dgxCJ_blc_co.Size = new System.Drawing.Size(121, 23);
            this.dgxCJ_blc_co.TabIndex = 15;
            // 
            // dgxCJ_blc_la
            // 
            this.dgxCJ_blc_la.AutoSize = true;
            this.dgxCJ_blc_la.Location = new System.Drawing.Point(48, 54);
            this.dgxCJ_blc_la.Name = "dgxCJ_blc_la";
            this.dgxCJ_blc_la.Size = new System.Drawing.Size(90, 15);
            this.dgxCJ_blc_la.TabIndex = 14;
            this.dgxCJ_blc_la.Text = "地图比例尺:";
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(506, 391);
            this.Cancel.Margin = new System.Windows.Forms.Padding(4);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(100, 29);
            this.Cancel.TabIndex = 34;
            this.Cancel.Text = "取 消";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // OK
            // 
            this.OK.Location = new System.Drawing.Point(196, 391);
            this.OK.Margin = new System.Windows.Forms.Padding(4);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(100, 29);
            this.OK.TabIndex = 33;
            this.OK.Text = "确 定";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // CutCountL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 442);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.richTextBox2);
            this.Controls.Add(this.dgxCJ_gcc_te);
            this.Controls.Add(this.dgxCJ_gcc_la);
            this.Controls.Add(this.dgxCJ_hlcd_te);
            this.Controls.Add(this.dgxCJ_hlcd_la);
            this.Controls.Add(this.dgxCJ_cjjl_te);
            this.Controls.Add(this.dgxCJ_cjjl_la);
            this.Controls.Add(this.dgxCJ_jqx_co);
            this.Controls.Add(this.dgxCJ_jqx_la);
            this.Controls.Add(this.dgxCJ_sqx_co);
            this.Controls.Add(this.dgxCJ_sqx_la);
            this.Controls.Add(this.dgxCJ_blc_co);
            this.Controls.Add(this.dgxCJ_blc_la);
            this.Name = "CutCountL";
            this.Text = "等高线裁剪";
            this.Load += new System.EventHandler(this.CutCountL_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

}
