/*
 * Shows one row per entity in a read-only, sortable grid, lets the user zoom the drawing to a
 * row's entity, and exports the grid as tab-separated text. The caller must call GetInfo before
 * the form loads. The Load handler copies the row lists into the grid once, and the zoom menu maps
 * a row's ID cell back to an ObjectId in the second list. For that mapping to hold, element n-1 of
 * the id list must be the entity whose ID cell reads n.
 */
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Application = GrxCAD.ApplicationServices.Application;

namespace MireBex
{
    public partial class AttributeForm : System.Windows.Forms.Form
    {
        public AttributeForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rows to display, each expected to hold at least nine strings in column order: ID, name,
        /// layer, type, X, Y, Z, length, area.
        /// </summary>
        private List<List<string>> info_all = new List<List<string>>();

        /// <summary>
        /// Entity ids indexed by the ID cell value minus one, so ID 1 is element 0.
        /// </summary>
        List<ObjectId> objid_all = new List<ObjectId>();

        /// <summary>
        /// Keeps references to the caller's lists rather than copies; must run before Load, which
        /// reads info_all only once.
        /// </summary>
        public void GetInfo(List<List<string>> info_all, List<ObjectId> objid_all)
        {
            this.info_all = info_all;
            this.objid_all = objid_all;
        }

        private void AttributeForm_Load(object sender, EventArgs e)
        {
            dataGridView_Info.ColumnCount = 9;
            dataGridView_Info.Columns[0].HeaderText = "ID";
            dataGridView_Info.Columns[1].HeaderText = "名称";
            dataGridView_Info.Columns[2].HeaderText = "图层";
            dataGridView_Info.Columns[3].HeaderText = "类型";
            dataGridView_Info.Columns[4].HeaderText = "X";
            dataGridView_Info.Columns[5].HeaderText = "Y";
            dataGridView_Info.Columns[6].HeaderText = "Z";
            dataGridView_Info.Columns[7].HeaderText = "长度（m）";
            dataGridView_Info.Columns[8].HeaderText = "面积（m²）";
            // Turning off the new-row placeholder before rows are added keeps Rows.Count equal to
            // info_all.Count; otherwise the fill loop would index past info_all and the export
            // would meet a blank extra row.
            dataGridView_Info.AllowUserToAddRows = false;
            dataGridView_Info.AllowUserToResizeRows = false;
            this.dataGridView_Info.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView_Info.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView_Info.ReadOnly = true;
            for (int i = 0; i < info_all.Count; i++)
            {
                dataGridView_Info.Rows.Add();
            }
            // Cells are filled by fixed column index, so every inner list needs at least nine
            // entries or indexing throws.
            for (int i = 0; i < dataGridView_Info.Rows.Count; i++)
            {
                dataGridView_Info[0, i].Value = info_all[i][0];
                dataGridView_Info[1, i].Value = info_all[i][1];
                dataGridView_Info[2, i].Value = info_all[i][2];
                dataGridView_Info[3, i].Value = info_all[i][3];
                dataGridView_Info[4, i].Value = info_all[i][4];
                dataGridView_Info[5, i].Value = info_all[i][5];
                dataGridView_Info[6, i].Value = info_all[i][6];
                dataGridView_Info[7, i].Value = info_all[i][7];
                dataGridView_Info[8, i].Value = info_all[i][8];
            }
        }

        private void dataGridView_Info_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // 获取点击的列索引
            int columnIndex = e.Column.Index;
            int rowIndex1 = e.RowIndex1;
            int rowIndex2 = e.RowIndex2;

            // 如果点击的列是第1列、第5列、第6列或第7列，则对这四列数字进行排序
            if (columnIndex == 0 || columnIndex == 4 || columnIndex == 5 || columnIndex == 6)
            {
                // 将单元格的值转换为double类型
                double value1 = Convert.ToDouble(e.CellValue1.ToString().Replace("_", ""));
                double value2 = Convert.ToDouble(e.CellValue2.ToString().Replace("_", ""));
                if (value1 > value2) e.SortResult = 1;
                else if (value2 == value1) e.SortResult = 0;
                else e.SortResult = -1;
                // Without Handled set to true the grid ignores SortResult.
                e.Handled = true;
            }
        }

        private void 缩放至ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewRow row = dataGridView_Info.CurrentRow;
            if (row == null) return;//表格没有行或没有当前行时不缩放
            // Reading the ID cell rather than the row index keeps the lookup correct after the
            // user re-sorts; a row showing ID 5 maps to objid_all[4].
            ObjectId id = objid_all[Convert.ToInt32(row.Cells[0].Value) - 1];
            Entity ent = BasicFunction.GetDBObject(id);
            ent.Highlight();
            ZoomToExtent(ent.GeometricExtents);
        }


        /// <summary>
        /// Fits the view to the box's XY footprint. The view is centred on the box midpoint and its
        /// height and width match the box, so a box from (0,0) to (10,4) gives a 10 by 4 view
        /// centred at (5,2); a side of zero (a horizontal or vertical line) takes the other side's
        /// length. Z is ignored.
        /// </summary>
        public static void ZoomToExtent(Extents3d extent)
        {
            try
            {
                Point3d pMin = extent.MinPoint;
                Point3d pMax = extent.MaxPoint;
                GrxCAD.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    using (ViewTableRecord view = doc.Editor.GetCurrentView())
                    {
                        //水平或竖直直线的范围高或宽为零，取另一边，免得视图退化
                        double height = Math.Abs(pMin.Y - pMax.Y), width = Math.Abs(pMin.X - pMax.X);
                        // A horizontal line from (0,0) to (8,0) has height 0, so the view becomes
                        // 8 by 8 centred on (4,0); if both sides are zero, both stay zero.
                        view.Height = height > 0 ? height : width;
                        view.Width = width > 0 ? width : height;
                        view.CenterPoint = new Point2d((pMin.X + pMax.X) / 2.0, (pMin.Y + pMax.Y) / 2.0);
                        doc.Editor.SetCurrentView(view);
                    }
                    // The view change itself goes through Editor.SetCurrentView; the transaction
                    // is only opened and committed around it.
                    tr.Commit();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes the header row, then every grid row, with cells separated by tabs and each row
        /// ending in a newline.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Text Files|*.txt";
            saveFileDialog.Title = "保存txt文件";
            saveFileDialog.FileName = "导出数据.txt";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Passing false overwrites an existing file, and Encoding.UTF8 writes a byte-order
                // mark before the Chinese header text.
                using (StreamWriter writer = new StreamWriter(saveFileDialog.FileName, false, System.Text.Encoding.UTF8))
                {
                    // 添加列标题 
                    for (int j = 0; j < dataGridView_Info.Columns.Count; j++)
                    {
                        writer.Write(dataGridView_Info.Columns[j].HeaderText);
                        if (j < dataGridView_Info.Columns.Count - 1)
                        {
                            writer.Write("\t"); // 制表符分隔
                        }
                    }
                    writer.WriteLine(); // 换行
                                        // 添加行 
                    for (int i = 0; i < dataGridView_Info.Rows.Count; i++)
                    {
                        for (int j = 0; j < dataGridView_Info.Columns.Count; j++)
                        {
                            writer.Write(dataGridView_Info.Rows[i].Cells[j].Value.ToString());
                            if (j < dataGridView_Info.Columns.Count - 1)
                            {
                                writer.Write("\t"); // 制表符分隔 
                            }
                        }
                        writer.WriteLine(); // 换行 
                    }
                }
                // 提示保存成功 
                MessageBox.Show("数据导出成功!", "成功", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
