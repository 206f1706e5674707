/*
 * Reuses the DgxAnno dialog with a different title, label and default layer "8300", and sets
 * ptType to "INSERT" so that only block references are counted.
 */
namespace MireBex
{
    /// <summary>
    /// 高程点密度检查：与等高线注记密度检查(DgxAnno)同一对话框，只换标题、点图层说明、默认图层8300，且只统计高程点图块
    /// </summary>
    public class EleptDensity : DgxAnno
    {
        public EleptDensity()
        {
            this.Text = "高程点密度检查";
            label1.Text = "高程点所在图层：";
            ptType = "INSERT";//只统计高程点图块，不计同层的高程注记
            // 在DgxAnno_Load填充图层列表之后执行：有8300则选中，否则不预选(不用8121)
            this.Load += (sender, e) => comboBox_ptLayer.SelectedIndex = comboBox_ptLayer.Items.IndexOf("8300");
        }
    }
}
