/*
 * Checks elevation point blocks against the contour polylines around them and marks points whose
 * elevation contradicts those contours. contourch drives a run: it derives a search step and view
 * size from blc, reads block-reference points from the user's selection, runs check on each, then
 * draws red circles and moves the point and its matching text to a marker layer for
 * contradictions, and draws green circles for points that could not be judged. check and
 * checkleftright cast fences up, down and sideways through calculatevalue to get the sorted
 * elevations of the contours crossed on each side. When both sides report the same contour they
 * fall back to closecontourcheck and compareelevation. All searches share the leng and temp
 * fields: each grows leng as it retries and sets it back to temp when its loop ends.
 */
using GrxCAD;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace MireBex
{
    class ChPLContradiction
    {
        /// <summary>
        /// Scale value for marker radius, search step and view size; contourch divides it by 1000,
        /// so blc = 500 gives a radius of 2.0 and a 60 by 60 view. It must be set before contourch
        /// runs.
        /// </summary>
        public static int blc;
        /// <summary>
        /// One of the two contour layer names; searches join sqx and jqx with a comma into one
        /// layer filter.
        /// </summary>
        public static string sqx;
        public static string jqx;
        /// <summary>
        /// Number of times a fence or window search is lengthened before it gives up.
        /// </summary>
        public const int looptimes = 5;
        /// <summary>
        /// Layer holding both the elevation point blocks and their elevation text.
        /// </summary>
        public static string elevationLayer;
        /// <summary>
        /// Current search step. Searches multiply it by their attempt counter, so it must equal
        /// temp when a search starts.
        /// </summary>
        public int leng;
        /// <summary>
        /// Base search step from contourch, used to restore leng after each search.
        /// </summary>
        int temp;
		/// <summary>
		/// View size in drawing units used to centre on each contradicting point.
		/// </summary>
		public int windowwidth;
        public int windowheight;
        public List<Contourpoint> pointarrlist = new List<Contourpoint>();
        /// <summary>
        /// Points whose elevation contradicts the surrounding contours; contourch marks them in
        /// red.
        /// </summary>
        public List<Contourpoint> errorpointarrlist = new List<Contourpoint>();
        /// <summary>
        /// Points no rule could judge, marked in green by contourch.
        /// </summary>
        public List<Contourpoint> unrecognize = new List<Contourpoint>();
        /// <summary>
        /// Accumulates every polyline that calculatevalue fences cross, over all points of a run.
        /// </summary>
        public List<Polyline> plltemp = new List<Polyline>();
        public List<Polyline2d> pll2dtemp = new List<Polyline2d>();

        /// <summary>
        /// 等高线点线矛盾入口
        /// </summary>
        public void contourch()
        {
            var editor = Application.DocumentManager.MdiActiveDocument.Editor;

            pointarrlist.Clear();
            errorpointarrlist.Clear();
            // Marker circle radius, 4 per 1000 of blc: blc = 500 gives 2.0.
            double width = 4.0 * ChPLContradiction.blc / 1000;
            // Base step is the radius plus 8 as an int: 2.0 + 8 gives 10. Convert.ToInt32 rounds
            // halves to even, so 10.5 gives 10.
            leng = Convert.ToInt32(width + 8);
            temp = leng;
            // Integer arithmetic drops fractions: blc = 500 gives 60, blc = 250 gives 30.
            windowwidth = 120 * ChPLContradiction.blc / 1000;
            windowheight = 120 * ChPLContradiction.blc / 1000;


            // Fills pointarrlist from an interactive selection. A cancelled prompt, or one with no
            // block references, leaves it empty and the run ends below.
            selectcontourpoint(ChPLContradiction.elevationLayer);

            if (pointarrlist.Count == 0)
            {
                return;
            }
            //开始检测等高线点线矛盾
            Stopwatch stopwatch = new Stopwatch();
            // Timing starts after selection, so the reported time covers checking and marking
            // only.
            stopwatch.Start();

            // The marking step assigns entities to these three layers by name, so each is created
            // first if missing.
            LayerControl layercontrol = new LayerControl();
            //如果没有点线矛盾标记图层，就事先生成一个
            if (layercontrol.haslayername("点线矛盾标记图层") == false)
            {
                colorgb color = new colorgb(255, 0, 0);
                layercontrol.creatlayer("点线矛盾标记图层", color);
            }

            //如果没有点线矛盾高程点图层，就事先生成一个
            if (layercontrol.haslayername("点线矛盾高程点图层") == false)
            {
                colorgb color = new colorgb(255, 255, 0);
                layercontrol.creatlayer("点线矛盾高程点图层", color);
                layercontrol.movelayertofront("点线矛盾高程点图层");
            }

            //如果没有无法识别图层，就事先生成一个
            if (layercontrol.haslayername("无法识别") == false)
            {
                colorgb color = new colorgb(0, 255, 0);
                layercontrol.creatlayer("无法识别", color);
            }

            //寻找错误的高程点
            for (int i = 0; i < pointarrlist.Count; i++)
            {

                Contourpoint contourpoint = pointarrlist[i];
                // check appends the point to errorpointarrlist or unrecognize, or to neither.
                check(contourpoint);
            }

            //获取数据库
            Database blkdb = HostApplicationServices.WorkingDatabase;

            //给所有错误的高程点绘制标志
            for (int i = 0; i < errorpointarrlist.Count; i++)
            {
                Contourpoint errorpoint1 = errorpointarrlist[i];
                double x = errorpoint1.x;
                double y = errorpoint1.y;
                double z = errorpoint1.z;
                ObjectId objid = errorpoint1.objID;
                //开启事务
                using (Transaction acTrans = blkdb.TransactionManager.StartTransaction())
                {
                    // The view is centred on the point before the text search below, because
                    // crossing-window selection only finds objects in the current view. The 8 by 8
                    // search box fits inside the view whenever windowwidth is at least 8.
                    ViewTableRecord nView = editor.GetCurrentView();
                    nView.CenterPoint = new Point2d(x, y);
                    nView.ViewDirection = new Vector3d(0, 0, 1);
                    nView.Width = windowwidth;
                    nView.Height = windowheight;
					editor.SetCurrentView(nView);
                    acTrans.Commit();
                }
                    
                using Transaction blkTrans = blkdb.TransactionManager.StartTransaction();

                using DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                BlockTable blkTable;
                blkTable = blkTrans.GetObject(blkdb.BlockTableId, OpenMode.ForWrite) as BlockTable;

                // makeflag opens its own lock and transaction while this one is still open; the
                // circle radius equals width.
                makeflag(errorpointarrlist[i].x, errorpointarrlist[i].y, 0, width, 1);
                //移到点线矛盾高程点图层
                Entity entity = (Entity)blkTrans.GetObject(objid, OpenMode.ForWrite);
                entity.Layer = "点线矛盾高程点图层";
                // The box spans 4 units on each side of the point, whatever blc is.
                Point3d pt1 = new Point3d(errorpoint1.x - 4, errorpoint1.y - 4, 0);
                Point3d pt2 = new Point3d(errorpoint1.x + 4, errorpoint1.y + 4, 0);
                TypedValue[] flst = new TypedValue[2];
                // Only single-line text on the elevation layer is considered, which is why the
                // cast to DBText below holds.
                flst.SetValue(new TypedValue((int)DxfCode.Start, "Text"),0);
                flst.SetValue(new TypedValue((int)DxfCode.LayerName, ChPLContradiction.elevationLayer),1);
                SelectionFilter filter = new SelectionFilter(flst);
                PromptSelectionResult acSSPrompt;
                acSSPrompt = editor.SelectCrossingWindow(pt1, pt2, filter); //交叉窗口选择高程注记
                if (acSSPrompt.Status == PromptStatus.OK)
                {
                    SelectionSet acSet = acSSPrompt.Value;
                    ObjectId[] objIDs = new ObjectId[acSet.Count];
                    objIDs = acSet.GetObjectIds();

                    for (int j = 0; j < objIDs.Length; j++)
                    {
                        DBText DBTextobj = (DBText)blkTrans.GetObject(objIDs[j], OpenMode.ForWrite);
                        double z1;
                        // Text moves only if it parses as an invariant-culture number exactly
                        // equal to z, which was rounded to 4 decimals. "12.30" matches z = 12.3,
                        // but "12.3m" does not parse and stays where it is.
                        if(double.TryParse(DBTextobj.TextString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out z1) && z1 == z)
                        {
                            DBTextobj.Layer = "点线矛盾高程点图层";
                        }

                    }
                }
                blkTrans.Commit();
            }

            // Unrecognised points get only a green circle: the view does not move and no entity
            // changes layer.
            for(int i = 0; i < unrecognize.Count; i++)
            {
                makeflag(unrecognize[i].x, unrecognize[i].y, 0, width, 2);
            }

            stopwatch.Stop();
            var ts = stopwatch.ElapsedMilliseconds;
            editor.WriteMessage("\n" + "耗时：" + ts.ToString() + "毫秒");
            editor.WriteMessage("\n" + "检测到错误高程点" + errorpointarrlist.Count.ToString());
            editor.WriteMessage("\n" + "检测到无法识别点" + unrecognize.Count.ToString());
            editor.WriteMessage("\n");
        }

        /// <summary>
        /// 绘制标记圆
        /// </summary>
        public void makeflag(double x, double y, double z, double radius, int type)
        {
            // Takes its own document lock and transaction, so it works whether or not a caller
            // already holds one.
            Database blkdb = HostApplicationServices.WorkingDatabase;
            DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
            Transaction blkTrans = blkdb.TransactionManager.StartTransaction();
            try
            {

                BlockTable blkTable = blkTrans.GetObject(blkdb.BlockTableId, OpenMode.ForWrite) as BlockTable;
                BlockTableRecord blkTableRecord = blkTrans.GetObject(blkTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                //创建圆
                Circle c = new Circle();
                c.SetDatabaseDefaults();
                // A type other than 1 or 2 leaves the circle on the layer SetDatabaseDefaults gave
                // it, which is the current layer.
                if (type == 1)
                {
                    c.Layer = "点线矛盾标记图层";
                }
                else if (type == 2)
                {
                    c.Layer = "无法识别";
                }
                c.Center = new Point3d(x, y, z);
                c.Radius = radius;
                // The circle lies flat in the XY plane at height z; contourch always passes 0.
                c.Normal = new Vector3d(0, 0, 1);

                blkTableRecord.AppendEntity(c);
                blkTrans.AddNewlyCreatedDBObject(c, true);

                blkTrans.Commit();
            }
            catch (GrxCAD.Runtime.Exception)
            {
                blkTrans.Abort();
            }
            finally
            {
                docLock.Dispose();
                blkTrans.Dispose();
            }
        }

        /// <summary>
        /// 选取指定图层上的高程点数据
        /// </summary>
        public void selectcontourpoint(string layername)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database blkdb = HostApplicationServices.WorkingDatabase;
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;

            //创建选择过滤器
            TypedValue[] flst = new TypedValue[1];
            // The filter limits the selection by layer only, so the user may pick any entity type
            // there; only block references are kept below.
            flst.SetValue(new TypedValue((int)DxfCode.LayerName, layername) ,0);
            SelectionFilter filter = new SelectionFilter(flst);

            // A cancelled or empty selection leaves pointarrlist unchanged and prints nothing.
            PromptSelectionResult psr = editor.GetSelection(filter);
            if (psr.Status == PromptStatus.OK)
            {
                SelectionSet ss = psr.Value;
                ObjectId[] ObjIDs = new ObjectId[ss.Count];
                ObjIDs = ss.GetObjectIds();
                for (int i = 0; i < ObjIDs.Length; i++)
                {
                    using (Transaction trans = blkdb.TransactionManager.StartTransaction())
                    {
                        ObjectId objid = ObjIDs[i];
                        Entity entity = (Entity)trans.GetObject(objid, OpenMode.ForRead, false);
                        // Text and other non-block entities on the layer are skipped.
                        if (entity is BlockReference)
                        {
                            BlockReference blkreference = (BlockReference)entity;
                            Contourpoint contourpoint = default(Contourpoint);
                            // Coordinates are rounded to 4 decimals, away from zero at midpoints.
                            // The elevation is the insertion point's Z, which the text matching in
                            // contourch compares against.
                            contourpoint.x = Math.Round(blkreference.Position.X, 4, MidpointRounding.AwayFromZero);
                            contourpoint.y = Math.Round(blkreference.Position.Y, 4, MidpointRounding.AwayFromZero);
                            contourpoint.z = Math.Round(blkreference.Position.Z, 4, MidpointRounding.AwayFromZero);
                            contourpoint.objID = objid;
                            pointarrlist.Add(contourpoint);
                        }
                        
                        trans.Commit();
                    }
                }
                editor.WriteMessage("\n选中高程点数量:" + pointarrlist.Count.ToString());
            }
        }


        /// <summary>
        /// Classifies one point from the elevations of contours crossed above and below it, then
        /// sideways or by window probes when those are ambiguous. A point that is already ordered
        /// between contours returns with no outcome.
        /// </summary>
        public void check(Contourpoint p)
        {
            double x = Math.Round(p.x, 4, MidpointRounding.AwayFromZero);
            double y = Math.Round(p.y, 4, MidpointRounding.AwayFromZero);
            double z = Math.Round(p.z, 4, MidpointRounding.AwayFromZero);
            //垂直线检测开始
            List<double> sqlst = calculatevalue(x, y, z, 1);
            List<double> jqlst = calculatevalue(x, y, z, 3);
            if (sqlst.Count > 0 && jqlst.Count > 0)
            {
                // Every contour above is higher than every contour below, so the ground rises
                // toward +y and z must lie strictly between them. With below [10] and above [15,
                // 20], z = 12 passes while z = 15 or z = 9 is flagged.
                if (sqlst[0] > jqlst[jqlst.Count - 1])
                {
                    if (z >= sqlst[0] || z <= jqlst[jqlst.Count - 1])
                    {
                        //错误
                        errorpointarrlist.Add(p);
                        return;
                    }
                    else
                    {
                        return;
                    }
                }

                // Mirror case: the ground rises toward -y, so z must lie strictly between the
                // highest contour above and the lowest contour below.
                if (sqlst[sqlst.Count - 1] < jqlst[0])
                {
                    if (z >= jqlst[0] || z <= sqlst[sqlst.Count - 1])
                    {
                        //错误
                        errorpointarrlist.Add(p);
                        return;
                    }
                    else
                    {
                        return;
                    }
                }
                //进入特殊流程检测
                if (sqlst[0] == jqlst[0] || sqlst[sqlst.Count - 1] == jqlst[jqlst.Count - 1])
                {
                    //向左或右查找
                    List<double> zlst = calculatevalue(x, y, z, 4);
                    List<double> ylst = calculatevalue(x, y, z, 2);
                    if (zlst.Count > 0 && ylst.Count > 0)
                    {
                        // Same strict between-rule as the vertical test, applied to the two
                        // horizontal sides.
                        if (zlst[0] > ylst[ylst.Count - 1])
                        {
                            if (z >= zlst[0] || z <= ylst[ylst.Count - 1])
                            {
                                //错误
                                errorpointarrlist.Add(p);
                                return;
                            }
                            else
                            {
                                return;
                            }
                        }

                        if (ylst[0] > zlst[zlst.Count - 1])
                        {
                            if (z >= ylst[0] || z <= zlst[zlst.Count - 1])
                            {
                                //错误
                                errorpointarrlist.Add(p);
                                return;
                            }
                            else
                            {
                                return;
                            }
                        }
                        // Both axes report a shared contour, so thin windows are probed for at
                        // least two nearby contours in the order 1, 3, 2, 4.
                        if (zlst[0] == ylst[0] || zlst[zlst.Count - 1] == ylst[ylst.Count - 1])
                        {
                            //有可能等高线绘制角度过缓无法识别,我们需要沿着四个方向搜索
                            List<closecontour> blst = new List<closecontour>();
                            blst = closecontourcheck(p, 1);
                            if (blst.Count < 2)
                            {
                                blst = closecontourcheck(p, 3);
                                if (blst.Count < 2)
                                {
                                    blst = closecontourcheck(p, 2);
                                    if (blst.Count < 2)
                                    {
                                        blst = closecontourcheck(p, 4);
                                        if (blst.Count < 2)
                                        {
                                            unrecognize.Add(p);
                                            return;
                                        }
                                    }
                                }
                            }
                            // Inline form of compareelevation with strict bounds, so a z equal to
                            // a bound is flagged here.
                            List<double> elst = new List<double>();
                            if (!(blst.Count < 2))
                            {
                                //找出最近的等高线
                                double dsend = blst[0].interval;
                                double dselev = blst[0].elevation;
                                elst.Add(dselev);
                                // Keeps the elevation of the nearest contour while collecting
                                // every elevation. With equal distances the earlier entry wins,
                                // because the test is strict.
                                for (int i = 1; i < blst.Count; i++)
                                {
                                    if (blst[i].interval < dsend)
                                    {
                                        dsend = blst[i].interval;
                                        dselev = blst[i].elevation;
                                    }
                                    elst.Add(blst[i].elevation);
                                }
                                elst.Sort();
                                //最小间距等价于等高距
                                double defaultinterval = elst[1] - elst[0];
                                if (dselev == elst[0])
                                {
                                    // Nearest contour is the lowest: z must lie strictly between
                                    // it minus the interval and the contour itself. For [20, 25,
                                    // 30] with nearest 20, z = 17 passes; z = 20 or z = 15 is
                                    // flagged.
                                    if (z - elst[0] >= 0 || elst[0] - defaultinterval - z >= 0)
                                    {
                                        //错误
                                        errorpointarrlist.Add(p);
                                        return;
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                else if (dselev == elst[elst.Count - 1])
                                {
                                    // Nearest contour is the highest: for [20, 25, 30], z must lie
                                    // strictly between 30 and 35. When the nearest contour is in
                                    // the middle, there is no outcome.
                                    if (z - (elst[elst.Count - 1] + defaultinterval) >= 0 || elst[elst.Count - 1] - z >= 0)
                                    {
                                        //错误
                                        errorpointarrlist.Add(p);
                                        return;
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    else //只有一方，向另一方查找
                    {
                        List<closecontour> csedlst = new List<closecontour>();
                        // The first probe runs in direction 1, 3 or 4, depending on whether the up
                        // list, the down list or the direction-2 list holds at least two
                        // elevations; otherwise it runs in direction 2. After that come the
                        // fallbacks 3, 1, 4 and 2 until one finds two contours.
                        if (sqlst.Count >= 2)
                        {
                            csedlst = closecontourcheck(p, 1);
                        }
                        else if (jqlst.Count >= 2)
                        {
                            csedlst = closecontourcheck(p, 3);
                        }
                        else if (ylst.Count >= 2)
                        {
                            csedlst = closecontourcheck(p, 4);
                        }
                        else
                            csedlst = closecontourcheck(p, 2);
                        if (csedlst.Count < 2)
                        {
                            csedlst = closecontourcheck(p, 3);
                        }
                        if (csedlst.Count < 2)
                        {
                            csedlst = closecontourcheck(p, 1);
                        }
                        if (csedlst.Count < 2)
                        {
                            csedlst = closecontourcheck(p, 4);
                        }
                        if (csedlst.Count < 2)
                        {
                            csedlst = closecontourcheck(p, 2);
                        }
                        // compareelevation decides whenever at least two contours were found;
                        // otherwise the point is unrecognised.
                        if (!(csedlst.Count < 2))
                        {
                            compareelevation(p, csedlst);
                            return;
                        }
                        unrecognize.Add(p);
                    }
                }
            }

            //左右查找
            if (sqlst.Count == 0 || jqlst.Count == 0)
            {
                checkleftright(p);
            }
        }

        /// <summary>
        /// Judges a point from horizontal fences when a vertical fence found nothing. Its
        /// comparisons are strict, so a z equal to a bounding contour is not flagged here, while
        /// check would flag it.
        /// </summary>
        public void checkleftright(Contourpoint p)
        {
            double x = Math.Round(p.x, 4, MidpointRounding.AwayFromZero);
            double y = Math.Round(p.y, 4, MidpointRounding.AwayFromZero);
            double z = Math.Round(p.z, 4, MidpointRounding.AwayFromZero);
            List<double> zlst = calculatevalue(x, y, z, 4);
            List<double> ylst = calculatevalue(x, y, z, 2);
            if (zlst.Count > 0 && ylst.Count > 0)
            {
                // With direction-4 crossings [15] and direction-2 crossings [10], z = 16 is
                // flagged and z = 15 passes. A passing point still reaches the shared-end test
                // below, which cannot match when the sides are ordered.
                if (zlst[0] > ylst[ylst.Count - 1])
                {
                    if (z > zlst[0] || z < ylst[ylst.Count - 1])
                    {
                        //错误
                        errorpointarrlist.Add(p);
                        return;
                    }
                }
                if (ylst[0] > zlst[zlst.Count - 1])
                {
                    if (z > ylst[0] || z < zlst[zlst.Count - 1])
                    {
                        //错误
                        errorpointarrlist.Add(p);
                        return;
                    }
                }
                // The same contour on both sides triggers window probes.
                if (ylst[0] == zlst[0] || ylst[ylst.Count - 1] == zlst[zlst.Count - 1])
                {
                    List<double> sqvaluelst = calculatevalue(x, y, z, 1);
                    List<double> jqvaluelst = calculatevalue(x, y, z, 3);
                    //有可能等高线绘制角度过缓无法识别
                    List<closecontour> tlst = new List<closecontour>();
                    // The first probe runs in direction 2, 4 or 1, depending on which list has at
                    // least two crossings, otherwise in direction 3. It then falls back through 2,
                    // 4, 1 and 3, possibly repeating the first.
                    if (ylst.Count >= 2)
                    {
                        tlst = closecontourcheck(p, 2);
                    }
                    else if (zlst.Count >= 2)
                    {
                        tlst = closecontourcheck(p, 4);
                    }
                    else if (sqvaluelst.Count >= 2)
                    {
                        tlst = closecontourcheck(p, 1);
                    }
                    else
                        tlst = closecontourcheck(p, 3);
                    if (tlst.Count < 2)
                    {
                        tlst = closecontourcheck(p, 2);
                    }
                    if (tlst.Count < 2)
                    {
                        tlst = closecontourcheck(p, 4);
                    }
                    if (tlst.Count < 2)
                    {
                        tlst = closecontourcheck(p, 1);
                    }
                    if (tlst.Count < 2)
                    {
                        tlst = closecontourcheck(p, 3);
                    }
                    if (!(tlst.Count < 2))
                    {
                        compareelevation(p, tlst);
                    }
                    else
                    {
                        unrecognize.Add(p);
                    }
                }
                // Every case with crossings on both horizontal sides ends here.
                return;
            }
            //只有一方
            {
                // At least one horizontal side is empty. Probing works as above, but a single
                // crossing is enough to choose the first direction.
                List<double> sqvaluelst = calculatevalue(x, y, z, 1);
                List<double> jqvaluelst = calculatevalue(x, y, z, 3);
                //有可能等高线绘制角度过缓无法识别
                List<closecontour> tlst = new List<closecontour>();
                if (ylst.Count >= 1)
                {
                    tlst = closecontourcheck(p, 2);
                }
                else if (zlst.Count >= 1)
                {
                    tlst = closecontourcheck(p, 4);
                }
                else if (sqvaluelst.Count >= 1)
                {
                    tlst = closecontourcheck(p, 1);
                }
                else
                    tlst = closecontourcheck(p, 3);
                if (tlst.Count < 2)
                {
                    tlst = closecontourcheck(p, 2);
                }
                if (tlst.Count < 2)
                {
                    tlst = closecontourcheck(p, 4);
                }
                if (tlst.Count < 2)
                {
                    tlst = closecontourcheck(p, 1);
                }
                if (tlst.Count < 2)
                {
                    tlst = closecontourcheck(p, 3);
                }
                if (!(tlst.Count < 2))
                {
                    compareelevation(p, tlst);
                }
                else
                {
                    unrecognize.Add(p);
                }
            }
        }

        /// <summary>
        /// 沿指定方向获取相交等高线的高程
        /// </summary>
        /// <returns></returns>
        public List<double> calculatevalue(double x, double y, double z, int direction)
        {
            // Casts a fence from (x, y) toward +y (1), -y (3), -x (2), or +x for any other value,
            // lengthening it until it crosses a polyline on the contour layers. It returns the
            // crossed elevations sorted ascending, or an empty list after looptimes attempts.
            Database blkdb = HostApplicationServices.WorkingDatabase;
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;

            //框选序列
            Point3dCollection pointlist = new Point3dCollection();
            List<double> exitnumber = new List<double>();


            try {
            double cy = y;
            double rx = x;
            bool switchvalue = true;

            int counter = 0;
            
            while (switchvalue)
            {
                counter++;

                // The sixth attempt restores leng and stops, returning an empty list.
                if(counter > ChPLContradiction.looptimes)
                {
                    leng = temp;
                    break;
                }

                // leng is multiplied by the attempt count and the end point moves by the new leng
                // each time. From a base of 10, the fence reaches 10, 30, 90, 330 and then 1530
                // units on attempts one to five.
                leng *= counter;
                if (direction == 1)//上
                {
                    cy += leng;
                    Point3d bg = new Point3d(x, y, 0);
                    Point3d ed = new Point3d(x, cy, 0);
                    // Every fence starts at the point itself; the list is cleared after each
                    // attempt, so it always holds two vertices.
                    pointlist.Add(bg);
                    pointlist.Add(ed);
                }

                else if (direction == 3)//下
                {
                    cy -= leng;
                    Point3d bg = new Point3d(x, y, 0);
                    Point3d ed = new Point3d(x, cy, 0);
                    pointlist.Add(bg);
                    pointlist.Add(ed);
                }

                else if (direction == 2)//左
                {
                    rx -= leng;
                    Point3d bg = new Point3d(x, y, 0);
                    Point3d ed = new Point3d(rx, y, 0);
                    pointlist.Add(bg);
                    pointlist.Add(ed);
                }

                else //右
                {
                    rx += leng;
                    Point3d bg = new Point3d(x, y, 0);
                    Point3d ed = new Point3d(rx, y, 0);
                    pointlist.Add(bg);
                    pointlist.Add(ed);
                }

                //多段线栅栏选择
                string jxx = sqx + "," + jqx;
                TypedValue[] flst = new TypedValue[1]
                {
                    new TypedValue((int)DxfCode.LayerName, jxx)
                };
                SelectionFilter filter = new SelectionFilter(flst);
                dynamic acadApp = Application.AcadApplication;
                // Zooming to extents lets the fence reach entities outside the current view;
                // ZoomPrevious then restores the user's view.
                acadApp.ZoomExtents();
                PromptSelectionResult psr = editor.SelectFence(pointlist, filter);
                acadApp.ZoomPrevious();

                if (psr.Status == PromptStatus.OK)//对象存在
                {
                    //获取对象集
                    SelectionSet ss = psr.Value;
                    ObjectId[] objids = new ObjectId[ss.Count];
                    objids = ss.GetObjectIds();

                    DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                    for (int i = 0; i < objids.Length; i++)
                    {
                        Transaction acctrans = blkdb.TransactionManager.StartTransaction();
                        BlockTable acbklt = acctrans.GetObject(blkdb.BlockTableId, OpenMode.ForWrite) as BlockTable;
                        BlockTableRecord acbkltrecord = acctrans.GetObject(acbklt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                        ObjectId oid = objids[i];
                        //打开对象
                        Entity ent = (Entity)acctrans.GetObject(oid, OpenMode.ForRead);
                        // Only polylines contribute elevations. Other entities on the contour
                        // layers are selected but ignored, and do not end the search.
                        if (ent is Polyline)
                        {
                            Polyline polyline = (Polyline)ent;
                            double dlevation = polyline.Elevation;
                            exitnumber.Add(dlevation);
                            plltemp.Add(polyline);
                        }
                        if (ent is Polyline2d)
                        {
                            Polyline2d polyline2d = (Polyline2d)ent;
                            double dlevation = polyline2d.Elevation;
                            exitnumber.Add(dlevation);
                            pll2dtemp.Add(polyline2d);
                        }
                        acctrans.Commit();
                        acctrans.Dispose();
                    }
                    docLock.Dispose();
                }
                pointlist.Clear();//清空序列
                // The search stops at the first attempt that yields any elevation. A contour
                // crossed twice appears twice.
                if (exitnumber.Count > 0)
                {
                    this.leng = temp;
                    switchvalue = false;
                    
                }
            }

            // Ascending order puts the lowest elevation at index 0 and the highest last, which
            // check and checkleftright rely on.
            exitnumber.Sort();
            return exitnumber;
            }
            catch (GrxCAD.Runtime.Exception e)
            {
                // On a GrxCAD runtime error the message is shown and the elevations gathered so
                // far are returned unsorted.
                Application.ShowAlertDialog(e.ToString());
                return exitnumber;
            }
        }

        public List<closecontour> closecontourcheck(Contourpoint p, int direction)
        {
            double x = p.x;
            double y = p.y;
            double z = p.z;
            // Sweeps a crossing window 0.001 units thick from the point in the given direction,
            // grown like calculatevalue's fence, until at least two polylines fall inside it. It
            // returns each polyline's elevation and its plan distance from the point, and may
            // return fewer than two after looptimes attempts.
            Database blkdb = HostApplicationServices.WorkingDatabase;
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            List<closecontour> mlst = new List<closecontour>();
            double cy = y;
            double rx = x;
            bool swichvalue = true;

            int counter = 0;

            while (swichvalue)
            {
                // Cleared on each attempt, so only the contours in the latest, longest window are
                // returned.
                mlst.Clear();
                counter++;
                if(counter > ChPLContradiction.looptimes)
                {
                    leng = temp;
                    break;
                }

                leng *= counter;

                if (direction == 1)//上
                {
                    cy += this.leng;
                }

                else if (direction == 3)//下
                {
                    cy -= this.leng;
                }

                else if (direction == 2)//左
                {
                    rx -= this.leng;
                }

                else//右
                {
                    rx += this.leng;
                }

                //单条线矩形窗口框选
                Point3d pt1;
                Point3d pt2;

                if (direction == 1)//上
                {
                    pt1 = new Point3d(x, y, 0);
                    // A thin rectangle along the search axis: for point (100, 200) and step 10,
                    // upward gives corners (100, 200) and (100.001, 210).
                    pt2 = new Point3d(x + 0.001, cy, 0);
                }
                else if (direction == 3)//下
                {
                    pt1 = new Point3d(x, y, 0);
                    pt2 = new Point3d(x + 0.001, cy, 0);
                }
                else if (direction == 2)//左
                {
                    pt1 = new Point3d(x, y, 0);
                    pt2 = new Point3d(rx, y + 0.001, 0);
                }
                else //右
                {
                    pt1 = new Point3d(x, y, 0);
                    pt2 = new Point3d(rx, y + 0.001, 0);
                }
                //矩形窗口选择
                string jxx = sqx + "," + jqx; 
                TypedValue[] flst = new TypedValue[1]
                {
                    new TypedValue((int)DxfCode.LayerName, jxx)
                };
                SelectionFilter filter = new SelectionFilter(flst);

                dynamic acadApp = Application.AcadApplication;
                acadApp.ZoomExtents();
                PromptSelectionResult psr = editor.SelectCrossingWindow(pt1, pt2, filter);
                acadApp.ZoomPrevious();

                if (psr.Status == PromptStatus.OK)
                {
                    SelectionSet ss = psr.Value;
                    ObjectId[] objids = new ObjectId[ss.Count];
                    objids = ss.GetObjectIds();
                    for (int i = 0; i < objids.Length; i++)
                    {
                        // Fewer than two selected objects means this attempt reads nothing and the
                        // window grows.
                        if (objids.Length < 2)
                        {
                            break;
                        }
                        DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                        using (Transaction acttrans = blkdb.TransactionManager.StartTransaction())
                        {
                            BlockTable acbklt = acttrans.GetObject(blkdb.BlockTableId, OpenMode.ForWrite) as BlockTable;
                            BlockTableRecord acblkltr = acttrans.GetObject(acbklt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                            ObjectId oid = objids[i];
                            //打开对象
                            Entity ent = (Entity)acttrans.GetObject(oid, OpenMode.ForRead);

                            if (ent is Polyline)
                            {
                                Polyline polyline = (Polyline)ent;
                                // Projecting along Z finds the closest point in plan view, so the
                                // polyline's own elevation does not affect the distance.
                                Point3d pt3 = polyline.GetClosestPointTo(new Point3d(x, y, z), new Vector3d(0, 0, 1), false);
                                double dinter = Math.Sqrt((pt3.X - x) * (pt3.X - x) + (pt3.Y - y) * (pt3.Y - y));
                                double dlevation = polyline.Elevation;
                                closecontour cp = default(closecontour);
                                cp.elevation = dlevation;
                                cp.interval = dinter;
                                mlst.Add(cp);
                            }

                            if (ent is Polyline2d)
                            {
                                Polyline2d polyline2d = (Polyline2d)ent;
                                Point3d pt3 = polyline2d.GetClosestPointTo(new Point3d(x, y, z), new Vector3d(0, 0, 1), false);
                                double dinter = Math.Sqrt((pt3.X - x) * (pt3.X - x) + (pt3.Y - y) * (pt3.Y - y));
                                double dlevation = polyline2d.Elevation;
                                closecontour cp = default(closecontour);
                                cp.elevation = dlevation;
                                cp.interval = dinter;
                                mlst.Add(cp);
                            }
                            acttrans.Commit();
                        }
                        docLock.Dispose();
                    }
                    if (!(mlst.Count < 2))
                    {
                        this.leng = temp;
                        swichvalue = false;
                    }

                }
            }
            return mlst;
        }

        /// <summary>
        /// Judges z from the nearest contour, with inclusive bounds: if it is the lowest found, z
        /// must lie within one interval below it; if it is the highest, within one interval above
        /// it. A nearest contour in the middle gives no outcome.
        /// </summary>
        public void compareelevation(Contourpoint p, List<closecontour> arrlist)
        {
            double x = p.x;
            double y = p.y;
            double z = p.z;

            //获取最近等高线的高程并对高程排序
            List<double> jjlst = new List<double>();
            if (!(arrlist.Count < 2))
            {
                //找出最近的等高线
                double dsend = arrlist[0].interval;
                double dselev = arrlist[0].elevation;
                jjlst.Add(dselev);
                for (int i = 1; i < arrlist.Count; i++)
                {
                    if (arrlist[i].interval < dsend)
                    {
                        dsend = arrlist[i].interval;
                        dselev = arrlist[i].elevation;
                    }
                    jjlst.Add(arrlist[i].elevation);
                }
                jjlst.Sort();
                //最小间距等价于等高距
                double defaultinterval = jjlst[1] - jjlst[0];

                if (dselev == jjlst[0])
                {
                    // Nearest contour is 20: z from 15 to 20 passes, and z = 21 or z = 14 is
                    // flagged. With an interval of 0, only z = 20 passes.
                    if (z > jjlst[0] || z < jjlst[0] - defaultinterval)
                    {
                        //错误
                        errorpointarrlist.Add(p);
                    }
                }
                else if (dselev == jjlst[jjlst.Count - 1])
                {
                    // Nearest contour is 30: z from 30 to 35 passes.
                    if (z > jjlst[jjlst.Count - 1] + defaultinterval || z < jjlst[jjlst.Count - 1])
                    {
                        //错误
                        errorpointarrlist.Add(p);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 高程点：坐标与图元Id
    /// </summary>
    public struct Contourpoint
    {
        /// <summary>
        /// Coordinates are the block insertion point, rounded to 4 decimals.
        /// </summary>
        public double x;
        public double y;
        public double z;
        /// <summary>
        /// The block reference the point was read from; contourch moves it to the marker layer.
        /// </summary>
        public ObjectId objID;
    }

    /// <summary>
    /// 高程点附近的等高线：高程与距离
    /// </summary>
    public struct closecontour
    {
        public double elevation;
        /// <summary>
        /// Plan distance from the elevation point to the closest point on the contour.
        /// </summary>
        public double interval;
    }
}
