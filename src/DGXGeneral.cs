/*
 * Reclassifies polylines on chosen contour layers by elevation. On load the dialog lists every
 * layer of the working drawing in a checked list. On OK it copies the checked layer names and the
 * chosen interval into the static fields of DGXGeneralization, runs dgxGeneralization and then
 * closes.
 */
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MireBex
{
    public partial class DGXGeneral : Form
    {
        public DGXGeneral()
        {
            InitializeComponent();
        }

        private void DGXGeneral_Load(object sender, EventArgs e)
        {
            // DropDownList makes the combo box pick-only, so its Text is either empty or one of
            // the preset interval strings; the empty test and the invariant-culture parse in
            // butn_ok_Click depend on that.
            comboBox_dgj.DropDownStyle = ComboBoxStyle.DropDownList;
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                List<string> str = new List<string>();
                LayerTable layerTab = trans.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                foreach (ObjectId layerID in layerTab)
                {
                    LayerTableRecord layer = trans.GetObject(layerID, OpenMode.ForRead) as LayerTableRecord;
                    str.Add(layer.Name);
                }
                // The default string comparer sorts by the current culture, and the list shows
                // that order.
                str.Sort();
                for (int i = 0; i < str.Count; i++)
                {
                    // The generalization step reads every checked layer.
                    checkedListBox_dgxtc.Items.Add(str[i]);
                }
                trans.Commit();
            }
        }

        private void butn_ok_Click(object sender, EventArgs e)
        {
           
            //定义“等高线图层”数组
            System.Collections.ArrayList lay_list = new System.Collections.ArrayList();

            //添加“等高线图层”元素
            if (checkedListBox_dgxtc.CheckedItems.Count > 0)
            {
                // CheckedItems follows display order, so lay_list holds the checked names in the
                // list's sorted order. They are stored as strings because the later
                // ArrayList.Contains test compares them with entity layer names.
                int checkid = checkedListBox_dgxtc.CheckedItems.Count;
                for(int i = 0; i<checkid; i++)
                {
                    lay_list.Add(checkedListBox_dgxtc.CheckedItems[i].ToString());
                }

            }
            else
            {
                // With nothing checked, no static field is changed and the dialog stays open.
                System.Windows.Forms.MessageBox.Show("请选择处理等高线图层！", "警告");
                return;
            }


            //“等高距”判断
            if (comboBox_dgj.Text == "")
            {
                // An empty Text means no preset was picked; the dialog stays open and nothing
                // runs.
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请选择等高距");
                return;
            }
            else
            {
               
                //处理变量赋值
                DGXGeneralization.dgxlayerlist = lay_list;
                // These static inputs must be set before dgxGeneralization is called. The interval
                // is parsed with the invariant culture, as the preset strings are written.
                DGXGeneralization.dgj = Double.Parse(comboBox_dgj.Text, System.Globalization.CultureInfo.InvariantCulture);//小数
                DGXGeneralization.dgxGeneralization();
                Close();
            }
            
        }

        private void butn_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
