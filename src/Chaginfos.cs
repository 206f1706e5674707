/*
 * Builds a table of text replacements in the grid and applies it to every drawing in one folder,
 * saving the edited copies under the same file names in a second folder. Loading the form fills
 * the layer list from the active drawing. The update click first turns the grid rows into `list`.
 * It then reads each drawing into a side database and changes or erases single-line texts in model
 * space on the chosen layer. It saves the copy and appends a line to a log file. `path_Open` and
 * `path_Save` are set only by the two browse handlers, and the update click refuses to run while
 * either is empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using GrxCAD;
using GrxCAD.Geometry;
using GrxCAD.DatabaseServices;
using GrxCAD.ApplicationServices;
using GrxCAD.EditorInput;
using Application = GrxCAD.ApplicationServices.Application;

namespace MireBex
{
    public partial class Chaginfos : Form
    {
        /// <summary>
        /// One grid row. `original` is matched against a text's trimmed content, an empty `now`
        /// means erase the text, and `distance` is added to the text's X coordinate.
        /// </summary>
        public struct record
        {
            public string original;
            public string now;
            public double distance;
            public record(string original, string now,double distance)
            {
                this.original = original;
                this.now = now;
                this.distance = distance;
            }
        }
        /// <summary>
        /// Rebuilt from the grid at the start of each update click, so rows from an earlier click
        /// never carry over.
        /// </summary>
        List<record> list = new List<record>();
        string path_Open = "";
        string path_Save = "";
        public Chaginfos()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The three columns are unsortable, so the grid's row order is the order in which rows are
        /// tried against each text. Layer names are taken from the working drawing and sorted
        /// before being listed, so the layer chosen here may be missing in some of the folder's
        /// files.
        /// </summary>
        private void Chaginfos_Load(object sender, EventArgs e)
        {
            //从CAD中抽取图层信息  
            dataGridView_Update.ColumnCount = 3;
            dataGridView_Update.Columns[0].HeaderText = "原始内容";
            dataGridView_Update.Columns[1].HeaderText = "修改内容";
            dataGridView_Update.Columns[2].HeaderText = "平移距离";
            dataGridView_Update.RowHeadersVisible = false;
            dataGridView_Update.AllowUserToResizeRows = false;
            dataGridView_Update.Columns[0].Width = 181;
            dataGridView_Update.Columns[1].Width = 181;
            dataGridView_Update.Columns[2].Width = 100;
            dataGridView_Update.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridView_Update.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridView_Update.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            GrxCAD.DatabaseServices.Database dwg = HostApplicationServices.WorkingDatabase;
            using (Transaction TR = dwg.TransactionManager.StartTransaction())
            {
                List<string> name = new List<string>();
                LayerTable lyTable = TR.GetObject(dwg.LayerTableId, OpenMode.ForRead) as LayerTable;
                foreach (ObjectId lyid in lyTable)
                {
                    LayerTableRecord lyRecord = TR.GetObject(lyid, OpenMode.ForRead) as LayerTableRecord;
                    name.Add(lyRecord.Name);
                }
                name.Sort();
                for (int i = 0; i < name.Count; i++)
                {
                    comboBox_layer.Items.Add(name[i]);
                }
            }
        }

        private void btn_Update_Click(object sender, EventArgs e)
        {
            list.Clear();
            // Counts every replacement and every erase across all files, and decides which closing
            // message is shown.
            int ss = 0;
            if (path_Open == "" || path_Save == "")
            {
                System.Windows.Forms.MessageBox.Show(@"需修改的文件所在路径或保存路径为空！", "提示");
            }
            else if (comboBox_layer.SelectedItem == null)
            {
                System.Windows.Forms.MessageBox.Show(@"未选择图层！", "提示");
            }
            else
            {
                Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
                // Both ways out of the loop, the early return and the normal end, set the grid
                // back to editable.
                dataGridView_Update.ReadOnly = true;
                // Every grid row but the blank new-entry row at the end becomes a record. Empty
                // cells become an empty string or a distance of 0.
                for (int i = 0; i < dataGridView_Update.Rows.Count; i++)
                {
                    if (dataGridView_Update.Rows[i].IsNewRow) continue;//末尾供新增的空行不算
                    string original = "";
                    string now = "";
                    string distance = "";
                    double dis = 0.0;
                    object obj1 = dataGridView_Update[0, i].Value;
                    if (obj1 != null)
                    {
                        original = obj1.ToString();
                    }
                    object obj2 = dataGridView_Update[1, i].Value;
                    if (obj2 != null)
                    {
                        now = obj2.ToString();
                    }
                    object obj3 = dataGridView_Update[2, i].Value;
                    if (obj3 != null)
                    {
                        distance = obj3.ToString();
                    }
                    // An empty cell leaves the distance at 0 and "2.5" gives 2.5. Text such as
                    // "abc" stops the whole update before any file is opened. Parsing uses the
                    // current culture's number format.
                    if (!String.IsNullOrEmpty(distance) && !double.TryParse(distance, out dis))
                    {
                        System.Windows.Forms.MessageBox.Show(@"平移距离须为数字！", "提示");
                        dataGridView_Update.ReadOnly = false;
                        return;
                    }
                    list.Add(new record(original, now, dis));
                }
                dataGridView_Update.ReadOnly = false;
                List<string> yuanshi = new List<string>();
                // Only the folder's top level is listed, not subfolders. A folder that no longer
                // exists makes `Directory.GetFiles` throw.
                string[] files = Directory.GetFiles(path_Open);
                foreach (string pt in files)//foreach循环遍历每一个dwg文件  
                {
                    string filname = Path.GetFileName(pt);
                    // Matches any name containing ".dwg" anywhere, in any case, not only as the
                    // extension.
                    if (!filname.ToLower().Contains(".dwg"))
                    {
                        continue;
                    }
                    using GrxCAD.DatabaseServices.Database db = new GrxCAD.DatabaseServices.Database(false, true);
                    db.ReadDwgFile(pt, System.IO.FileShare.Read, true, null);
                    // Loads the whole drawing into memory and ends the link to the source file
                    // before it is edited and saved elsewhere.
                    db.CloseInput(true);
                    // Cleared for each file, so each log line lists only that file's erased texts.
                    yuanshi.Clear();
                    using (Transaction trans = db.TransactionManager.StartTransaction()) //开启事务
                    {
                        BlockTable blktbl = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                        BlockTableRecord modelspace = (BlockTableRecord)trans.GetObject(blktbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                        LayerTable lyrtbl = trans.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                        // The layer name comes from the active drawing. A file in the folder that
                        // lacks that layer has no text to change and is saved as it is.
                        ObjectId l1layerid = ObjectId.Null;
                        if (lyrtbl.Has(comboBox_layer.SelectedItem.ToString()))
                        {
                            LayerTableRecord layerTableRecord = trans.GetObject(lyrtbl[comboBox_layer.SelectedItem.ToString()], OpenMode.ForRead) as LayerTableRecord;
                            l1layerid = layerTableRecord.ObjectId;
                        }
                        foreach (ObjectId id in modelspace)
                        {
                            // 以读打开，锁定图层上的对象也能读；只有要改的文字才提升为写
                            Entity ent = trans.GetObject(id, OpenMode.ForRead) as Entity;
                            if (ent != null)//空值判定很有必要
                            {
                                // The exact runtime type name is compared, so only plain `DBText`
                                // objects match, and types derived from it do not. If the layer is
                                // missing, `l1layerid` stays `ObjectId.Null` and no entity
                                // matches.
                                if (ent.GetType().ToString() == "GrxCAD.DatabaseServices.DBText" && ent.LayerId == l1layerid) //切换条件
                                {
                                    DBText ssc = ent as DBText;
                                    ssc.UpgradeOpen();
                                    // Surrounding spaces are ignored, so " A1 " matches an
                                    // original of "A1". The compare below is case-sensitive.
                                    string ncad = ssc.TextString.Trim();
                                    // Rows are tried in order and every matching row applies until
                                    // one erases the text. Two rows with the same original and a
                                    // replacement shift the text twice, e.g. distances 2 and 3 give +5.
                                    for (int j = 0; j < list.Count; j++)
                                    {
                                        // `ncad` keeps the text as it was before any row applied,
                                        // so rows do not chain. With rows A→B and B→C, a text "A"
                                        // ends as "B", not "C".
                                        if (ncad == list[j].original.Trim())
                                        {
                                            if (String.IsNullOrEmpty(list[j].now))
                                            {
                                                if (ssc.LayerId == l1layerid)
                                                {
                                                    ss++;
                                                    yuanshi.Add(ncad + "\t");
                                                    // An erased object must not be changed again. The
                                                    // `break` also keeps a later replacement row from
                                                    // touching it.
                                                    ssc.Erase(true);
                                                    break;//已删除的文字不再往下改
                                                }
                                                else
                                                {

                                                }   
                                            }
                                            else
                                            {
                                                ss++;
                                                ssc.TextString = list[j].now;
                                                // Only X moves and Y is kept, while Z is always set
                                                // to 0. For example, X 100 with distance 2.5 becomes
                                                // 102.5.
                                                ssc.Position = new Point3d(ssc.Position.X + list[j].distance, ssc.Position.Y, 0);
                                            }
                                        }
                                        else
                                        {

                                        }
                                    }
                                }
                            } 
                        }
                        // The commit must come before `SaveAs`, or the changes would not be in the
                        // saved copy.
                        trans.Commit();
                    }
                    Document doc = Application.DocumentManager.MdiActiveDocument;
                    // Every copy is written in the `DwgVersion.AC1021` format whatever the
                    // source's format. It uses the active document's security parameters, so a
                    // document must be open.
                    db.SaveAs(path_Save + "\\" + filname, true, DwgVersion.AC1021, doc.Database.SecurityParameters);

                    // A file where nothing was erased still gets a line. If "x.dwg" had "B" and
                    // "A" erased, the line is "x.dwg", a tab, "A", a tab, "B", a tab, then a line
                    // break.
                    yuanshi.Sort();
                    string text = "";
                    foreach (string text1 in yuanshi)
                    {
                        text += text1;
                    }
                    text = filname + "\t" + text;
                    text += "\r\n";
                    // Opened in append mode, so entries from earlier runs are kept.
                    // 记录只是附带的，没有F盘或无写权限时不写，不影响其余图纸的修改
                    try
                    {
                        // Write and permission errors are swallowed for each file, so the
                        // remaining drawings are still processed.
                        StreamWriter sw = new StreamWriter(@"F:\recore.txt", true);
                        sw.Write(text);
                        sw.Dispose();//关闭句柄
                    }
                    catch (IOException) { }
                    catch (UnauthorizedAccessException) { }
                }
                // Shown once for the whole folder. A single change in any file counts as success.
                if(ss > 0)
                    editor.WriteMessage("修改成功！");
                else
                    editor.WriteMessage("未找到原始内容，修改失败！");
                // The form closes once validation has passed, whatever the outcome.
                this.Close();
            }
        }

        /// <summary>
        /// Cancelling the dialog clears both the stored path and the text box, so a folder chosen
        /// earlier is forgotten.
        /// </summary>
        private void btn_BrowseNdupdate_Click(object sender, EventArgs e)
        {
            path_Open = "";
            FolderBrowserDialog FolderDialog = new FolderBrowserDialog();
            FolderDialog.Description = "选择需修改数据数据目录";
            FolderDialog.ShowNewFolderButton = false;
            DialogResult dialogresult = FolderDialog.ShowDialog();
            if (dialogresult == System.Windows.Forms.DialogResult.OK)
            {
                path_Open = FolderDialog.SelectedPath;
            }
            txtbox_nDupdateLocation.Text = path_Open;
        }

        /// <summary>
        /// As with the source folder, a cancel clears the save path. The new-folder button is
        /// hidden, so the target must be an existing folder.
        /// </summary>
        private void btn_BrowseSave_Click(object sender, EventArgs e)
        {
            path_Save = "";
            FolderBrowserDialog FolderDialog = new FolderBrowserDialog();
            FolderDialog.Description = "选择保存数据目录";
            FolderDialog.ShowNewFolderButton = false;
            DialogResult dialogresult = FolderDialog.ShowDialog();
            if (dialogresult == System.Windows.Forms.DialogResult.OK)
            {
                path_Save = FolderDialog.SelectedPath;
            }
            txtbox_SaveLocation.Text = path_Save;
        }
    }
}
