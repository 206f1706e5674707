/*
 * Checks label density cell by cell on a grid. Every entity on the grid layer tklayer is taken as
 * a polyline cell. The entities on ptlayer of type pttype that cross its outline are counted, and
 * that count is divided by the cell area and compared with density. Depending on flag, a cell
 * below, above or different from density is moved to a result layer, which is created through
 * LayerControl when it is missing. check reads only the static fields, so all five must be set
 * before it is called.
 */
using GrxCAD.ApplicationServices;
using GrxCAD.Colors;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using System;

namespace MireBex
{
    class DgxAnnck
    {
        static public string ptlayer;//定义高程注记层
        static public string pttype;//定义注记或点的实体类型
        static public string tklayer;//定义格网层
        static public double density;//密度值
        /// <summary>
        /// 1 marks cells below density, 2 marks cells above it, and 3 marks either side; any other
        /// value leaves every cell on its layer.
        /// </summary>
        static public int flag;//定义标识
        public void check()
        {
            // An empty array, returned when the grid layer has no entities, means the loop below
            // does nothing.
            ObjectId[] pts = TKget();//获得格网表格中的格网
            Database db = HostApplicationServices.WorkingDatabase;
            // The lock covers every cell and is released after the loop, or when a cell fails.
            using DocumentLock mLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            TypedValue[] filList = new TypedValue[2]
            {
                new TypedValue((int)DxfCode.LayerName, ptlayer),//设定等高线注记图层为过滤条件
                new TypedValue((int)DxfCode.Start, pttype),//设定实体类型为过滤条件
            };
            SelectionFilter sF = new SelectionFilter(filList);

            //循环进行每一个矩形图幅的检查工作
            for (int m = 0; m < pts.Length; m++)
            {
                Entity ent2 = BasicFunction.GetDBObject(pts[m]);
                // The view is fitted to the cell first because crossing-polygon selection finds
                // only what is shown on screen.
                ZoomToExtent(ent2.GeometricExtents);
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    // The cast needs each entity on the grid layer to be a lightweight Polyline;
                    // anything else throws and ends the check. The cell is opened for write
                    // because its Layer may change.
                    Polyline gw = (Polyline)trans.GetObject(pts[m], OpenMode.ForWrite);//获取格网信息
                    Point3dCollection polPnts = new Point3dCollection();//存储格网坐标
                    // Only the vertices form the selection polygon, so any arc segments of the
                    // outline are treated as straight.
                    for (int n = 0; n < gw.NumberOfVertices; n++)
                    {
                        polPnts.Add(gw.GetPoint3dAt(n));
                    }
                    PromptSelectionResult res = ed.SelectCrossingPolygon(polPnts, sF);//选择相交的注记文字
                    // A cell with no labels gives an Error result and no selection set; it counts 0
                    // labels, so its density 0 is compared like any other.
                    if (res.Status == PromptStatus.OK || res.Status == PromptStatus.Error)
                    {
                        SelectionSet set = res.Value;
                        int texCount = set == null ? 0 : set.Count;
                        // Labels per unit area: 6 labels in a cell of area 3 give 2. A zero area
                        // gives infinity, or NaN when there are no labels; NaN fails every
                        // comparison below, so such a cell is never moved.
                        double density0 = texCount / gw.Area;
                        // With density 2.5 and flag 1, a cell at 2 goes to "小于密度". LayerControl is
                        // asked to create that layer with RGB 0,0,255 only when it is missing.
                        if (density0 < density && flag == 1)
                        {
                            LayerControl layer1 = new LayerControl();
                            string LayerName1 = "小于密度";
                            if (!layer1.haslayername(LayerName1))
                            {
                                colorgb rgb1 = new colorgb(0, 0, 255);
                                layer1.creatlayer(LayerName1, rgb1);
                                gw.Layer = "小于密度";
                            }
                            else
                            {
                                gw.Layer = "小于密度";
                            }
                        }
                        else if (density0 > density && flag == 2)
                        {
                            LayerControl layer1 = new LayerControl();
                            string LayerName1 = "大于密度";
                            if (!layer1.haslayername(LayerName1))
                            {
                                colorgb rgb1 = new colorgb(255, 0, 0);
                                layer1.creatlayer(LayerName1, rgb1);
                                gw.Layer = "大于密度";
                            }
                            else
                            {
                                gw.Layer = "大于密度";
                            }
                        }
                        else if (flag == 3)
                        {
                            // Any value not exactly equal to density counts, so flag 3 catches
                            // both sides in one pass.
                            if (density0 < density || density0 > density)
                            {
                                LayerControl layer2 = new LayerControl();
                                string LayerName2 = "不等于密度";
                                if (!layer2.haslayername(LayerName2))
                                {
                                    colorgb rgb2 = new colorgb(255, 255, 0);
                                    layer2.creatlayer(LayerName2, rgb2);
                                    gw.Layer = "不等于密度";
                                }
                                else
                                {
                                    gw.Layer = "不等于密度";
                                }
                            }
                        }
                    }
                    // Committed for every cell, whether or not it was moved.
                    trans.Commit();
                }
            }
        }
        /// <summary>
        /// 获取格网表格中的格网
        /// </summary>
        /// <returns></returns>
        private static ObjectId[] TKget()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            TypedValue[] filList = new TypedValue[1]
            {
                new TypedValue((int)DxfCode.LayerName, tklayer),//设定图层为过滤条件
            };
            SelectionFilter sF = new SelectionFilter(filList);
            PromptSelectionResult result = ed.SelectAll(sF);//过滤图层
            SelectionSet sSet1 = result.Value;
            ObjectId[] ptCor = new ObjectId[0];
            // result.Value is used only on OK; any other status returns the empty array.
            if (result.Status == PromptStatus.OK)
            {
                ptCor = sSet1.GetObjectIds();
            }

            return ptCor;
        }
        //放大到指定范围
        public static void ZoomToExtent(Extents3d extent)
        {
            try
            {
                Point3d min = extent.MinPoint;
                Point3d max = extent.MaxPoint;
                Document acDoc = Application.DocumentManager.MdiActiveDocument;
                Database db = acDoc.Database;
                Editor ed = acDoc.Editor;

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    using (ViewTableRecord view = ed.GetCurrentView())
                    {
                        // Extents from (0,0) to (100,50) give width 100, height 50 and centre
                        // (50,25). The view fits the box exactly, with no margin.
                        view.Height = Math.Abs(min.Y - max.Y);
                        view.Width = Math.Abs(min.X - max.X);
                        view.CenterPoint = new Point2d((min.X + max.X) / 2, (min.Y + max.Y) / 2);
                        ed.SetCurrentView(view);
                    }
                    tr.Commit();
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
