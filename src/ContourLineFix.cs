/*
 * Evenly re-spaces contour elevations along a line the user draws. The user picks a start point,
 * drags the rest of the line with LineJig, and the line is added to the drawing. Pllsort
 * fence-selects the lightweight polylines the line crosses and orders them by distance from the
 * start point. Clfix keeps the elevations of the nearest and farthest polyline and spaces the ones
 * between evenly. The helper line is erased afterwards, including when it crosses nothing.
 */
using System;
using System.Collections.Generic;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.GraphicsInterface;
using GrxCAD.Colors;
using MireBex;
#pragma warning disable CS0649

namespace MireBex
{
    class ContourLineFix
    {
        /// <summary>
        /// Runs the whole command under one document lock, and opens separate transactions for the
        /// early cleanup and for the elevation edits.
        /// </summary>
        public void Clfix()
        {
            Database database = HostApplicationServices.WorkingDatabase;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // The finally block releases this lock on every exit, including the early return when
            // nothing is crossed.
            DocumentLock doclock = Application.DocumentManager.MdiActiveDocument.LockDocument();
            try
            {

            ObjectId line_Id = new ObjectId();
            PromptPointOptions pPtOpts = new PromptPointOptions("");
            pPtOpts.Message = "选择起点\n ";
            PromptPointResult pPtRes = doc.Editor.GetPoint(pPtOpts);
            Point3d pt1 = pPtRes.Value;//第一点
            // The command goes on only when a point was picked; if the prompt is cancelled,
            // nothing is drawn or changed.
            if (pPtRes.Status == PromptStatus.OK)
            {
                LineJig linejig = new LineJig(pt1);
                PromptResult promptResult = doc.Editor.Drag(linejig);
                if (promptResult.Status == PromptStatus.OK)
                {
                    // The preview line from the jig is stored in the drawing so it can serve as
                    // the fence and be erased later by its id.
                    line_Id = BasicFunction.AddObj(doc, linejig.line_1);//获取实际操作线段图元Id
                    GrxCAD.DatabaseServices.Line line = (GrxCAD.DatabaseServices.Line)BasicFunction.GetDBObject(line_Id);
                    List<ObjectId> Pllid = Pllsort(line);//获取相交图元排序过后的Id
                    if (Pllid.Count == 0)
                    {
                        //未穿过任何等高线，删除辅助线后结束
                        using (Transaction trans = database.TransactionManager.StartTransaction())
                        {
                            trans.GetObject(line_Id, OpenMode.ForWrite).Erase();
                            trans.Commit();
                        }
                        return;
                    }
                    GrxCAD.DatabaseServices.Polyline plt1 = (GrxCAD.DatabaseServices.Polyline)BasicFunction.GetDBObject(Pllid[0]);
                    GrxCAD.DatabaseServices.Polyline plt2 = (GrxCAD.DatabaseServices.Polyline)BasicFunction.GetDBObject(Pllid[Pllid.Count - 1]);
                    // Elevation step per gap, for example first 100, last 90 and five polylines:
                    // (100 - 90) / 4 = 2.5.
                    double dh = (plt1.Elevation - plt2.Elevation) / (Pllid.Count - 1);//计算高程差
                    double gc = plt1.Elevation;//起点源高程值
                    using (Transaction trans = database.TransactionManager.StartTransaction())
                    {
                        // The first and last polylines keep their elevations and only the ones
                        // between are rewritten, so with the numbers above they become 97.5, 95
                        // and 92.5.
                        for (int i = 1; i < Pllid.Count - 1; i++)//修改图元高程值
                        {
                            GrxCAD.DatabaseServices.Polyline plt = (GrxCAD.DatabaseServices.Polyline)trans.GetObject(Pllid[i], OpenMode.ForWrite, true);
                            plt.Elevation = gc - dh;
                            gc -= dh;
                        }
                        GrxCAD.DatabaseServices.Line editline = (GrxCAD.DatabaseServices.Line)trans.GetObject(line_Id, OpenMode.ForWrite, true);
                        // The helper line is erased in the same transaction as the edits, so both
                        // are committed together.
                        editline.Erase();
                        trans.Commit();
                    }
                    Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
                    editor.WriteMessage("修改完成\n");


                }
            }
            }
            finally
            {
                doclock.Dispose();
            }

        }
        //排序
        static List<ObjectId> Pllsort(GrxCAD.DatabaseServices.Line jigl)
        {
            List<ObjectId> Pllid = new List<ObjectId>();
            GrxCAD.Geometry.Point3dCollection pt3dc = new GrxCAD.Geometry.Point3dCollection();
            // Intersections are taken in projection onto the XY plane, so contours at any
            // elevation meet the helper line drawn at Z = 0.
            GrxCAD.Geometry.Plane plane = new GrxCAD.Geometry.Plane(GrxCAD.Geometry.Point3d.Origin, GrxCAD.Geometry.Vector3d.ZAxis);//定义平面
            pt3dc.Add(jigl.StartPoint);
            pt3dc.Add(jigl.EndPoint);
            Database database = HostApplicationServices.WorkingDatabase;
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            // The selection filter keeps only entities whose DXF type is LWPOLYLINE.
            TypedValue[] tvs = new TypedValue[] { new TypedValue((int)DxfCode.Start, "LWPOLYLINE") };//定义过滤器条件
            SelectionFilter selftr = new SelectionFilter(tvs);//定义过滤器
            //提起提取范围内的图元
            PromptSelectionResult promptSelectionResult = editor.SelectFence(pt3dc, selftr);
            //获取选择状态
            if (promptSelectionResult.Status == PromptStatus.OK)
            {
                SelectionSet sset = promptSelectionResult.Value;
                // The ids are copied into a collection that can be reordered in place by the sort
                // below.
                ObjectIdCollection ids = new ObjectIdCollection(sset.GetObjectIds());
                using (Transaction trans = database.TransactionManager.StartTransaction())
                {
                    //排序
                    for (int i = 1; i < ids.Count; i++)
                    {
                        GrxCAD.DatabaseServices.Polyline pline = (GrxCAD.DatabaseServices.Polyline)BasicFunction.GetDBObject(ids[i]);
                        GrxCAD.Geometry.Point3dCollection cp3d = new GrxCAD.Geometry.Point3dCollection();
                        // OnBothOperands counts only points that lie on both the polyline and the
                        // line segment, not on their extensions.
                        pline.IntersectWith(jigl, Intersect.OnBothOperands, plane, cp3d, IntPtr.Zero, IntPtr.Zero);

                        double x = cp3d[0].X;
                        double y = cp3d[0].Y;
                        double x0 = jigl.StartPoint.X;
                        double y0 = jigl.StartPoint.Y;
                        double length0 = Math.Abs(Math.Sqrt(Math.Pow((x - x0), 2) + Math.Pow((y - y0), 2)));
                        ObjectId tem = ids[i];
                        // Scans back through the sorted prefix and moves the current id toward the
                        // front while it is nearer than the id before it.
                        for (int j = i - 1; j >= 0; j--)
                        {
                            GrxCAD.DatabaseServices.Polyline pline2 = (GrxCAD.DatabaseServices.Polyline)BasicFunction.GetDBObject(ids[j]);
                            GrxCAD.Geometry.Point3dCollection cp3d2 = new GrxCAD.Geometry.Point3dCollection();
                            pline2.IntersectWith(jigl, Intersect.OnBothOperands, plane, cp3d2, IntPtr.Zero, IntPtr.Zero);
                            double x2 = cp3d2[0].X;
                            double y2 = cp3d2[0].Y;
                            double length2 = Math.Abs(Math.Sqrt(Math.Pow((x2 - x0), 2) + Math.Pow((y2 - y0), 2)));
                            if (length0 < length2)
                            {
                                ids[j + 1] = ids[j];
                                ids[j] = tem;
                            }
                            else
                                break;

                        }

                    }
                    foreach (ObjectId id in ids)
                    {
                        Pllid.Add(id);
                    }
                    trans.Commit();
                }

            }
            // The list is empty when the fence selection does not return OK, for example when it
            // finds no polyline.
            return Pllid;
        }
    }
}
