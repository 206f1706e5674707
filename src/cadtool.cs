/*
 * Checks contour polylines in the active drawing against a whole-number contour interval. The
 * `CheckL` form fills two layer lists from the drawing, checks its inputs, and stores them in
 * `CheckContourLine`'s static fields. It then runs `Valuecheck`, which reads those fields, so they
 * must be set first. Each polyline whose elevation is not positive, not whole, or not a multiple
 * of the interval is moved to an error layer, and the count is written to the command line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GrxCAD.EditorInput;
using GrxCAD.DatabaseServices;
using GrxCAD.ApplicationServices;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using GrxCAD.Colors;
using System.Windows.Forms;
using Application = GrxCAD.ApplicationServices.Application;

namespace MireBex
{
    class CheckContourLine
    {
        /// <summary>
        /// A gap of 0 passes the form's check. The `%` on a double then yields NaN, which never
        /// equals 0, so every positive whole elevation is flagged.
        /// </summary>
        public static int gap;//等高距
        public static string jqx;//计曲线
        public static string sqx;//首曲线
        public void Valuecheck()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // The two layer names are joined with a comma, main layer first, as in "A,B". A null
            // result from `BasicFunction.getHeight` ends the check with no message.
            string SQXJQX = jqx + ',' + sqx;
            ObjectId[] HeightPline = BasicFunction.getHeight(SQXJQX);
            if (HeightPline == null) return;
            LayerControl myLayerControl = new LayerControl();
            // Whether the error layer is new or existing, `movelayertofront` is called on it.
            string LayerBorderName = "等高线有误";
            if (!myLayerControl.haslayername(LayerBorderName))
            {
                colorgb color = new colorgb(255, 0, 225);
                myLayerControl.creatlayer(LayerBorderName, color);
                myLayerControl.movelayertofront(LayerBorderName);
            }
            else
                myLayerControl.movelayertofront(LayerBorderName);
            int yesnum = 0;
            int intNum = 0; //  判断所有等高线是否为等高距倍数
            for (int i = 0; i < HeightPline.Length; i++)
            {
                Polyline C1 = BasicFunction.GetDBObject(HeightPline[i]) as Polyline;
                // A non-positive elevation is flagged whatever the gap is.
                if (C1.Elevation <= 0)
                {
                    ChangeLayer(C1.Id, LayerBorderName);
                    yesnum += 1;
                    continue;
                }
                // Elevation 25.0004 rounds to 25 and parses as "25", and with a gap of 5 it
                // passes. A value of 23 leaves 3 and is flagged, and 25.5 fails to parse and is
                // flagged. A value beyond the `int` range also fails the parse.
                if (Int32.TryParse(Math.Round(C1.Elevation, 3, MidpointRounding.AwayFromZero).ToString(), out intNum))
                {
                    if (Math.Round(C1.Elevation, 3, MidpointRounding.AwayFromZero) % gap == 0)
                    {

                    }
                    else
                    {
                        ChangeLayer(C1.Id, LayerBorderName);
                        yesnum += 1;
                    }
                }
                else
                {
                    ChangeLayer(C1.Id, LayerBorderName);
                    yesnum += 1;
                }


            }
            Editor ed = doc.Editor;
            ed.WriteMessage("共有" + yesnum.ToString() + "处错误");
        }
        /// <summary>
        /// Each call locks the document and commits its own transaction, so every flagged polyline
        /// is moved separately.
        /// </summary>
        private void ChangeLayer(ObjectId c1Id, string lyname)
        {
            GrxCAD.DatabaseServices.Database dwg = HostApplicationServices.WorkingDatabase;
            using (DocumentLock doclock = Application.DocumentManager.MdiActiveDocument.LockDocument())
            using (Transaction TR = dwg.TransactionManager.StartTransaction())
            {
                BlockTable blktbl = TR.GetObject(dwg.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord msblock = (BlockTableRecord)TR.GetObject(blktbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                Entity c1 = (Entity)c1Id.GetObject(OpenMode.ForWrite);
                c1.Layer = lyname;
                TR.Commit();
            }
        }

    }
    public partial class CheckL : Form
    {
        public CheckL()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Inputs are checked in order: main layer, then the other layer, then the interval's
        /// presence, then that it is a whole number. Only the first problem is reported.
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            int a = 0;
            if (comboBox_jqx.Text == "")
            {
                Application.ShowAlertDialog("请选择计曲线所在图层");
            }
            else if (comboBox_sqx.Text == "")
            {
                Application.ShowAlertDialog("请选择首曲线所在图层");
            }
            else if (textBox_Gap.Text == "")
            {
                Application.ShowAlertDialog("请输入等高距");
            }
            else if (!int.TryParse(textBox_Gap.Text, out a))
            {
                Application.ShowAlertDialog("等高距必须为整数");
            }
            else
            {
                // The static fields must be set before `Valuecheck`, which reads them.
                CheckContourLine.gap = Convert.ToInt32(textBox_Gap.Text);
                CheckContourLine.jqx = comboBox_jqx.Text;
                CheckContourLine.sqx = comboBox_sqx.Text;
                this.Close();
                CheckContourLine ckL = new CheckContourLine();
                ckL.Valuecheck();
                this.Close();
            }
        }

        private void CheckL_Load(object sender, EventArgs e)
        {
            comboBox_jqx.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_sqx.DropDownStyle = ComboBoxStyle.DropDownList;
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
                    comboBox_jqx.Items.Add(name[i]);
                    comboBox_sqx.Items.Add(name[i]);

                }
                // A layer with this exact name is preselected. Its index in `name` matches the
                // combo index because items were added in the same sorted order.
                if (name.Contains("8110"))
                {
                    comboBox_sqx.SelectedIndex = name.IndexOf("8110");
                }
                if (name.Contains("8120"))
                {
                    comboBox_jqx.SelectedIndex = name.IndexOf("8120");
                }
                TR.Commit();
            }
        }
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }
}
