/*
 * Runs one layer operation over every drawing in a folder and writes each changed drawing to a
 * second folder. The form sets the static fields dwgpath, savepath, lys and flag before it calls
 * chagly. chagly lists the .dwg files, opens each as a document and dispatches on flag: Delete
 * handles 0, 3 and 4, Closely handles 1 and Openly handles 2. Each mode edits layer table records
 * or entities inside a transaction and saves with SaveAs under the original file name, after which
 * chagly closes the document without saving. A flag outside 0 to 4 opens and closes each drawing
 * and writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.ApplicationServices;
using System.Windows.Forms;

using Application = GrxCAD.ApplicationServices.Application;
using View = GrxCAD.GraphicsInterface.View;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using GrxCAD.GraphicsInterface;
using GrxCAD.Colors;
using GrxCAD;
using Exception = GrxCAD.Runtime.Exception;

namespace MireBex
{
    class LayerChange
    {
        /// <summary>
        /// Folder the drawings are read from; chagly joins it to each bare file name with a
        /// backslash.
        /// </summary>
        public static string dwgpath;
        /// <summary>
        /// Layer names ticked in the form; modes 0, 1, 2 and 4 look each one up in the drawing's
        /// layer table and skip names the drawing lacks, and mode 3 tests each layer's name against
        /// this list.
        /// </summary>
        public static List<string> lys;
        /// <summary>
        /// Target folder; every mode writes into it under the source file name, so the folder ends
        /// up with one copy per processed drawing.
        /// </summary>
        public static string savepath;
        /// <summary>
        /// Mode chosen in the form: 0 erases objects on the listed layers, 1 turns those layers
        /// off, 2 turns them on, 3 erases listed layers that are empty, and 4 erases listed layers
        /// together with their objects.
        /// </summary>
        public static int flag;
        /// <summary>
        /// Runs the mode in flag for every drawing in dwgpath, one at a time; an empty folder only
        /// produces a warning box.
        /// </summary>
        public void chagly()
        {
           
            // Only the top folder is searched; the suffix match ignores case, so a file ending in
            // ".DWG" is taken too.
            List<string> dwgfiles = GetNameList(dwgpath, ".dwg");
            if(dwgfiles.Count==0)
            {
                MessageBox.Show("没有找到dwg文件！", "警告");
            }
     
            #region 遍历图纸
            else
            {
                foreach (string dwgfile in dwgfiles)
                {
                    string file = dwgpath + "\\" + dwgfile;      //选择dwg图纸的路径
                    // Each drawing is opened as its own document so that its database can be
                    // edited and then saved elsewhere.
                    Document doc = Application.DocumentManager.Add(file);

                    try
                    {
                        // Flags 0, 3 and 4 share Delete, which branches on flag again inside.
                        if (flag==0||flag==3|| flag == 4)
                        { 
                             Delete(lys, doc, dwgfile);
                        }
                        else if (flag==1)
                        {
                           Closely(lys, doc, dwgfile) ;
                        }
                        else if (flag==2)
                        {
                            Openly(lys, doc, dwgfile);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A drawing that fails is told, and the remaining drawings are still processed.
                        Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(dwgfile + "处理失败：" + ex.Message + "\n");
                    }
                    finally
                    {
                        // The modified copy was already written by SaveAs, so the opened document is
                        // closed without touching the source file, also when a mode fails.
                        doc.CloseAndDiscard();//不保存修改图纸
                    }

                }

            }
            #endregion


        }
   
        /// <summary>
        /// 执行删除操作
        /// </summary>
        /// <param lys="图层名称"></param>
        /// <param doc="文档"></param>
        /// <param dwgfile="文档"></param>
        private void Delete(List<string> lys, Document doc, string dwgfile)
        {
            Database db = doc.Database;
            // Messages and SelectAll go through the editor of whichever document the document
            // manager reports as active, not through doc's own editor.
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            // Mode 0 erases entities but keeps every layer record, so the layers stay in the saved
            // copy, empty.
            if (flag == 0)
            {
                //遍历图纸
                using (Transaction trans = doc.Database.TransactionManager.StartTransaction())
                {
                   
                        LayerTable lt = trans.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;


                        //先删除里面对象
                        for (int i = 0; i < lys.Count; i++)
                        {
                            // Names absent from this drawing are skipped, so one list can serve
                            // drawings with different layer sets.
                            if (lt.Has(lys[i]))
                            {
                                // 锁定图层上的对象要先解锁才能删除，删完恢复原来的锁定状态
                                LayerTableRecord ltr = trans.GetObject(lt[lys[i]], OpenMode.ForWrite) as LayerTableRecord;
                                bool locked = ltr.IsLocked;
                                ltr.IsLocked = false;
                                // The filter matches the layer name as a pattern, so objects of
                                // other layers that it also matches are skipped below.
                                TypedValue[] tvs = new TypedValue[] { new TypedValue((int)DxfCode.LayerName, lys[i])};
                                SelectionFilter sf = new SelectionFilter(tvs);
                                PromptSelectionResult psr = ed.SelectAll(sf);
                                // If nothing matches, the status is not OK and the layer only gets
                                // its lock state back.
                                if (psr.Status == PromptStatus.OK)
                                {
                                    SelectionSet sset = psr.Value;
                                    ObjectIdCollection idc = new ObjectIdCollection(sset.GetObjectIds());
                                    for (int j = 0; j < idc.Count; j++)
                                    {
                                        if ((trans.GetObject(idc[j], OpenMode.ForRead) as Entity).LayerId != ltr.ObjectId) continue;//名称中的#、@、.等通配符会选中别的图层
                                        Entity ent = trans.GetObject(idc[j], OpenMode.ForWrite) as Entity;
                                        ent.Erase();
                                    }
                                }
                                ltr.IsLocked = locked;
                            }
                        }
                        
                    
                    // The copy is written in AC1021 format with the drawing's own security
                    // parameters, under the same file name as the source.
                    db.SaveAs(savepath + "\\" + dwgfile, true, DwgVersion.AC1021, doc.Database.SecurityParameters);
                    ed.WriteMessage("删除成功！\n");
                    trans.Commit();
                }

            }
            // Mode 3 walks every layer in the table, not only the listed ones, and erases a layer
            // only if it is not the current layer, SelectAll finds nothing on it, IsUsed is false
            // and its exact name is in lys.
            if (flag == 3)
            {
               
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {

                    LayerTable lt = trans.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                    // 选择集只看模型空间，图层是否被块定义里的对象使用要靠IsUsed判断
                    lt.GenerateUsageData();
                    // Each record is opened for write even when it is left unchanged, so that
                    // Erase can be called on it directly.
                    foreach (ObjectId id in lt)
                    {
                        LayerTableRecord layer = trans.GetObject(id, OpenMode.ForWrite) as LayerTableRecord;
                        //判断是否为当前图层
                        if (db.Clayer != layer.ObjectId)
                        {
                            //调用选择集，判断图层下有没有图元
                            TypedValue[] tvs = new TypedValue[] { new TypedValue((int)DxfCode.LayerName, layer.Name) };
                            SelectionFilter sf = new SelectionFilter(tvs);
                            PromptSelectionResult psr = ed.SelectAll(sf);
                            {

                                //判断为空图层且在图层列表里
                                if (psr.Status == PromptStatus.Error && !layer.IsUsed && lys.Contains(layer.Name))
                                {
                                    layer.IsLocked = false;//解锁
                                    layer.Erase();
                                }
                            }
                        }
                    }

                    trans.Commit(); 
                    db.SaveAs(savepath + "\\" + dwgfile, true, DwgVersion.AC1021, doc.Database.SecurityParameters);

                }

                ed.WriteMessage("删除成功！\n");
            }
            // Mode 4 erases each listed layer and then every entity whose layer name equals it, in
            // all block table records: model space, layouts and block definitions alike.
            if (flag == 4)
            {
                using (Transaction transaction = db.TransactionManager.StartTransaction())
                {
                    LayerTable lt = transaction.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                    
                    for(int i = 0; i < lys.Count; i++)
                    {
                        if (lt.Has(lys[i]) == true)
                        {
                            LayerTableRecord ltr = transaction.GetObject(lt[lys[i]], OpenMode.ForWrite) as LayerTableRecord;
                            if (ltr == null) continue;
                            //如果当前图层是要删除的图层 则将当前图层改为0图层
                            if (db.Clayer == ltr.ObjectId)
                            {
                                // The current layer is moved to layer "0" before the listed layer
                                // is erased, so the drawing keeps a current layer.
                                db.Clayer = lt["0"];
                            }
                            ltr.IsLocked = false;
                            ltr.Erase();

                            //选择所有对象
                            BlockTable blockTable = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                            // All block table records are scanned once per listed layer, so the
                            // work grows with the number of listed layers times the number of
                            // entities.
                            foreach (ObjectId id in blockTable)
                            {
                                BlockTableRecord btr = transaction.GetObject(id, OpenMode.ForRead) as BlockTableRecord;
                                foreach (ObjectId objectId in btr)
                                {
                                    Entity en = transaction.GetObject(objectId, OpenMode.ForRead) as Entity;
                                    // Entities are matched by exact layer name string, not by
                                    // layer id.
                                    if (en.Layer == lys[i])
                                    {
                                        en.UpgradeOpen();//提高以写的方式打开
                                        // An entity that refuses to be erased is passed over, so
                                        // the rest of the entities and layers are still handled.
                                        try { en.Erase(); }
                                        catch { }
                                    }
                                }
                            }
                        }
                    }
                    db.SaveAs(savepath + "\\" + dwgfile, true, DwgVersion.AC1021, doc.Database.SecurityParameters);
                    transaction.Commit();  //提交事务
                ed.WriteMessage("删除成功！\n");
                }
            }
        }

        /// <summary>
        /// 执行打开操作
        /// </summary>
        /// <param lys="图层名称"></param>
        /// <param doc="文档"></param>
        /// <param dwgfile="文档"></param>
        private void Openly(List<string> lys, Document doc, string dwgfile)
        {
            Database db = doc.Database;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            using (Transaction transaction = db.TransactionManager.StartTransaction())
            {
                // Mode 2 clears only the off flag of each listed layer that exists; it does not
                // change the frozen or lock state.
                LayerTable lt = transaction.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                for (int i = 0; i < lys.Count; i++)
                {
                    //判断是否存在该图层
                    if (lt.Has(lys[i]) == true)
                    {
                        //从符号表中获取图层
                        LayerTableRecord ltr = transaction.GetObject(lt[lys[i]], OpenMode.ForWrite) as LayerTableRecord;
                        if (ltr == null) continue;
                        ltr.IsOff = false;

                    }
                }
                db.SaveAs(savepath + "\\" + dwgfile, true, DwgVersion.AC1021, doc.Database.SecurityParameters);
                transaction.Commit();  //提交事务

            }
            ed.WriteMessage("打开成功！\n");
        }

        /// <summary>
        /// 执行关闭操作
        /// </summary>
        /// <param lys="图层名称"></param>
        /// <param doc="文档"></param>
        /// <param dwgfile="文档"></param>
        private void Closely(List<string> lys, Document doc, string dwgfile)
        {
            Database db = doc.Database;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            using (Transaction transaction = db.TransactionManager.StartTransaction())
            {
                // Mode 1 sets the off flag of each listed layer that exists; the layers' objects
                // stay in the saved copy and are only hidden.
                LayerTable lt = transaction.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                for (int i = 0; i < lys.Count; i++)
                {
                    //判断是否存在该图层
                    if (lt.Has(lys[i]) == true)
                    {
                        //从符号表中获取图层
                        LayerTableRecord ltr = transaction.GetObject(lt[lys[i]], OpenMode.ForWrite) as LayerTableRecord;
                        if (ltr == null) continue;
                        ltr.IsOff = true;
                       
                    }
                }
                db.SaveAs(savepath + "\\" + dwgfile, true, DwgVersion.AC1021, doc.Database.SecurityParameters);
                transaction.Commit();  //提交事务

            }
            ed.WriteMessage("关闭成功！\n");
        }




        #region 小程序
        /// <summary>
        /// 获取文件路径下的文件名
        /// </summary>
        /// <param name="filespath">文件路径</param>
        /// <param name="filetype">文件类型</param>
        /// <returns></returns>
        private static List<string> GetNameList(string filespath, string filetype)
        {
            // Same scan as the form uses: top folder only, suffix match ignoring case, names
            // without path.
            DirectoryInfo dfi = new DirectoryInfo(filespath);
            List<string> namelist = new List<string>();

            FileInfo[] fi = dfi.GetFiles();

            foreach (FileInfo f in fi)
            {
                if (!f.Name.EndsWith(filetype, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                namelist.Add(f.Name);
            }
            // chagly shows a warning instead of processing when this list is empty.
            return namelist;
        }
        #endregion
    }
}
