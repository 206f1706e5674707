/*
 * Checks elevation-point block references on one layer against the text labels near them, then
 * marks the points that fail. pointcheck sets a label search radius from the scale blc and runs
 * check. check has getptInLayer ask the user to select the point blocks, then uses GetTxt to find
 * each point's label and applies the error rules. After that, pointcheck makes sure two marker
 * layers exist and moves each failing block and the nearby labels onto "错误高程点". It places a flag
 * on "错误高程点标记" at each one and reports the running error count. The static blc and EleLayerName
 * must be set before pointcheck is called.
 */
namespace MireBex
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using GrxCAD.ApplicationServices;
    using GrxCAD.DatabaseServices;
    using GrxCAD.EditorInput;
    using GrxCAD.Geometry;


    class ElePtCheck
    {
        /// <summary>
        /// Scale denominator, expected to be 500, 1000, 2000 or 5000. Any other value leaves
        /// radius at 0.
        /// </summary>
        public static int blc;
        /// <summary>
        /// Layer that holds both the elevation blocks and their text labels; it is used for the
        /// selection and the label searches.
        /// </summary>
        public static string EleLayerName;
        /// <summary>
        /// Filled by getptInLayer and appended to on each call.
        /// </summary>
        public List<points> pointarrlist = new List<points>();
        public List<points> errorpointarrlist = new List<points>();
        /// <summary>
        /// Half-size of the square searched around an error point for labels to move, e.g. at 1000
        /// the square is 5 by 5.
        /// </summary>
        public double radius;
        /// <summary>
        /// errorCount counts error points in step with errorpointarrlist. Neither is reset, so
        /// totals build up across calls on the same instance.
        /// </summary>
        private int errorCount = 0;

        /// <summary>
        /// Runs the whole check: radius, then check, then the layers, then marking inside one
        /// transaction, then the message.
        /// </summary>
        public void pointcheck()
        {

            // Flag size grows with scale, e.g. blc 1000 gives 4.0 and 500 gives 2.0.
            double flagHeight = 4.0 * blc / 1000;

            //确定高等程注记对角线长度
            if (blc == 500)//这一套是高程点标注样式直接带入估算的
            {
                radius = 1.5;
            }
            else if (blc == 1000)
            {
                radius = 2.5;
            }
            else if (blc == 2000)
            {
                radius = 4.0;
            }
            else if (blc == 5000)
            {
                radius = 10.5;
            }


            //检查
            check();


            LayerControl Layer = new LayerControl();
            //检测图层是否存在错误高程点
            string layerName = "错误高程点";
            // Both marker layers are created on demand, the point layer in magenta and the flag
            // layer in cyan.
            if (!Layer.haslayername(layerName))
            {
                colorgb col = new colorgb(255, 0, 255);
                Layer.creatlayer(layerName, col);
                Layer.movelayertofront(layerName);
            }
            else
            {
                Layer.movelayertofront(layerName);
            }

            LayerControl Layers = new LayerControl();
            //检测图层是否存在错误高程点标记
            string FlagLayerName = "错误高程点标记";
            if (!Layers.haslayername(FlagLayerName))
            {
                colorgb col = new colorgb(0, 225, 255);
                Layers.creatlayer(FlagLayerName, col);
                Layers.movelayertofront(FlagLayerName);
            }
            else
            {
                Layers.movelayertofront(FlagLayerName);
            }


            Database db = HostApplicationServices.WorkingDatabase;
            GrxCAD.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
            GrxCAD.EditorInput.Editor ed0 = Application.DocumentManager.MdiActiveDocument.Editor;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // The document lock is held while entities change and is released after the
                // commit, or when a change fails.
                using GrxCAD.ApplicationServices.DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                for (int i = 0; i < errorpointarrlist.Count; i++)
                {
                    BasicFunction bf = new BasicFunction();

                    // Each error block is opened for write so it can move to "错误高程点".
                    BlockReference reference = trans.GetObject(errorpointarrlist[i].objID, OpenMode.ForWrite) as BlockReference;
                    //修改图层
                    reference.Layer = "错误高程点";

                    //在原高程点处建立标记
                    bf.makeflag(errorpointarrlist[i].pt.X, errorpointarrlist[i].pt.Y, 0, flagHeight, "错误高程点标记");

                    //在附近选取高程点注记
                    GrxCAD.Geometry.Point3d pt1 = new Point3d(errorpointarrlist[i].pt.X - radius, errorpointarrlist[i].pt.Y - radius, 0);
                    GrxCAD.Geometry.Point3d pt2 = new Point3d(errorpointarrlist[i].pt.X + radius, errorpointarrlist[i].pt.Y + radius, 0);
                    TypedValue[] ents = new TypedValue[2];
                    ents.SetValue(new TypedValue((int)DxfCode.Start, "Text"), 0);
                    ents.SetValue(new TypedValue((int)DxfCode.LayerName, EleLayerName), 1);
                    SelectionFilter sf = new SelectionFilter(ents);
                    // Finds single-line text on EleLayerName that crosses the radius square, so
                    // labels are moved along with their point.
                    PromptSelectionResult psr = ed0.SelectCrossingWindow(pt1, pt2, sf);
                    if (psr.Status == GrxCAD.EditorInput.PromptStatus.OK)
                    {
                        SelectionSet selectionSet = psr.Value;
                        ObjectId[] select = new ObjectId[selectionSet.Count];
                        select = selectionSet.GetObjectIds();
                        for (int k = 0; k < select.Length; k++)
                        {
                            DBText label = (DBText)trans.GetObject(select[k], OpenMode.ForWrite);
                            //修改标记
                            label.Layer = "错误高程点";
                        }
                    }
                }
                // The layer changes made in the loop take effect here, all together.
                trans.Commit();
            }
            // errorCount is never reset, so on a reused instance this total includes earlier runs.
            ed0.WriteMessage("\n共有" + errorCount + "处错误");
        }
        /// <summary>
        /// A point counts as an error when its Z is 0, it has no label, the label has no '.', the
        /// label contains ".0", the label differs from Z at one decimal, or Z is a multiple of
        /// blc / 1000. Z 45.3 with label "45.3" at 1000 passes; 45.0 fails.
        /// </summary>
        private void check()
        {
            string LayerName;
            LayerName = EleLayerName;
            //获取对应图层中的对象
            getptInLayer(LayerName);
            // getptInLayer only appends, so the list is empty rather than null when the user
            // selects nothing.
            if (pointarrlist == null)
            {
                return;
            }
            else
            {
                GrxCAD.EditorInput.Editor ed = GrxCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;

                for (int i = 0; i < pointarrlist.Count; i++)
                {
                    Point3d pt = pointarrlist[i].pt;
                    // Null when no label is found, or when several labels are found and none
                    // matches Z at one decimal.
                    string resultStr = GetTxt(pt, LayerName);

                    //判断是否存在注记，若不存在，则识别为错误
                    if (pt.Z == 0 || resultStr == null)
                    {
                        errorpointarrlist.Add(pointarrlist[i]);
                        errorCount = errorCount + 1;
                        continue;
                    }
                    else                        //如果存在注记，则需要再判断注记是否与高程点相同
                    {
                        //首先判断注记是否有小数点，若无小数点或含“.0”则报错误
                        if (!resultStr.Contains('.') || resultStr.Contains(".0"))
                        {
                            errorpointarrlist.Add(pointarrlist[i]);
                            errorCount = errorCount + 1;
                            continue;
                            //注记与高程点不同，则报错误
                        }
                        else if (pt.Z.ToString("f1", CultureInfo.InvariantCulture) != resultStr || (pt.Z % (blc / 1000.0)) == 0)//判断注记是否满足等高线间距
                        {
                            errorpointarrlist.Add(pointarrlist[i]);
                            errorCount = errorCount + 1;
                            continue;
                        }
                    }
                }

            }
        }
        /// <summary>
        /// //获取图层中的高程点，存入表格
        /// </summary>
        private void getptInLayer(string LayerName)
        {
            GrxCAD.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = HostApplicationServices.WorkingDatabase;
            GrxCAD.EditorInput.Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            SelectionFilter filter = new SelectionFilter((new TypedValue[]
            {
                new TypedValue((int)DxfCode.LayerName,  LayerName),
                new TypedValue((int)DxfCode.Start, "Insert")
            }));
            // The user is prompted to select, and the filter keeps only block inserts on
            // LayerName; a cancelled prompt adds nothing.
            PromptSelectionResult acSSPrompt = ed.GetSelection(filter);
            if (acSSPrompt.Status == GrxCAD.EditorInput.PromptStatus.OK)
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    SelectionSet acSSet = acSSPrompt.Value;
                    ObjectId[] objects = acSSet.GetObjectIds();
                    // points is a struct, so each Add copies pointdata and reusing one variable
                    // still gives distinct entries.
                    points pointdata = new points();
                    foreach (ObjectId id in objects)
                    {
                        BlockReference reference = trans.GetObject(id, OpenMode.ForRead) as BlockReference;
                        // The insertion point's Z is used as the point's elevation.
                        pointdata.pt = reference.Position;
                        pointdata.objID = reference.Id;
                        pointarrlist.Add(pointdata);                        
                    }                    
                    trans.Commit();
                }
            }
        }
        /// <summary>
        /// 给定左右坐标，获取文字
        /// </summary>
        private static string GetTxt(Point3d pt, string LayerName)
        {
            // Ids stays null unless a selection set comes back.
            ObjectId[] Ids = null;
            GrxCAD.EditorInput.Editor ed = GrxCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;

            ///为详细注记选择使用专用选择器
            TypedValue[] value = new TypedValue[]
            {
                new TypedValue((int)DxfCode.Start,"TEXT"),
                new TypedValue((int)DxfCode.LayerName, LayerName)
            };
            SelectionFilter filter = new SelectionFilter(value);
            // The half-width is 2 * blc / 1000; for 1000 the square is 4 by 4.
            PromptSelectionResult acSSPrompt = ed.SelectCrossingWindow(new Point3d(pt.X - 4.0 * blc / 2000, pt.Y - 4.0 * blc / 2000, 0), new Point3d(pt.X + 4.0 * blc / 2000, pt.Y + 4.0 * blc / 2000, 0), filter);
            // resultStr stays null when set is null, which the caller counts as an error.
            SelectionSet set = acSSPrompt.Value;

            string resultStr = null;
            if (set != null)
            {
                Ids = set.GetObjectIds();
                ///当检测到多个标注的时候，需要仔细判断一下是否是详细注记的问题
                if (Ids.Length > 1)
                {
                    // With several labels nearby, the last one whose text equals Z at one decimal
                    // wins; if none matches, the result is null.
                    for (int j = 0; j < Ids.Length; ++j)
                    {
                        DBText text = GetDBObject(Ids[j]) as DBText;
                        if (pt.Z.ToString("f1", CultureInfo.InvariantCulture) == text.TextString)
                            resultStr = text.TextString;
                    }
                }
                else
                {
                    // A single label is returned as it is, and check then judges its text.
                    DBText txtzj = GetDBObject(Ids[0]) as DBText;
                    resultStr = txtzj.TextString;
                }
            }
            return resultStr;
        }
        /// <summary>
        /// 获取文本的Entity
        /// </summary>
        private static Entity GetDBObject(ObjectId i)
        {
            GrxCAD.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Entity acEnt = null;
            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                // The third argument opens erased objects too; the entity is opened read-only.
                acEnt = acTrans.GetObject(i, OpenMode.ForRead, true) as Entity;
                acTrans.Commit();
            }
            return acEnt;
        }
    }

    /// <summary>
    /// 高程点：插入点与图元Id
    /// </summary>
    public struct points
    {
        /// <summary>
        /// Insertion point of the elevation block; its Z is compared with the label.
        /// </summary>
        public Point3d pt;
        /// <summary>
        /// Lets pointcheck reopen the block later for write to change its layer.
        /// </summary>
        public ObjectId objID;
    }
}
