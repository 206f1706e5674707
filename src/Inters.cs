/*
 * Finds where lightweight polylines on the layers named by jqx and sqx cross, and marks each
 * crossing with a circle on a marker layer. SelfInts checks each polyline against itself, segment
 * by segment, through SelfIntersectDetect. Ints checks every pair of polylines through
 * EachIntersect. Both first pass the selection through MovebyBlock, which replaces the polylines
 * with exploded copies shifted so the first polyline's start point sits at the origin. They append
 * those copies, find and mark the crossings there, then call MovebyBlock again on the copies and
 * circles to shift everything back, and send the results to the bottom of the draw order.
 */
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using GrxCAD.GraphicsInterface;
using System;
using System.Collections.Generic;
using Application = GrxCAD.ApplicationServices.Application;
using BlockTable = GrxCAD.DatabaseServices.BlockTable;
using BlockTableRecord = GrxCAD.DatabaseServices.BlockTableRecord;
using Circle = GrxCAD.DatabaseServices.Circle;
using Database = GrxCAD.DatabaseServices.Database;
using Document = GrxCAD.ApplicationServices.Document;
using DrawOrderTable = GrxCAD.DatabaseServices.DrawOrderTable;
using Entity = GrxCAD.DatabaseServices.Entity;
using LayerTable = GrxCAD.DatabaseServices.LayerTable;
using LayerTableRecord = GrxCAD.DatabaseServices.LayerTableRecord;
using Line = GrxCAD.DatabaseServices.Line;
using Matrix3d = GrxCAD.Geometry.Matrix3d;
using Point3d = GrxCAD.Geometry.Point3d;
using Point3dCollection = GrxCAD.Geometry.Point3dCollection;
using Polyline = GrxCAD.DatabaseServices.Polyline;
using PromptSelectionResult = GrxCAD.EditorInput.PromptSelectionResult;
using SelectionFilter = GrxCAD.EditorInput.SelectionFilter;
using SelectionSet = GrxCAD.EditorInput.SelectionSet;
using Vector3d = GrxCAD.Geometry.Vector3d;

namespace MireBex
{
    /// <summary>
    /// Settings shared by both commands live in static fields, so blc, jqx and sqx must be assigned
    /// before SelfInts or Ints runs; instances carry no state of their own.
    /// </summary>
    internal class Inters
    {
        /// <summary>
        /// Sets the mark size: the circle radius is 4 * blc / 1000, so blc = 500 gives a radius of
        /// 2.0 drawing units.
        /// </summary>
        public static int blc;
        /// <summary>
        /// One of the two layer names whose polylines can be selected; it is joined with sqx as
        /// "jqx,sqx" in the selection filter.
        /// </summary>
        public static string jqx;
        public static string sqx;
        /// <summary>
        /// Marks every point where a selected polyline crosses itself and reports the total count.
        /// Each polyline is tested only against itself; crossings between different polylines are
        /// left to Ints.
        /// </summary>
        public void SelfInts()
        {
            // The 1000.0 literal makes this a floating-point division, so blc = 250 gives 1.0
            // rather than being truncated.
            double radius = 4 * blc / 1000.0;
            string idcode = jqx + "," + sqx;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor edt = Application.DocumentManager.MdiActiveDocument.Editor;
            // Only LWPOLYLINE entities can be picked; the comma in the layer-name value lists two
            // layers, so a polyline on either one passes the filter.
            TypedValue[] filList = new TypedValue[2] { new TypedValue((int)DxfCode.LayerName, idcode), new TypedValue((int)DxfCode.Start, "LWPOLYLINE") };
            SelectionFilter filter = new SelectionFilter(filList);
            PromptSelectionResult Results = edt.GetSelection(filter);
            // A cancelled or failed pick leaves the drawing unchanged and writes no message.
            if (Results.Status == PromptStatus.OK)
            {
                Point3dCollection intersectpt = new Point3dCollection();
                int intNum = 0;
                SelectionSet ss = Results.Value;
                if (ss == null)
                {
                    return;
                }   //无选中返回
                #region 图层分类
                LayerControl lyctl = new LayerControl();
                string name = "线自相交点";
                if (!lyctl.haslayername(name))
                {
                    // The marker layer gets colour (255,0,255) when it is first created; an
                    // existing layer keeps its colour and is only brought to the front.
                    colorgb myColor = new colorgb(255, 0, 255);
                    lyctl.creatlayer(name, myColor); //新建一个图层
                    lyctl.movelayertofront(name);//保持创建图层置顶
                }
                else lyctl.movelayertofront(name);
                #endregion
                var idcoll = new ObjectIdCollection(ss.GetObjectIds());
                var polylist = new ObjectIdCollection();
                var checkcoll = new ObjectIdCollection();
                // Passing the origin as MoveToPt shifts the first selected polyline's start point
                // to (0,0,0); SelfPt receives its former position so the second MovebyBlock call
                // can move it back.
                var nullp = new Point3d(0, 0, 0);
                Point3d SelfPt;
                var coll = MovebyBlock(idcoll, out SelfPt, nullp);
                // The exploded copies are not in the database yet, so each is appended to model
                // space in its own transaction and its new id recorded for reading back below.
                foreach (Polyline pl in coll)
                {
                    DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                    using (Transaction myTrans = db.TransactionManager.StartTransaction())
                    {
                        // Open the block table for write
                        BlockTable myBlockTable;
                        myBlockTable = myTrans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                        // Open the ModelSpace for write
                        BlockTableRecord myBlockTableRecord;
                        myBlockTableRecord = myTrans.GetObject
                            (myBlockTable[BlockTableRecord.ModelSpace]
                            , OpenMode.ForWrite) as BlockTableRecord;

                        myBlockTableRecord.AppendEntity(pl);
                        myTrans.AddNewlyCreatedDBObject(pl, true);
                        polylist.Add(pl.Id);
                        myTrans.Commit();
                    }
                    docLock.Dispose();
                }
                for(int i = 0; i < polylist.Count; i++)
                {
                    // intersectpt is replaced on every call, so only this polyline's points are
                    // marked in this round.
                    Polyline pl = BasicFunction.GetDBObject(polylist[i]) as Polyline;
                    SelfIntersectDetect(pl,out intersectpt);
                    // The polyline id goes into checkcoll before its marks, so checkcoll[0] is
                    // always the first copy, whose start point MovebyBlock needs as its base when
                    // moving back.
                    checkcoll.Add(polylist[i]);
                    if (intersectpt.Count != 0)
                    {
                        // Every returned point is counted and marked; the count is the sum over
                        // all polylines.
                        intNum += intersectpt.Count;
                        foreach (Point3d pt3 in intersectpt)
                        {
                            // Makeflag appends each circle's id to checkcoll, so the marks travel
                            // back together with the polylines.
                            Makeflag(pt3.X, pt3.Y, pt3.Z, radius, name, checkcoll);
                        }
                    }
                    else continue;
                }
                Point3d MoveDistance;
                // The first copy's start now sits at the origin, so shifting it to SelfPt undoes
                // the first move. For example, a start of (1000,2000,0) was moved by
                // (-1000,-2000,0) and now moves by (1000,2000,0). The block absorbs the entities
                // in checkcoll and fresh copies come back.
                var AfterCollection = MovebyBlock(checkcoll, out MoveDistance, SelfPt);
                
                // Each returned entity is appended and sent below everything else in turn, so the
                // one processed last ends up lowest in the draw order.
                foreach (Entity ent in AfterCollection)
                {
                    var idcoll_t = new ObjectIdCollection();
                    DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                    using (Transaction myTrans = db.TransactionManager.StartTransaction())
                    {
                        // Open the block table for write
                        BlockTable myBlockTable;
                        myBlockTable = myTrans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                        // Open the ModelSpace for write
                        BlockTableRecord myBlockTableRecord;
                        myBlockTableRecord = myTrans.GetObject
                            (myBlockTable[BlockTableRecord.ModelSpace]
                            , OpenMode.ForWrite) as BlockTableRecord;

                        myBlockTableRecord.AppendEntity(ent);
                        myTrans.AddNewlyCreatedDBObject(ent, true);
                        DrawOrderTable tab = (DrawOrderTable)myTrans.GetObject(myBlockTableRecord.DrawOrderTableId, OpenMode.ForWrite);
                        idcoll_t.Add(ent.Id);
                        tab.MoveToBottom(idcoll_t);
                        myTrans.Commit();
                    }
                    docLock.Dispose();
                }
                edt.WriteMessage("有" + intNum.ToString() + "个交点");
            }
        }
        /// <summary>
        /// Collects points where segments of one polyline meet, dropping the vertex that
        /// neighbouring segments share. Segment i runs from vertex i to i+1 with bulge i, so arcs
        /// are intersected as arcs. No closing segment from the last vertex back to the first is
        /// built. On an exception it shows the message and returns false; the points gathered so
        /// far stay in intersectPoint3Ds, and the caller does not check the result.
        /// </summary>
        private static bool SelfIntersectDetect(Polyline pPolyline, out Point3dCollection intersectPoint3Ds)
        {
            intersectPoint3Ds = new Point3dCollection();
            try
            {
                Point3dCollection myPoint3dCollection = new Point3dCollection();
                var nodepts = new List<Point3d>();
                // With fewer than three vertices the outer loop never runs and the result is
                // empty.
                int numofvertices = pPolyline.NumberOfVertices;
                for(int i = 0; i < numofvertices; i++)
                {
                    Point3d tmppoint = pPolyline.GetPoint3dAt(i);
                    nodepts.Add(tmppoint);
                }
                // With 5 vertices, i runs 0..2 and j runs i+1..3, giving the segment pairs (0,1),
                // (0,2), (0,3), (1,2), (1,3) and (2,3).
                for (int i = 0; i < numofvertices - 2; i++)
                {
                    //圆弧段不能按直线段读取，每段取为带凸度的两点多段线求交
                    Polyline pLineSegment3d1 = new Polyline { Elevation = pPolyline.Elevation };
                    // Each temporary two-vertex polyline takes the source's elevation and the
                    // bulge of its first vertex, so it lies in the same plane and bends the same
                    // way as that part of the source.
                    pLineSegment3d1.AddVertexAt(0, pPolyline.GetPoint2dAt(i), pPolyline.GetBulgeAt(i), 0, 0);
                    pLineSegment3d1.AddVertexAt(1, pPolyline.GetPoint2dAt(i + 1), 0, 0, 0);
                    for (int j = i + 1; j < numofvertices - 1; j++)
                    {
                        Polyline pLineSegment3d2 = new Polyline { Elevation = pPolyline.Elevation };
                        pLineSegment3d2.AddVertexAt(0, pPolyline.GetPoint2dAt(j), pPolyline.GetBulgeAt(j), 0, 0);
                        pLineSegment3d2.AddVertexAt(1, pPolyline.GetPoint2dAt(j + 1), 0, 0, 0);
                        Point3dCollection points = new Point3dCollection();
                        // OnBothOperands keeps only points lying on both segments, not on their
                        // extensions; the vertex shared by segments i and i+1 is among the
                        // results.
                        pLineSegment3d1.IntersectWith(pLineSegment3d2, Intersect.OnBothOperands, points, IntPtr.Zero, IntPtr.Zero);
                        pLineSegment3d2.Dispose();
                        if (points != null)
                        {
                            foreach (Point3d ponit in points)
                            {
                                myPoint3dCollection.Add(ponit);
                            }
                        }
                    }
                    pLineSegment3d1.Dispose();
                    //合并-去重
                    if(i == 0)
                    {
                        // With fewer than two points nothing is kept: segment i reaches segment
                        // i+1 at their shared vertex, so a lone point is normally just that join.
                        if (myPoint3dCollection.Count > 1)
                        {
                            for (int k = 0; k < myPoint3dCollection.Count - 1; k++)
                            {
                                for (int s = k + 1; s < myPoint3dCollection.Count; s++)
                                {
                                    // A point found at least twice in this round lies on more than
                                    // one later segment, so it is kept even when it equals a
                                    // shared vertex.
                                    if (myPoint3dCollection[k] == myPoint3dCollection[s] && !intersectPoint3Ds.Contains(myPoint3dCollection[s]))
                                    {
                                        intersectPoint3Ds.Add(myPoint3dCollection[s]);
                                    }
                                }
                            }
                            //去除当前节点
                            foreach (Point3d ponit in myPoint3dCollection)
                            {
                                // For the first segment, only its end vertex nodepts[1] is shared
                                // with a later segment, so only that point is dropped.
                                if (ponit == nodepts[1]) continue;
                                else
                                { if (!intersectPoint3Ds.Contains(ponit)) intersectPoint3Ds.Add(ponit); }
                            }
                        }
                    }
                    else if(i == numofvertices - 3)
                    {
                        // The same duplicate pass and vertex filter as for the first segment,
                        // applied to the last pair tested.
                        if (myPoint3dCollection.Count > 1)
                        {
                            for (int k = 0; k < myPoint3dCollection.Count - 1; k++)
                            {
                                for (int s = k + 1; s < myPoint3dCollection.Count; s++)
                                {
                                    if (myPoint3dCollection[k] == myPoint3dCollection[s] && !intersectPoint3Ds.Contains(myPoint3dCollection[s]))
                                    {
                                        intersectPoint3Ds.Add(myPoint3dCollection[s]);
                                    }
                                }
                            }
                            //去除当前节点
                            foreach (Point3d ponit in myPoint3dCollection)
                            {
                                // The last pair shares nodepts[i + 1], the end vertex of segment i.
                                if (ponit == nodepts[i + 1]) continue;
                                else
                                { if (!intersectPoint3Ds.Contains(ponit)) intersectPoint3Ds.Add(ponit); }
                            }
                        }
                    }
                    else
                    {
                        // Any middle segment is merged the same way, with a different set of
                        // vertices filtered out.
                        if (myPoint3dCollection.Count > 1)
                        {
                            for (int k = 0; k < myPoint3dCollection.Count - 1; k++)
                            {
                                for (int s = k + 1; s < myPoint3dCollection.Count; s++)
                                {
                                    if (myPoint3dCollection[k] == myPoint3dCollection[s] && !intersectPoint3Ds.Contains(myPoint3dCollection[s]))
                                    {
                                        intersectPoint3Ds.Add(myPoint3dCollection[s]);
                                    }
                                }
                            }
                            //去除当前节点
                            foreach (Point3d ponit in myPoint3dCollection)
                            {
                                // A middle segment drops both its end vertices, nodepts[i] and
                                // nodepts[i+1], unless the duplicate pass above has already kept
                                // them.
                                if (ponit == nodepts[i] || ponit == nodepts[i + 1]) continue;
                                else
                                { if (!intersectPoint3Ds.Contains(ponit)) intersectPoint3Ds.Add(ponit); }
                            }
                        }
                    }
                    // Cleared so each i merges only its own pairs; the Contains checks against
                    // intersectPoint3Ds stop points from earlier rounds being added twice.
                    myPoint3dCollection.Clear();
                }
                return true;
            }
            catch (Exception ex)
            {
                string errMsg = ex.ToString();
                Application.ShowAlertDialog(errMsg);
                return false;
            }
        }
        /// <summary>
        /// Marks crossings between different selected polylines and reports the count. Each pair is
        /// tested once, so a point where three polylines meet is found by several pairs and is
        /// marked and counted more than once.
        /// </summary>
        public void Ints()
        {
            // Uses the same mark radius formula as SelfInts.
            double radius = 4 * blc / 1000.0;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor edt = Application.DocumentManager.MdiActiveDocument.Editor;
            string idcode = jqx + "," + sqx;
            TypedValue[] filList = new TypedValue[2] { new TypedValue((int)DxfCode.LayerName, idcode), new TypedValue((int)DxfCode.Start, "LWPOLYLINE") };
            SelectionFilter filter = new SelectionFilter(filList);
            PromptSelectionResult Results = edt.GetSelection(filter);
            #region 如果选中了线
            if (Results.Status == PromptStatus.OK)
            {
                //存储已处理数据
                var intersectpt = new List<Point3d>();
                int intNum = 0;
                SelectionSet ss = Results.Value;   //获取选中的线 
                if (ss == null)
                {
                    return;
                }   //无选中返回
                #region 图层分类
                LayerControl lyctl = new LayerControl();
                string name = "线相交点";
                if (!lyctl.haslayername(name))
                {
                    // This marker layer is created with colour (0,0,255), which keeps it apart
                    // from the self-intersection layer.
                    colorgb myColor = new colorgb(0, 0, 255);
                    lyctl.creatlayer(name, myColor); //新建一个图层
                    lyctl.movelayertofront(name);//保持创建图层置顶
                }
                else lyctl.movelayertofront(name);
                #endregion
                #region 初始化
                ObjectId[] idsArr = ss.GetObjectIds();
                var idcoll = new ObjectIdCollection(idsArr);
                var idcoll_1 = new ObjectIdCollection();
                #endregion
                var SInt = new List<Point3d>();
                var nullp = new Point3d(0, 0, 0);
                Point3d SelfPt;
                // Moves the selection so the first polyline starts at the origin, as in SelfInts;
                // SelfPt keeps the original start point.
                var coll = MovebyBlock(idcoll, out SelfPt, nullp);
                // Appends each exploded copy; idcoll_1 collects their ids, so idcoll_1[0] is the
                // first copy and serves as the base for moving back.
                foreach (Entity ent in coll)
                {
                    #region 
                    DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                    using (Transaction myTrans = db.TransactionManager.StartTransaction())
                    {
                        // Open the block table for write
                        BlockTable myBlockTable;
                        myBlockTable = myTrans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                        // Open the ModelSpace for write
                        BlockTableRecord myBlockTableRecord;
                        myBlockTableRecord = myTrans.GetObject
                            (myBlockTable[BlockTableRecord.ModelSpace]
                            , OpenMode.ForWrite) as BlockTableRecord;

                        myBlockTableRecord.AppendEntity(ent);
                        myTrans.AddNewlyCreatedDBObject(ent, true);
                        idcoll_1.Add(ent.Id);
                        myTrans.Commit();
                    }
                    #endregion
                    docLock.Dispose();
                }
                #region 求交点
                ObjectIdCollection IsRev = new ObjectIdCollection();   //里面id对应有交点线段

                // Pairs with j < i cover each unordered pair once; with a single polyline selected
                // the loop does not run and nothing is marked.
                for (var j = 0; j < coll.Count - 1; j++)
                {
                    DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                    using (Transaction myTrans = db.TransactionManager.StartTransaction())
                    {
                        #region specific1
                        // Opened for write because EachIntersect changes and then restores this
                        // polyline's elevation.
                        Polyline oPolyline = myTrans.GetObject(coll[j].Id, OpenMode.ForWrite) as Polyline;
                        #endregion
                        for (var i = j + 1; i < coll.Count; i++)
                        {
                            #region specific2
                            Polyline tPolyline = myTrans.GetObject(coll[i].Id, OpenMode.ForWrite) as Polyline;
                            #endregion
                            //求出相交的点,存在intersectpt里面。

                            EachIntersect(oPolyline, tPolyline, out intersectpt);
                            // intersectpt is replaced by each pair's result, so its points are
                            // copied into SInt to gather everything found for polyline j.
                            foreach (Point3d ponit in intersectpt)
                            {
                                SInt.Add(ponit);
                            }
                        }

                        if (intersectpt.Count != 0) IsRev.Add(coll[j].Id);
                        myTrans.Commit();
                        docLock.Dispose();
                    }
                    // Marks are drawn after this transaction has committed, each circle in its own
                    // transaction inside Makeflag.
                    if (SInt.Count != 0)
                    {
                        intNum += SInt.Count;
                        // The circle ids join idcoll_1, so the marks are moved back together with
                        // the polylines.
                        foreach (Point3d ponit in SInt)
                        {
                            Makeflag(ponit.X, ponit.Y, ponit.Z, radius, name, idcoll_1);  //造检查点
                        }
                        // Cleared so the next j marks and counts only its own points.
                        SInt.Clear();
                    }
                }
                Point3d MoveDistance;
                // idcoll_1[0] is the first copy, now starting at the origin, so shifting it to
                // SelfPt restores the original positions.
                var AfterCollection = MovebyBlock(idcoll_1, out MoveDistance, SelfPt);
                #endregion

                #region 返回图元
                // Appends each restored entity and pushes it to the bottom of the draw order, as
                // in SelfInts.
                foreach (Entity ent in AfterCollection)
                {
                    var idcoll_t = new ObjectIdCollection();
                    DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                    using (Transaction myTrans = db.TransactionManager.StartTransaction())
                    {
                        // Open the block table for write
                        BlockTable myBlockTable;
                        myBlockTable = myTrans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                        // Open the ModelSpace for write
                        BlockTableRecord myBlockTableRecord;
                        myBlockTableRecord = myTrans.GetObject
                            (myBlockTable[BlockTableRecord.ModelSpace]
                            , OpenMode.ForWrite) as BlockTableRecord;

                        myBlockTableRecord.AppendEntity(ent);
                        myTrans.AddNewlyCreatedDBObject(ent, true);
                        DrawOrderTable tab = (DrawOrderTable)myTrans.GetObject(myBlockTableRecord.DrawOrderTableId, OpenMode.ForWrite);
                        idcoll_t.Add(ent.Id);
                        tab.MoveToBottom(idcoll_t);
                        myTrans.Commit();
                    }
                    docLock.Dispose();
                }
                edt.WriteMessage("有" + intNum.ToString() + "个交点" );
                #endregion
            }
            #endregion
        }
        /// <summary>
        /// Fence-selects LWPOLYLINEs on layers 8110 and 8120 along pll's stretch points and returns
        /// their ids, with pll itself removed. num is set to 0 and never changed. A failed or empty
        /// selection returns an empty collection.
        /// </summary>
        private static ObjectIdCollection GetIntersectPlline(Polyline pll, out int num)
        {
            num = 0;
            ObjectIdCollection newids = new ObjectIdCollection();
            DBObjectCollection dBObjectsCollection = new DBObjectCollection();
            Editor edt = Application.DocumentManager.MdiActiveDocument.Editor;
            Point3dCollection myPoint3dCollection = new Point3dCollection();
            // For a polyline the stretch points are its vertices, so the fence runs along straight
            // chords even where the polyline has arcs.
            pll.GetStretchPoints(myPoint3dCollection);
            TypedValue[] filList = new TypedValue[2] { new TypedValue((int)DxfCode.LayerName, "8110,8120"), new TypedValue((int)DxfCode.Start, "LWPOLYLINE") };
            SelectionFilter filter = new SelectionFilter(filList);
            dynamic acadApp = Application.AcadApplication;
            // The view is zoomed to the drawing extents while the fence selection picks from the
            // display, then restored with ZoomPrevious; both calls are late-bound through the
            // dynamic application object.
            acadApp.ZoomExtents();
            PromptSelectionResult Results = edt.SelectFence(myPoint3dCollection, filter);
            acadApp.ZoomPrevious();
            if (Results.Status == PromptStatus.OK)
            {
                SelectionSet ss = Results.Value;

                newids = new ObjectIdCollection(ss.GetObjectIds());
                if (newids.Contains(pll.Id)) newids.Remove(pll.Id);
            }
            return newids;
        }
        /// <summary>
        /// Returns the points where the two polylines cross within both of them. oPolyline takes
        /// tPolyline's elevation during the call, so polylines at different heights still meet in
        /// plan, and then gets its own elevation back; oPolyline must therefore be open for write.
        /// </summary>
        private static bool EachIntersect(Polyline oPolyline, Polyline tPolyline, out List<Point3d> intersectPoint3Ds)
        {
            intersectPoint3Ds = new List<Point3d>();
            try
            {
                Point3dCollection ponit3ds = new Point3dCollection();
                double ele = oPolyline.Elevation;
                oPolyline.Elevation = tPolyline.Elevation;
                oPolyline.IntersectWith(tPolyline, Intersect.OnBothOperands, ponit3ds, IntPtr.Zero, IntPtr.Zero);
                if (ponit3ds.Count != 0)
                {
                    for (int i = 0; i < ponit3ds.Count; i++) intersectPoint3Ds.Add(ponit3ds[i]);
                }
                oPolyline.Elevation = ele;
                return true;
            }
            catch (Exception ex)
            {
                string errMsg = ex.ToString();
                Application.ShowAlertDialog(errMsg);
                return false;
            }
        }
        /// <summary>
        /// Moves the given entities into a temporary anonymous block, inserts it so that the
        /// first entity's start point lands on MoveToPt, explodes it, and erases the reference and
        /// the block definition. Exploding returns new entities that are not yet in the database, so the
        /// caller must append them. idcoll must not be empty and its first id must be a polyline,
        /// because that start point is the block base.
        /// </summary>
        private static DBObjectCollection MovebyBlock(ObjectIdCollection idcoll, out Point3d SelfPt,Point3d MoveToPt)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            DBObjectCollection bb = new DBObjectCollection();
            ObjectId bt_id;
            bt_id = new ObjectId();
            using (DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument())
            using (Transaction myTrans = db.TransactionManager.StartTransaction())
            {
                var myBlockTable = myTrans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                // The temporary block definition lives only inside this transaction; both the
                // block and its reference are erased before the commit.
                var btr = new BlockTableRecord();

                Polyline pl = myTrans.GetObject(idcoll[0], OpenMode.ForRead) as Polyline;
                btr.Name = "*U";//匿名块，不与图中已有块重名
                myBlockTable.UpgradeOpen();
                bt_id = myBlockTable.Add(btr); //添加块btr到块表bt
                myTrans.AddNewlyCreatedDBObject(btr, true); //通知事务处理管理器
                // From here on the entities belong to the block and no longer sit in model space;
                // the caller only ever gets the exploded copies back.
                btr.AssumeOwnershipOf(idcoll); //实体从数据库中移到块中

                btr.Origin = pl.StartPoint; //块定义的基点
                SelfPt = pl.StartPoint;
                //插入块

                BlockTableRecord space = (BlockTableRecord)myTrans.GetObject(myBlockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite); //模型空间写入
                // Inserted at the block origin, so before the displacement the reference shows the
                // entities exactly where they were.
                BlockReference br = new BlockReference(pl.StartPoint, bt_id); //根据定义，插入块
                // For a start point of (1000,2000,0) and MoveToPt at the origin, the vector is
                // (-1000,-2000,0).
                Vector3d vector = SelfPt.GetVectorTo(MoveToPt);
                br.TransformBy(Matrix3d.Displacement(vector));
                space.AppendEntity(br); //添加引用
                myTrans.AddNewlyCreatedDBObject(br, true);
                // Explode fills bb with new copies that are not in the database, with the
                // displacement already applied. The reference had to be appended first and is
                // erased in the same transaction.
                br.Explode(bb);//打散
                br.Erase();//擦除插入的块参照
                btr.UpgradeOpen();
                btr.Erase();//擦除没用的块
                myTrans.Commit();
            }
            return bb;
        }
        /// <summary>
        /// Draws a circle of the given radius at (x, y, z) in model space on layername and adds its
        /// id to idcoll, so the callers can move it back with the polylines.
        /// </summary>
        private void Makeflag(double x, double y, double z, double radius, string layername, ObjectIdCollection idcoll)
        {
            var wkDB = HostApplicationServices.WorkingDatabase;
            DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
            using (Transaction myTrans = wkDB.TransactionManager.StartTransaction())
            {
                BlockTable myBlockTable;
                myBlockTable = myTrans.GetObject(wkDB.BlockTableId, OpenMode.ForWrite) as BlockTable;

                BlockTableRecord myBlockTableRecord;
                myBlockTableRecord = myTrans.GetObject
                    (myBlockTable[BlockTableRecord.ModelSpace]
                    , OpenMode.ForWrite) as BlockTableRecord;

                Circle rcl = new Circle();
                rcl.Center = new Point3d(x, y, z);
                rcl.Radius = radius;
                rcl.Normal = new Vector3d(0, 0, 1);
                // Defaults are applied before the layer is set; in the reverse order the layer
                // would be reset to the current one.
                rcl.SetDatabaseDefaults();
                rcl.Layer = layername;

                myBlockTableRecord.AppendEntity(rcl);
                myTrans.AddNewlyCreatedDBObject(rcl, true);
                idcoll.Add(rcl.Id);
                myTrans.Commit();
            }
            docLock.Dispose();
        }
    }
}
