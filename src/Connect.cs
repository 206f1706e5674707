/*
 * Merges two or more selected lightweight polylines into one new polyline in model space and
 * erases all of the originals. joinplline keeps two parallel lists, vertex points and bulges. They
 * always have the same length, and bulge i belongs to the segment that starts at point i, so the
 * last bulge is 0. AddVertices appends a piece forwards or backwards and keeps this rule.
 * ReverseChain flips the whole chain when a piece must be joined at its start. Pieces are taken
 * greedily, each time picking the nearest endpoint to either end of the chain.
 */
using System;
using System.Collections.Generic;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;

namespace MireBex
{
    //线连接
    class Connect
    {
        /// <summary>
        /// 把选中的多段线连接成一条：从第一条开始，每次把端点离当前两端最近的一条接在那一端（必要时反向），
        /// 重合的接点只保留一个。结果沿用第一条的图层、颜色和高程，原来的多段线删除。
        /// </summary>
        public void joinplline()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = HostApplicationServices.WorkingDatabase;
            Editor editor = doc.Editor;
            TypedValue[] tvs = new TypedValue[] { new TypedValue((int)DxfCode.Start, "LWPOLYLINE") };//定义过滤器条件
            SelectionFilter selftr = new SelectionFilter(tvs);
            PromptSelectionResult res = editor.GetSelection(selftr);
            // A cancelled prompt or fewer than two polylines only prints a message; nothing is
            // locked or changed.
            if (res.Status != PromptStatus.OK || res.Value == null || res.Value.Count < 2)
            {
                editor.WriteMessage("\n请至少选择两条多段线\n");
                return;
            }
            ObjectId[] ids = res.Value.GetObjectIds();

            // The lock covers the whole write transaction and is released only after the commit.
            DocumentLock doclock = doc.LockDocument();
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                List<Polyline> rest = new List<Polyline>();
                foreach (ObjectId id in ids)
                {
                    rest.Add((Polyline)trans.GetObject(id, OpenMode.ForWrite));
                }
                // The first selected polyline seeds the chain and supplies layer, color and
                // elevation. pieces keeps every original, the seed included, so that all of them
                // can be erased after rest has been emptied.
                Polyline first = rest[0];
                List<Polyline> pieces = new List<Polyline>(rest);

                //连接后的顶点及各顶点起始段的凸度
                List<Point2d> pts = new List<Point2d>();
                List<double> buls = new List<double>();
                AddVertices(first, false, pts, buls);
                rest.RemoveAt(0);
                while (rest.Count > 0)
                {
                    //找端点离当前末端或起端最近的多段线
                    int best = 0;
                    bool reverse = false;
                    bool atStart = false;
                    double mindist = double.MaxValue;
                    // Side 0 measures from the chain's last point and side 1 from its first.
                    // Because the comparison is strict, a tie goes to the earlier candidate, and
                    // the end side is tried first. Example: the chain runs (0,0)…(10,0), B starts
                    // at (10,1) and C ends at (-0.5,0). B gives 1 on side 0, but C's end gives 0.5
                    // on side 1, so best = C, reverse = true and atStart = true.
                    for (int side = 0; side < 2; side++)
                    {
                        Point2d end = side == 0 ? pts[pts.Count - 1] : pts[0];
                        for (int i = 0; i < rest.Count; i++)
                        {
                            double ds = end.GetDistanceTo(rest[i].GetPoint2dAt(0));
                            double de = end.GetDistanceTo(rest[i].GetPoint2dAt(rest[i].NumberOfVertices - 1));
                            if (ds < mindist)
                            {
                                mindist = ds;
                                best = i;
                                reverse = false;
                                atStart = side == 1;
                            }
                            if (de < mindist)
                            {
                                mindist = de;
                                best = i;
                                reverse = true;
                                atStart = side == 1;
                            }
                        }
                    }
                    //接在起端时，先把已连接的部分反向，起端就成了末端
                    if (atStart)
                    {
                        // After the flip, the old start is the chain's end. With reverse the
                        // candidate's matching endpoint is added first, so the new piece still
                        // starts next to the point it was measured against.
                        ReverseChain(pts, buls);
                    }
                    AddVertices(rest[best], reverse, pts, buls);
                    rest.RemoveAt(best);
                }

                Polyline joined = new Polyline();
                joined.SetDatabaseDefaults();
                for (int i = 0; i < pts.Count; i++)
                {
                    // Each stored bulge goes with its own start vertex; all widths are zero.
                    joined.AddVertexAt(joined.NumberOfVertices, pts[i], buls[i], 0.0, 0.0);
                }
                joined.Layer = first.Layer;
                joined.Color = first.Color;
                joined.Elevation = first.Elevation;

                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                btr.AppendEntity(joined);
                trans.AddNewlyCreatedDBObject(joined, true);
                // The originals are erased in the same transaction that adds the joined line, so
                // if anything fails before Commit, neither change is kept.
                foreach (Polyline pl in pieces)
                {
                    pl.Erase();
                }
                trans.Commit();
            }
            doclock.Dispose();
            editor.WriteMessage("\n已将" + ids.Length.ToString() + "条多段线连接为一条\n");
        }

        //把已连接的顶点反向：每段凸度取反并移到反向后的起点，末点凸度为0
        private static void ReverseChain(List<Point2d> pts, List<double> buls)
        {
            // Trace: points A,B,C with bulges b0,b1,0. Dropping the trailing 0 gives b0,b1;
            // reversing gives b1,b0; negating gives -b1,-b0; appending 0 yields points C,B,A with
            // -b1 (C→B), -b0 (B→A), 0.
            pts.Reverse();
            buls.RemoveAt(buls.Count - 1);
            buls.Reverse();
            for (int i = 0; i < buls.Count; i++)
            {
                buls[i] = -buls[i];
            }
            buls.Add(0.0);
        }

        //按顺序或反向添加多段线的顶点；反向时每段凸度取反，末点凸度为0
        private static void AddVertices(Polyline pl, bool reverse, List<Point2d> pts, List<double> buls)
        {
            int n = pl.NumberOfVertices;
            for (int k = 0; k < n; k++)
            {
                // Going backwards, the segment from vertex i to i-1 is the stored segment i-1
                // traversed the other way, so its bulge is negated. For n=3: k=0 gives i=2 and
                // -bulge(1); k=1 gives i=1 and -bulge(0); k=2 gives i=0 and bulge 0.
                int i = reverse ? n - 1 - k : k;
                double bulge = 0.0;
                if (k < n - 1)
                {
                    bulge = reverse ? -pl.GetBulgeAt(i - 1) : pl.GetBulgeAt(i);
                }
                Point2d pt = pl.GetPoint2dAt(i);
                //接点重合时不重复添加，只改用新一段的凸度
                if (k == 0 && pts.Count > 0 && pts[pts.Count - 1] == pt)
                {
                    buls[buls.Count - 1] = bulge;
                    continue;
                }
                pts.Add(pt);
                buls.Add(bulge);
            }
        }
    }
}
