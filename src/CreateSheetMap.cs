/*
 * Turns map sheet frames the user selects into one drawing file per frame, each with a sheet
 * border, grid marks, coordinate labels, notes and a 3 by 3 table of neighbouring sheet numbers.
 * create drives it: getinfo collects the corners of each selected 3D face or lightweight polyline
 * into TKpts. For each frame, GetNumber reads a text from a window around the frame and from eight
 * windows beside it. A new document is then opened from a template, and createTextStyle, draw and
 * zoom run in that order before the file is saved and closed. The corner and number fields are
 * shared state that create must set before draw, zoom and filjtb read them.
 */
using System;
using System.Collections.Generic;
using GrxCAD.ApplicationServices;
using GrxCAD.Colors;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using acadApp = GrxCAD.ApplicationServices.Application;

namespace MireBex
{
    /// <summary>
    /// Holds the state of one run. The corner and number fields describe the frame being processed
    /// and are overwritten for every frame. create, createTextStyle and gettextstyleID are public;
    /// getinfo, draw, zoom, GetNumber and filjtb run only through create and draw.
    /// </summary>
    class CreateSheetMap
    {
        /// <summary>
        /// Corners of the current frame. getinfo uses them as scratch while it scans each selected
        /// entity. create reloads them from TKpts at the start of every frame, and draw and zoom
        /// read them, so those two must run after the reload.
        /// </summary>
        Point3d LB, LT, RB, RT; //图框的四个坐标点

        /// <summary>
        /// Text that GetNumber reads from a window around the current frame. draw prints it in
        /// parentheses above the frame, and both draw and create use it as the file name. It is an
        /// empty string when GetNumber finds nothing.
        /// </summary>
        string Number;//图幅编号
        /// <summary>
        /// The eight neighbour numbers are refilled by GetNumber for every frame. An empty string
        /// means no text was found in that window, and draw then leaves the matching cell of the
        /// neighbour table blank. Each window reaches dist * 5 beyond the frame in its direction,
        /// plus a margin.
        /// </summary>
        string Left_Number;//左侧图幅编号
        string Right_Number;//右侧图幅编号
        string Leftup_Number;//左上图幅编号
        string Leftdown_Number;//左下图幅编号
        string Rightup_Number;//右上图幅编号
        string Rightdown_Number;//右下图幅编号
        string Centrolup_Number;//上中图幅编号
        string Centroldown_Number;//下中图幅编号

        /// <summary>
        /// One entry per selected entity, holding its corners in the order LB, LT, RB, RT, which
        /// create reads back by index 0 to 3. getinfo only appends, so entries from an earlier
        /// create call on the same instance stay in the list and are processed again.
        /// </summary>
        List<List<Point3d>> TKpts = new List<List<Point3d>>();//记录图框中四个坐标点
        /// <summary>
        /// Spacing of the grid marks in draw and, times five, the reach of the neighbour search
        /// windows in create. create sets it from the scale; any scale other than 1000 or 500 keeps
        /// 200.
        /// </summary>
        double dist = 200;//图框之间的距离

        /// <summary>
        /// Layer that draw and filjtb put nearly all their entities on. create checks for it, and
        /// creates it if needed, before draw runs.
        /// </summary>
        string layername = "9800";//图框图层名称
        /// <summary>
        /// Processes every frame. getinfo fills TKpts once. Then each frame gets its corners, its
        /// own number and its neighbours' numbers, and a new document that is drawn, zoomed, saved
        /// under TKInfo.SV and closed. If the selection is cancelled on the first call, TKpts is
        /// empty and no file is made.
        /// </summary>
        public void create()
        {
            // dist follows the scale, so the grid keeps the same layout on paper: 1:2000 and any
            // other value give 200, 1:1000 gives 100 and 1:500 gives 50. At 1:500, the windows
            // below therefore reach 50 * 5 + 100 = 350 units past an edge.
            var scale = TKInfo.BLC;
            if (scale == 1000)
            {
                dist = 100;
            }
            if (scale == 500)
            {
                dist = 50;
            }
            // Must run before the loop because it is the only place TKpts is filled. It prompts
            // the user in the active document.
            getinfo();
            for (int i = 0; i < TKpts.Count; i++)
            {
                // Reload the shared corner fields for this frame. The search windows below and the
                // later draw and zoom calls all read them.
                LB = TKpts[i][0];
                LT = TKpts[i][1];
                RB = TKpts[i][2];
                RT = TKpts[i][3];
                //获取相邻图幅编号
                Point3d pt1 = new Point3d(LB.X - dist * 5 - 100, LB.Y - 100, 0);
                Point3d pt2 = new Point3d(LT.X + 50, LT.Y + 50, 0);
                // Left neighbour. SelectWindow takes only entities lying wholly inside the window.
                // This window runs from dist * 5 + 100 left of the frame to 50 inside its left
                // edge, so a current frame wider than 50 units is not wholly inside. Example at
                // dist 200 with LB (1000, 2000) and LT (1000, 3000): pt1 is (-100, 1900) and pt2
                // is (1050, 3050).
                Left_Number = GetNumber(pt1, pt2);
                pt1 = new Point3d(RT.X + dist * 5 + 100, RT.Y + 100, 0);
                pt2 = new Point3d(RB.X - 50, RB.Y - 50, 0);
                // Right neighbour, the mirror of the left window. It runs from 50 inside the right
                // edge out to dist * 5 + 100 beyond it, and from 100 above RT to 50 below RB.
                Right_Number = GetNumber(pt1, pt2);
                pt1 = new Point3d(LT.X - dist * 5 - 100, LT.Y + dist * 5 + 100, 0);
                pt2 = new Point3d(LT.X + 50, LT.Y - 50, 0);
                // Upper-left neighbour. The window runs from dist * 5 + 100 left of and above the
                // top-left corner to 50 right of and 50 below that corner.
                Leftup_Number = GetNumber(pt1, pt2);
                pt1 = new Point3d(LB.X - dist * 5 - 100, LB.Y - dist * 5 - 100, 0);
                pt2 = new Point3d(LB.X + 50, LB.Y + 50, 0);
                // Lower-left neighbour. The window runs from dist * 5 + 100 left of and below LB
                // to 50 right of and 50 above it.
                Leftdown_Number = GetNumber(pt1, pt2);

                pt1 = new Point3d(LT.X - 100, LT.Y - 100, 0);
                pt2 = new Point3d(RT.X + 50, RT.Y + dist * 5 + 50, 0);
                // Upper-middle neighbour. Across, the window runs from 100 left of LT to 50 right
                // of RT. Vertically, it runs from 100 below the top edge up to dist * 5 + 50 above
                // it. The current frame reaches further down than 100 below its top, so it is
                // still not wholly inside.
                Centrolup_Number = GetNumber(pt1, pt2);
                pt1 = new Point3d(LB.X - 100, LB.Y - dist * 5 - 100, 0);
                pt2 = new Point3d(RB.X + 50, RB.Y + 50, 0);
                // Lower-middle neighbour. The window runs from 100 left of LB to 50 right of RB,
                // and from dist * 5 + 100 below the bottom edge up to 50 above it.
                Centroldown_Number = GetNumber(pt1, pt2);
                pt1 = new Point3d(RT.X - 100, RT.Y - 100, 0);
                pt2 = new Point3d(RT.X + dist * 5 + 50, RT.Y + dist * 5 + 50, 0);
                // Upper-right neighbour. The window runs from 100 left of and below RT to dist * 5
                // + 50 right of and above it.
                Rightup_Number = GetNumber(pt1, pt2);
                pt1 = new Point3d(RB.X - 100, RB.Y + 100, 0);
                pt2 = new Point3d(RB.X + dist * 5 + 50, RB.Y - dist * 5 - 50, 0);
                // Lower-right neighbour. x runs from 100 left of RB to dist * 5 + 50 right of it.
                // y runs from 100 above RB down to dist * 5 + 50 below it.
                Rightdown_Number = GetNumber(pt1, pt2);

                pt1 = new Point3d(LB.X - 100, LB.Y - 100, 0);
                pt2 = new Point3d(RT.X + 100, RT.Y + 100, 0);
                // The frame's own number. The window is 100 units larger than the frame on every
                // side, so the frame is wholly inside it, and GetNumber returns the first text it
                // finds in that area.
                Number = GetNumber(pt1, pt2);


                string template = "acad.dwt"; //图纸模板
                DocumentCollection docCollection = acadApp.DocumentManager;
                // A new drawing is made from the template for each frame. The steps below write
                // into it, and CloseAndDiscard at the end of the loop body closes it.
                Document doc = docCollection.Add(template); //创建图形文件副本
                // The new document's database, used below to save the result.
                Database acCurDb = doc.Database; //创建新图形文件副本的数据库对象
                LayerControl layer = new LayerControl();
                // The layer is created in red only when haslayername reports it missing.
                // movelayertofront is called on both branches.
                if (!layer.haslayername(layername))
                {
                    colorgb colorGb = new colorgb(255, 0, 0);
                    layer.creatlayer(layername, colorGb);
                    layer.movelayertofront(layername);
                }
                else
                    layer.movelayertofront(layername);
                createTextStyle(); //创建样式
                // draw reads the corner, number and dist fields set above for this frame.
                this.draw(); //绘制图框
                // zoom erases objects crossing a small square at the origin and then centres the
                // view on the frame.
                this.zoom();
                // Written under TKInfo.SV with the sheet number as file name, in the AC1021 DWG
                // format. draw also calls SaveAs on this same path; this save comes after zoom has
                // run.
                acCurDb.SaveAs(TKInfo.SV + "\\" + Number + ".dwg", true, DwgVersion.AC1021, acCurDb.SecurityParameters);
                // Closes the new document without saving again, since SaveAs above has already
                // written the file.
                doc.CloseAndDiscard();
            }
        }
        //获取四个点位置
        void getinfo()
        {

            // Asks the user to select frames and records each frame's corners in TKpts. A
            // transaction on the working database and a document lock are opened first. The commit
            // comes before the lock is released.
            Document doc = acadApp.DocumentManager.MdiActiveDocument; //获取当前激活的文档对象
            Database db = HostApplicationServices.WorkingDatabase; //获取当前图形的数据库对象
            using (Transaction trans = db.TransactionManager.StartTransaction()) //事物对象
            {
                DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable; //获取块表对象
                Editor ed = acadApp.DocumentManager.MdiActiveDocument.Editor;
                TypedValue[] filList = new TypedValue[1]; //定义过滤器
                // Only 3D faces and lightweight polylines pass this DXF start filter, which is why
                // the loop below handles just Face and Polyline.
                filList.SetValue(new TypedValue((int)DxfCode.Start, "3dFace,LWPolyline"), 0); //设置过滤条件
                SelectionFilter filter = new SelectionFilter(filList); //新建过滤条件
                // Prompts the user interactively. Any status other than OK, such as a cancel,
                // skips the loop and leaves TKpts unchanged.
                PromptSelectionResult selRes = ed.GetSelection(filter); //获取过滤条件结果集

                if (selRes.Status == PromptStatus.OK) //如果选择条件成立
                {
                    SelectionSet set = selRes.Value; //定义选择集对象
                    ObjectId[] ids = new ObjectId[set.Count]; //定义对象id数组
                    ids = set.GetObjectIds(); //获取选择集内对象id数组

                    for (int i = 0; i < ids.Length; i++) //遍历选择集内的对象
                    {
                        ObjectId objId = ids[i]; //获取对象id

                        Entity entity = (Entity)trans.GetObject(objId, OpenMode.ForRead); //获取对象
                        Point3dCollection pts = new Point3dCollection();
                        // Both branches fill pts with the entity's stretch points, and the corners
                        // are picked from these below.
                        if (entity is Face)//图框对象为三维面
                        {
                            Face face = entity as Face;
                            face.GetStretchPoints(pts); //获取三维面顶点

                        }
                        else if (entity is Polyline)
                        {
                            Polyline polyline = entity as Polyline;
                            polyline.GetStretchPoints(pts);
                        }
                        // All four corners start from the first point and are replaced as later
                        // points beat them. An entity with a single point yields four equal
                        // corners.
                        LB = pts[0];
                        LT = pts[0];
                        RB = pts[0];
                        RT = pts[0];
                        //获取四个角坐标数值
                        for (int j = 1; j < pts.Count; j++)
                        {
                            // Each test keeps a point that is at least as far in both directions
                            // as the current corner. For the rectangle (0,0), (0,500), (500,500),
                            // (500,0): LT becomes (0,500) at the second point; RT moves to (0,500)
                            // and then (500,500); RB becomes (500,0) at the last point. The result
                            // is LB (0,0), LT (0,500), RB (500,0), RT (500,500).
                            double x = pts[j].X;
                            double y = pts[j].Y;
                            if (x <= LB.X && y <= LB.Y)
                            {
                                LB = pts[j];
                            }
                            if (x <= LT.X && y >= LT.Y)
                            {
                                LT = pts[j];
                            }
                            if (x >= RB.X && y <= RB.Y)
                            {
                                RB = pts[j];
                            }
                            if (x >= RT.X && y >= RT.Y)
                            {
                                RT = pts[j];
                            }
                        }

                        // Stored in the fixed order LB, LT, RB, RT that create reads back by
                        // index.
                        List<Point3d> list = new List<Point3d>();
                        list.Add(LB);
                        list.Add(LT);
                        list.Add(RB);
                        list.Add(RT);
                        TKpts.Add(list);
                    }
                }

                // Nothing was changed, so the commit only ends the read transaction.
                trans.Commit();
                docLock.Dispose();
            }

        }
        //绘制图框

        void draw()
        {
            // Draws the whole sheet layout around the current frame into model space of the
            // working database, all in one transaction, and then saves. Entities are added in this
            // order: frame lines, grid marks, texts below and above the frame, the vertical unit
            // name, the neighbour table with its hatching, and the corner coordinates.
            var scale = TKInfo.BLC;
            //十字线及图廓短线长度
            double tickLength = 10;
            //外图廓到内图廓距离
            double frameGap = 22;
            //外图廓偏移
            double outerOffset = 1;
            //外图廓线宽
            double outerWidth = 2;
            //坐标前缀文字高度
            double prefixTextHeight = 3;
            //文字行间距
            double lineSpacing = 4;
            //坐标文字高度
            double coordTextHeight = 4.8;
            //接图表文字高度
            double sheetTableTextHeight = 5;
            //注记文字高度
            double noteTextHeight = 6;
            //坐标注记偏移
            double coordLabelOffset = 7;
            //单位名称文字高度
            double unitTextHeight = 8;
            //图号文字高度
            double numberTextHeight = 10;
            //日期文字高度
            double dateTextHeight = 12;
            //右下角文字宽度
            double creditsWidth = 140;
            //接图表宽度
            double sheetTableWidth = 90;
            //接图表高度
            double sheetTableHeight = 48;
            //斜线起点偏移
            double hatchOffset = 1.625;
            //斜线间距
            double hatchSpacing = Math.Sqrt(8);


            // The base sizes are for 1:2000 and are scaled with the sheet size. For example,
            // frameGap is 22 at 1:2000, 11 at 1:1000 and 5.5 at 1:500.
            if (scale == 1000)
            {
                // At 1:1000 every size is halved. For example, tickLength 10 becomes 5, and
                // hatchSpacing of about 2.83 becomes about 1.41.
                tickLength /= 2;
                frameGap /= 2;
                outerOffset /= 2;
                outerWidth /= 2;
                prefixTextHeight /= 2;
                lineSpacing /= 2;
                coordTextHeight /= 2;
                sheetTableTextHeight /= 2;
                noteTextHeight /= 2;
                coordLabelOffset /= 2;
                unitTextHeight /= 2;
                numberTextHeight /= 2;
                dateTextHeight /= 2;
                creditsWidth /= 2;
                sheetTableWidth /= 2;
                sheetTableHeight /= 2;
                hatchOffset /= 2;
                hatchSpacing /= 2;
            }
            if (scale == 500)
            {
                // At 1:500 every size is quartered; for example, the neighbour table shrinks from
                // 90 by 48 to 22.5 by 12. Any scale other than 1000 and 500 keeps the 1:2000
                // values.
                tickLength /= 4;
                frameGap /= 4;
                outerOffset /= 4;
                outerWidth /= 4;
                prefixTextHeight /= 4;
                lineSpacing /= 4;
                coordTextHeight /= 4;
                sheetTableTextHeight /= 4;
                noteTextHeight /= 4;
                coordLabelOffset /= 4;
                unitTextHeight /= 4;
                numberTextHeight /= 4;
                dateTextHeight /= 4;
                creditsWidth /= 4;
                sheetTableWidth /= 4;
                sheetTableHeight /= 4;
                hatchOffset /= 4;
                hatchSpacing /= 4;
            }
            //获取文字样式
            ObjectId textst_HZ = gettextstyleID("HZ");
            // These lookups run before the try block, so a missing style throws out of draw
            // instead of reaching the alert.
            ObjectId textst_st = gettextstyleID("st");
            ObjectId textst_ht = gettextstyleID("ht");
            ObjectId textst_standard = gettextstyleID("Standard");
            ObjectId textst_12 = gettextstyleID("12");
            ObjectId textst_123 = gettextstyleID("123");
            //获取基础信息

            Document doc = acadApp.DocumentManager.MdiActiveDocument; //获取当前激活的文档对象
            Database db = HostApplicationServices.WorkingDatabase; //获取当前图形的数据库对象
            // The transaction and lock are not in using blocks. The finally clause disposes both,
            // which also discards uncommitted work after a caught exception.
            Transaction trans = db.TransactionManager.StartTransaction(); //开启事物
            DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
            BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable; //获取块表对象
            // Every entity below is appended to this model space record.
            BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord; //获取块表记录
            Editor ed = acadApp.DocumentManager.MdiActiveDocument.Editor;
            try //异常处理
            {
                Point3dCollection pts = new Point3dCollection(); //坐标集合创建实例
                // Each inner-frame edge is a separate two-point line, extended by frameGap + outerOffset
                // at both ends so that it meets the outer frame.
                pts.Add(new Point3d(LT.X, LT.Y + frameGap + outerOffset, 0)); //获取坐标值
                pts.Add(new Point3d(LB.X, LB.Y - frameGap - outerOffset, 0));
                // Built closed from only two points, so the closing segment runs back over the
                // first one. Width 0 keeps the line thin.
                Polyline2d poly = new Polyline2d(Poly2dType.SimplePoly, pts, 0, true, 0, 0, null); //多段线类创建实例
                poly.SetDatabaseDefaults(); //设置多段线为默认环境 
                // Colour index 1 is red in the standard colour index; the frame lines and hatching
                // use it.
                poly.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                poly.Layer = layername;//设置所属图层
                btr.AppendEntity(poly); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(poly, true); //将实体添加到数据库


                Point3dCollection pts1 = new Point3dCollection(); //坐标集合创建实例
                // Bottom edge of the inner frame, extended the same way to the left and right.
                pts1.Add(new Point3d(LB.X - frameGap - outerOffset, LB.Y, 0)); //获取坐标值
                pts1.Add(new Point3d(RB.X + frameGap + outerOffset, RB.Y, 0));
                Polyline2d poly1 = new Polyline2d(Poly2dType.SimplePoly, pts1, 0, true, 0, 0, null); //多段线类创建实例
                poly1.SetDatabaseDefaults(); //设置多段线为默认环境 
                poly1.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                btr.AppendEntity(poly1); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(poly1, true); //将实体添加到数据库



                Point3dCollection pts2 = new Point3dCollection(); //坐标集合创建实例
                // Right edge, running from above the top edge to below the bottom edge.
                pts2.Add(new Point3d(RT.X, RT.Y + frameGap + outerOffset, 0)); //获取坐标值
                pts2.Add(new Point3d(RB.X, RB.Y - frameGap - outerOffset, 0));
                Polyline2d poly2 = new Polyline2d(Poly2dType.SimplePoly, pts2, 0, true, 0, 0, null); //多段线类创建实例
                poly2.SetDatabaseDefaults(); //设置多段线为默认环境 
                poly2.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                poly2.Layer = layername;//设置所属图层
                btr.AppendEntity(poly2); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(poly2, true); //将实体添加到数据库


                Point3dCollection pts3 = new Point3dCollection(); //坐标集合创建实例
                // Top edge, extended left and right to meet the outer frame.
                pts3.Add(new Point3d(LT.X - frameGap - outerOffset, LT.Y, 0)); //获取坐标值
                pts3.Add(new Point3d(RT.X + frameGap + outerOffset, RT.Y, 0));
                Polyline2d poly3 = new Polyline2d(Poly2dType.SimplePoly, pts3, 0, true, 0, 0, null); //多段线类创建实例
                poly3.SetDatabaseDefaults(); //设置多段线为默认环境 
                poly3.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                poly3.Layer = layername;//设置所属图层
                btr.AppendEntity(poly3); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(poly3, true); //将实体添加到数据库

                // Outer frame: a closed loop offset by frameGap + outerOffset and drawn with width
                // outerWidth.
                Point3dCollection pts4 = new Point3dCollection(); //坐标集合创建实例
                pts4.Add(new Point3d(LT.X - frameGap - outerOffset, LT.Y + frameGap + outerOffset, 0)); //获取坐标值
                pts4.Add(new Point3d(LB.X - frameGap - outerOffset, LB.Y - frameGap - outerOffset, 0));
                pts4.Add(new Point3d(RB.X + frameGap + outerOffset, RB.Y - frameGap - outerOffset, 0));
                pts4.Add(new Point3d(RT.X + frameGap + outerOffset, RT.Y + frameGap + outerOffset, 0));
                pts4.Add(new Point3d(LT.X - frameGap - outerOffset, LT.Y + frameGap + outerOffset, 0));
                // Start and end width outerWidth make this the only wide line drawn. The first
                // point is repeated at the end, and the polyline is also marked closed.
                Polyline2d poly4 = new Polyline2d(Poly2dType.SimplePoly, pts4, 0, true, outerWidth, outerWidth, null); //多段线类创建实例
                poly4.SetDatabaseDefaults(); //设置多段线为默认环境 
                poly4.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                poly4.Layer = layername;//设置所属图层
                btr.AppendEntity(poly4); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(poly4, true); //将实体添加到数据库

                //图框内格网十字线
                for (int i = 1; i <= 4; i++)
                {
                    for (int j = 1; j <= 4; j++)
                    {
                        // Sixteen crosses at the interior grid nodes, dist apart from LB. At
                        // 1:2000 the first cross is at LB + (200, 200), with arms running from 190
                        // to 210 along each axis.
                        double x = LB.X + i * dist;
                        double y = LB.Y + j * dist;
                        Point3d p1 = new Point3d(x - tickLength, y, 0);
                        Point3d p2 = new Point3d(x + tickLength, y, 0);
                        Point3dCollection pts0 = new Point3dCollection(); //坐标集合创建实例
                        pts0.Add(p1);
                        pts0.Add(p2);
                        Polyline2d poly0 = new Polyline2d(Poly2dType.SimplePoly, pts0, 0, false, 0, 0, null); //多段线类创建实例
                        poly0.SetDatabaseDefaults(); //设置多段线为默认环境 
                        poly0.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                        poly0.Layer = layername;//设置所属图层
                        btr.AppendEntity(poly0); //将当前多段线写入块表记录
                        trans.AddNewlyCreatedDBObject(poly0, true); //将实体添加到数据库

                        p1 = new Point3d(x, y - tickLength, 0);
                        p2 = new Point3d(x, y + tickLength, 0);
                        pts0 = new Point3dCollection(); //坐标集合创建实例
                        pts0.Add(p1);
                        pts0.Add(p2);
                        poly0 = new Polyline2d(Poly2dType.SimplePoly, pts0, 0, false, 0, 0, null); //多段线类创建实例
                        poly0.SetDatabaseDefaults(); //设置多段线为默认环境 
                        poly0.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                        poly0.Layer = layername;//设置所属图层
                        btr.AppendEntity(poly0); //将当前多段线写入块表记录
                        trans.AddNewlyCreatedDBObject(poly0, true); //将实体添加到数据库
                    }
                }
                //图廓格网短线
                for (int i = 1; i <= 4; i++)
                {
                    double x = LB.X;
                    double y = LB.Y;
                    // Each pass draws one short mark, tickLength long, pointing inward from each
                    // of the four edges at LB plus i * dist. This gives four marks per edge.
                    Point3d p1 = new Point3d(x + i * dist, y + tickLength, 0);
                    Point3d p2 = new Point3d(x + i * dist, y, 0);
                    Point3dCollection pts0 = new Point3dCollection(); //坐标集合创建实例
                    pts0.Add(p1);
                    pts0.Add(p2);
                    Polyline2d poly0 = new Polyline2d(Poly2dType.SimplePoly, pts0, 0, false, 0, 0, null); //多段线类创建实例
                    poly0.SetDatabaseDefaults(); //设置多段线为默认环境 
                    poly0.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                    poly0.Layer = layername;//设置所属图层
                    btr.AppendEntity(poly0); //将当前多段线写入块表记录
                    trans.AddNewlyCreatedDBObject(poly0, true); //将实体添加到数据库

                    x = LB.X;
                    y = LT.Y;
                    // Top-edge marks hang down from LT.Y.
                    p1 = new Point3d(x + i * dist, y - tickLength, 0);
                    p2 = new Point3d(x + i * dist, y, 0);
                    pts0 = new Point3dCollection(); //坐标集合创建实例
                    pts0.Add(p1);
                    pts0.Add(p2);
                    poly0 = new Polyline2d(Poly2dType.SimplePoly, pts0, 0, false, 0, 0, null); //多段线类创建实例
                    poly0.SetDatabaseDefaults(); //设置多段线为默认环境 
                    poly0.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                    poly0.Layer = layername;//设置所属图层
                    btr.AppendEntity(poly0); //将当前多段线写入块表记录
                    trans.AddNewlyCreatedDBObject(poly0, true); //将实体添加到数据库

                    x = LB.X;
                    y = LB.Y;
                    // Left-edge marks point right from LB.X.
                    p1 = new Point3d(x, y + i * dist, 0);
                    p2 = new Point3d(x + tickLength, y + i * dist, 0);
                    pts0 = new Point3dCollection(); //坐标集合创建实例
                    pts0.Add(p1);
                    pts0.Add(p2);
                    poly0 = new Polyline2d(Poly2dType.SimplePoly, pts0, 0, false, 0, 0, null); //多段线类创建实例
                    poly0.SetDatabaseDefaults(); //设置多段线为默认环境 
                    poly0.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                    poly0.Layer = layername;//设置所属图层
                    btr.AppendEntity(poly0); //将当前多段线写入块表记录
                    trans.AddNewlyCreatedDBObject(poly0, true); //将实体添加到数据库

                    x = RB.X;
                    y = LB.Y;
                    // Right-edge marks point left from RB.X, at the same heights measured from
                    // LB.Y.
                    p1 = new Point3d(x, y + i * dist, 0);
                    p2 = new Point3d(x - tickLength, y + i * dist, 0);
                    pts0 = new Point3dCollection(); //坐标集合创建实例
                    pts0.Add(p1);
                    pts0.Add(p2);
                    poly0 = new Polyline2d(Poly2dType.SimplePoly, pts0, 0, false, 0, 0, null); //多段线类创建实例
                    poly0.SetDatabaseDefaults(); //设置多段线为默认环境 
                    poly0.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                    poly0.Layer = layername;//设置所属图层
                    btr.AppendEntity(poly0); //将当前多段线写入块表记录
                    trans.AddNewlyCreatedDBObject(poly0, true); //将实体添加到数据库
                }


                //作业人员
                double x1 = RB.X;
                double y1 = RB.Y;
                // The credits block starts creditsWidth to the left of the bottom-right corner, below the
                // outer frame.
                x1 -= dateTextHeight * 0.75 * 0 + creditsWidth;
                // The first credits line therefore has its baseline at RB.Y - frameGap -
                // outerWidth - 2 * noteTextHeight. At 1:2000 that is RB.Y - 36, and each later
                // line is 10 lower.
                y1 = y1 - frameGap - outerWidth - noteTextHeight;
                List<string> list = new List<string>();
                string str = "";
                str = "测图员 " + TKInfo.CTY;
                list.Add(str);
                // This line is added only when TKInfo.TDY has text, so the block has four or five
                // lines. The last label is printed with nothing after it.
                if (!string.IsNullOrEmpty(TKInfo.TDY))
                {
                    str = "土调员 " + TKInfo.TDY;
                    list.Add(str);
                }
                str = "数化员 " + TKInfo.SHY;
                list.Add(str);
                str = "检查员 " + TKInfo.JCY;
                list.Add(str);
                str = "复查员 ";
                list.Add(str);
                for (int i = 0; i < list.Count; i++)
                {
                    // Each line steps down by noteTextHeight before it is drawn and by lineSpacing after it.
                    y1 -= noteTextHeight;
                    //图框右下角文字
                    DBText dbtext1 = new DBText();
                    dbtext1.SetDatabaseDefaults();
                    dbtext1.TextString = list[i];        //设置文字内容
                    dbtext1.Position = new Point3d(x1, y1, 0);   //设置文字位置
                    dbtext1.Height = noteTextHeight;         //设置文字高度
                    dbtext1.Color = Color.FromColorIndex(ColorMethod.ByColor, 4);//设置多段线颜色
                    dbtext1.Layer = layername;
                    dbtext1.TextStyleId = textst_HZ;//设置文字样式
                    btr.AppendEntity(dbtext1); //将当前多段线写入块表记录
                    trans.AddNewlyCreatedDBObject(dbtext1, true); //将实体添加到数据库
                    y1 -= lineSpacing;
                }
                // Scale label, centred on the frame's horizontal midpoint. At 1:2000 its baseline
                // is LB.Y - 42, which is 22 + 2 + 10 + 8 below the bottom edge.
                x1 = (RB.X - LB.X) / 2 + LB.X;
                y1 = (LB.Y - frameGap - outerWidth - numberTextHeight - unitTextHeight);
                //比例尺
                DBText dbtext2 = new DBText();
                dbtext2.SetDatabaseDefaults();
                dbtext2.TextString = "1:" + scale;      //设置文字内容
                dbtext2.Position = new Point3d(x1, y1, 0);   //设置文字位置
                dbtext2.Height = noteTextHeight;         //设置文字高度
                dbtext2.Color = Color.FromColorIndex(ColorMethod.ByColor, 2);//设置多段线颜色
                dbtext2.Layer = layername;
                // With a centred horizontal mode, the alignment point rather than Position decides
                // where the text sits, so both are set to the same point.
                dbtext2.HorizontalMode = TextHorizontalMode.TextCenter;
                dbtext2.AlignmentPoint = new Point3d(x1, y1, 0);
                dbtext2.TextStyleId = textst_st;//设置文字样式
                dbtext2.WidthFactor = 0.75;
                btr.AppendEntity(dbtext2); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext2, true); //将实体添加到数据库
                //图号
                x1 = (RB.X - LB.X) / 2 + LB.X;
                // At 1:2000 the number's baseline is LT.Y + 34.
                y1 = (LT.Y + frameGap + outerWidth + numberTextHeight);
                DBText dbtext3 = new DBText();
                dbtext3.SetDatabaseDefaults();
                // The sheet number in parentheses is centred above the frame. The title is placed
                // one more numberTextHeight + noteTextHeight higher.
                dbtext3.TextString = "(" + Number + ")";      //设置文字内容
                dbtext3.Position = new Point3d(x1, y1, 0);   //设置文字位置
                dbtext3.Height = numberTextHeight;         //设置文字高度
                dbtext3.Color = Color.FromColorIndex(ColorMethod.ByColor, 2);//设置多段线颜色
                dbtext3.Layer = layername;
                dbtext3.HorizontalMode = TextHorizontalMode.TextCenter;
                dbtext3.AlignmentPoint = new Point3d(x1, y1, 0);
                dbtext3.TextStyleId = textst_HZ;//设置文字样式
                dbtext3.WidthFactor = 0.8;
                btr.AppendEntity(dbtext3); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext3, true); //将实体添加到数据库

                //图名
                x1 = (RB.X - LB.X) / 2 + LB.X;
                // Title from TKInfo.name in the ht style, with its baseline at LT.Y + 50 at
                // 1:2000.
                y1 = (LT.Y + frameGap + outerWidth + numberTextHeight + numberTextHeight + noteTextHeight);
                DBText dbtext4 = new DBText();
                dbtext4.SetDatabaseDefaults();
                dbtext4.TextString = TKInfo.name;      //设置文字内容
                dbtext4.Position = new Point3d(x1, y1, 0);   //设置文字位置
                dbtext4.Height = numberTextHeight;         //设置文字高度
                dbtext4.Color = Color.FromColorIndex(ColorMethod.ByColor, 6);//设置多段线颜色
                dbtext4.Layer = layername;
                dbtext4.HorizontalMode = TextHorizontalMode.TextCenter;
                dbtext4.AlignmentPoint = new Point3d(x1, y1, 0);
                dbtext4.TextStyleId = textst_ht;//设置文字样式
                dbtext4.WidthFactor = 1;
                btr.AppendEntity(dbtext4); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext4, true); //将实体添加到数据库

                //日期
                String year = DateTime.Now.Year.ToString()+ DateTime.Now.Month.ToString("00");
                // year holds the four-digit year followed by the zero-padded month, so month 3
                // adds "03". It is printed in parentheses on the title's baseline.
                String title = dbtext4.TextString;
                // Estimates half the title width as its character count times the date text
                // height. For example, an 8-character title at dateTextHeight = 12 places the date 48 units
                // right of centre.
                x1 = (RB.X - LB.X) / 2 + LB.X+ title.Length / 2.0* dateTextHeight ;
                y1 = (LT.Y + frameGap + outerWidth + numberTextHeight + numberTextHeight + noteTextHeight);
                DBText dbtext5 = new DBText();
                dbtext5.SetDatabaseDefaults();
                dbtext5.TextString ="(" + year+")";      //设置文字内容
                dbtext5.Position = new Point3d(x1, y1, 0);   //设置文字位置
                dbtext5.Height = dateTextHeight;         //设置文字高度
                dbtext5.Color = Color.FromColorIndex(ColorMethod.ByColor, 2);//设置多段线颜色
                dbtext5.Layer = layername;
                // Left-aligned, so Position alone places the text and no alignment point is set.
                dbtext5.HorizontalMode = TextHorizontalMode.TextLeft;
                dbtext5.TextStyleId = textst_ht;//设置文字样式
                btr.AppendEntity(dbtext5); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext5, true); //将实体添加到数据库


                //附注

                String mystr = TKInfo.note;
                // Splitting on '\r' and '\n' separately keeps an empty entry between them. So
                // "a\r\nb" gives "a", "", "b", and the blank entry still takes up a line.
                char[] split = { '\r', '\n' };
                String[] list1 = mystr.Split(split);

                x1 = LB.X;
                // Notes start under the frame's left corner. At 1:2000 the first baseline is LB.Y
                // - 36, level with the first credits line on the right.
                y1 = (LB.Y - frameGap - outerWidth - noteTextHeight);
                for (int i = 0; i < list1.Length; i++)
                {
                    x1 = LB.X;
                    y1 -= noteTextHeight;
                    // The third-last and second-last entries are not printed: fixed two-part lines
                    // take their places, and every other entry is printed as given. With entries
                    // "x", "y", "z", the output is the first fixed line, then the second fixed
                    // line, then "z". With two entries, the first is replaced by the second fixed
                    // line. A single entry is printed unchanged.
                    if (i == list1.Length - 3)
                    {
                        DBText dbtext6 = new DBText();
                        dbtext6.SetDatabaseDefaults();
                        dbtext6.TextString = "GB/T20257.1-2007";      //设置文字内容
                        dbtext6.Position = new Point3d(x1, y1, 0);   //设置文字位置
                        dbtext6.Height = noteTextHeight;         //设置文字高度
                        dbtext6.Color = Color.FromColorIndex(ColorMethod.ByColor, 4);//设置多段线颜色
                        dbtext6.Layer = layername;
                        dbtext6.TextStyleId = textst_HZ;//设置文字样式
                        dbtext6.WidthFactor = 0.8;
                        btr.AppendEntity(dbtext6); //将当前多段线写入块表记录
                        trans.AddNewlyCreatedDBObject(dbtext6, true); //将实体添加到数据库
                        // The second part starts creditsWidth / 2 to the right, which is 70 units
                        // at 1:2000.
                        x1 += creditsWidth / 2;
                        DBText dbtext7 = new DBText();
                        dbtext7.SetDatabaseDefaults();
                        dbtext7.TextString = "国家基本比例尺地图图式 第一部分:";      //设置文字内容
                        dbtext7.Position = new Point3d(x1, y1, 0);   //设置文字位置
                        dbtext7.Height = noteTextHeight;         //设置文字高度
                        dbtext7.Color = Color.FromColorIndex(ColorMethod.ByColor, 4);//设置多段线颜色
                        dbtext7.Layer = layername;
                        dbtext7.TextStyleId = textst_HZ;//设置文字样式
                        dbtext7.WidthFactor = 1;
                        btr.AppendEntity(dbtext7); //将当前多段线写入块表记录
                        trans.AddNewlyCreatedDBObject(dbtext7, true); //将实体添加到数据库
                        y1 -= lineSpacing;
                    }
                    else if(i== list1.Length - 2)
                    {
                        DBText dbtext6 = new DBText();
                        dbtext6.SetDatabaseDefaults();
                        dbtext6.TextString = "1:500 1:1000 1:2000";      //设置文字内容
                        dbtext6.Position = new Point3d(x1, y1, 0);   //设置文字位置
                        dbtext6.Height = noteTextHeight;         //设置文字高度
                        dbtext6.Color = Color.FromColorIndex(ColorMethod.ByColor, 4);//设置多段线颜色
                        dbtext6.Layer = layername;
                        dbtext6.TextStyleId = textst_HZ;//设置文字样式
                        dbtext6.WidthFactor = 0.8;
                        btr.AppendEntity(dbtext6); //将当前多段线写入块表记录
                        trans.AddNewlyCreatedDBObject(dbtext6, true); //将实体添加到数据库
                        // Here the second part is offset by sheetTableWidth instead, which is 90
                        // units at 1:2000.
                        x1 += sheetTableWidth;
                        DBText dbtext7 = new DBText();
                        dbtext7.SetDatabaseDefaults();
                        dbtext7.TextString = "地形图图式";      //设置文字内容
                        dbtext7.Position = new Point3d(x1, y1, 0);   //设置文字位置
                        dbtext7.Height = noteTextHeight;         //设置文字高度
                        dbtext7.Color = Color.FromColorIndex(ColorMethod.ByColor, 4);//设置多段线颜色
                        dbtext7.Layer = layername;
                        dbtext7.TextStyleId = textst_HZ;//设置文字样式
                        dbtext7.WidthFactor = 1;
                        btr.AppendEntity(dbtext7); //将当前多段线写入块表记录
                        trans.AddNewlyCreatedDBObject(dbtext7, true); //将实体添加到数据库
                        y1 -= lineSpacing;
                    }
                    else
                    {
                        DBText dbtext6 = new DBText();
                        dbtext6.SetDatabaseDefaults();
                        dbtext6.TextString = list1[i];      //设置文字内容
                        dbtext6.Position = new Point3d(x1, y1, 0);   //设置文字位置
                        dbtext6.Height = noteTextHeight;         //设置文字高度
                        dbtext6.Color = Color.FromColorIndex(ColorMethod.ByColor, 4);//设置多段线颜色
                        dbtext6.Layer = layername;
                        dbtext6.TextStyleId = textst_HZ;//设置文字样式
                        dbtext6.WidthFactor = 1;
                        btr.AppendEntity(dbtext6); //将当前多段线写入块表记录
                        trans.AddNewlyCreatedDBObject(dbtext6, true); //将实体添加到数据库
                        y1 -= lineSpacing;
                    }
                }
                //单位名称竖排
                String str1 = "示范图件制作单位";
                // The column sits left of the frame. At 1:2000, x is LB.X - 38, the sum of
                // frameGap, outerWidth, noteTextHeight and unitTextHeight.
                x1 = LB.X - frameGap - outerWidth - noteTextHeight - unitTextHeight;
                y1 = LB.Y;
                // Drawn from the last character up to the first, with each character above the
                // previous one, so the name reads top to bottom. Each step is unitTextHeight + outerWidth.
                for (int i = str1.Length - 1; i >= 0; i--)
                {
                    DBText dbtext8 = new DBText();
                    dbtext8.SetDatabaseDefaults();
                    dbtext8.TextString = str1[i].ToString();      //设置文字内容
                    dbtext8.Position = new Point3d(x1, y1, 0);   //设置文字位置
                    dbtext8.Height = unitTextHeight;         //设置文字高度
                    dbtext8.Color = Color.FromColorIndex(ColorMethod.ByColor, 2);//设置多段线颜色
                    dbtext8.Layer = layername;
                    dbtext8.TextStyleId = textst_HZ;//设置文字样式
                    dbtext8.WidthFactor = 1;
                    btr.AppendEntity(dbtext8); //将当前多段线写入块表记录
                    trans.AddNewlyCreatedDBObject(dbtext8, true); //将实体添加到数据库
                    // Each character sits 10 units above the previous one at 1:2000. The
                    // eight-character name therefore spans from LB.Y up to LB.Y + 70.
                    y1 = y1 + unitTextHeight + outerWidth;

                }


                //创建接图表
                x1 = LT.X;
                // The neighbour table sits above the frame, starting at LT.X and running right. At
                // 1:2000 its bottom is LT.Y + 30, and it is 90 wide and 48 tall.
                y1 = LT.Y + frameGap + outerWidth + noteTextHeight;
                // Left and right sides of the table, sheetTableWidth apart.
                for (int i = 0; i < 2; i++)
                {
                    Point3dCollection pts5 = new Point3dCollection(); //坐标集合创建实例
                    pts5.Add(new Point3d(x1, y1 + sheetTableHeight, 0)); //获取坐标值
                    pts5.Add(new Point3d(x1, y1 , 0));
                    Polyline2d poly5 = new Polyline2d(Poly2dType.SimplePoly, pts5, 0, true, 0, 0, null); //多段线类创建实例
                    poly5.SetDatabaseDefaults(); //设置多段线为默认环境 
                    poly5.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                    poly5.Layer = layername;//设置所属图层
                    btr.AppendEntity(poly5); //将当前多段线写入块表记录
                    trans.AddNewlyCreatedDBObject(poly5, true); //将实体添加到数据库
                    x1 += sheetTableWidth;

                }
                x1 = LT.X;
                y1 = LT.Y+frameGap+outerWidth+noteTextHeight;
                // Four horizontal lines a third of sheetTableHeight apart, at 0, 16, 32 and 48
                // above the bottom at 1:2000, making three rows.
                for (int i = 0; i < 4; i++)
                {
                    Point3dCollection pts6 = new Point3dCollection(); //坐标集合创建实例
                    pts6.Add(new Point3d(x1, y1, 0)); //获取坐标值
                    pts6.Add(new Point3d(x1+ sheetTableWidth, y1, 0));
                    Polyline2d poly6 = new Polyline2d(Poly2dType.SimplePoly, pts6, 0, true, 0, 0, null); //多段线类创建实例
                    poly6.SetDatabaseDefaults(); //设置多段线为默认环境 
                    poly6.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                    poly6.Layer = layername;//设置所属图层
                    btr.AppendEntity(poly6); //将当前多段线写入块表记录
                    trans.AddNewlyCreatedDBObject(poly6, true); //将实体添加到数据库
                    y1 += sheetTableHeight / 3;
                }
                x1 = LT.X;
                y1 = LT.Y + frameGap + outerWidth + noteTextHeight;
                // The two inner verticals, at one and two thirds of sheetTableWidth: x1 is advanced
                // after each line.
                for (int i = 0; i < 2; i++)
                {
                    Point3dCollection pts6 = new Point3dCollection(); //坐标集合创建实例
                    pts6.Add(new Point3d(x1 + sheetTableWidth/3, y1, 0)); //获取坐标值
                    pts6.Add(new Point3d(x1 + sheetTableWidth / 3, y1+sheetTableHeight, 0));
                    Polyline2d poly6 = new Polyline2d(Poly2dType.SimplePoly, pts6, 0, true, 0, 0, null); //多段线类创建实例
                    poly6.SetDatabaseDefaults(); //设置多段线为默认环境 
                    poly6.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);//设置多段线颜色
                    poly6.Layer = layername;//设置所属图层
                    btr.AppendEntity(poly6); //将当前多段线写入块表记录
                    trans.AddNewlyCreatedDBObject(poly6, true); //将实体添加到数据库
                    x1 += sheetTableWidth / 3;

                }
                // Boundary of the centre cell, starting at its top-left corner. At 1:2000 the cell
                // is 30 wide and 16 tall.
                x1 = LT.X + sheetTableWidth / 3;
                y1 = LT.Y + frameGap + outerWidth + noteTextHeight + sheetTableHeight / 3 * 2;
                Point3dCollection pts7 = new Point3dCollection(); //坐标集合创建实例
                pts7.Add(new Point3d(x1, y1, 0));
                pts7.Add(new Point3d(x1, y1 - sheetTableHeight / 3, 0));
                pts7.Add(new Point3d(x1 + sheetTableWidth / 3, y1 - sheetTableHeight / 3, 0));
                pts7.Add(new Point3d(x1 + sheetTableWidth / 3, y1, 0));
                pts7.Add(new Point3d(x1, y1, 0));
                // poly7 is never appended to the database. It only serves as the boundary that the
                // hatch lines are clipped against.
                Polyline2d poly7 = new Polyline2d(Poly2dType.SimplePoly, pts7, 0, false, 0, 0, null); //多段线类创建实例


                //射线求交
                x1 += hatchOffset;
                // Up to 30 diagonal lines fill the centre cell. Each slopes at 45 degrees through
                // the cell's top edge at x1, and x1 moves right by hatchSpacing each time. The
                // lines are therefore hatchSpacing divided by the square root of 2 apart: 2 units
                // at 1:2000, 1 at 1:1000, 0.5 at 1:500. About 16 lines fit at every scale, because
                // (30 + 16 - 1.625) / 2.83 is about 15.7 at 1:2000, and all sizes shrink together.
                for (int i = 0; i < 30; i++)
                {
                    Line line = new Line();
                    line.StartPoint = new Point3d(x1 + 90, y1 + 90, 0);
                    line.EndPoint = new Point3d(x1 - 90, y1 - 90, 0);
                    Point3dCollection pt8 = new Point3dCollection();
                    // ExtendThis extends the line and not the cell, so the line's fixed length
                    // does not limit the result. pt8 receives the points where the extended line
                    // crosses the cell border.
                    line.IntersectWith(poly7, Intersect.ExtendThis, pt8, IntPtr.Zero, IntPtr.Zero);
                    if (pt8.Count < 2) break; //斜线已移出中间格
                    // The segment between the crossing points becomes the drawn hatch line.
                    Polyline2d poly8 = new Polyline2d(Poly2dType.SimplePoly, pt8, 0, false, 0, 0, null);
                    poly8.SetDatabaseDefaults();
                    poly8.Layer = layername;
                    poly8.Color = Color.FromColorIndex(ColorMethod.ByColor, 1);
                    btr.AppendEntity(poly8); //将当前多段线写入块表记录
                    trans.AddNewlyCreatedDBObject(poly8, true); //将实体添加到数据库
                    x1 += hatchSpacing;
                }


                //左侧编号
                if (!string.IsNullOrEmpty(Left_Number))
                {
                    // Left neighbour, in the middle row and first column. Its centre is
                    // (sheetTableWidth / 6, sheetTableHeight / 2) from the table's lower-left
                    // corner, which is (15, 24) at 1:2000. The text is aligned middle-centre.
                    x1 = LT.X;
                    y1 = LT.Y + frameGap + outerWidth + noteTextHeight;
                    double xx2 = x1 + sheetTableWidth / 3 / 2;
                    double yy2 = y1 + sheetTableHeight / 3 * 1.5;
                    DBText dbtext14 = new DBText();
                    dbtext14.SetDatabaseDefaults();
                    dbtext14.TextString = Left_Number;      //设置文字内容
                    dbtext14.Position = new Point3d(xx2, yy2, 0);   //设置文字位置
                    dbtext14.Height = sheetTableTextHeight;         //设置文字高度
                    dbtext14.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                    dbtext14.Layer = layername;
                    dbtext14.TextStyleId = textst_HZ;//设置文字样式
                    dbtext14.HorizontalMode = TextHorizontalMode.TextCenter;
                    dbtext14.VerticalMode = TextVerticalMode.TextVerticalMid;
                    dbtext14.AlignmentPoint = new Point3d(xx2, yy2, 0);
                    btr.AppendEntity(dbtext14); //将当前多段线写入块表记录
                    trans.AddNewlyCreatedDBObject(dbtext14, true); //将实体添加到数据库
                }
                //右侧编号
                if (!string.IsNullOrEmpty(Right_Number))
                {
                    x1 = LT.X;
                    y1 = LT.Y + frameGap + outerWidth + noteTextHeight;
                    // Right neighbour, in the middle row and third column. Its centre is 2.5
                    // thirds of the width across, 75 at 1:2000.
                    double xx2 = x1 + sheetTableWidth / 3 * 2.5;
                    double yy2 = y1 + sheetTableHeight/3 * 1.5;
                    DBText dbtext15 = new DBText();
                    dbtext15.SetDatabaseDefaults();
                    dbtext15.TextString = Right_Number;      //设置文字内容
                    dbtext15.Position = new Point3d(xx2, yy2, 0);   //设置文字位置
                    dbtext15.Height = sheetTableTextHeight;         //设置文字高度
                    dbtext15.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                    dbtext15.Layer = layername;
                    dbtext15.TextStyleId = textst_HZ;//设置文字样式
                    dbtext15.HorizontalMode = TextHorizontalMode.TextCenter;
                    dbtext15.VerticalMode = TextVerticalMode.TextVerticalMid;
                    dbtext15.AlignmentPoint = new Point3d(xx2, yy2, 0);
                    btr.AppendEntity(dbtext15); //将当前多段线写入块表记录
                    trans.AddNewlyCreatedDBObject(dbtext15, true); //将实体添加到数据库
                }
                //左上角编号
                if (!string.IsNullOrEmpty(Leftup_Number))
                {
                    x1 = LT.X;
                    y1 = LT.Y + frameGap + outerWidth + noteTextHeight;
                    // Top-row cells use 2.5 thirds of the height, 40 at 1:2000. filjtb draws the
                    // same kind of text as the left and right entries above.
                    double xx2 = x1 + sheetTableWidth / 3 /2;
                    double yy2 = y1 + sheetTableHeight / 3 * 2.5;

                    filjtb(Leftup_Number, trans, textst_HZ, btr, xx2, yy2, sheetTableTextHeight);
                }
                //中上编号
                if (!string.IsNullOrEmpty(Centrolup_Number))
                {
                    x1 = LT.X;
                    y1 = LT.Y + frameGap + outerWidth + noteTextHeight;
                    double xx2 = x1 + sheetTableWidth / 3 * 1.5;
                    double yy2 = y1 + sheetTableHeight / 3 * 2.5;
                    filjtb(Centrolup_Number, trans, textst_HZ, btr, xx2, yy2, sheetTableTextHeight);
                }
                //右上角编号
                if (!string.IsNullOrEmpty(Rightup_Number))
                {
                    x1 = LT.X;
                    y1 = LT.Y + frameGap + outerWidth + noteTextHeight;
                    double xx2 = x1 + sheetTableWidth / 3 * 2.5;
                    double yy2 = y1 + sheetTableHeight / 3 * 2.5;
                    filjtb(Rightup_Number, trans, textst_HZ, btr, xx2, yy2, sheetTableTextHeight);
                }
                //左下角编号
                if (!string.IsNullOrEmpty(Leftdown_Number))
                {
                    x1 = LT.X;
                    y1 = LT.Y + frameGap + outerWidth + noteTextHeight;
                    // Bottom-row cells use half a third of the height, 8 at 1:2000. The centre
                    // cell gets no number; it holds the hatching.
                    double xx2 = x1 + sheetTableWidth / 3 / 2;
                    double yy2 = y1 + sheetTableHeight / 3 / 2;
                    filjtb(Leftdown_Number, trans, textst_HZ, btr, xx2, yy2, sheetTableTextHeight);
                }
                //中下编号
                if (!string.IsNullOrEmpty(Centroldown_Number))
                {
                    x1 = LT.X;
                    y1 = LT.Y + frameGap + outerWidth + noteTextHeight;
                    double xx2 = x1 + sheetTableWidth / 3 * 1.5;
                    double yy2 = y1 + sheetTableHeight / 3 / 2;
                    filjtb(Centroldown_Number, trans, textst_HZ, btr, xx2, yy2, sheetTableTextHeight);
                }
                //右下角编号
                if (!string.IsNullOrEmpty(Rightdown_Number))
                {
                    x1 = LT.X;
                    y1 = LT.Y + frameGap + outerWidth + noteTextHeight;
                    double xx2 = x1 + sheetTableWidth / 3 * 2.5;
                    double yy2 = y1 + sheetTableHeight / 3 / 2;
                    filjtb(Rightdown_Number, trans, textst_HZ, btr, xx2, yy2, sheetTableTextHeight);
                }
                //左上
                x1 = LT.X;
                y1 = LT.Y;
                // Top-left x label. Its left end sits two character widths plus outerOffset left
                // of the corner; coordTextHeight * 0.75 is taken as one character's width,
                // matching the 0.75 width factor. The baseline is frameGap - coordLabelOffset
                // above the top edge, 15 at 1:2000.
                double x2 = x1 - coordTextHeight * 0.75 * 2 - outerOffset;
                double y2 = y1 + frameGap - coordLabelOffset;
                DBText dbtext16 = new DBText();
                dbtext16.SetDatabaseDefaults();
                // Kilometres modulo 100 with one decimal. For example, x 512000 gives 512 % 100 =
                // 12, printed "12.0", and x 505000 gives "5.0".
                string s16 = (x1 / 1000 % 100).ToString("F1");
                // Only a one-digit value gives three characters, so this pads "5.0" to "05.0".
                // Values from 0 to 99.9 thus show two integer digits.
                if (s16.Length == 3)
                {
                    s16 = "0" + s16;
                }
                dbtext16.TextString = s16;      //设置文字内容
                dbtext16.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext16.Height = coordTextHeight;         //设置文字高度
                dbtext16.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext16.Layer = layername;
                dbtext16.TextStyleId = textst_HZ;//设置文字样式
                dbtext16.WidthFactor = 0.75;
                btr.AppendEntity(dbtext16); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext16, true); //将实体添加到数据库
                //横坐标
                x2 = x1 - coordTextHeight * 0.75 * 2 - prefixTextHeight * 0.75 * 3 - outerWidth;
                y2 = y1 + frameGap - coordLabelOffset + (coordTextHeight - prefixTextHeight);
                int h_BH=0;
                // When TKInfo.DH is -1 the prefix is just the hundreds-of-kilometres digit.
                // Otherwise it is TKInfo.DH * 10 plus that digit. With DH 3 and x 512000, (int)x1
                // / 1000 / 100 is 5, and the prefix is 35.
                if(TKInfo.DH != -1)
                {
                    h_BH = TKInfo.DH * 10 + (int)x1 / 1000 / 100;
                }
                else
                {
                   h_BH = (int)x1 / 1000 / 100;
                }
                DBText dbtext17 = new DBText();
                dbtext17.SetDatabaseDefaults();
                dbtext17.TextString = h_BH.ToString();      //设置文字内容
                dbtext17.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext17.Height = prefixTextHeight;         //设置文字高度
                dbtext17.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext17.Layer = layername;
                dbtext17.HorizontalMode = TextHorizontalMode.TextRight;
                dbtext17.VerticalMode = TextVerticalMode.TextTop;
                // The prefix is right- and top-aligned. Its right edge falls one unit short of
                // where the main label starts at 1:2000, and its top lines up with the main
                // label's top, at frameGap - coordLabelOffset + coordTextHeight above the corner.
                double xx1 = x1 - coordTextHeight * 0.75 * 2 - outerWidth;
                double yy1 = y1 + frameGap - coordLabelOffset + coordTextHeight;
                dbtext17.AlignmentPoint = new Point3d(xx1, yy1, 0);
                dbtext17.TextStyleId = textst_HZ;//设置文字样式
                dbtext17.WidthFactor = 0.75;
                btr.AppendEntity(dbtext17); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext17, true); //将实体添加到数据库
                //左上
                x2 = x1 - coordTextHeight * 0.75 * 4 - outerOffset;
                // Top-left y label. It starts four character widths plus outerOffset left of the
                // frame, with its baseline outerWidth above the top edge.
                y2 = y1 + outerWidth;
                DBText dbtext18 = new DBText();
                dbtext18.SetDatabaseDefaults();
                // Same format as the x labels. For example, y 3385000 gives 3385 % 100 = 85,
                // printed "85.0".
                string s17 = (y1 / 1000 % 100).ToString("F1");
                if (s17.Length == 3)
                {
                    s17 = "0" + s17;
                }
                dbtext18.TextString = s17;      //设置文字内容
                dbtext18.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext18.Height = coordTextHeight;         //设置文字高度
                dbtext18.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext18.Layer = layername;
                dbtext18.TextStyleId = textst_HZ;//设置文字样式
                dbtext18.WidthFactor = 0.75;
                btr.AppendEntity(dbtext18); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext18, true); //将实体添加到数据库
                //纵坐标
                DBText dbtext19 = new DBText();
                dbtext19.SetDatabaseDefaults();
                y2 = y1 + outerWidth + coordTextHeight - prefixTextHeight;
                x2 = x1 - coordTextHeight * 0.75 * 4 - outerOffset;
                // The y prefix is the whole hundreds of kilometres, with no DH part: 3385000 /
                // 1000 / 100 = 33.85, truncated to 33. It is right-aligned at the main label's
                // start, so it ends where that label begins.
                dbtext19.TextString = ((int)(y1 / 1000 / 100)).ToString();      //设置文字内容
                dbtext19.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext19.Height = prefixTextHeight;         //设置文字高度
                dbtext19.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext19.Layer = layername;
                dbtext19.HorizontalMode = TextHorizontalMode.TextRight;
                dbtext19.VerticalMode = TextVerticalMode.TextTop;
                xx1 = x1 - coordTextHeight * 0.75 * 4 - outerOffset;
                yy1 = y1 + outerWidth + coordTextHeight;
                dbtext19.AlignmentPoint = new Point3d(xx1, yy1, 0);
                dbtext19.TextStyleId = textst_HZ;//设置文字样式
                dbtext19.WidthFactor = 0.75;
                btr.AppendEntity(dbtext19); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext19, true); //将实体添加到数据库

                //左下
                x1 = LB.X;
                y1 = LB.Y;
                x2 = x1 - coordTextHeight * 0.75 * 2 - outerOffset;
                // Bottom-left x label, below the frame. Its baseline is frameGap - outerWidth
                // below the bottom edge, 20 at 1:2000.
                y2 = y1 - frameGap + outerWidth;
                DBText dbtext20 = new DBText();
                dbtext20.SetDatabaseDefaults();
                string s20 = (x1 / 1000 % 100).ToString("F1");
                if (s20.Length == 3)
                {
                    s20 = "0" + s20;
                }
                dbtext20.TextString = s20;      //设置文字内容
                dbtext20.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext20.Height = coordTextHeight;         //设置文字高度
                dbtext20.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext20.Layer = layername;
                dbtext20.TextStyleId = textst_HZ;//设置文字样式
                dbtext20.WidthFactor = 0.75;
                btr.AppendEntity(dbtext20); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext20, true); //将实体添加到数据库
                x2 = x1 - coordTextHeight * 0.75 * 2 - prefixTextHeight * 0.75 * 3 - outerWidth;
                y2 = y1 - frameGap + coordLabelOffset - (coordTextHeight - prefixTextHeight);
                if (TKInfo.DH != -1)
                {
                    h_BH = TKInfo.DH * 10 + (int)x1 / 1000 / 100;
                }
                else
                {
                    h_BH = (int)x1 / 1000 / 100;
                }

                DBText dbtext21 = new DBText();
                dbtext21.SetDatabaseDefaults();
                dbtext21.TextString = h_BH.ToString();      //设置文字内容
                dbtext21.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext21.Height = prefixTextHeight;         //设置文字高度
                dbtext21.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext21.Layer = layername;
                dbtext21.HorizontalMode = TextHorizontalMode.TextRight;
                dbtext21.VerticalMode = TextVerticalMode.TextTop;
                xx1 = x1 - coordTextHeight * 0.75 * 2 - outerWidth;
                // The prefix's top is frameGap - coordLabelOffset below the corner, 15 at 1:2000.
                // That is close to the top of the main label, at -20 + 4.8.
                yy1 = y1 - frameGap + coordLabelOffset;
                dbtext21.AlignmentPoint = new Point3d(xx1, yy1, 0);
                dbtext21.TextStyleId = textst_HZ;//设置文字样式
                dbtext21.WidthFactor = 0.75;
                btr.AppendEntity(dbtext21); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext21, true); //将实体添加到数据库
                //左下
                x2 = x1 - coordTextHeight * 0.75 * 4 - outerOffset;
                // Bottom-left y label, with the same offsets as the top-left one but measured from
                // the bottom edge.
                y2 = y1 + outerWidth;
                DBText dbtext22 = new DBText();
                dbtext22.SetDatabaseDefaults();
                string s22 = (y1 / 1000 % 100).ToString("F1");
                if (s22.Length == 3)
                {
                    s22 = "0" + s22;
                }
                dbtext22.TextString = s22;      //设置文字内容
                dbtext22.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext22.Height = coordTextHeight;         //设置文字高度
                dbtext22.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext22.Layer = layername;
                dbtext22.TextStyleId = textst_HZ;//设置文字样式
                dbtext22.WidthFactor = 0.75;
                btr.AppendEntity(dbtext22); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext22, true); //将实体添加到数据库
                //纵坐标
                DBText dbtext23 = new DBText();
                dbtext23.SetDatabaseDefaults();
                y2 = y1 + outerWidth + coordTextHeight - prefixTextHeight;
                x2 = x1 - coordTextHeight * 0.75 * 4 - outerOffset;
                dbtext23.TextString = ((int)(LB.Y / 1000 / 100)).ToString();      //设置文字内容
                dbtext23.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext23.Height = prefixTextHeight;         //设置文字高度
                dbtext23.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext23.Layer = layername;
                dbtext23.HorizontalMode = TextHorizontalMode.TextRight;
                dbtext23.VerticalMode = TextVerticalMode.TextTop;
                xx1 = x1 - coordTextHeight * 0.75 * 4 - outerOffset;
                yy1 = y1 + outerWidth + coordTextHeight;
                dbtext23.AlignmentPoint = new Point3d(xx1, yy1, 0);
                dbtext23.TextStyleId = textst_HZ;//设置文字样式
                dbtext23.WidthFactor = 0.75;
                btr.AppendEntity(dbtext23); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext23, true); //将实体添加到数据库

                //右上
                x1 = RT.X;
                y1 = RT.Y;
                // Top-right x label, placed relative to RT exactly as the top-left one is placed
                // relative to LT, so it ends left of the corner.
                x2 = x1 - coordTextHeight * 0.75 * 2 - outerOffset;
                y2 = y1 + frameGap - coordLabelOffset;
                DBText dbtext24 = new DBText();
                dbtext24.SetDatabaseDefaults();
                string s24 = (RT.X / 1000 % 100).ToString("F1");
                if (s24.Length == 3)
                {
                    s24 = "0" + s24;
                }
                dbtext24.TextString = s24;      //设置文字内容
                dbtext24.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext24.Height = coordTextHeight;         //设置文字高度
                dbtext24.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext24.Layer = layername;
                dbtext24.TextStyleId = textst_HZ;//设置文字样式
                dbtext24.WidthFactor = 0.75;
                btr.AppendEntity(dbtext24); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext24, true); //将实体添加到数据库
                                                               //横坐标
                x2 = x1 - coordTextHeight * 0.75 * 2 - prefixTextHeight * 0.75 * 3 - outerWidth;
                y2 = y1 + frameGap - coordLabelOffset + (coordTextHeight - prefixTextHeight);
                if (TKInfo.DH != -1)
                {
                    h_BH = TKInfo.DH * 10 + (int)RT.X / 1000 / 100;
                }
                else
                {
                    h_BH = (int)RT.X / 1000 / 100;
                }
                DBText dbtext25 = new DBText();
                dbtext25.SetDatabaseDefaults();
                dbtext25.TextString = h_BH.ToString();      //设置文字内容
                dbtext25.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext25.Height = prefixTextHeight;         //设置文字高度
                dbtext25.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext25.Layer = layername;
                dbtext25.HorizontalMode = TextHorizontalMode.TextRight;
                dbtext25.VerticalMode = TextVerticalMode.TextTop;
                xx1 = x1 - coordTextHeight * 0.75 * 2 - outerWidth;
                yy1 = y1 + frameGap - coordLabelOffset + coordTextHeight;
                dbtext25.AlignmentPoint = new Point3d(xx1, yy1, 0);
                dbtext25.TextStyleId = textst_HZ;//设置文字样式
                dbtext25.WidthFactor = 0.75;
                btr.AppendEntity(dbtext25); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext25, true); //将实体添加到数据库
                                                               //右上
                x2 = x1 + coordLabelOffset;
                y2 = y1 + outerWidth;
                DBText dbtext26 = new DBText();
                dbtext26.SetDatabaseDefaults();
                string s26 = (RT.Y / 1000 % 100).ToString("F1");
                if (s26.Length == 3)
                {
                    s26 = "0" + s26;
                }
                dbtext26.TextString = s26;      //设置文字内容
                dbtext26.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext26.Height = coordTextHeight;         //设置文字高度
                dbtext26.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext26.Layer = layername;
                dbtext26.TextStyleId = textst_HZ;//设置文字样式
                dbtext26.WidthFactor = 0.75;
                btr.AppendEntity(dbtext26); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext26, true); //将实体添加到数据库
                                                               //纵坐标
                DBText dbtext27 = new DBText();
                dbtext27.SetDatabaseDefaults();
                y2 = y1 + outerWidth + coordTextHeight - prefixTextHeight;
                x2 = x1 + coordLabelOffset;
                dbtext27.TextString = ((int)(RT.Y / 1000 / 100)).ToString();      //设置文字内容
                dbtext27.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext27.Height = prefixTextHeight;         //设置文字高度
                dbtext27.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext27.Layer = layername;
                dbtext27.HorizontalMode = TextHorizontalMode.TextRight;
                dbtext27.VerticalMode = TextVerticalMode.TextTop;
                // The prefix is right-aligned at the point where the main label starts, so it ends
                // where the label begins.
                xx1 = x1 + coordLabelOffset;
                yy1 = y1 + outerWidth + coordTextHeight;
                dbtext27.AlignmentPoint = new Point3d(xx1, yy1, 0);
                dbtext27.TextStyleId = textst_HZ;//设置文字样式
                dbtext27.WidthFactor = 0.75;
                btr.AppendEntity(dbtext27); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext27, true); //将实体添加到数据库

                //右下
                x1 = RB.X;
                y1 = RB.Y;
                // Bottom-right x label, with the same offsets as the bottom-left one, taken from
                // RB.
                x2 = x1 - coordTextHeight * 0.75 * 2 - outerOffset;
                y2 = y1 - frameGap + outerWidth;
                DBText dbtext28 = new DBText();
                dbtext28.SetDatabaseDefaults();
                string s28 = (RB.X / 1000 % 100).ToString("F1");
                if (s28.Length == 3)
                {
                    s28 = "0" + s28;
                }
                dbtext28.TextString = s28;      //设置文字内容
                dbtext28.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext28.Height = coordTextHeight;         //设置文字高度
                dbtext28.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext28.Layer = layername;
                dbtext28.TextStyleId = textst_HZ;//设置文字样式
                dbtext28.WidthFactor = 0.75;
                btr.AppendEntity(dbtext28); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext28, true); //将实体添加到数据库
                x2 = x1 - coordTextHeight * 0.75 * 2 - prefixTextHeight * 0.75 * 3 - outerWidth;
                // The text is right- and top-aligned, so the alignment point set below decides
                // where it sits, whatever this Position holds.
                y2 = y1 - frameGap + coordLabelOffset - prefixTextHeight;
                if (TKInfo.DH != -1)
                {
                    // The prefix is computed from RT.X, which equals RB.X for an axis-aligned
                    // frame found by getinfo.
                    h_BH = TKInfo.DH * 10 + (int)RT.X / 1000 / 100;
                }
                else
                {
                    h_BH = (int)RT.X / 1000 / 100;
                }

                DBText dbtext29 = new DBText();
                dbtext29.SetDatabaseDefaults();
                dbtext29.TextString = h_BH.ToString();      //设置文字内容
                dbtext29.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext29.Height = prefixTextHeight;         //设置文字高度
                dbtext29.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext29.Layer = layername;
                dbtext29.HorizontalMode = TextHorizontalMode.TextRight;
                dbtext29.VerticalMode = TextVerticalMode.TextTop;
                xx1 = x1 - coordTextHeight * 0.75 * 2 - outerWidth;
                yy1 = y1 - frameGap + coordLabelOffset;
                dbtext29.AlignmentPoint = new Point3d(xx1, yy1, 0);
                dbtext29.TextStyleId = textst_HZ;//设置文字样式
                dbtext29.WidthFactor = 0.75;
                btr.AppendEntity(dbtext29); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext29, true); //将实体添加到数据库
                                                               //右下
                x2 = x1 + coordLabelOffset;
                y2 = y1 + outerWidth;
                DBText dbtext30 = new DBText();
                dbtext30.SetDatabaseDefaults();
                string s30 = (RB.Y / 1000 % 100).ToString("F1");
                if (s30.Length == 3)
                {
                    s30 = "0" + s30;
                }
                dbtext30.TextString = s30;      //设置文字内容
                dbtext30.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext30.Height = coordTextHeight;         //设置文字高度
                dbtext30.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext30.Layer = layername;
                dbtext30.TextStyleId = textst_HZ;//设置文字样式
                dbtext30.WidthFactor = 0.75;
                btr.AppendEntity(dbtext30); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext30, true); //将实体添加到数据库
                                                               //纵坐标
                DBText dbtext31 = new DBText();
                dbtext31.SetDatabaseDefaults();
                y2 = y1 + outerWidth + coordTextHeight - prefixTextHeight;
                x2 = x1 + coordLabelOffset;
                dbtext31.TextString = ((int)(RB.Y / 1000 / 100)).ToString();      //设置文字内容
                dbtext31.Position = new Point3d(x2, y2, 0);   //设置文字位置
                dbtext31.Height = prefixTextHeight;         //设置文字高度
                dbtext31.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
                dbtext31.Layer = layername;
                dbtext31.HorizontalMode = TextHorizontalMode.TextRight;
                dbtext31.VerticalMode = TextVerticalMode.TextTop;
                xx1 = x1 + coordLabelOffset;
                yy1 = y1 + outerWidth + coordTextHeight;
                dbtext31.AlignmentPoint = new Point3d(xx1, yy1, 0);
                dbtext31.TextStyleId = textst_HZ;//设置文字样式
                dbtext31.WidthFactor = 0.75;
                btr.AppendEntity(dbtext31); //将当前多段线写入块表记录
                trans.AddNewlyCreatedDBObject(dbtext31, true); //将实体添加到数据库

                // Saves the active document's database to the same path create uses. This happens
                // before the commit, and create saves again after zoom.
                doc.Database.SaveAs(TKInfo.SV + "\\" + Number + ".dwg", true, DwgVersion.AC1021, doc.Database.SecurityParameters);
                trans.Commit(); //提交事物
            }
            catch (GrxCAD.Runtime.Exception ex) //异常处理结束
            {
                // Only GrxCAD runtime exceptions are caught, and other types pass to the caller.
                // After the alert naming the sheet, draw returns normally, so create still runs
                // zoom and saves this sheet.
                Application.ShowAlertDialog("图幅" + Number + "绘制失败：" + ex.Message);
            }
            finally
            {

                // When the commit was not reached, disposing rolls back every entity added in the
                // try block.
                trans.Dispose();
                docLock.Dispose();


            }
        }

        //创建文字样式
        public void createTextStyle()
        {

            // Adds the text styles the sheets use to the working database. Each is added only when
            // no style of that name exists, so existing styles keep their settings. Both using
            // declarations dispose at the end of the method, after the commit.
            Database db = HostApplicationServices.WorkingDatabase; //获取当前图形的数据库对象
            using Transaction trans = db.TransactionManager.StartTransaction(); //开启事物
            using DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
            TextStyleTable tst = trans.GetObject(db.TextStyleTableId, OpenMode.ForWrite) as TextStyleTable; //文字样式表
            string styName = "ht";
            if (!tst.Has(styName)) //如果文字样式不存在
            {
                TextStyleTableRecord tstr = new TextStyleTableRecord(); //新建文字样式
                tstr.Name = styName;
                tstr.FileName = "SIMHEI.TTF"; //字体文件

                tstr.ObliquingAngle = 0;
                tstr.XScale = 1;
                ObjectId id = tst.Add(tstr); //将文字样式添加到文字样式表
                trans.AddNewlyCreatedDBObject(tstr, true); //将文字样式的数据添加到数据库
            }
            styName = "HZ";
            if (!tst.Has(styName))
            {
                TextStyleTableRecord tstr = new TextStyleTableRecord(); //新建文字样式
                tstr.Name = styName;
                tstr.FileName = "rs.shx";
                // HZ pairs an SHX font with a big font file and a 0.75 width factor. draw uses it
                // for most of its texts and for filjtb.
                tstr.BigFontFileName = "hztxt.shx";
                tstr.ObliquingAngle = 0;
                tstr.XScale = 0.75;
                ObjectId id = tst.Add(tstr); //将文字样式添加到文字样式表
                trans.AddNewlyCreatedDBObject(tstr, true); //将文字样式的数据添加到数据库
            }
            styName = "st";
            if (!tst.Has(styName))
            {
                TextStyleTableRecord tstr = new TextStyleTableRecord(); //新建文字样式
                tstr.Name = styName;
                tstr.FileName = "STSONG.TTF"; //字体文件
                tstr.ObliquingAngle = 0;
                tstr.XScale = 1;
                ObjectId id = tst.Add(tstr); //将文字样式添加到文字样式表
                trans.AddNewlyCreatedDBObject(tstr, true); //将文字样式的数据添加到数据库
            }
            // Every drawing database already holds a Standard style, so this branch normally adds
            // nothing and the existing Standard settings stay as they are.
            styName = "Standard";
            if (!tst.Has(styName))
            {
                TextStyleTableRecord tstr = new TextStyleTableRecord(); //新建文字样式
                tstr.Name = styName;
                tstr.FileName = "rs.shx";
                tstr.BigFontFileName = "hztxt.shx";
                tstr.ObliquingAngle = 0;
                tstr.XScale = 0.75;
                ObjectId id = tst.Add(tstr); //将文字样式添加到文字样式表
                trans.AddNewlyCreatedDBObject(tstr, true); //将文字样式的数据添加到数据库
            }
            styName = "123";
            if (!tst.Has(styName))
            {
                TextStyleTableRecord tstr = new TextStyleTableRecord(); //新建文字样式
                tstr.Name = styName;
                tstr.FileName = "SIMHEI.TTF"; //字体文件

                tstr.ObliquingAngle = 0;
                tstr.XScale = 0.75;
                ObjectId id = tst.Add(tstr); //将文字样式添加到文字样式表
                trans.AddNewlyCreatedDBObject(tstr, true); //将文字样式的数据添加到数据库
            }
            styName = "12";
            if (!tst.Has(styName))
            {
                TextStyleTableRecord tstr = new TextStyleTableRecord(); //新建文字样式
                tstr.Name = styName;
                tstr.FileName = "complex.shx"; //字体文件

                tstr.ObliquingAngle = 0;
                tstr.XScale = 0.75;
                ObjectId id = tst.Add(tstr); //将文字样式添加到文字样式表
                trans.AddNewlyCreatedDBObject(tstr, true); //将文字样式的数据添加到数据库
            }

            // The last three styles are created here, but draw looks up only six names: HZ, st,
            // ht, Standard, 12 and 123.
            styName = "细等线体";
            if (!tst.Has(styName)) //如果文字样式不存在
            {
                TextStyleTableRecord tstr = new TextStyleTableRecord(); //新建文字样式
                tstr.Name = styName;
                tstr.FileName = "FZXDXJW.TTF"; //字体文件

                tstr.ObliquingAngle = 0;
                tstr.XScale = 1;
                ObjectId id = tst.Add(tstr); //将文字样式添加到文字样式表
                trans.AddNewlyCreatedDBObject(tstr, true); //将文字样式的数据添加到数据库
            }
            styName = "中等线体";
            if (!tst.Has(styName)) //如果文字样式不存在
            {
                TextStyleTableRecord tstr = new TextStyleTableRecord(); //新建文字样式
                tstr.Name = styName;
                tstr.FileName = "FZZDXJW.TTF"; //字体文件

                tstr.ObliquingAngle = 0;
                tstr.XScale = 1;
                ObjectId id = tst.Add(tstr); //将文字样式添加到文字样式表
                trans.AddNewlyCreatedDBObject(tstr, true); //将文字样式的数据添加到数据库
            }
            styName = "宋体";
            if (!tst.Has(styName))
            {
                TextStyleTableRecord tstr = new TextStyleTableRecord(); //新建文字样式
                tstr.Name = styName;
                tstr.FileName = "STSONG.TTF"; //字体文件
                tstr.ObliquingAngle = 0;
                tstr.XScale = 1;
                ObjectId id = tst.Add(tstr); //将文字样式添加到文字样式表
                trans.AddNewlyCreatedDBObject(tstr, true); //将文字样式的数据添加到数据库
            }
            trans.Commit(); //提交事物

        }

        //获取textstyle id 的方法
        public ObjectId gettextstyleID(string Name)
        {
            // Returns the ObjectId of the named text style in the working database. The table
            // indexer throws for a name that is not present, so the style must exist first; create
            // ensures this by calling createTextStyle.
            Database db = HostApplicationServices.WorkingDatabase; //获取当前图形的数据库对象
            using Transaction trans = db.TransactionManager.StartTransaction(); //开启事物
            using DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();

            TextStyleTable tst = trans.GetObject(db.TextStyleTableId, OpenMode.ForWrite) as TextStyleTable; //文字样式表
            TextStyleTableRecord tstr = trans.GetObject(tst[Name], OpenMode.ForRead) as TextStyleTableRecord; //获取文字样式对象
            ObjectId textstyleID = tstr.ObjectId;
            // 提交事务
            trans.Commit();
            return textstyleID;
        }

        //删除原点附近对象并缩放到图框
        void zoom()
        {

            // Erases whatever crosses a small area at the origin of the working database, then
            // centres the current view on the frame held in the corner fields, with a margin.
            Document doc = acadApp.DocumentManager.MdiActiveDocument; //获取当前激活的文档对象
            Database db = HostApplicationServices.WorkingDatabase; //获取当前图形的数据库对象
            Editor ed = acadApp.DocumentManager.MdiActiveDocument.Editor;
            using (Transaction trans = db.TransactionManager.StartTransaction()) //开启事物
            {
                // The crossing window spans x from -1 to 0 and y from 0 to 1. Any entity touching
                // that unit square is erased, whatever its layer.
                Point3d minPt = new Point3d(-1, 1, 0); //选择范围
                Point3d maxPt = new Point3d(0, 0, 0);
                PromptSelectionResult psr = ed.SelectCrossingWindow(minPt, maxPt);
                if (psr.Status == PromptStatus.OK) //如果选择条件成立
                {
                    SelectionSet set = psr.Value; //定义选择集对象
                    ObjectId[] ids = new ObjectId[set.Count]; //定义对象id数组
                    ids = set.GetObjectIds(); //获取选择集内对象id数组

                    foreach (ObjectId temp in ids) //遍历选择集内的对象
                    {
                        // Opened for write because Erase requires it. The erase takes effect with
                        // the commit below.
                        Entity entity = trans.GetObject(temp, OpenMode.ForWrite) as Entity;

                        entity.Erase();  //将当前遍历的对象设置为删除标记
                    }
                }
                //zoom
                ViewTableRecord view = ed.GetCurrentView();
                // Centre of the frame, from LT, RT and LB. View direction (0, 0, 1) looks straight
                // down.
                view.CenterPoint = new Point2d((RT.X - LT.X) / 2 + LT.X, (LT.Y - LB.Y) / 2 + LB.Y);
                view.ViewDirection = new Vector3d(0, 0, 1);
                // Width and height add TKInfo.BLC / 10 as a margin: 200 units at 1:2000, 50 at
                // 1:500. A 1000 by 1000 frame at 1:2000 thus shows a 1200 by 1200 area.
                view.Width = (RT.X - LT.X+ TKInfo.BLC/10);
                view.Height = LT.Y - LB.Y+ TKInfo.BLC / 10;
                ed.SetCurrentView(view);
                trans.Commit(); //提交事物
            }
        }
        //获取图框内编号
        string GetNumber(Point3d p1, Point3d p2)
        {
            // Returns the text of the first single-line text found in the window from p1 to p2,
            // but only when a 3D face or lightweight polyline also lies wholly inside the window.
            // Otherwise it returns an empty string. Only the first frame entity in the selection
            // matters, because both branches leave the loop after it.
            string number = "";
            Document doc = acadApp.DocumentManager.MdiActiveDocument; //获取当前激活的文档对象
            Database db = HostApplicationServices.WorkingDatabase; //获取当前图形的数据库对象
            using (Transaction trans = db.TransactionManager.StartTransaction()) //事物对象
            {
                DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable; //获取块表对象
                Editor ed = acadApp.DocumentManager.MdiActiveDocument.Editor;
                TypedValue[] filList = new TypedValue[1]; //定义过滤器
                filList.SetValue(new TypedValue((int)DxfCode.Start, "3dFace,LWPolyline"), 0); //设置过滤条件
                SelectionFilter filter = new SelectionFilter(filList); //新建过滤条件
                // SelectWindow keeps only entities lying wholly inside the window. This is how the
                // callers' windows leave out the current frame when looking for a neighbour.
                PromptSelectionResult selRes = ed.SelectWindow(p1, p2, filter); //获取过滤条件结果集

                if (selRes.Status == PromptStatus.OK) //如果选择条件成立
                {
                    SelectionSet set = selRes.Value; //定义选择集对象
                    ObjectId[] ids = new ObjectId[set.Count]; //定义对象id数组
                    ids = set.GetObjectIds(); //获取选择集内对象id数组

                    for (int i = 0; i < ids.Length; i++) //遍历选择集内的对象
                    {
                        ObjectId objId = ids[i]; //获取对象id

                        Entity entity = (Entity)trans.GetObject(objId, OpenMode.ForRead); //获取对象
                        if (entity is Face)//图框对象为三维面
                        {
                            TypedValue[] filList2 = new TypedValue[1]; //定义过滤器
                            filList2.SetValue(new TypedValue((int)DxfCode.Start, "Text"), 0); //设置过滤条件
                            SelectionFilter filter2 = new SelectionFilter(filList2); //新建过滤条件
                            // The second selection looks for Text entities in the whole window,
                            // not only inside the frame entity found, so any text in that area can
                            // be returned.
                            PromptSelectionResult selRes2 = ed.SelectWindow(p1, p2, filter2); //获取过滤条件结果集
                            if (selRes2.Status == PromptStatus.OK) //如果选择条件成立
                            {
                                SelectionSet set2 = selRes2.Value; //定义选择集对象
                                ObjectId[] ids2 = new ObjectId[set2.Count]; //定义对象id数组
                                ids2 = set2.GetObjectIds(); //获取选择集内对象id数组

                                for (int j = 0; j < ids2.Length; j++) //遍历选择集内的对象
                                {
                                    ObjectId objId2 = ids2[j]; //获取对象id

                                    Entity entity2 = (Entity)trans.GetObject(objId2, OpenMode.ForRead); //获取对象
                                    if (entity2 is DBText)
                                    {
                                        DBText text = entity2 as DBText;
                                        // The first DBText wins. The order of the selection set
                                        // decides which number is used when several texts lie in
                                        // the window.
                                        number = text.TextString;
                                        break;
                                    }
                                }

                            }
                            // Leaving after the first face ends the search, whether or not a text
                            // was found.
                            break;
                        }
                        // The same text lookup, for a lightweight polyline frame.
                        if (entity is Polyline)
                        {
                            TypedValue[] filList2 = new TypedValue[1]; //定义过滤器
                            filList2.SetValue(new TypedValue((int)DxfCode.Start, "Text"), 0); //设置过滤条件
                            SelectionFilter filter2 = new SelectionFilter(filList2); //新建过滤条件
                            PromptSelectionResult selRes2 = ed.SelectWindow(p1, p2, filter2); //获取过滤条件结果集
                            if (selRes2.Status == PromptStatus.OK) //如果选择条件成立
                            {
                                SelectionSet set2 = selRes2.Value; //定义选择集对象
                                ObjectId[] ids2 = new ObjectId[set2.Count]; //定义对象id数组
                                ids2 = set2.GetObjectIds(); //获取选择集内对象id数组

                                for (int j = 0; j < ids2.Length; j++) //遍历选择集内的对象
                                {
                                    ObjectId objId2 = ids2[j]; //获取对象id

                                    Entity entity2 = (Entity)trans.GetObject(objId2, OpenMode.ForRead); //获取对象
                                    if (entity2 is DBText)
                                    {
                                        DBText text = entity2 as DBText;
                                        number = text.TextString;
                                        break;
                                    }
                                }

                            }
                            break;
                        }


                    }
                }

                docLock.Dispose();
                trans.Commit();
            }


            return number;
        }
        /// <summary>
        /// Adds one neighbour number to the table, centred both ways on (xx2, yy2), in colour index
        /// 3 (green), on layername, with the given style and height. It uses the caller's open
        /// transaction and block record and does not commit; draw's commit makes the text
        /// permanent.
        /// </summary>
        void filjtb(String num, Transaction traction, ObjectId HZ, BlockTableRecord blocktablerecord, double xx2 , double  yy2, double height )
        {

            DBText dbtext18 = new DBText();
            dbtext18.SetDatabaseDefaults();
            dbtext18.TextString = num;      //设置文字内容
            dbtext18.Position = new Point3d(xx2, yy2, 0);   //设置文字位置
            dbtext18.Height = height;         //设置文字高度
            dbtext18.Color = Color.FromColorIndex(ColorMethod.ByColor, 3);//设置多段线颜色
            dbtext18.Layer = layername;
            dbtext18.TextStyleId =  HZ;//设置文字样式
            dbtext18.HorizontalMode = TextHorizontalMode.TextCenter;
            dbtext18.VerticalMode = TextVerticalMode.TextVerticalMid;
            dbtext18.AlignmentPoint = new Point3d(xx2, yy2, 0);
            blocktablerecord.AppendEntity(dbtext18); //将当前多段线写入块表记录
            traction.AddNewlyCreatedDBObject(dbtext18, true); //将实体添加到数据库
        }
    }
}
