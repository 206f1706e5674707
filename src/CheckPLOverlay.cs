/*
 * Checks elevation-point blocks against contour polylines and marks each one that sits near a
 * contour without lying exactly on it at the same elevation. contourch drives the run. It sets the
 * search radius and view size from blc. It has selectcontourpoint collect the user-selected blocks
 * on EleLayerName into pointarrlist, then calls check for each point; check pans the view to the
 * point and crossing-selects polylines on the sqx and jqx layers. Each failing point gets a flag
 * and is moved to a magenta layer, and its matching label text is recoloured. blc and the static
 * layer names must be set before contourch runs, and check reads the window and radius fields that
 * contourch sets.
 */
using GrxCAD.ApplicationServices;
using GrxCAD.Colors;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace MireBex
{
    class CheckPLOverlay
    {
        /// <summary>
        /// Read as one of 500, 1000, 2000 or 5000 in contourch; any other value leaves radius
        /// unchanged (0 on a fresh instance, which makes check pass every point).
        /// </summary>
        public static int blc;
        /// <summary>
        /// Contour layer names; check joins them with a comma so the layer filter matches either
        /// layer.
        /// </summary>
        public static string sqx;
        public static string jqx;
        /// <summary>
        /// Filled by selectcontourpoint with each selected block reference and cleared at the start
        /// of every contourch run.
        /// </summary>
        public List<CPoint> pointarrlist = new List<CPoint>();
        /// <summary>
        /// The points of pointarrlist that check rejected, in selection order.
        /// </summary>
        public List<CPoint> errorpointarrlist = new List<CPoint>();
        public const int looptimes = 15;
        /// <summary>
        /// Layer of the elevation-point blocks the user may select, and of the label texts searched
        /// for failed points.
        /// </summary>
        public static string EleLayerName;
        public int windowwidth;    //查找附近等高线的区域大小
        public int windowheight;
        public double radius;  //最小距离
        /// <summary>
        /// Half-side of the square window check selects in, radius times √2; for radius 0.25 it is
        /// about 0.354.
        /// </summary>
        public double length;
        /// <summary>
        /// The user's selection comes before the stopwatch starts, so the reported time excludes
        /// picking.
        /// </summary>
        public void contourch()
        {
            Editor editor = GrxCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            pointarrlist.Clear();
            errorpointarrlist.Clear();
            // Flag size and view window grow with blc: 1000 gives len 4.0 and a 120 by 120 window,
            // and integer division makes 500 give 60.
            double len = 4 * blc / 1000.0;
            windowwidth = 120 * blc / 1000;
            windowheight = 120 * blc / 1000;
            if (blc == 500)
            {
                radius = 0.125;
            }
            else if (blc == 1000)
            {
                radius = 0.25;
            }
            else if (blc == 2000)
            {
                radius = 0.5;
            }
            else if (blc == 5000)
            {
                radius = 1.25;
            }
            length = radius * Math.Pow(2, 0.5);
            //----------------------------------------------选择等高线上的高程点---------------------------------------------
            selectcontourpoint(EleLayerName);
            // A cancelled or empty selection returns here, before any layer is created.
            if (pointarrlist.Count == 0)
            {
                return;
            }
            //--------------------------检测重叠高程点----------------------------------------------------------------------
            var sw = new Stopwatch();
            sw.Start();
            //-------------------------创建图层----------------------------------
            LayerControl layercontrol = new LayerControl();
            string layername = "点线重叠标记符号";
            // The marker layer is moved to the front whether it is new or existing; the point
            // layer is only created when missing.
            if (!layercontrol.haslayername(layername))
            {
                colorgb color = new colorgb(255, 0, 255);
                layercontrol.creatlayer(layername, color);
                layercontrol.movelayertofront(layername);
            }
            else layercontrol.movelayertofront(layername);
            layername = "点线重叠高程点";
            if (!layercontrol.haslayername(layername))
            {
                colorgb color = new colorgb(255, 0, 255);
                layercontrol.creatlayer(layername, color);
            }
            //---------------------检测高程点是否与等高线正常重叠----------------------------------------
            for (int i = 0; i < pointarrlist.Count; i++)
            {
                CPoint point = pointarrlist[i];
                // check pans the view as a side effect, so after this loop the view rests on the
                // last point.
                bool flag = check(point.x, point.y, point.z);
                if (!flag)
                {
                    errorpointarrlist.Add(point);
                }
            }
            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                //文档锁定
                using DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForWrite) as BlockTable;
                string formatstr = "";
                // Decimal places must match the labels: F1 for 2000 and 5000 and F2 for every
                // other value.
                if (blc == 2000 || blc == 5000)
                {
                    formatstr = "F1";
                }
                else
                {
                    formatstr = "F2";
                }
                for (int i = 0; i < errorpointarrlist.Count; i++)
                {
                    CPoint point = errorpointarrlist[i];
                    //点线重叠标记符号
                    BasicFunction basicfunction = new BasicFunction();
                    // Flag at the point's plan position with height 0, sized by len.
                    basicfunction.makeflag(point.x, point.y, 0, len, "点线重叠标记符号");
                    ObjectId blkId = point.objID;
                    Entity entity = (Entity)transaction.GetObject(blkId, OpenMode.ForWrite);
                    // Moving the block to this layer marks the point itself.
                    entity.Layer = "点线重叠高程点";
                    //高程点数值
                    // Must equal the label text character for character, e.g. 12.3 formatted as F2
                    // gives "12.30".
                    string z = point.z.ToString(formatstr, System.Globalization.CultureInfo.InvariantCulture);
                    // 窗口选择只作用于当前视图，先将视图移到该点
                    ViewTableRecord view = editor.GetCurrentView();
                    view.CenterPoint = new Point2d(point.x, point.y);
                    view.ViewDirection = new Vector3d(0.0, 0.0, 1.0);
                    view.Width = windowwidth;
                    view.Height = windowheight;
                    editor.SetCurrentView(view);
                    // The label search box reaches 10 units right of the point and 2.5 above and
                    // below it, in fixed drawing units whatever blc is.
                    Point3d newP1 = new Point3d(point.x, point.y - 2.5, 0);
                    Point3d newP2 = new Point3d(point.x + 10, point.y + 2.5, 0);
                    TypedValue[] tvs = new TypedValue[2]
                    {
                            new TypedValue((int)DxfCode.Start,"Text"),
                            new TypedValue((int)DxfCode.LayerName,EleLayerName)
                    };
                    SelectionFilter sf = new SelectionFilter(tvs);
                    PromptSelectionResult selRes = editor.SelectCrossingWindow(newP1, newP2, sf);
                    if (selRes.Status == PromptStatus.OK)
                    {
                        SelectionSet set = selRes.Value;
                        ObjectId[] ids = new ObjectId[set.Count];
                        ids = set.GetObjectIds();
                        for (int j = 0; j < ids.Length; j++)
                        {
                            DBText dBText = (DBText)transaction.GetObject(ids[j], OpenMode.ForWrite);
                            // Only texts whose string equals the formatted elevation are
                            // recoloured, so other labels caught in the box keep their layer and
                            // colour.
                            if (dBText.TextString == z)
                            {
                                dBText.Layer = "点线重叠高程点";
                                dBText.Color = Color.FromRgb(255, 0, 255);
                            }
                        }
                    }
                }
                // One commit covers the layer and colour changes for all failed points.
                transaction.Commit();
            }
            sw.Stop();
            editor.WriteMessage("\n耗时：" + sw.ElapsedMilliseconds.ToString() + "毫秒");
            editor.WriteMessage("\n检测到压线高程点" + errorpointarrlist.Count.ToString());
            editor.WriteMessage("\n");
        }
        /// <summary>
        /// Prompts for a selection filtered to the given layer and keeps only block references,
        /// taking the insertion point's X, Y and Z as the elevation point; a cancelled prompt adds
        /// nothing to pointarrlist.
        /// </summary>
        private void selectcontourpoint(string layername)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction trans = database.TransactionManager.StartTransaction())
            {
                Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
                TypedValue[] tvs = new TypedValue[1]
                {
                    new TypedValue((int)DxfCode.LayerName,layername)
                };
                SelectionFilter sf = new SelectionFilter(tvs);
                PromptSelectionResult psr = editor.GetSelection(sf);
                if (psr.Status == PromptStatus.OK)
                {
                    SelectionSet set = psr.Value;
                    ObjectId[] ids = new ObjectId[set.Count];
                    ids = set.GetObjectIds();
                    for (int i = 0; i < ids.Length; i++)
                    {
                        ObjectId id = ids[i];
                        Entity entity = (Entity)trans.GetObject(id, OpenMode.ForRead);
                        if (entity is BlockReference)
                        {
                            BlockReference blockReference = (BlockReference)entity;
                            CPoint point = new CPoint();
                            point.x = blockReference.Position.X;
                            point.y = blockReference.Position.Y;
                            point.z = blockReference.Position.Z;
                            point.objID = id;
                            pointarrlist.Add(point);
                        }
                    }
                    editor.WriteMessage("\n选中高程点数量:" + pointarrlist.Count.ToString());
                }
                trans.Commit();
            }
        }
        /// <summary>
        /// Returns false when any polyline or 2D polyline on the contour layers comes within radius
        /// of (x, y) in plan without lying on it at the same elevation. Returns true when none
        /// does, when the selection finds nothing, or when a GrxCAD exception is caught.
        /// </summary>
        private bool check(double x, double y, double z)
        {
            Database database = HostApplicationServices.WorkingDatabase;
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            DocumentLock docLock;
            docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                ViewTableRecord view = editor.GetCurrentView();
                view.CenterPoint = new Point2d(x, y);
                view.ViewDirection = new Vector3d(0.0, 0.0, 1.0);
                view.Width = windowwidth;
                view.Height = windowheight;
                // Crossing-window selection only sees what is in the current view, so the view is
                // centred on the point first.
                editor.SetCurrentView(view);
                transaction.Commit();
            }
            GrxCAD.DatabaseServices.TransactionManager tm = database.TransactionManager;
            Transaction myT = tm.StartTransaction();
            List<double> zz = new List<double>();
            try
            {
                BlockTable blockTable = myT.GetObject(database.BlockTableId, OpenMode.ForWrite) as BlockTable;
                BlockTableRecord ms = myT.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                //查找等高线对象
                string layername = sqx + "," + jqx;
                TypedValue[] tvs = new TypedValue[1]
                {
                    new TypedValue((int)DxfCode.LayerName,layername)
                };
                SelectionFilter sf = new SelectionFilter(tvs);
                // The square has half-side radius times √2, so it encloses the circle of that
                // radius around the point.
                Point3d newP1 = new Point3d(x - length, y - length, 0);
                Point3d newP2 = new Point3d(x + length, y + length, 0);
                PromptSelectionResult selRes = editor.SelectCrossingWindow(newP1, newP2, sf);
                if (selRes.Status == PromptStatus.OK)
                {
                    SelectionSet set = selRes.Value;
                    ObjectId[] ids = new ObjectId[set.Count];
                    ids = set.GetObjectIds();
                    for (int i = 0; i < ids.Length; i++)
                    {
                        ObjectId o_id = ids[i];
                        Entity entity = (Entity)myT.GetObject(o_id, OpenMode.ForRead);
                        if (entity is Polyline)
                        {
                            Polyline polyline = (Polyline)entity;
                            // Projecting along Z gives the nearest point in plan, so juli is an XY
                            // distance; elevation is compared separately.
                            Point3d point3d = polyline.GetClosestPointTo(new Point3d(x, y, z), new Vector3d(0, 0, 1), false);
                            double juli = Math.Sqrt((point3d.X - x) * (point3d.X - x) + (point3d.Y - y) * (point3d.Y - y));
                            // Polylines at radius or farther are ignored. With radius 0.25, a
                            // contour 0.1 away fails at once, while one 0.00005 away at elevation
                            // 12.30 against a point at 12.30 passes and the loop moves on.
                            if (juli < radius)
                            {
                                // The point must lie on the line and have the same elevation as
                                // it, up to 0.0001 of rounding. Anything merely near is reported.
                                if (juli < 0.0001 && Math.Abs(polyline.Elevation - z) < 0.0001)//压线
                                {
                                    continue;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                        else if (entity is Polyline2d)
                        {
                            Polyline2d polyline = (Polyline2d)entity;
                            Point3d point3d = polyline.GetClosestPointTo(new Point3d(x, y, z), new Vector3d(0, 0, 1), false);
                            double juli = Math.Sqrt((point3d.X - x) * (point3d.X - x) + (point3d.Y - y) * (point3d.Y - y));
                            if (juli < radius)
                            {
                                if (juli < 0.0001 && Math.Abs(polyline.Elevation - z) < 0.0001)//压线
                                {
                                    continue;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            catch (GrxCAD.Runtime.Exception ex)
            {
                GrxCAD.ApplicationServices.Application.ShowAlertDialog(ex.ToString());
                // A failed check counts as a pass, so the point is not marked.
                return true;
            }
            finally
            {
                // Releases the lock taken before the view change on every path out of the try,
                // returns included.
                docLock.Dispose();
                myT.Dispose();
            }
            return true;
        }
    }

    /// <summary>
    /// 高程点：坐标与图元Id
    /// </summary>
    public struct CPoint
    {
        /// <summary>
        /// Copied from the block's insertion position; check compares z with the contour's
        /// Elevation.
        /// </summary>
        public double x;
        public double y;
        public double z;
        /// <summary>
        /// Id of the block reference, reopened for write to move it to the marker layer.
        /// </summary>
        public ObjectId objID;
    }
}
