/*
 * Reclassifies polylines on the chosen contour layers by elevation against a contour interval. It
 * first makes sure layers named "Delete", "8120" and "8110" exist. It then walks every entity in
 * the drawing and moves each matching Polyline or Polyline2d onto one of those layers with a
 * colour. The caller must set the static inputs dgxlayerlist and dgj before dgxGeneralization
 * runs, and openflag gates the whole run. The document stays locked for the whole method, and each
 * entity is handled in its own transaction.
 */
using GrxCAD.ApplicationServices;
using GrxCAD.Colors;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Runtime;
using System;
using System.Collections;

namespace MireBex
{
    class DGXGeneralization
    {
        /// <summary>
        /// Must be non-null before dgxGeneralization, which reads Count first. Contains below
        /// matches an entity's Layer against these entries by string equality.
        /// </summary>
        static public ArrayList dgxlayerlist;//需要处理的等高线图层数组
        /// <summary>
        /// A value of 0 leaves every entity unchanged, because the remainder tests are skipped.
        /// </summary>
        static public double dgj;//等高距
        /// <summary>
        /// When false, dgxGeneralization only prints a prompt and changes nothing.
        /// </summary>
        public static bool openflag = true;//退出标志
        static public void dgxGeneralization()
        {
            Document acActiveDocument = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acActiveDocument.Database;
            using DocumentLock mLock = Application.DocumentManager.MdiActiveDocument.LockDocument();

            if (openflag)
            {
                string tLayer = string.Empty, tLayer1 = string.Empty;
                //获取 等高线图层
                int Layerlen = dgxlayerlist.Count;
                // Only one or two layer names are kept here; the layer test below takes every
                // layer in dgxlayerlist.
                if (Layerlen > 0)
                {
                    if (Layerlen == 1)
                    {
                        tLayer = dgxlayerlist[0].ToString();//等高图层1
                    }
                    if (Layerlen == 2)
                    {
                        tLayer =dgxlayerlist[0].ToString();//等高图层1
                        tLayer1 = dgxlayerlist[1].ToString();//等高图层2
                    }
                }
                //建立辅助图层
                using (Transaction acTrans = acActiveDocument.TransactionManager.StartTransaction())
                {
                    BlockTable acBlkTbl;
                    BlockTableRecord acBlkTblRec;

                    acBlkTbl = acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                    acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                    // Opened for write because missing helper layers are added in this same
                    // transaction.
                    LayerTable layerTable = acTrans.GetObject(acCurDb.LayerTableId, OpenMode.ForWrite) as LayerTable;

                    #region 辅助图层Z
                    // A helper layer is added only when no layer of that name exists, so repeated
                    // runs reuse the existing layers as they are.
                    if (!layerTable.Has("Delete"))
                    {
                        LayerTableRecord layerTableRecord = new LayerTableRecord();
                        layerTableRecord.Name = "Delete";
                        ObjectId layerid = layerTable.Add(layerTableRecord);
                        acTrans.AddNewlyCreatedDBObject(layerTableRecord, true);
                    }
                    #endregion

                    #region 8120
                    if (!layerTable.Has("8120"))
                    {
                        LayerTableRecord layerTableRecord = new LayerTableRecord();
                        layerTableRecord.Name = "8120";

                        ObjectId layerid = layerTable.Add(layerTableRecord);
                        acTrans.AddNewlyCreatedDBObject(layerTableRecord, true);
                    }
                    #endregion
                    #region 8110
                    if (!layerTable.Has("8110"))
                    {
                        LayerTableRecord layerTableRecord = new LayerTableRecord();
                        layerTableRecord.Name = "8110";

                        ObjectId layerid = layerTable.Add(layerTableRecord);
                        acTrans.AddNewlyCreatedDBObject(layerTableRecord, true);
                    }
                    #endregion
                    // Committed before the selection so that the helper layers exist when later
                    // per-entity transactions move entities onto them.
                    acTrans.Commit();
                }
                // SelectAll has no filter, so the layer test is done per entity. On any status
                // other than OK nothing else runs and no end message is written.
                PromptSelectionResult prLay = acActiveDocument.Editor.SelectAll();
                if (prLay.Status == PromptStatus.OK)
                {
                    SelectionSet myss = prLay.Value;
                    ObjectId[] objids = myss.GetObjectIds();

                    foreach (ObjectId item in objids)
                    {

                        // Each entity gets its own transaction, so entities already committed keep
                        // their new layer even if a later entity throws.
                        using (Transaction acTrans = acActiveDocument.TransactionManager.StartTransaction())
                        {
                            BlockTable acBlkTbl;
                            BlockTableRecord acBlkTblRec;

                            acBlkTbl = acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                            acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                                                                             OpenMode.ForWrite) as BlockTableRecord;
                          
                            Entity clayer = acTrans.GetObject(item, OpenMode.ForRead) as Entity;//原线层

                            if (dgxlayerlist.Contains(clayer.Layer))
                            {
                                // Upgraded before the type test, so a matching entity of another
                                // type is also opened for write, though it is left unchanged.
                                clayer.UpgradeOpen();
                                Polyline pline = null;
                                Polyline2d pline2d = null;
                                // This sentinel survives only for entities that are neither
                                // Polyline nor Polyline2d, and the test below skips those.
                                double elevation = 99999999;
                                if (clayer is Polyline)
                                {
                                    pline = clayer as Polyline;
                                    elevation = pline.Elevation;
                                }
                                else
                                if (clayer is Polyline2d)
                                {
                                    pline2d = clayer as Polyline2d;
                                    elevation = pline2d.Elevation;
                                }
                                if (elevation!= 99999999)
                                {
                                    elevation = Convert.ToDouble(elevation.ToString("f1"));
                                    if (dgj != 0)
                                    {

                                        // The remainder is compared with 0 exactly. With dgj =
                                        // 2.5, 102.5 % 2.5 is 0, so the entity counts as
                                        // on-interval; 101.3 % 2.5 is about 1.3, so it goes to
                                        // Delete.
                                        double jy1 = elevation % dgj;
                                        if (jy1 != 0)
                                        {
                                            clayer.Layer = "Delete";
                                            clayer.Color = Color.FromColor(System.Drawing.Color.Red);
                                        }
                                        else
                                        {
                                            // Multiples of five intervals go to 8120 and other
                                            // multiples go to 8110. With dgj = 2.5, 100 % 12.5 is
                                            // 0, so 100 lands on 8120; 102.5 % 12.5 is 2.5, so
                                            // 102.5 lands on 8110.
                                            double jy2 = elevation % (dgj * 5);
                                            if (jy2 == 0)
                                            {
                                                clayer.Layer = "8120";
                                                clayer.Color = Color.FromColor(System.Drawing.Color.Yellow);
                                            }
                                            else
                                            {
                                                clayer.Layer = "8110";
                                                clayer.Color = Color.FromColor(System.Drawing.Color.White);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // An entity on an unchosen layer leaves the using block without
                                // Commit, so its transaction ends uncommitted; nothing was changed
                                // in it.
                                continue;
                            }

                            acTrans.Commit();
                        }
                    }
                    // Written only when the selection succeeded, after every entity has been
                    // visited.
                    acActiveDocument.Editor.WriteMessage("程序运行结束,谢谢使用");
                }
            }
            else
            {
                // Reached only when openflag is false; the helper layers are not created.
                acActiveDocument.Editor.WriteMessage("请选择相关参数\r\n");
            }
        }
    }
}
