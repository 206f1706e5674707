/*
 * Rounds the elevation of contour polylines to whole numbers. On load it lists every layer name of
 * the working database, sorted, in a checked list. OK joins the checked names into one layer
 * filter and selects everything on those layers in the drawing. It then rounds the Elevation of
 * each Polyline and Polyline2d in one transaction, reports how many were changed and closes.
 */
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MireBex
{
    //等高线高程取整
    public partial class EleRd : Form
    {
        public EleRd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the layer table read-only; the transaction is committed only to end it.
        /// </summary>
        private void EleRd_Load(object sender, EventArgs e)
        {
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
                str.Sort();
                for (int i = 0; i < str.Count; i++)
                {
                    checkedListBox_dgxtc.Items.Add(str[i]);
                }
                trans.Commit();
            }
        }

        private void butn_ok_Click(object sender, EventArgs e)
        {
            // With nothing checked, a warning is shown and the dialog stays open.
            if (checkedListBox_dgxtc.CheckedItems.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("请选择等高线图层！", "警告");
                return;
            }
            //图层名用逗号连接，过滤器中逗号表示“或”
            string layers = "";
            // Checked items "8110" and "8120" give the filter string "8110,8120".
            for (int i = 0; i < checkedListBox_dgxtc.CheckedItems.Count; i++)
            {
                if (i > 0)
                {
                    layers += ",";
                }
                layers += checkedListBox_dgxtc.CheckedItems[i].ToString();
            }

            int count = 0;
            Document doc = GrxCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = HostApplicationServices.WorkingDatabase;
            Editor ed = doc.Editor;
            DocumentLock doclock = doc.LockDocument();
            TypedValue[] tvs = new TypedValue[] { new TypedValue((int)DxfCode.LayerName, layers) };
            // The selection covers the whole drawing. When nothing matches, the status is not OK,
            // the transaction is skipped, and 0 is reported.
            PromptSelectionResult res = ed.SelectAll(new SelectionFilter(tvs));
            if (res.Status == PromptStatus.OK)
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId id in res.Value.GetObjectIds())
                    {
                        Entity ent = trans.GetObject(id, OpenMode.ForWrite) as Entity;
                        // Entities of any other type are opened but left unchanged and not
                        // counted.
                        if (ent is Polyline)
                        {
                            Polyline pl = ent as Polyline;
                            // AwayFromZero turns 12.5 into 13 and -12.5 into -13; the default
                            // midpoint rule would give 12 for 12.5.
                            pl.Elevation = Math.Round(pl.Elevation, MidpointRounding.AwayFromZero);
                            count++;
                        }
                        else if (ent is Polyline2d)
                        {
                            Polyline2d pl2d = ent as Polyline2d;
                            pl2d.Elevation = Math.Round(pl2d.Elevation, MidpointRounding.AwayFromZero);
                            count++;
                        }
                    }
                    trans.Commit();
                }
            }
            // The lock is released whether or not anything was selected, before the count is
            // printed.
            doclock.Dispose();
            ed.WriteMessage("\n共有" + count.ToString() + "条等高线高程取整\n");
            Close();
        }

        private void butn_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
