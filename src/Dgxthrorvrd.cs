/*
 * Splits contour polylines wherever they cross polylines on chosen river, road or building layers,
 * and moves selected pieces to a layer named "已删除". Dgxthrorvrd_Form lists every layer in the
 * drawing twice, once for contours and once for crossings. On confirm it copies the checked names
 * into the two static lists of Dgxthrorvrd and then calls CutContours. CutContours opens one
 * transaction, selects each contour layer's polylines and hands each one to Intersectcheck, which
 * cuts it at its crossing points, erases it and sorts out the pieces. Every change is committed
 * together at the end.
 */
using System;
using System.Windows.Forms;

namespace MireBex
{    
    class Dgxthrorvrd
    {
        //方法主体
        public static System.Collections.Generic.List<string> dgxlist;
        /// <summary>
        /// Crossing-layer names for Intersectcheck, joined there into one layer filter. Like
        /// dgxlist, it is static and must be assigned before CutContours runs, as button_OK_Click
        /// does.
        /// </summary>
        public static System.Collections.Generic.List<string> rvrdlist;
        /// <summary>
        /// Walks every polyline on each contour layer and cuts it; entities on those layers that
        /// are not Polyline objects are skipped.
        /// </summary>
        public void CutContours()
        {
            LayerControl Layer = new LayerControl();
            //检测删除图层是否存在
            string delLayerName = "已删除";
            // The "已删除" layer must exist before Intersectcheck assigns pieces to it; if it is
            // missing it is created in magenta.
            if (!Layer.haslayername(delLayerName))
            {
                colorgb col = new colorgb(255, 0, 255);
                Layer.creatlayer(delLayerName, col);
                Layer.movelayertofront(delLayerName);
            }
            else
            {
                Layer.movelayertofront(delLayerName);
            }

            //过滤字典加入等高线图层名称
            GrxCAD.DatabaseServices.Database db = GrxCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;

            // All cuts, erasures and layer changes from every Intersectcheck call share this
            // transaction and only take effect at the Commit below.
            using (GrxCAD.DatabaseServices.Transaction trans = db.TransactionManager.StartTransaction())
            {
                GrxCAD.EditorInput.Editor ed = GrxCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
                GrxCAD.DatabaseServices.LayerTable LayTable = trans.GetObject(db.LayerTableId, GrxCAD.DatabaseServices.OpenMode.ForRead) as GrxCAD.DatabaseServices.LayerTable;

                // Each contour layer gets its own whole-drawing selection, so a layer name checked
                // twice would be processed twice.
                for (int i = 0; i < dgxlist.Count; i++)
                {
                    GrxCAD.DatabaseServices.TypedValue[] Tpvs = new GrxCAD.DatabaseServices.TypedValue[]
                    {
                        new GrxCAD.DatabaseServices.TypedValue((int)GrxCAD.DatabaseServices.DxfCode.LayerName,dgxlist[i])
                    };
                    GrxCAD.EditorInput.SelectionFilter Sfil = new GrxCAD.EditorInput.SelectionFilter(Tpvs);
                    GrxCAD.EditorInput.PromptSelectionResult PrSlt = ed.SelectAll(Sfil);
                    if (PrSlt.Status == GrxCAD.EditorInput.PromptStatus.OK)
                    {
                        GrxCAD.EditorInput.SelectionSet Slst = PrSlt.Value;
                        GrxCAD.DatabaseServices.ObjectIdCollection Olds = new GrxCAD.DatabaseServices.ObjectIdCollection(Slst.GetObjectIds());

                        for (int j = 0; j < Olds.Count; j++)
                        {
                            // Opened for write because Intersectcheck may erase it; the as-cast
                            // yields null for other entity types, which are passed over.
                            GrxCAD.DatabaseServices.Polyline pll = trans.GetObject(Olds[j], GrxCAD.DatabaseServices.OpenMode.ForWrite) as GrxCAD.DatabaseServices.Polyline;
                            if (pll == null)
                            {
                                continue;
                            }
                            // The transaction and database are passed on so the new pieces join
                            // the same commit.
                            Intersectcheck(pll, ed, trans, db);
                        }
                    }
                }
                // Committing here is what makes the cuts permanent; if an exception escapes first,
                // the using block disposes the transaction uncommitted.
                trans.Commit();
            }
        }
        //计算交点方法体
        private void Intersectcheck(GrxCAD.DatabaseServices.Polyline pll, GrxCAD.EditorInput.Editor ed, GrxCAD.DatabaseServices.Transaction trans, GrxCAD.DatabaseServices.Database db)
        {
            //根据选中的河流道路房屋图层名称创建过滤字典
            GrxCAD.Geometry.Plane plane = new GrxCAD.Geometry.Plane(GrxCAD.Geometry.Point3d.Origin,GrxCAD.Geometry.Vector3d.ZAxis);
            // Collects the crossing points of pll with every crossing polyline, measured on the XY
            // plane built just above.
            GrxCAD.Geometry.Point3dCollection point3DCollection = new GrxCAD.Geometry.Point3dCollection();
            // Builds a comma-separated list of layer names, e.g. ["河流","道路"] gives "河流,道路", which
            // the layer-name filter accepts as several names at once.
            string rvrdLayerName = "";
            for (int i=0;i<rvrdlist.Count;i++)
            {
                if (i == 0)
                {
                    rvrdLayerName = rvrdlist[i];
                }
                else
                {
                    rvrdLayerName = rvrdLayerName + "," + rvrdlist[i];
                }
            }
            GrxCAD.DatabaseServices.TypedValue[] Tpvs = new GrxCAD.DatabaseServices.TypedValue[]
            {
                new GrxCAD.DatabaseServices.TypedValue((int)GrxCAD.DatabaseServices.DxfCode.LayerName,rvrdLayerName)
            };
            GrxCAD.EditorInput.SelectionFilter Sfil = new GrxCAD.EditorInput.SelectionFilter(Tpvs);
            // This selection is repeated for every contour polyline that CutContours passes in.
            GrxCAD.EditorInput.PromptSelectionResult PrSlt = ed.SelectAll(Sfil);
            if (PrSlt.Status == GrxCAD.EditorInput.PromptStatus.OK)
            {
                GrxCAD.EditorInput.SelectionSet Slst = PrSlt.Value;
                GrxCAD.DatabaseServices.ObjectIdCollection Olds = new GrxCAD.DatabaseServices.ObjectIdCollection(Slst.GetObjectIds());

                for (int i = 0; i < Olds.Count; i++)
                {
                    GrxCAD.DatabaseServices.Polyline pollRvRd = trans.GetObject(Olds[i], GrxCAD.DatabaseServices.OpenMode.ForRead) as GrxCAD.DatabaseServices.Polyline;
                    if (pollRvRd == null)
                    {
                        continue;
                    }
                    GrxCAD.Geometry.Point3dCollection point3DCollectionTemp = new GrxCAD.Geometry.Point3dCollection();                    
                    // OnBothOperands keeps only points that lie on both polylines as drawn, not on
                    // their extensions.
                    pll.IntersectWith(pollRvRd, GrxCAD.DatabaseServices.Intersect.OnBothOperands, plane, point3DCollectionTemp, new IntPtr(0), new IntPtr(0));
                    if (point3DCollectionTemp.Count > 0)
                    {
                        foreach (GrxCAD.Geometry.Point3d pt in point3DCollectionTemp)
                        {
                            point3DCollection.Add(pt);
                        }
                    }
                }

                // When no crossing is found, the contour is left untouched and is not erased.
                if (point3DCollection.Count > 0)
                {
                    System.Collections.Generic.List<double> sGP = new System.Collections.Generic.List<double>();
                    foreach (GrxCAD.Geometry.Point3d pt in point3DCollection)
                    {
                        // The integer part of a polyline parameter is the segment index and the
                        // fraction is the position along it. A point 25% along segment 1 gives
                        // 1.25.
                        double Gtdist = pll.GetParameterAtPoint(pt);
                        sGP.Add(Gtdist);
                    }
                    // Sorting puts the cuts in vertex order, so the loop below can take them from
                    // the front of the list.
                    sGP.Sort();

                    System.Collections.Generic.List<GrxCAD.DatabaseServices.Polyline> polyList = new System.Collections.Generic.List<GrxCAD.DatabaseServices.Polyline>();
                    // The piece currently being built; it copies the original's layer, colour and
                    // elevation.
                    GrxCAD.DatabaseServices.Polyline polyline2 = new GrxCAD.DatabaseServices.Polyline();
                    polyline2.SetDatabaseDefaults();
                    polyline2.Layer = pll.Layer;
                    polyline2.Color = pll.Color;
                    polyline2.Elevation = pll.Elevation;

                    // Example: four vertices with sGP = [1.25, 2.5]. Vertices 0 and 1 go into
                    // piece A, which ends at the point for 1.25. Piece B starts there, takes
                    // vertex 2 and ends at 2.5. Piece C starts at 2.5 and takes vertex 3. That
                    // makes three pieces.
                    for (int i = 0; i < pll.NumberOfVertices; i++)
                    {
                        GrxCAD.Geometry.Point2d point01 = pll.GetPoint2dAt(i);
                        double bul = pll.GetBulgeAt(i);
                        // prm is where the current segment's remaining part begins. It is reset to
                        // the vertex index and advances to each cut, so two cuts on one segment
                        // split the bulge correctly.
                        double prm = i;//当前最后一个顶点的参数
                        polyline2.AddVertexAt(polyline2.NumberOfVertices, point01, bul, 0.0, 0.0);

                        // A cut is handled only after the vertex that starts its segment has been
                        // added.
                        if (sGP.Count > 0 && i == (int)sGP[0])
                        {
                            // Consumes every cut inside segment i, so several crossings on one
                            // segment each start a new piece.
                            while (sGP.Count > 0 && sGP[0] >= i && sGP[0] < i + 1)
                            {
                                double parameter = sGP[0];

                                // The parameter is turned into a distance and back into a point so
                                // the cut lies exactly on the curve, arcs included.
                                double legthPrm = pll.GetDistanceAtParameter(parameter);
                                GrxCAD.Geometry.Point3d point1 = pll.GetPointAtDist(legthPrm);
                                GrxCAD.Geometry.Point2d point2 = new GrxCAD.Geometry.Point2d(point1.X, point1.Y);

                                //圆弧段在切点处断开，两侧凸度按所占参数折算（凸度为圆心角四分之一的正切）
                                polyline2.SetBulgeAt(polyline2.NumberOfVertices - 1, Math.Tan((parameter - prm) * Math.Atan(bul)));
                                polyline2.AddVertexAt(polyline2.NumberOfVertices, point2, 0.0, 0.0, 0.0);

                                // Each finished piece is added to model space at once, inside the
                                // caller's transaction.
                                GrxCAD.DatabaseServices.BlockTable bt = (GrxCAD.DatabaseServices.BlockTable)trans.GetObject(db.BlockTableId, GrxCAD.DatabaseServices.OpenMode.ForRead);
                                GrxCAD.DatabaseServices.BlockTableRecord btr = (GrxCAD.DatabaseServices.BlockTableRecord)trans.GetObject(bt[GrxCAD.DatabaseServices.BlockTableRecord.ModelSpace], GrxCAD.DatabaseServices.OpenMode.ForWrite);
                                btr.AppendEntity(polyline2);
                                trans.AddNewlyCreatedDBObject(polyline2, true);
                                polyList.Add(polyline2);

                                // Each new piece starts at the cut point, so neighbouring pieces
                                // share an end point. Layer, colour and elevation are carried over
                                // from the original.
                                polyline2 = new GrxCAD.DatabaseServices.Polyline();
                                polyline2.SetDatabaseDefaults();
                                polyline2.Layer = pll.Layer;
                                polyline2.Color = pll.Color;
                                polyline2.Elevation = pll.Elevation;

                                // This start bulge covers the rest of the segment up to vertex
                                // i+1; a later cut on the same segment overwrites it through
                                // SetBulgeAt.
                                polyline2.AddVertexAt(0, point2, Math.Tan((i + 1 - parameter) * Math.Atan(bul)), 0, 0);
                                prm = parameter;

                                // Removing the handled cut lets the while test move on to the next
                                // parameter.
                                sGP.RemoveAt(0);
                            }
                        }
                    }

                    //闭合等高线的最后一段回到起点
                    if (pll.Closed)
                    {
                        // For a closed contour, the last piece is ended at the first vertex so the
                        // ring stays complete; this closing segment is straight.
                        polyline2.AddVertexAt(polyline2.NumberOfVertices, pll.GetPoint2dAt(0), 0, 0, 0);
                    }
                    //在循环结尾添加删除原始多段线的操作
                    if (polyline2.NumberOfVertices>1)
                    {
                        // A final piece with only the cut point as its vertex is not added.
                        GrxCAD.DatabaseServices.BlockTable bt = (GrxCAD.DatabaseServices.BlockTable)trans.GetObject(db.BlockTableId, GrxCAD.DatabaseServices.OpenMode.ForRead);
                        GrxCAD.DatabaseServices.BlockTableRecord btr = (GrxCAD.DatabaseServices.BlockTableRecord)trans.GetObject(bt[GrxCAD.DatabaseServices.BlockTableRecord.ModelSpace], GrxCAD.DatabaseServices.OpenMode.ForWrite);
                        btr.AppendEntity(polyline2);
                        trans.AddNewlyCreatedDBObject(polyline2, true);
                        polyList.Add(polyline2);
                    }

                    // The original is erased only after all pieces exist, so the geometry is kept
                    // in the pieces.
                    pll.Erase();
                    for (int i = 0; i < polyList.Count; i++)
                    {
                        // A piece at an odd index whose two ends both lie in the crossing set is
                        // moved to "已删除". With sGP = [1.25, 2.5] on an open line, piece B (index
                        // 1) is moved and pieces A and C stay.
                        if (point3DCollection.Contains(polyList[i].StartPoint) && point3DCollection.Contains(polyList[i].EndPoint) && i % 2 == 1)
                        {
                            polyList[i].Layer = "已删除";
                        }
                        //这种情况下，分割出来的两个多段线都是一头一尾与道路面相交
                        else if (polyList.Count == 2)
                        {
                            // When there are exactly two pieces, the shorter one goes to "已删除". On
                            // an equal length the second piece is moved.
                            if (polyList[0].Length < polyList[1].Length)
                            {
                                polyList[0].Layer = "已删除";
                            }
                            else
                            {
                                polyList[1].Layer = "已删除";
                            }
                        }
                    }
                }
            }
        }
        //计算交点方法体
    }

    public partial class Dgxthrorvrd_Form : Form
    {
        /// <summary>
        /// The checked lists are filled on Load, not here.
        /// </summary>
        public Dgxthrorvrd_Form()
        {
            InitializeComponent();
        }
        //窗体加载方法
        private void Dgxthrorvrd_Form_Load(object sender, EventArgs e)
        {
            // Reads the layer table only, so this transaction changes nothing.
            GrxCAD.DatabaseServices.Database db = GrxCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            using (GrxCAD.DatabaseServices.Transaction trans = db.TransactionManager.StartTransaction())
            {
                System.Collections.Generic.List<string> LayerNameList = new System.Collections.Generic.List<string>();

                GrxCAD.DatabaseServices.LayerTable LayTable = trans.GetObject(db.LayerTableId, GrxCAD.DatabaseServices.OpenMode.ForRead) as GrxCAD.DatabaseServices.LayerTable;
                // Every layer, including one named "已删除" from an earlier run, is offered in both
                // lists.
                foreach (GrxCAD.DatabaseServices.ObjectId oId in LayTable)
                {
                    GrxCAD.DatabaseServices.LayerTableRecord LTR = trans.GetObject(oId, GrxCAD.DatabaseServices.OpenMode.ForRead) as GrxCAD.DatabaseServices.LayerTableRecord;
                    LayerNameList.Add(LTR.Name);
                }

                //图层名称排序
                LayerNameList.Sort();

                // Both lists receive the same sorted names, so a layer can be checked as a contour
                // layer and as a crossing layer at once.
                for (int i = 0; i < LayerNameList.Count; i++)
                {
                    checkedListBox_dgx.Items.Add(LayerNameList[i]);
                    checkedListBox_rvrd.Items.Add(LayerNameList[i]);
                }
            }
        }
        //窗体加载方法
       
        //确认方法
        private void button_OK_Click(object sender, EventArgs e)
        {
            // Each list needs at least one checked layer; otherwise a message is shown and the
            // form stays open.
            if(checkedListBox_dgx.CheckedItems.Count == 0)
            {MessageBox.Show("等高线图层不能为空！", "提示");}
            else if(checkedListBox_rvrd.CheckedItems.Count == 0)
            { MessageBox.Show("河流道路房屋图层不能为空！","提示"); }
            else
            {
                System.Collections.Generic.List<string> dgpll = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<string> rvrdpll = new System.Collections.Generic.List<string>();

                // The checked items are the layer names added on Load, so ToString returns the
                // name itself.
                for(int i = 0; i < checkedListBox_dgx.CheckedItems.Count; i++) 
                {
                    dgpll.Add(checkedListBox_dgx.CheckedItems[i].ToString());
                }

                for (int j = 0; j < checkedListBox_rvrd.CheckedItems.Count; j++)
                {
                    rvrdpll.Add(checkedListBox_rvrd.CheckedItems[j].ToString());
                }

                // The static lists are replaced before CutContours reads them, and they keep these
                // values after the form closes.
                Dgxthrorvrd.dgxlist = dgpll;
                Dgxthrorvrd.rvrdlist = rvrdpll;

                // The cut runs while the form is still open, and the form closes once it returns.
                Dgxthrorvrd dt = new Dgxthrorvrd();
                dt.CutContours();
                this.Close();
            }
        }
        //确认方法

        //取消方法
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Closes without touching the drawing.
            this.Close();
        }
    }
}
