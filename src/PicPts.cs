/*
 * Dialog that asks how many decimal places to keep, then hands that choice to PickupPoint to
 * export polyline vertices.
 */
using System;
using System.Windows.Forms;

using GrxCAD.DatabaseServices;
using GrxCAD.Runtime;
using GrxCAD.ApplicationServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using Application = GrxCAD.ApplicationServices.Application;

namespace MireBex
{
    public partial class PicPts : Form
    {
        public PicPts()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Text stays empty until the user picks an item, and the dialog then stays open.
            if (string.IsNullOrEmpty(comboBox_Decimal.Text))
            {
                Application.ShowAlertDialog("请选择小数位数!");
            }
            else
            {

                PickupPoint pick = new PickupPoint();
                string decimals = comboBox_Decimal.Text;
                // The dialog closes before PickupPt starts the drawing selection.
                Close();
                pick.PickupPt(decimals);
            }
        }
        private void PicPts_Load(object sender, EventArgs e)
        {
            // DropDownList forbids typing, so Text is always "0" to "9" or empty.
            this.comboBox_Decimal.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
