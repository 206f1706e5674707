/*
 * Exports the vertex coordinates of selected polylines to a UTF-8 text file. PickupPt prompts for
 * a selection restricted to lightweight and old-style polylines and reads each entity in its own
 * locked transaction, collecting vertices by type. For each polyline it writes a header line (the
 * elevation, or a fixed label for 3D polylines), then one "x y z" line per vertex. Finally it asks
 * where to save the whole list.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using GrxCAD.DatabaseServices;
using GrxCAD.Runtime;

using GrxCAD.ApplicationServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using System.Windows.Forms;
using Application = GrxCAD.ApplicationServices.Application;
namespace MireBex
{
    class PickupPoint
    {
        public void PickupPt(string decimals)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = HostApplicationServices.WorkingDatabase;
            Editor edt = Application.DocumentManager.MdiActiveDocument.Editor;

            //拾取多段线
            TypedValue[] filList = new TypedValue[1] { new TypedValue((int)DxfCode.Start, "LWPOLYLINE,POLYLINE") };
            // The DXF start list "LWPOLYLINE,POLYLINE" matches either name. POLYLINE covers both
            // 2D and 3D old-style polylines, which is why three branches follow.
            SelectionFilter filter = new SelectionFilter(filList);
            PromptSelectionResult result = edt.GetSelection(filter);
            // Value is read before the status check but used only when the status is OK.
            SelectionSet set = result.Value;
            if (result.Status == PromptStatus.OK)
            {
                ObjectId[] arry = new ObjectId[set.Count];
                arry = set.GetObjectIds();
                List<Point3d> list = new List<Point3d>();

                List<string> plist = new List<string>();
                // decimals comes from the dialog as "0" to "9". For example, "F2" formats 123.4567
                // as "123.46", using the current culture's decimal separator.
                string format = "F" + decimals;
                string plc = " ";
                for (int i = 0; i < arry.Length; i++)
                {
                    // Each entity gets its own document lock and transaction, opened read-only and
                    // committed after its vertices are copied out.
                    using (DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument())
                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {
                        Point3dCollection collection = new Point3dCollection();
                        ObjectId objId = arry[i];
                        Entity entity = (Entity)trans.GetObject(objId, OpenMode.ForRead);

                        if (entity is Polyline)
                        {
                            Polyline pline = entity as Polyline;
                            //获取多段线顶点数目
                            int pointnums = pline.NumberOfVertices;
                            Point3d point;
                            for (int n = 0; n < pointnums; n++)
                            {
                                point = pline.GetPoint3dAt(n);
                                collection.Add(point);
                            };
                            // The elevation is written with default number formatting, not with
                            // the chosen decimals.
                            plc = pline.Elevation.ToString();

                        }
                        else if (entity is Polyline2d)
                        {
                            Polyline2d pline2d = entity as Polyline2d;
                            foreach (ObjectId id in pline2d)
                            {
                                Vertex2d vertex = (Vertex2d)trans.GetObject(id, OpenMode.ForRead);
                                // Spline control vertices are skipped, so a spline-fit 2D polyline
                                // contributes its fitted vertices rather than its frame.
                                if (vertex.VertexType != Vertex2dType.SplineControlVertex)
                                {
                                    collection.Add(vertex.Position);
                                };
                            };
                            plc = pline2d.Elevation.ToString();
                        }
                        else if (entity is Polyline3d)
                        {
                            Polyline3d pline3d = entity as Polyline3d;
                            foreach (ObjectId id in pline3d)
                            {
                                PolylineVertex3d vertex = (PolylineVertex3d)trans.GetObject(id, OpenMode.ForRead);
                                collection.Add(vertex.Position);
                            };
                            // 3D polylines have no single elevation, so a fixed label is written
                            // as their header instead.
                            plc = "三维多段线";
                        }

                        for (int j = 0; j < collection.Count; j++)
                        {
                            list.Add(collection[j]);
                        };
                        trans.Commit();
                    };
                    //点列表
                    for (int j = 0; j < list.Count; j++)
                    {
                        // The header is added together with the first point, so a polyline with no
                        // collected vertices writes no lines at all.
                        if (j == 0)
                            plist.Add(plc);
                        string x = list[j].X.ToString(format);
                        string y = list[j].Y.ToString(format);
                        string z = list[j].Z.ToString(format);
                        string point = string.Join(" ", x, y, z);
                        plist.Add(point);
                    };
                    // list holds only the current polyline's points, while plist accumulates
                    // output for every polyline.
                    list.Clear();
                }
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "文本文件(*.txt)|*.txt";
                sfd.RestoreDirectory = true;
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    string path = sfd.FileName;
                    // Encoding.UTF8 writes a byte order mark, and an existing file at the path is
                    // overwritten.
                    File.WriteAllLines(path, plist, Encoding.UTF8);
                    edt.WriteMessage("保存成功\n");
                }
                else
                {
                    // Cancelling the save dialog discards the extracted points and only shows this
                    // message.
                    System.Windows.Forms.MessageBox.Show("保存失败\n");
                }
            }
            else
            {
                edt.WriteMessage("\n多段线选择失败");
            }
        }
    }
}
