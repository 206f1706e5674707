/*
 * Finds the stretches where two polylines on jqxlayer with neighbouring heights come too close
 * together, then cuts the sqxlayer polylines that lie between them in each stretch. ccls first
 * collects the jqxlayer polylines with a non-zero elevation and sorts them by elevation rounded to
 * one decimal. For each one it picks a partner exactly eledvalue higher, choosing by how close
 * their start and end points are. It then walks the lower line's vertices to find runs where the
 * partner is nearer than scalelen. Inside each run, sqxlayer polylines with heights strictly
 * between the pair are split; short or enclosed pieces are gathered and finally added in red on a
 * CJSQX layer. The static settings are shared, and they must be assigned before ccls runs, because
 * nothing here sets them.
 */
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using GrxCAD.Colors;
using System;
using System.Collections.Generic;

namespace MireBex
{
   /// <summary>
   /// Every setting is a static field, so all instances share one set of values; ccls only reads
   /// them.
   /// </summary>
   class CutContourLine
    {
        /// <summary>
        /// Used three ways: as the layer filter for the polylines that get split, as the layer
        /// given to every kept piece, and as the current layer while splitting happens.
        /// </summary>
        public static string sqxlayer;//首曲线图层
        /// <summary>
        /// Read only by the first whole-drawing selection, which collects the polylines that are
        /// paired by height.
        /// </summary>
        public static string jqxlayer;//计曲线图层
        /// <summary>
        /// Used only in the open-line test below: a piece whose start-to-end distance is not above
        /// 1.5 * mapscale is cut. For example, 1000 gives a limit of 1500 drawing units.
        /// </summary>
        public static int mapscale;//比例尺
        /// <summary>
        /// Used twice: a vertex counts as near when its partner is closer than this, and a piece of
        /// a closed line is cut when the pair is closer than this around its middle vertex.
        /// </summary>
        public static double scalelen;//修改距离
        /// <summary>
        /// A near run is processed only when its first and last vertices are more than this far
        /// apart in XY.
        /// </summary>
        public static double lenIgnore;//等高线长度限制，根据比例尺而定
        /// <summary>
        /// The partner line must round to exactly elev + eledvalue; there is no tolerance on this
        /// match.
        /// </summary>
        public static double eledvalue;//等高线高程差
        /// <summary>
        /// Runs in three stages. One transaction gathers the jqxlayer polylines. Then one
        /// transaction per near run splits the sqxlayer lines and commits, so later runs select the
        /// new pieces. Last, one transaction adds every cut piece to CJSQX. The current layer is
        /// changed as a side effect.
        /// </summary>
        public void ccls()
        {
           
            // Locks the active document for the whole run, because the edits below are made
            // outside a command's own context. The lock is released in the finally below, on every
            // path.
            DocumentLock doclock = Application.DocumentManager.MdiActiveDocument.LockDocument();//锁定

            // The document is read after the lock is taken, so the edits below act on the same
            // active document that was locked.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            // The try covers every stage, so the lock is released in finally on each early return
            // and on any exception, such as one thrown by the Polyline2d split.
            try
            {
            LayerTable ltb = null;
            Boolean isReady = true;

            // The collected entities are used after their transaction has ended, for reading
            // elevations, vertices and closest points.
            List<Entity> jqxlist = new List<Entity>();
            List<Entity> sqxlist = new List<Entity>();
            // Holds the cut pieces. They stay outside the database until the last transaction
            // appends them.
            List<Entity> recordent = new List<Entity>();

            using (Transaction trans = doc.TransactionManager.StartTransaction())
            {
                //读取两个图层中的等高线
                if (isReady)
                {
                    //定义过滤类型
                    TypedValue[] tyep0 = new TypedValue[1];
                    TypedValue[] tyep1 = new TypedValue[1];
                    // Each filter has a single layer-name condition, so SelectAll returns entities
                    // of any type on that layer; the type checks happen in the loops.
                    tyep0.SetValue(new TypedValue((int)(DxfCode.LayerName), jqxlayer), 0);
                    tyep1.SetValue(new TypedValue((int)(DxfCode.LayerName), sqxlayer), 0);

                    SelectionFilter filter0 = new SelectionFilter(tyep0);
                    SelectionFilter filter1 = new SelectionFilter(tyep1);

                    // SelectAll searches the whole drawing, not just the current view.
                    PromptSelectionResult ss0 = doc.Editor.SelectAll(filter0);
                    PromptSelectionResult ss1 = doc.Editor.SelectAll(filter1);
                    //选中集
                    if (ss0.Status == PromptStatus.OK && ss1.Status == PromptStatus.OK)
                    {
                        BlockTable blockTable;
                        blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        BlockTableRecord blockTableRecord;
                        blockTableRecord = trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                        SelectionSet jqxsSet = ss0.Value;
                        SelectionSet sqxsSet = ss1.Value;

                        foreach (ObjectId objId in jqxsSet.GetObjectIds())
                        {
                            Entity tmp;
                            // Opened with openErased set to true.
                            tmp = trans.GetObject(objId, OpenMode.ForRead, true) as Entity;

                            if (tmp is Polyline)
                            {
                                Polyline temppl = tmp as Polyline;
                                // A polyline with an elevation of exactly 0 is never paired. Any
                                // entity that is neither a Polyline nor a Polyline2d is ignored.
                                if (temppl.Elevation != 0)
                                {
                                    jqxlist.Add(tmp);
                                }
                            }
                            else if (tmp is Polyline2d)
                            {
                                Polyline2d temppl2d = tmp as Polyline2d;
                                if (temppl2d.Elevation != 0)
                                {
                                    jqxlist.Add(tmp);
                                }
                            }
                        }

                        foreach (ObjectId objId in sqxsSet.GetObjectIds())
                        {
                            Entity tmp;
                            tmp = trans.GetObject(objId, OpenMode.ForWrite, true) as Entity;

                            if (tmp is Polyline)
                            {
                                Polyline temppl = tmp as Polyline;
                                if (temppl.Elevation != 0)
                                {
                                    sqxlist.Add(tmp);
                                }
                            }
                            else if (tmp is Polyline2d)
                            {
                                Polyline2d temppl2d = tmp as Polyline2d;
                                if (temppl2d.Elevation != 0)
                                {
                                    sqxlist.Add(tmp);
                                }
                            }
                        }
                    }
                    else
                        doc.Editor.WriteMessage("没有选择到任何实体\r\n");

                    // This message is printed whether or not the selection succeeded.
                    doc.Editor.WriteMessage("程序开始运行\r\n.........\r\n......\r\n...\r\n");

                    trans.Commit();
                    trans.Dispose();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请选择相应的每一个参数！", "警告");
                    return;
                }
            }

            // With no usable jqxlayer lines, the return still runs the finally, but the closing
            // message at the end is not printed.
            if (jqxlist.Count > 0)
            {
                // The ascending sort lets the partner search below stop at the first elevation
                // above its target.
                jqxlist.Sort(CompareDGXByElevation);
                // The highest line has no partner above it, so the loop stops one entry early. A
                // list with a single entry never enters the loop.
                for (int i = 0; i < jqxlist.Count - 1; i++)
                {
                    // For a polyline, GetStretchPoints fills pts with its vertices; these are the
                    // points walked in the run search.
                    Point3dCollection pts = new Point3dCollection();
                    Entity jqx = jqxlist[i];
                    double elev = 0;
                    Point2d minpt = new Point2d();
                    Point2d maxpt = new Point2d();

                    if (jqx is Polyline)
                    {
                        Polyline temppl = jqx as Polyline;
                        minpt = new Point2d(temppl.StartPoint.X, temppl.StartPoint.Y);
                        maxpt = new Point2d(temppl.EndPoint.X, temppl.EndPoint.Y);
                        // Rounds the elevation by formatting and then parsing with the same
                        // culture. For example, 123.456 gives "123.5", which gives 123.5.
                        elev = Convert.ToDouble(temppl.Elevation.ToString("f1"));
                        temppl.GetStretchPoints(pts);

                    }
                    else if (jqx is Polyline2d)
                    {
                        Polyline2d temppl = jqx as Polyline2d;
                        minpt = new Point2d(temppl.StartPoint.X, temppl.StartPoint.Y);
                        maxpt = new Point2d(temppl.EndPoint.X, temppl.EndPoint.Y);
                        elev = Convert.ToDouble(temppl.Elevation.ToString("f1"));
                        temppl.GetStretchPoints(pts);
                    }

                    // The scan starts at index 1, not at i + 1. Lower entries read on the way fail
                    // the exact-height test, and the loop ends after reading an elevation above
                    // the target or reaching the list end.
                    int j = 1;
                    Entity closer = null;

                    double curelev = 0;
                    double tmin = 0;
                    double tmax = 0;
                    Point2d minpos = new Point2d();
                    Point2d maxpos = new Point2d();
                    // These large starting values make sure the first matching candidate is always
                    // taken.
                    double diffmin = 9999999;
                    double diffmax = 9999999;

                    //找到相邻等高线
                    while (tmax <= elev + eledvalue)
                    {
                        Entity tmpjqx = jqxlist[j];
                        if (tmpjqx is Polyline)
                        {
                            Polyline temppl = tmpjqx as Polyline;
                            tmax = Convert.ToDouble(temppl.Elevation.ToString("f1"));
                            if (tmax == elev + eledvalue)
                            {
                                minpos = new Point2d(temppl.StartPoint.X, temppl.StartPoint.Y);
                                maxpos = new Point2d(temppl.EndPoint.X, temppl.EndPoint.Y);
                                double tdiff = minpt.GetDistanceTo(minpos);
                                double tdiff1 = maxpt.GetDistanceTo(maxpos);
                                // All three branches assign the same values, so a candidate
                                // replaces the stored one when either its start-to-start or its
                                // end-to-end distance is smaller. For example, stored (10, 50) and
                                // candidate (20, 30) gives (20, 30), because 30 < 50.
                                if (diffmin > tdiff && diffmax > tdiff1)
                                {
                                    diffmin = tdiff;
                                    diffmax = tdiff1;
                                    closer = tmpjqx;
                                    curelev = tmax;
                                }
                                else if (diffmin > tdiff)
                                {
                                    diffmin = tdiff;
                                    diffmax = tdiff1;
                                    closer = tmpjqx;
                                    curelev = tmax;
                                }
                                else if (diffmax > tdiff1)
                                {
                                    diffmin = tdiff;
                                    diffmax = tdiff1;
                                    closer = tmpjqx;
                                    curelev = tmax;
                                }
                            }
                        }
                        else if (tmpjqx is Polyline2d)
                        {
                            Polyline2d temppl = tmpjqx as Polyline2d;
                            tmax = Convert.ToDouble(temppl.Elevation.ToString("f1"));
                            if (tmax == elev + eledvalue)
                            {
                                minpos = new Point2d(temppl.StartPoint.X, temppl.StartPoint.Y);
                                maxpos = new Point2d(temppl.EndPoint.X, temppl.EndPoint.Y);
                                double tdiff = minpt.GetDistanceTo(minpos);
                                double tdiff1 = maxpt.GetDistanceTo(maxpos);
                                if (diffmin > tdiff && diffmax > tdiff1)
                                {
                                    diffmin = tdiff;
                                    diffmax = tdiff1;
                                    closer = tmpjqx;
                                    curelev = tmax;
                                }
                                else if (diffmin > tdiff)
                                {
                                    diffmin = tdiff;
                                    diffmax = tdiff1;
                                    closer = tmpjqx;
                                    curelev = tmax;
                                }
                                else if (diffmax > tdiff1)
                                {
                                    diffmin = tdiff;
                                    diffmax = tdiff1;
                                    closer = tmpjqx;
                                    curelev = tmax;
                                }
                            }
                        }
                        j++;
                        if (j > jqxlist.Count - 1)
                            break;
                    }

                    //分割角点
                    Point3dCollection ptcollect = new Point3dCollection();
                    // Set when the current run of near vertices ends, which triggers processing of
                    // the collected run.
                    Boolean flag = false;
                    //从绘制的线中剔除所有要删除的线
                    if (closer != null)
                    {
                        int k = 0;
                        while (k < pts.Count)
                        {
                            Point3d pt = pts[k];
                            Point3d p = new Point3d();
                            //获得所绘制线离其距离最近的最大最小等高线 求得其交点构建封闭线
                            p = GetClosestPoint(pt, closer);
                            Point2d curpt = new Point2d(pt.X, pt.Y);
                            Point2d tarpt = new Point2d(p.X, p.Y);
                            double dis = curpt.GetDistanceTo(tarpt);
                            if (dis < scalelen)
                            {
                                // Reaching the last vertex ends the run without adding that
                                // vertex, so the last vertex never belongs to a run.
                                if (k == pts.Count - 1)
                                {
                                    flag = true;
                                }
                                else
                                {
                                    ptcollect.Add(pt);
                                    ptcollect.Add(p);
                                }
                            }
                            else
                            {
                                // A far vertex ends the run and is itself left out, so a run is
                                // only made of consecutive near vertices.
                                flag = true;
                            }
                            if (flag)
                            {
                                if (ptcollect.Count > 0)
                                {
                                    //对于每个分段判断其与最大等高线的两个端点距离不能太近
                                    if (ptcollect.Count > 3)
                                    {
                                        Point3d firstpt = new Point3d();
                                        Point3d sendpt = new Point3d();
                                        Point3d thdpt = new Point3d();
                                        Point3d end = new Point3d();
                                        // firstpt and thdpt are the first and last lower-line
                                        // vertices of the run; sendpt and end are their
                                        // projections on closer.
                                        firstpt = ptcollect[0];
                                        sendpt = ptcollect[1];
                                        thdpt = ptcollect[ptcollect.Count - 2];
                                        end = ptcollect[ptcollect.Count - 1];

                                        Point3dCollection tmp = new Point3dCollection();
                                        tmp.Add(firstpt);
                                        tmp.Add(sendpt);
                                        tmp.Add(thdpt);
                                        tmp.Add(end);

                                        //提取出分割后的一段线
                                        //分割出的线的两端要不与最近等高线的端点距离增大  要不等于分割出的线的两端
                                        Point2d pp = new Point2d(firstpt.X, firstpt.Y);
                                        Point2d ppp = new Point2d(thdpt.X, thdpt.Y);
                                        // For example, with lenIgnore 20 and the first and last
                                        // vertices 15 apart, the run is skipped and no splitting
                                        // happens.
                                        if (pp.GetDistanceTo(ppp) > lenIgnore)
                                        {
                                            //确定裁剪范围
                                            
                                            double xmin = 9999999999;
                                            double xmax = -9999999999;
                                            double ymin = 9999999999;
                                            double ymax = -9999999999;

                                            foreach (Point3d p3 in ptcollect)
                                            {
                                                if (xmin >= p3.X)
                                                    xmin = p3.X;
                                                if (xmax < p3.X)
                                                    xmax = p3.X;
                                                if (ymin >= p3.Y)
                                                    ymin = p3.Y;
                                                if (ymax < p3.Y)
                                                    ymax = p3.Y;
                                            }
                                            if (xmin > xmax)
                                            {
                                                double temp = 0;
                                                temp = xmin;
                                                xmin = xmax;
                                                xmax = temp;
                                            }
                                            if (ymin > ymax)
                                            {
                                                double temp = 0;
                                                temp = ymin;
                                                ymin = ymax;
                                                ymax = temp;
                                            }
                                            //设置当前视图
                                            ViewTableRecord Vtr = new ViewTableRecord();
                                            Vtr.CenterPoint = new Point2d(xmin + (xmax - xmin) / 2, ymin + (ymax - ymin) / 2);//设定视图中心点
                                            Vtr.ViewDirection = new Vector3d(0, 0, 1); 
                                            Vtr.Height = ymax - ymin + 100;
                                            Vtr.Width = xmax - xmin + 100; 
                                            doc.Editor.SetCurrentView(Vtr);

                                            string msg = "";
                                           
                                            TypedValue[] tyep0 = new TypedValue[1];
                                            tyep0.SetValue(new TypedValue((int)(DxfCode.LayerName), sqxlayer), 0);
                                            SelectionFilter filter0 = new SelectionFilter(tyep0);
                                            //选中串线
                                            PromptSelectionResult psr = doc.Editor.SelectCrossingWindow(new Point3d(xmin, ymin, 0), new Point3d(xmax, ymax, 0), filter0);
                                            if (psr.Status == PromptStatus.OK)
                                            {
                                                SelectionSet sset = psr.Value;
                                                // One transaction per run. Committing it makes this
                                                // run's pieces and erasures visible to the next
                                                // run's selection.
                                                using (Transaction transaction = doc.TransactionManager.StartTransaction())//方式启动新事务
                                                {
                                                    BlockTable blockTable;
                                                    blockTable = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                                                    BlockTableRecord blockTableRecord;
                                                    blockTableRecord = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                                                    ltb = transaction.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;

                                                    // Makes sqxlayer the current layer. Every layer name
                                                    // is compared, and the change is not undone
                                                    // afterwards.
                                                    foreach (ObjectId bjId in ltb)
                                                    {
                                                        LayerTableRecord ltr = transaction.GetObject(bjId, OpenMode.ForWrite) as LayerTableRecord;
                                                        if (ltr.Name == sqxlayer)
                                                            db.Clayer = bjId;
                                                    }

                                                    foreach (ObjectId objId in sset.GetObjectIds())
                                                    {
                                                        Entity tmpCurve;
                                                        tmpCurve = transaction.GetObject(objId, OpenMode.ForWrite) as Entity;

                                                        if (tmpCurve is Polyline)
                                                        {
                                                            Polyline temppl = tmpCurve as Polyline;
                                                            // Only lines strictly between the pair are split.
                                                            // For example, with elev 100 and curelev 105, lines
                                                            // at 100.1 to 104.9 qualify, while those at 100 or
                                                            // 105 stay untouched.
                                                            if (Convert.ToDouble(temppl.Elevation.ToString("f1")) > elev && Convert.ToDouble(temppl.Elevation.ToString("f1")) < curelev)
                                                            {
                                                                Point3dCollection ptcollect1 = new Point3dCollection();
                                                                Point3dCollection ptcollect2 = new Point3dCollection();

                                                                //先判断当前线是否被分割点穿过，若穿过则紧邻部分删除
                                                                Point3d pt1 = temppl.GetClosestPointTo(firstpt, false);
                                                                Point3d pt2 = temppl.GetClosestPointTo(thdpt, false);

                                                                // A split point at the origin, or at either end of
                                                                // the line, is not used, since splitting at an end
                                                                // gives no new piece.
                                                                if (pt1 != new Point3d())
                                                                {
                                                                    if (pt1 != temppl.StartPoint && pt1 != temppl.EndPoint)
                                                                        ptcollect1.Add(pt1);
                                                                }
                                                                if (pt2 != new Point3d())
                                                                {
                                                                    if (pt2 != temppl.StartPoint && pt2 != temppl.EndPoint)
                                                                        ptcollect1.Add(pt2);
                                                                }
                                                                msg = msg + temppl.StartPoint.X.ToString() + "," + temppl.StartPoint.Y.ToString() + "," + temppl.StartPoint.Z.ToString() + "!" +
                                                                    temppl.EndPoint.X.ToString() + "," + temppl.EndPoint.Y.ToString() + "," + temppl.EndPoint.Z.ToString() + "\r\n";
                                                                msg = msg + pt1.X.ToString() + "@" + pt1.Y.ToString() + "@" + pt1.Z.ToString() + "!" + pt2.X.ToString() + "@" + pt2.Y.ToString() + "@" + pt2.Z.ToString() + "\r\n";

                                                                //判断交点所在的线段是否被分开处理
                                                                if (ptcollect1.Count > 0)
                                                                {
                                                                    // ptcollect2 holds the same points in reverse order:
                                                                    // with two points, pt2 then pt1.
                                                                    for (int m = 0; m < ptcollect1.Count; m++)
                                                                    {
                                                                        ptcollect2.Add(ptcollect1[ptcollect1.Count - 1 - m]);
                                                                    }

                                                                    DBObjectCollection collect = null;
                                                                    DBObjectCollection collect1 = null;
                                                                    // A failing split is swallowed and leaves its
                                                                    // collection null.
                                                                    try
                                                                    {
                                                                        collect = temppl.GetSplitCurves(ptcollect1);
                                                                    }
                                                                    catch { }
                                                                    try
                                                                    {
                                                                        collect1 = temppl.GetSplitCurves(ptcollect2);
                                                                    }
                                                                    catch { }

                                                                    DBObjectCollection lost = collect1;//未采用的一组分割结果不入库，须释放
                                                                    // The first order is kept unless it is null or the
                                                                    // reversed order gave more pieces. For example, 2
                                                                    // pieces against 3 picks the reversed result.
                                                                    if (collect == null || (collect1 != null && collect1.Count > collect.Count))
                                                                    {
                                                                        lost = collect;
                                                                        collect = collect1;
                                                                    }
                                                                    if (lost != null)
                                                                    {
                                                                        foreach (DBObject lostobj in lost)
                                                                            lostobj.Dispose();
                                                                    }

                                                                    // Moves on to the next selected entity. The original
                                                                    // line stays whole and is not erased.
                                                                    if (collect == null || collect.Count < 1)
                                                                    {
                                                                        continue;
                                                                    }

                                                                    // For a closed line, each piece is judged by how
                                                                    // wide the pair's gap is around that piece's middle
                                                                    // vertex.
                                                                    if (temppl.Closed)
                                                                    {
                                                                        foreach (DBObject dbobj in collect)
                                                                        {
                                                                            Polyline teppl = dbobj as Polyline;
                                                                            Point3dCollection tpts = new Point3dCollection();
                                                                            teppl.GetStretchPoints(tpts);
                                                                            // Takes the middle vertex by integer division: 5
                                                                            // vertices give index 2, and 4 give index 2 as well.
                                                                            Point3d ptss = tpts[tpts.Count / 2];
                                                                            Point2d ppa = new Point2d();
                                                                            Point2d ppb = new Point2d();
                                                                            if (jqx is Polyline)
                                                                            {
                                                                                Polyline tmppl = jqx as Polyline;
                                                                                Point3d jqxpt = tmppl.GetClosestPointTo(ptss, false);
                                                                                ppa = new Point2d(jqxpt.X, jqxpt.Y);
                                                                            }
                                                                            else if (jqx is Polyline2d)
                                                                            {
                                                                                Polyline2d tmppl = jqx as Polyline2d;
                                                                                Point3d jqxpt = tmppl.GetClosestPointTo(ptss, false);
                                                                                ppa = new Point2d(jqxpt.X, jqxpt.Y);
                                                                            }
                                                                            if (closer is Polyline)
                                                                            {
                                                                                Polyline tmppl = closer as Polyline;
                                                                                Point3d jqxpt = tmppl.GetClosestPointTo(ptss, false);
                                                                                ppb = new Point2d(jqxpt.X, jqxpt.Y);
                                                                            }
                                                                            else if (closer is Polyline2d)
                                                                            {
                                                                                Polyline2d tmppl = closer as Polyline2d;
                                                                                Point3d jqxpt = tmppl.GetClosestPointTo(ptss, false);
                                                                                ppb = new Point2d(jqxpt.X, jqxpt.Y);
                                                                            }

                                                                            double length = 9999;
                                                                            // If either closest point lands exactly on the
                                                                            // origin, length stays 9999, so the piece is kept
                                                                            // unless scalelen exceeds 9999.
                                                                            if (ppa != new Point2d() && ppb != new Point2d())
                                                                            {
                                                                                length = ppa.GetDistanceTo(ppb);
                                                                            }
                                                                            //小于修剪距离直接删除
                                                                            if (length < scalelen)
                                                                            {
                                                                                recordent.Add(teppl);
                                                                            }
                                                                            else
                                                                            {
                                                                                //将结果写入块表记录(模型空间）
                                                                                blockTableRecord.AppendEntity(teppl);
                                                                                teppl.Layer = sqxlayer;
                                                                                transaction.AddNewlyCreatedDBObject(teppl, true);
                                                                            }
                                                                        }

                                                                    }
                                                                    else
                                                                    {
                                                                        // For an open line, the test uses the straight
                                                                        // distance between a piece's ends, not its length
                                                                        // along the curve.
                                                                        foreach (DBObject dbobj in collect)
                                                                        {
                                                                            Polyline teppl = dbobj as Polyline;
                                                                            Point2d tmppta = new Point2d(teppl.StartPoint.X, teppl.StartPoint.Y );
                                                                            Point2d tmpptb = new Point2d(teppl.EndPoint.X, teppl.EndPoint.Y);
                                                                            double dist = tmppta.GetDistanceTo(tmpptb);
                                                                            //小于一定距离直接删除
                                                                            if (dist > 1.5 * mapscale)
                                                                            {
                                                                                // A long piece whose two ends are both split points
                                                                                // is the stretch between them, so it is cut; the
                                                                                // outer pieces are kept. The points are compared for
                                                                                // exact equality.
                                                                                if ((pt1 == teppl.StartPoint || pt1 == teppl.EndPoint) && (pt2 == teppl.StartPoint || pt2 == teppl.EndPoint))
                                                                                {
                                                                                    recordent.Add(teppl);
                                                                                }
                                                                                else
                                                                                {
                                                                                    blockTableRecord.AppendEntity(teppl);
                                                                                    teppl.Layer = sqxlayer;
                                                                                    transaction.AddNewlyCreatedDBObject(teppl, true);
                                                                                }
                                                                            }
                                                                            else
                                                                                recordent.Add(teppl);
                                                                        }
                                                                    }

                                                                    // The original is erased only after its pieces have
                                                                    // been added or collected, so the pieces replace it.
                                                                    tmpCurve.Erase(true);
                                                                }


                                                            }
                                                        }
                                                        else if (tmpCurve is Polyline2d)
                                                        {
                                                            Polyline2d temppl = tmpCurve as Polyline2d;
                                                            if (Convert.ToDouble(temppl.Elevation.ToString("f1")) > elev && Convert.ToDouble(temppl.Elevation.ToString("f1")) < curelev)
                                                            {
                                                                Point3dCollection ptcollect1 = new Point3dCollection();

                                                                Point3d pt1 = temppl.GetClosestPointTo(firstpt, false);
                                                                Point3d pt2 = temppl.GetClosestPointTo(thdpt, false);

                                                                if (pt1 != new Point3d())
                                                                {
                                                                    if (pt1 != temppl.StartPoint && pt1 != temppl.EndPoint)
                                                                        ptcollect1.Add(pt1);
                                                                }
                                                                if (pt2 != new Point3d())
                                                                {
                                                                    if (pt2 != temppl.StartPoint && pt2 != temppl.EndPoint)
                                                                        ptcollect1.Add(pt2);
                                                                }

                                                                //判断交点所在的线段是否被分开处理
                                                                if (ptcollect1.Count > 0)
                                                                {
                                                                    Polyline tmppl = new Polyline();
                                                                    Point3dCollection pts2 = new Point3dCollection();

                                                                    temppl.GetStretchPoints(pts2);

                                                                    //按交点切断分割曲线
                                                                    DBObjectCollection collect = temppl.GetSplitCurves(ptcollect1);

                                                                    if (collect.Count > 0)
                                                                    {
                                                                        foreach (DBObject dbobj in collect)
                                                                        {
                                                                            Polyline2d teppl = dbobj as Polyline2d;
                                                                            Point2d tmppta = new Point2d(teppl.StartPoint.X, teppl.StartPoint.Y);
                                                                            Point2d tmpptb = new Point2d(teppl.EndPoint.X, teppl.EndPoint.Y);
                                                                            double dist = tmppta.GetDistanceTo(tmpptb);
                                                                            //小于一定距离直接删除
                                                                            if (dist > 1.5 * mapscale)
                                                                            {
                                                                                // A long piece is collected only when it holds both
                                                                                // split points as its ends; every other long piece is
                                                                                // kept on sqxlayer, as in the Polyline branch.
                                                                                if (teppl.GetClosestPointTo(pt1, false) == pt1 && teppl.GetClosestPointTo(pt2, false) == pt2
                                                                                    && (pt1 == teppl.StartPoint || pt1 == teppl.EndPoint) && (pt2 == teppl.StartPoint || pt2 == teppl.EndPoint))
                                                                                    {
                                                                                        recordent.Add(teppl);
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        blockTableRecord.AppendEntity(teppl);
                                                                                        teppl.Layer = sqxlayer;
                                                                                        transaction.AddNewlyCreatedDBObject(teppl, true);
                                                                                    }
                                                                            }
                                                                            else
                                                                                recordent.Add(teppl);

                                                                        }
                                                                    }
                                                                    tmpCurve.Erase(true);
                                                                }


                                                            }
                                                        }
                                                    }

                                                    transaction.Commit();//只commit被更新的部分，transaction.Dispost()会处理余下的部分
                                                    transaction.Dispose();//dispose释放transaction
                                                }//transaction执行完毕
                                            }

                                        }
                                    }
                                    // Starts an empty collection for the next run.
                                    ptcollect.Clear();
                                    ptcollect = new Point3dCollection();
                                }
                                // The flag is cleared even when the run was empty, so the next
                                // near vertex starts a new run.
                                flag = false;
                            }

                            k++;
                        }
                    }
                }
            }
            else
                return;

            // Pieces cut across all runs are added in one final transaction.
            if (recordent.Count > 0)
            {
                using (Transaction transaction = doc.TransactionManager.StartTransaction())//方式启动新事务
                {
                    BlockTable blockTable;
                    blockTable = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord blockTableRecord;
                    blockTableRecord = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    ltb = transaction.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;
                    // CJSQX is created with default properties when it is missing, and it becomes
                    // the current layer in both cases.
                    if (!ltb.Has("CJSQX"))
                    {
                        LayerTableRecord ltr = new LayerTableRecord();
                        ltr.Name = "CJSQX";
                        ObjectId id = ltb.Add(ltr);
                        transaction.AddNewlyCreatedDBObject(ltr, true);
                        db.Clayer = id;
                    }
                    else
                    {
                        foreach (ObjectId bjId in ltb)
                        {
                            LayerTableRecord ltr = transaction.GetObject(bjId, OpenMode.ForWrite) as LayerTableRecord;
                            if (ltr.Name == "CJSQX")
                                db.Clayer = bjId;
                        }
                    }


                    // These pieces came from GetSplitCurves and were never appended, so this is
                    // where they first enter the drawing. Red is set on each entity, overriding
                    // the layer colour.
                    foreach (Entity en in recordent)
                    {
                        en.Color = Color.FromColor(System.Drawing.Color.Red);
                        blockTableRecord.AppendEntity(en);
                        en.Layer = "CJSQX";
                        transaction.AddNewlyCreatedDBObject(en, true);
                    }
                    doc.Editor.WriteMessage("已完成裁剪\r\n裁剪掉的等高线都放在CJSQX图层中\r\n");
                    transaction.Commit();//只commit被更新的部分，transaction.Dispost()会处理余下的部分
                    transaction.Dispose();//dispose释放transaction
                }
            }
            }
            finally
            {
                doclock.Dispose();
            }
            // Printed after the lock is released. It is skipped by the early returns and by an
            // exception.
            doc.Editor.WriteMessage("程序运行结束");
        }

        /// <summary>
        /// 基于海拔高度排序
        /// </summary>
        /// <param name="en1"></param>
        /// <param name="en2"></param>
        /// <returns></returns>
        public static int CompareDGXByElevation(Entity en1, Entity en2)
        {
            // Both elevations are rounded to one decimal before comparing, so 100.04 and 99.96
            // both become 100.0 and compare equal.
            double elevation1 = 0;
            double elevation2 = 0;
            if (en1 is Polyline)
            {
                Polyline pl1 = en1 as Polyline;
                elevation1 = Convert.ToDouble(pl1.Elevation.ToString("f1"));
            }
            else
            {
                // Any entity that is not a Polyline is treated as a Polyline2d; for other types
                // the cast gives null and reading Elevation throws. jqxlist only holds these two
                // types.
                Polyline2d pl2d1 = en1 as Polyline2d;
                elevation1 = Convert.ToDouble(pl2d1.Elevation.ToString("f1"));
            }
            if (en2 is Polyline)
            {
                Polyline pl2 = en2 as Polyline;
                elevation2 = Convert.ToDouble(pl2.Elevation.ToString("f1"));
            }
            else
            {
                Polyline2d pl2d2 = en2 as Polyline2d;
                elevation2 = Convert.ToDouble(pl2d2.Elevation.ToString("f1"));
            }

            return elevation1.CompareTo(elevation2);
        }

        /// <summary>
        /// 得到交点
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="enpl"></param>
        /// <returns></returns>
        public static Point3d GetClosestPoint(Point3d pt, Entity enpl)
        {
            // Passing true extends the curve, so a point beyond an end gets its closest point on
            // the prolongation rather than the end point. Entities that are not a Polyline are
            // treated as a Polyline2d.
            if (enpl is Polyline)
            {
                Polyline temppl = enpl as Polyline;
                return temppl.GetClosestPointTo(pt, true);
            }
            else
            {
                Polyline2d temppl2d = enpl as Polyline2d;
                return temppl2d.GetClosestPointTo(pt, true);
            }
        }



    }
}
