/*
 * Batch-inserts georeferenced orthophoto TIFF images into matching DWG drawings. For every .dwg in
 * one folder it looks for a .tif or .Tif with the same base name in another folder, opens the
 * drawing, places the image using its .tfw world file, then saves and closes the drawing.
 * InsertDOMToCAD drives the loop and reports drawings that had no match, GetNameList supplies bare
 * file names, and InsertDOMs does the work for each drawing. Both folders come from the static
 * fields dompath and dwgpath, which must be set before InsertDOMToCAD runs.
 */
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using System;
using System.Collections.Generic;
using System.IO;

namespace MireBex
{
    public class InsertDOM
    {
        public InsertDOM()
        {
        }
        /// <summary>
        /// Folder holding the .tif images and their .tfw world files; shared by all instances and
        /// read both when listing files and when building full paths in InsertDOMs.
        /// </summary>
        public static string dompath;
        /// <summary>
        /// Folder holding the target drawings; each matched drawing is opened from, and saved back
        /// to, this folder.
        /// </summary>
        public static string dwgpath;
        /// <summary>
        /// Stops with a warning if either folder yields no candidate files; otherwise each drawing
        /// is processed in turn and one summary message is shown at the end.
        /// </summary>
        public void InsertDOMToCAD()
        {
            List<string> dwgFileName = GetNameList(dwgpath, ".dwg");
            if (dwgFileName.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("没有找到dwg文件！", "警告");
            }
            else
            {
                // GetNameList compares extensions case-sensitively, so the two spellings are
                // gathered separately; a name ending in ".TIF" is in neither list.
                List<string> tifFileName = GetNameList(dompath, ".tif");
                tifFileName.AddRange(GetNameList(dompath, ".Tif"));
                if (tifFileName.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show("没有找到dom文件！", "警告");
                }
                else

                {
                    List<string> tfwFileName = new List<string>();
                    List<string> photoname = new List<string>();
                    // tfwFileName is index-parallel to tifFileName: entry k is the world file for
                    // image k, e.g. "A.Tif" gives "A.tfw".
                    foreach (var s in tifFileName)
                    {
                        if (s.EndsWith(".tif"))
                            tfwFileName.Add(s.Replace(".tif", ".tfw"));
                        else
                            tfwFileName.Add(s.Replace(".Tif", ".tfw"));
                    }

                    for (int i = 0; i < dwgFileName.Count; i++)
                    {
                        string path = dwgpath + "\\" + dwgFileName[i];

                        // For "A.dwg" the candidates are "A.tif" and "A.Tif"; a drawing with
                        // neither is not opened and is listed in the final warning instead.
                        if (tifFileName.Contains(dwgFileName[i].Replace(".dwg", ".tif")) || tifFileName.Contains(dwgFileName[i].Replace(".dwg", ".Tif")))
                        {
                            Document doc = Application.DocumentManager.Open(path, false);
                            // The matched image and its world file are removed from both lists
                            // together, so the indexes stay aligned and that image is not
                            // considered for later drawings.
                            for (int j = 0; j < tifFileName.Count; j++)
                            {
                                if (tifFileName[j] == dwgFileName[i].Replace(".dwg", ".tif") || tifFileName[j] == dwgFileName[i].Replace(".dwg", ".Tif"))
                                {
                                    InsertDOMs(tifFileName[j], tfwFileName[j], doc);
                                    tifFileName.RemoveAt(j);
                                    tfwFileName.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            photoname.Add(dwgFileName[i]);
                        }
                    }
                    // photoname here collects drawing names that had no image, shown one per line
                    // in the warning.
                    if (photoname.Count == 0)
                        System.Windows.Forms.MessageBox.Show("所有DOM插入成功", "提示");
                    else
                    {
                        string content = string.Empty;
                        foreach (var item in photoname)
                        {
                            content = content + item + "\n";
                        }
                        System.Windows.Forms.MessageBox.Show(content + "无法找到与之匹配的tif图，插入失败！", "警告");

                    }

                }
            }
        }
        /// <summary>
        /// Returns bare file names, without directory, from the top level of filespath whose last
        /// four characters equal filetype exactly; names shorter than four characters are skipped
        /// before Substring is reached.
        /// </summary>
        static List<string> GetNameList(string filespath, string filetype)
        {
            DirectoryInfo theFolder = new DirectoryInfo(filespath);
            List<string> photoname = new List<string>();
            FileInfo[] fileInfo = theFolder.GetFiles();
            foreach (FileInfo fNext in fileInfo)
            {
                if (fNext.Name.Length < 4 || fNext.Name.Substring(fNext.Name.Length - 4, 4) != filetype)
                {
                    continue;
                }
                photoname.Add(fNext.Name);
            }
            return photoname;
        }
        /// <summary>
        /// Reads the world file, ensures a DOM layer exists, adds the image to model space at its
        /// georeferenced position behind other entities, then saves and closes doc. The drawing is
        /// saved and closed even when an earlier step failed and showed its message.
        /// </summary>
        public void InsertDOMs(string tiffilename, string tfwfilename, Document doc)
        {
            Database db = doc.Database;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            ObjectIdCollection ids = new ObjectIdCollection();
            string photoname = new FileInfo(tiffilename).Name;
            double resol = 0;
            double x0 = 0, y0 = 0;
            try
            {
                using (StreamReader sr = new StreamReader(dompath + "\\" + tfwfilename))
                {
                    //读取1.tfw文件的相关信息
                    resol = Convert.ToDouble(sr.ReadLine());
                    sr.ReadLine();
                    sr.ReadLine();
                    sr.ReadLine();
                    x0 = Convert.ToDouble(sr.ReadLine());
                    y0 = Convert.ToDouble(sr.ReadLine());
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("警告：" + tiffilename + "图像没有相应的.tfw文件或tfw文件出错,无法正确插入！" + "\r\n" + "\r\n");
            }
            // The lock spans both transactions so that the drawing, which is not being driven by a
            // command of its own, can be modified.
            using (doc.LockDocument())
            {
                #region
                // This transaction is committed before the image is created so that the layer
                // named DOM already exists when the image is assigned to it below.
                using (Transaction transaction = db.TransactionManager.StartTransaction())
                {
                    LayerTable layerTable = transaction.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;
                    try
                    {
                        if (!layerTable.Has("DOM"))
                        {
                            LayerTableRecord layer = new LayerTableRecord();
                            layer.Name = "DOM";
                            ObjectId liId = layerTable.Add(layer);
                            transaction.AddNewlyCreatedDBObject(layer, true);
                        }
                    }
                    catch (GrxCAD.Runtime.Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.ToString());
                    }
                    transaction.Commit();
                }
                #endregion
                using (Transaction transaction = db.TransactionManager.StartTransaction())
                {
                    BlockTable blockable = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord record = transaction.GetObject(blockable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    DrawOrderTable drawOrderTable = transaction.GetObject(record.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
                    try
                    {
                        //判断栅格图像定义字典是否存在
                        ObjectId imgDictId = RasterImageDef.GetImageDictionary(db);
                        if (imgDictId == ObjectId.Null)
                            imgDictId = RasterImageDef.CreateImageDictionary(db);

                        DBDictionary imgDict = transaction.GetObject(imgDictId, OpenMode.ForWrite) as DBDictionary;

                        //创建栅格图像定义对象
                        RasterImageDef imgDef = new RasterImageDef();
                        imgDef.SourceFileName = dompath + "\\" + tiffilename;
                        imgDef.Load();

                        //向栅格图像定义字典注册该对象
                        ObjectId imgDefId = imgDict.SetAt(photoname, imgDef);
                        transaction.AddNewlyCreatedDBObject(imgDef, true);

                        //创建栅格图像对象

                        var img = new RasterImage();
                        img.ImageDefId = imgDefId;
                        img.Layer = "DOM";

                        record.AppendEntity(img);
                        transaction.AddNewlyCreatedDBObject(img, true);
                        // The image is placed from its lower-left corner, so the base Y is the
                        // upper-left Y minus the image height in map units. For example, 2000
                        // pixels high with resol 0.5 and y0 3000000 gives a base Y of 2999000.
                        double length = imgDef.Size.Y;
                        // The current orientation axes are scaled by resol before the new
                        // orientation is assigned below.
                        Vector3d xaxis = resol * img.Orientation.Xaxis;
                        Vector3d yaxis = resol * img.Orientation.Yaxis;
                        img.AssociateRasterDef(imgDef);
                        img.Orientation = new CoordinateSystem3d(new Point3d(x0, y0 - (length * resol), 0), xaxis, yaxis);
                        ids.Add(img.ObjectId);
                        // Moving the image to the bottom of the draw order keeps it beneath the
                        // drawing's existing entities; ids is then replaced with a fresh
                        // collection.
                        drawOrderTable.MoveToBottom(ids);
                        ids = new ObjectIdCollection();
                        transaction.Commit();
                        Application.UpdateScreen();

                    }
                    catch (GrxCAD.Runtime.Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.ToString());
                    }
                }
            }
            // Saves to the drawing's own file name, which overwrites the file that was opened from
            // dwgpath.
            doc.CloseAndSave(db.Filename);
        }
    }
}
