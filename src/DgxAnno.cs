/*
 * Collects the inputs for the label density check. On load both combo boxes are filled with the
 * sorted layer names of the working drawing. On OK each input is tested in turn, copied into
 * DgxAnnck's static fields, and DgxAnnck.check runs before the dialog closes. A failed test shows
 * a message and leaves the dialog open for correction.
 */
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MireBex
{
    public partial class DgxAnno : Form
    {
        protected string ptType = "*";//统计的实体类型：注记图层上的全部实体

        public DgxAnno()
        {
            InitializeComponent();
        }

        private void DgxAnno_Load(object sender, EventArgs e)
        {
            // DropDownList keeps Text empty or equal to a listed layer name, which the empty-text
            // tests in button_ok_Click depend on.
            comboBox_ptLayer.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_gw.DropDownStyle = ComboBoxStyle.DropDownList;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;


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
                str.Sort();//字符串排序
                for (int i = 0; i < str.Count; i++)
                {
                    comboBox_ptLayer.Items.Add(str[i]);
                    comboBox_gw.Items.Add(str[i]);
                }
                // The index found in str matches the combo index because both boxes were filled
                // from str in the same order. Only the label layer box is preselected.
                if(str.Contains("8121"))
                {
                    int index = str.IndexOf("8121");
                    comboBox_ptLayer.SelectedIndex = index;
                }
                trans.Commit();
            }
        }

        private void button_ok_Click(object sender, EventArgs e)
        {

            if (comboBox_ptLayer.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("请选择等高线注记所在图层！");
            }
            else
            if (comboBox_gw.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("请选择格网所在图层！");
            }
            else
            if (textBox_density.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("请输入密度！");
            }
            else
            if (!double.TryParse(textBox_density.Text, out double density))
            {
                System.Windows.Forms.MessageBox.Show("密度必须为数字！");
            }
            else
            {
                 

                //处理类中变量赋值
                DgxAnnck.ptlayer = comboBox_ptLayer.Text;
                DgxAnnck.pttype = ptType;
                DgxAnnck.tklayer = comboBox_gw.Text;
                // The text was parsed above with the current culture, and text that is not a
                // number was refused there. The value is compared with labels per unit area in check.
                DgxAnnck.density = density;
                // Below only gives 1, above only gives 2, and both give 3.
                if (checkBox_below.Checked == true && checkBox_upon.Checked == false)
                {
                    DgxAnnck.flag = 1;
                }
                else
                if (checkBox_below.Checked == false && checkBox_upon.Checked == true)
                {
                    DgxAnnck.flag = 2;
                }
                else
                if (checkBox_below.Checked == true && checkBox_upon.Checked == true)
                {
                    DgxAnnck.flag = 3;
                }
                else
                if(checkBox_below.Checked == false && checkBox_upon.Checked == false)
                {
                    // With neither box checked, the fields above are already assigned, but check
                    // does not run and the dialog stays open.
                    System.Windows.Forms.MessageBox.Show("请选择“大于密度”/“小于密度”！");
                    return;
                }

                DgxAnnck dgxAnnck = new DgxAnnck();
                dgxAnnck.check();
                
                Close();

            }
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            // Closes without touching DgxAnnck's static fields.
            Close();
        }
    }
}
