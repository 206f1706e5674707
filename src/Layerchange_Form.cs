/*
 * Collects the inputs for LayerChange: the drawing folder, the save folder and the layers the user
 * ticks. Choosing the drawing folder opens the first .dwg found there, fills the checked list with
 * its layer names in sorted order and then closes that drawing without saving. OK copies the two
 * paths and the ticked names into LayerChange's static fields. It then runs one full batch for
 * each ticked mode, in the order delete objects, close, open, delete empty and delete with layer.
 * The select-all box ticks or unticks every listed layer at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Application = GrxCAD.ApplicationServices.Application;

using GrxCAD.Runtime;
using GrxCAD.Geometry;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.ApplicationServices;
using GrxCAD.Colors;

namespace MireBex
{
    public partial class Layerchange_Form : System.Windows.Forms.Form
    {
        public Layerchange_Form()
        {
            InitializeComponent();
        }
        #region 路径选择
        /// <summary>
        /// The form is hidden while the first drawing is opened and read, and shown again
        /// afterwards or when the folder holds no drawing.
        /// </summary>
        private void button_choose_Click(object sender, EventArgs e)
        {
            //1.先获取文件夹路径，存到字符串folderName里，
            System.Windows.Forms.FolderBrowserDialog openFolder = new System.Windows.Forms.FolderBrowserDialog();
            openFolder.Description = "请选择文件夹";
            if (openFolder.ShowDialog() == DialogResult.OK)          //打开选择路径对话框
            {
                textBox_dwgpath.Text = openFolder.SelectedPath;
            }
            // Cancelling the dialog leaves the earlier text, so a folder chosen before is read
            // again; only an empty box stops here.
            if (textBox_dwgpath.Text == "")
            {
                MessageBox.Show("未选择文件夹");
            }
            else
            {
                this.Hide();//图层改删对话框关闭
                DirectoryInfo dfi = new DirectoryInfo(textBox_dwgpath.Text);
                List<string> namelist = new List<string>();//创造一个列表命名为namelist
                // GetFiles is given no pattern; the suffix test below keeps .dwg names in any
                // letter case.
                FileInfo[] fi = dfi.GetFiles();
                foreach (FileInfo f in fi)
                {
                    if (!f.Name.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    namelist.Add(f.Name);
                }
                if (namelist.Count == 0)
                {
                    MessageBox.Show("没有找到dwg文件！", "警告");
                    this.Show();
                    return;
                }

                // Layer names come only from the first matching file; the list is emptied first, so
                // choosing a folder twice lists each name once.
                string file = textBox_dwgpath.Text+"\\"+namelist[0];
                Document doc = Application.DocumentManager.Add(file);
                Database db = doc.Database;
                using (Transaction transaction = db.TransactionManager.StartTransaction())
                {

                    List<string> lys = new List<string>();
                    LayerTable lt = transaction.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                    foreach (ObjectId item in lt)
                    {
                        LayerTableRecord ltr = transaction.GetObject(item, OpenMode.ForRead) as LayerTableRecord;
                        lys.Add(ltr.Name);
                    }
                    // Sorting makes the list order independent of the order of the layer table.
                    lys.Sort();
                    checkedListBox_tc.Items.Clear();
                    for(int i=0;i< lys.Count; i++)
                    {
                        checkedListBox_tc.Items.Add(lys[i]);
                    }
                    transaction.Commit();
                }
                doc.CloseAndDiscard();//不保存修改图纸
                this.Show();//图层改删对话框打开
            }

        }
        #endregion
        #region 确定
        private void button_ok_Click(object sender, EventArgs e)
        {
            // Both folders must be filled, but no layer has to be ticked: with an empty list every
            // mode changes nothing and still writes each drawing to the save folder.
            if (textBox_dwgpath.Text == "")
            {
                MessageBox.Show("未选择文件夹！");
            }
            else if(textBox_savepath.Text == "")
            {
                MessageBox.Show("未选择保存路径！");
            }
            else
            {
                LayerChange.dwgpath = textBox_dwgpath.Text;   //文件夹路径
                LayerChange.savepath = textBox_savepath.Text;   //保存路径
                List<string> lys =new List<string>();
                // CheckedItems yields the ticked names in list order, and they are stored as plain
                // strings.
                for (int i = 0; i < checkedListBox_tc.CheckedItems.Count; i++)
                {
                    lys.Add(checkedListBox_tc.CheckedItems[i].ToString());
                }
                LayerChange.lys = lys;

                // Several modes may be ticked; each runs as a separate pass that reads the
                // drawings from dwgpath again rather than the copies an earlier pass wrote to
                // savepath.
                if (checkBox_delete.Checked == true)    //删除图层
                {
                    LayerChange lc = new LayerChange();
                    LayerChange.flag = 0;
                    lc.chagly();
                    Close();
                }
                if (checkBox_close.Checked == true)    //关闭图层
                {
                   
                    LayerChange lc = new LayerChange();
                    LayerChange.flag = 1;
                    lc.chagly();
                    Close();
                }
                if (checkBox_open.Checked == true)     //打开图层
                {
                   
                    LayerChange lc = new LayerChange();
                    LayerChange.flag = 2;
                    lc.chagly();
                    Close();
                }
                if(checkBox_deletnull.Checked == true)//删除空图层
                {
                    LayerChange lc = new LayerChange();
                    LayerChange.flag = 3;
                    lc.chagly();
                    Close();
                }
                if (checkBox_deletself.Checked == true)//删除图层（包括图层本身）
                {
                    LayerChange lc = new LayerChange();
                    LayerChange.flag = 4;
                    lc.chagly();
                    Close();
                }
            }
        }
        #endregion
        #region 取消
        private void button_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        private void Layerchange_Form_Load(object sender, EventArgs e)
        {
            
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        private void button_cssavepath_Click(object sender, EventArgs e)
        {
           
            System.Windows.Forms.FolderBrowserDialog openFolder = new System.Windows.Forms.FolderBrowserDialog();
            openFolder.Description = "请选择文件夹";
            // Cancelling leaves whatever the box already holds, and that text is stored as the
            // save path either way.
            if (openFolder.ShowDialog() == DialogResult.OK) //打开选择路径对话框
                textBox_savepath.Text = openFolder.SelectedPath;
            // OK copies the box into savepath again, so a path typed straight into the box is used
            // too.
            LayerChange.savepath = textBox_savepath.Text;
        }

        /// <summary>
        /// Unticking select-all clears every item, including items that were ticked one by one.
        /// </summary>
        private void checkBox_selectall_CheckedChanged(object sender, EventArgs e)
        {
            if(checkBox_selectall.Checked==true)
            {
                for(int i = 0; i < checkedListBox_tc.Items.Count; i++)
                {
                    checkedListBox_tc.SetItemCheckState(i, CheckState.Checked);
                }
            }
            else
            {
                for (int i = 0; i < checkedListBox_tc.Items.Count; i++)
                {
                    checkedListBox_tc.SetItemCheckState(i, CheckState.Unchecked);
                }
            }
               
        }
    }
}
