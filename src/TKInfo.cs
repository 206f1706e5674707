/*
 * Collects sheet-frame settings in a WinForms dialog and hands them on through public static
 * fields. On OK, the scale, save folder and title are first checked as non-empty, then every field
 * is overwritten from its control, the form closes and new CreateSheetMap().create() runs, so the
 * fields are filled before that call. Cancel closes without touching the fields, so they keep
 * their earlier values.
 */
using System;
using System.Windows.Forms;

namespace MireBex
{
    //自动生成图框：图幅信息窗口
    public partial class TKInfo : Form
    {
        //CreateSheetMap读取的图幅信息
        public static int BLC;//比例尺分母
        public static string SV = "";//保存路径
        public static string name = "";//图名
        public static string note = "";//附注
        public static string CTY = "";//测图员
        public static string TDY = "";//土调员，空则不写
        public static string SHY = "";//数化员
        public static string JCY = "";//检查员
        public static int DH = -1;//带号，空为-1

        public TKInfo()
        {
            InitializeComponent();
        }

        private void TKInfo_Load(object sender, EventArgs e)
        {
            // DropDownList limits the text to the listed items, so comboBox_blc.Text is empty only
            // when nothing is chosen.
            comboBox_blc.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        private void button_browse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog openFolder = new FolderBrowserDialog();
            openFolder.Description = "请选择保存路径";
            if (openFolder.ShowDialog() == DialogResult.OK)
                textBox_sv.Text = openFolder.SelectedPath;
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            if (comboBox_blc.Text == "")
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请选择比例尺");
                return;
            }
            else if (textBox_sv.Text == "")
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请选择保存路径");
                return;
            }
            else if (textBox_name.Text == "")
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog("请输入图名");
                return;
            }
            string blc = comboBox_blc.Text;
            int location = blc.LastIndexOf(':');
            // The denominator is whatever follows the last colon. For "1:500", location is 1,
            // Substring(2) is "500" and BLC becomes 500; text with no colon gives location -1, and
            // the whole text is parsed.
            BLC = Convert.ToInt32(blc.Substring(location + 1));
            SV = textBox_sv.Text;
            name = textBox_name.Text;
            note = textBox_note.Text;
            CTY = textBox_cty.Text;
            TDY = textBox_tdy.Text;
            SHY = textBox_shy.Text;
            JCY = textBox_jcy.Text;
            // Blank or whitespace-only zone text stores -1.
            DH = textBox_dh.Text.Trim() == "" ? -1 : Convert.ToInt32(textBox_dh.Text.Trim());
            Close();
            new CreateSheetMap().create();
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
