/*
 * Moves elevation points lying inside or across polylines, together with their value labels, onto
 * a layer named "已删除" instead of erasing them. The form lists the drawing's sorted layer names,
 * preselecting a layer named "8300" as the point layer. On OK it copies the point layer, the scale
 * and the checked layers into static fields of DeletePts and calls delept. delept gathers every
 * entity on the checked layers and, for each polyline, selects point block references on the point
 * layer within its vertex polygon, moving each one and any text on the point layer in a
 * scale-sized square around it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GrxCAD.EditorInput;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using GrxCAD.Colors;
namespace MireBex {
    public class DeleteElept : System.Windows.Forms.Form
	{
        private Label label1;
        private ComboBox comboBox_gcd;
        private Label label2;
        private CheckedListBox checkedListBox_ly;
        private Button button_ok;
        private Button button_cancel;
        private Label label3;
        private ComboBox comboBox_blc;
        private System.ComponentModel.IContainer components = null;
        public DeleteElept() {
		    InitializeComponent();
        }
        private void DeleteElept_Load(object sender, EventArgs e)
        {
            //获取当前CAD图中的图层名称并添加至其他图层
            this.comboBox_gcd.DropDownStyle = ComboBoxStyle.DropDownList;
            // DropDownList keeps Text empty until a scale is picked, which the check in
            // button_ok_Click relies on.
            this.comboBox_blc.DropDownStyle = ComboBoxStyle.DropDownList;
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
                for (int i = 0; i < lst.Count; i++)
                {
                    this.comboBox_gcd.Items.Add(lst[i]);
                    this.checkedListBox_ly.Items.Add(lst[i]);
                }
                // A layer named exactly "8300" is preselected only if it exists; otherwise the
                // user must pick one.
                if (lst.Contains("8300"))
                {
                    int location = lst.IndexOf("8300");
                    this.comboBox_gcd.SelectedIndex = location;
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Rejects the click if the point layer, the scale or any checked layer is missing;
        /// otherwise the settings go into the DeletePts statics, delept runs, and only then the
        /// form closes.
        /// </summary>
        private void button_ok_Click(object sender, EventArgs e)
        {
            if (this.comboBox_gcd.Text == "")
            {
                MessageBox.Show("请选择高程点所在图层！");
                return;
            }
            else if (this.comboBox_blc.Text == "")
            {
                MessageBox.Show("请选择比例尺！");
                return;
            }
            else if (checkedListBox_ly.CheckedItems.Count == 0)
            {
                MessageBox.Show("请至少选择一个图层！");
                return;
            }
            else
            {
                DeletePts.gcdly = this.comboBox_gcd.Text;
                string blc = this.comboBox_blc.Text;
                // "1:500" gives colon index 1, substring "500" and blc 500; each of the four
                // offered scales maps to a radius in delept.
                int location = blc.LastIndexOf(':');
                string bl = blc.Substring(location + 1);
                DeletePts.blc = Convert.ToInt32(bl);
                // delely is static and outlives each run, so it is emptied before the checked
                // layers are added; otherwise layers from an earlier click would be processed
                // again.
                DeletePts.delely.Clear();
                for (int i = 0; i < checkedListBox_ly.CheckedItems.Count; i++)
                {
                    DeletePts.delely.Add(checkedListBox_ly.CheckedItems[i].ToString());
                }
                DeletePts dp = new DeletePts();
                dp.delept();
                this.Close();
            }
        }

        private void button_cancel_Click(object sender, EventArgs e) {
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
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox_gcd = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkedListBox_ly = new System.Windows.Forms.CheckedListBox();
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBox_blc = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(54, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(127, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "高程点所在图层：";
            // 
            // comboBox_gcd
            // 
            this.comboBox_gcd.FormattingEnabled = true;
            this.comboBox_gcd.Location = new System.Drawing.Point(180, 25);
            this.comboBox_gcd.Name = "comboBox_gcd";
            this.comboBox_gcd.Size = new System.Drawing.Size(222, 23);
            this.comboBox_gcd.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 111);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(202, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "需要删除内部高程点的图层：";
            // 
            // checkedListBox_ly
            // 
            this.checkedListBox_ly.FormattingEnabled = true;
            this.checkedListBox_ly.Location = new System.Drawing.Point(91, 140);
            this.checkedListBox_ly.Name = "checkedListBox_ly";
            this.checkedListBox_ly.Size = new System.Drawing.Size(379, 184);
            this.checkedListBox_ly.TabIndex = 3;
            // 
            // button_ok
            // 
            this.button_ok.Location = new System.Drawing.Point(133, 345);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(75, 31);
            this.button_ok.TabIndex = 4;
            this.button_ok.Text = "确 定";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.Location = new System.Drawing.Point(355, 345);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(75, 31);
            this.button_cancel.TabIndex = 5;
            this.button_cancel.Text = "取 消";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(114, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 15);
            this.label3.TabIndex = 6;
            this.label3.Text = "比例尺：";
            // 
            // comboBox_blc
            // 
            this.comboBox_blc.FormattingEnabled = true;
            this.comboBox_blc.Items.AddRange(new object[] {
            "1:500",
            "1:1000",
            "1:2000",
            "1:5000"});
            this.comboBox_blc.Location = new System.Drawing.Point(180, 63);
            this.comboBox_blc.Name = "comboBox_blc";
            this.comboBox_blc.Size = new System.Drawing.Size(222, 23);
            this.comboBox_blc.TabIndex = 7;
            // 
            // DeleteElept
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(535, 388);
            this.Controls.Add(this.comboBox_blc);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.checkedListBox_ly);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox_gcd);
            this.Controls.Add(this.label1);
            this.Name = "DeleteElept";
            this.Text = "删除内部高程点";
            this.Load += new System.EventHandler(this.DeleteElept_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
    /// <summary>
    /// Takes its inputs from static fields that the form sets before calling delept; radius is the
    /// only instance field and is computed inside delept.
    /// </summary>
    class DeletePts
    {
        /// <summary> 
        /// 高程点所在图层
        /// </summary>
        public static string gcdly;
        /// <summary> 
        /// 比例尺
        /// </summary>
        public static int blc;
        /// <summary> 
        /// 删除圆半径
        /// </summary>
        public double radius;
        /// <summary> 
        /// 需删除的图层
        /// </summary>
        public static List<string> delely = new List<string>();
        /// <summary> 
        /// 删除内部高程点
        /// </summary>
        public void delept() {
            List<ObjectId> cjs = new List<ObjectId>();
            ///计算圆半径
            if (blc == 500)
            {
                // Half-width of the square searched around each point for its label; e.g. at
                // 1:1000 the window runs from (x-2.5, y-2.5) to (x+2.5, y+2.5). Any scale other
                // than these four leaves radius at 0.
                radius = 1.5;
            }
            else if (blc == 1000)
            {
                radius = 2.5;
            }
            else if (blc == 2000)
            {
                radius = 4.0;
            }
            else if(blc==5000)
            {
                radius = 10.5;
            }
            // The target layer is created with RGB 255,0,255 when absent, and movelayertofront is
            // called on it in both branches.
            LayerControl lc = new LayerControl();
            string lay = "已删除";
            if (!lc.haslayername(lay))
            {
                colorgb cg = new colorgb(255, 0, 255);
                lc.creatlayer(lay, cg);
                lc.movelayertofront(lay);
            }
            else
                lc.movelayertofront(lay);
            //先求传入图层内所有ID
            for (int i = 0; i < delely.Count; i++)
            {
                // Idget filters by layer only, so cjs holds every entity type on those layers;
                // only polylines are used further down.
                List<ObjectId> ls = Idget(delely[i]);
                for (int j = 0; j < ls.Count; j++)
                {
                    cjs.Add(ls[j]);
                }

            }
            Database db = HostApplicationServices.WorkingDatabase;
            using DocumentLock docLock = GrxCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.LockDocument();//文档锁
            Editor ed = GrxCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;//对象编辑器获取
            //创建筛选模式，筛选高程点
            TypedValue[] filList = new TypedValue[2] { new TypedValue((int)DxfCode.LayerName, gcdly),
                new TypedValue((int)DxfCode.Start,"Insert")};
            // Point candidates are block references (DXF start "Insert") on the point layer; the
            // same filter serves every polyline.
            SelectionFilter filter = new SelectionFilter(filList);
            for (int z = 0; z < cjs.Count; z++)
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    // Each entity gets its own transaction; non-polylines are only read, and their
                    // transaction ends without a commit.
                    Entity entity = (Entity)trans.GetObject(cjs[z], OpenMode.ForRead);
                    if (entity is Polyline) {
                        Polyline pl = (Polyline)trans.GetObject(cjs[z], OpenMode.ForRead);
                        // The polygon uses only vertex positions, so arc segments of the polyline
                        // become straight edges between their vertices.
                        Point3dCollection pts = new Point3dCollection();
                        for (int c = 0; c < pl.NumberOfVertices; c++)
                        {
                            pts.Add(pl.GetPoint3dAt(c));
                        }
                        // Crossing selection also returns points whose block touches the polygon
                        // boundary, not only those fully inside.
                        PromptSelectionResult psr = ed.SelectCrossingPolygon(pts, filter);
                        if (psr.Status == PromptStatus.OK)
                        {
                            SelectionSet selSet = psr.Value;
                            ObjectId[] selObj = selSet.GetObjectIds();
                            for (int ii = 0; ii < selObj.Count(); ii++)
                            {
                                BlockReference br = (BlockReference)trans.GetObject(selObj[ii], OpenMode.ForWrite);
                                // Changing the layer instead of erasing keeps each point in the
                                // database on layer "已删除".
                                br.Layer = "已删除";
                                //获取内部点上面的高程数值
                                // 框选的两点
                                Point3d pt1 = new Point3d(br.Position.X - radius, br.Position.Y - radius, 0);
                                Point3d pt2 = new Point3d(br.Position.X + radius, br.Position.Y + radius, 0);
                                // 创建选择过滤
                                TypedValue[] filList1 = new TypedValue[2] { new TypedValue((int)DxfCode.Start, "Text"),
                                    new TypedValue((int)DxfCode.LayerName, gcdly)};
                                // Only single-line text (DXF start "Text") on the point layer
                                // counts as a label; every text found in the window is moved, not
                                // only the nearest.
                                SelectionFilter filter1 = new SelectionFilter(filList1);
                                PromptSelectionResult psr1 = ed.SelectCrossingWindow(pt1, pt2, filter1);
                                if (psr1.Status == PromptStatus.OK)
                                {
                                    SelectionSet ss2 = psr1.Value;
                                    ObjectId[] idArr2 = ss2.GetObjectIds();
                                    for (int j = 0; j < idArr2.Count(); j++)
                                    {
                                        DBText dbt = trans.GetObject(idArr2[j], OpenMode.ForWrite) as DBText;
                                        dbt.Layer = "已删除";
                                    }
                                }
                            }
                        }
                        trans.Commit();
                    }
                }
            }
            ed.WriteMessage("删除完成\n");
        }
        /// <summary> 
        /// 获取插入图层内的所有ID
        /// </summary>
        private static List<ObjectId> Idget(string ly) {
            Editor ed = GrxCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            TypedValue[] ftva = new TypedValue[1];
            ftva.SetValue(new TypedValue((int)DxfCode.LayerName, ly), 0);
            SelectionFilter filter = new SelectionFilter(ftva);
            PromptSelectionResult result;
            // Only the layer name is filtered, so every entity type on the layer is returned; with
            // none found the status is not OK and the list stays empty.
            result = ed.SelectAll(filter);
            SelectionSet set = result.Value;
            // result.Value is null when nothing matches, hence the size guard; the array is
            // replaced by GetObjectIds when the status is OK.
            ObjectId[] ids = new ObjectId[set == null ? 0 : set.Count];
            List<ObjectId> IDSS = new List<ObjectId>();
            if (result.Status == PromptStatus.OK)
            {
                ids = set.GetObjectIds();
                for (int i = 0; i < ids.Length; i++)
                {
                    IDSS.Add(ids[i]);
                }
            }
            return IDSS;
        }
    }

}
