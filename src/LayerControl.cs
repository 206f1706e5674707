/*
 * Manages the layers of the working drawing: it creates a layer with an RGB colour, makes a named
 * layer current, checks whether a layer name exists, and erases circles that match a selection
 * filter. The write methods lock the active document, do their work in a transaction, and in
 * finally dispose the transaction before the lock. GrxCAD runtime exceptions raised inside their
 * try blocks are swallowed, and the transaction is left uncommitted.
 */
using System;
using GrxCAD.DatabaseServices;
using GrxCAD.Runtime;
using GrxCAD.Geometry;
using GrxCAD.ApplicationServices;
using GrxCAD.Colors;
using GrxCAD.EditorInput;

namespace MireBex
{
    /// <summary>
    /// Three byte channels, each from 0 to 255, which creatlayer passes to Color.FromRgb.
    /// </summary>
    public struct colorgb
    {
        public byte red;
        public byte green;
        public byte blue;
        public colorgb(byte r, byte g, byte b)
        {
            red = r;
            green = g;
            blue = b;

        }

    }
    class LayerControl
    {

        /// <summary>
        /// Adds a layer named layername with the colour from colo and commits it. A GrxCAD runtime
        /// exception inside the try aborts the transaction and is swallowed, so the call returns
        /// normally without creating the layer. Calling haslayername first tells whether the name
        /// is taken.
        /// </summary>
        public void creatlayer(string layername, colorgb colo)
        {
            //Use Database, Transaction, OpenCloseTransaction, OpenMode, LayerTable, LayerTableRecord
            //Either use the using statement for the transactions (which automatically dispose of the transaction)
            //or remember to call the trans.Dispose()
            Database db = HostApplicationServices.WorkingDatabase;

            DocumentLock mydocLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
            Transaction trans = db.TransactionManager.StartTransaction();
            LayerTable lt = trans.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;
            try
            {
                //Add the new layer to the layer table
                LayerTableRecord ltr = new LayerTableRecord();
                ltr.Name = layername;

                // For example, colorgb(255, 0, 0) gives a pure red layer colour.
                ltr.Color = Color.FromRgb(colo.red, colo.green, colo.blue);
                lt.Add(ltr);
                trans.AddNewlyCreatedDBObject(ltr, true);
                trans.Commit();
            }
            catch (GrxCAD.Runtime.Exception ex)
            {
                trans.Abort();
            }
            finally
            {
                trans.Dispose();
                mydocLock.Dispose();
            }




        }
        /// <summary>
        /// Makes the named layer the database's current layer, so entities created later without an
        /// explicit layer go onto it. A GrxCAD runtime exception aborts the transaction and leaves
        /// the current layer unchanged.
        /// </summary>
        public void movelayertofront(string layername)
        {
            Database db = GrxCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            DocumentLock mydocLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
            Transaction tr = db.TransactionManager.StartTransaction();
            try
            {
                LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                // The indexer turns the name into the layer record's ObjectId, which is the value
                // Clayer stores.
                db.Clayer = lt[layername];
                tr.Commit();

            }
            catch (GrxCAD.Runtime.Exception ex)
            {
                tr.Abort();
            }
            finally
            {
                tr.Dispose();
                mydocLock.Dispose();
            }
        }

        /// <summary>
        /// A read-only check, so it takes no document lock. Both branches commit before returning.
        /// </summary>
        public bool haslayername(string layername)
        {
            Database db = GrxCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);

                if (lt.Has(layername))
                {
                    tr.Commit();
                    return true;
                }
                else
                {
                    tr.Commit();
                    return false;
                }
            }
        }

        /// <summary>
        /// Erases every circle that matches the filter below without prompting, because SelectAll
        /// scans the whole database. If an exception is swallowed, the transaction is disposed
        /// without Commit, and any erasures made so far are rolled back.
        /// </summary>
        public void clear(string layername)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = GrxCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            DocumentLock mydocLock = null;
            Transaction trans =null;
            try 
            {
                trans = db.TransactionManager.StartTransaction();
                mydocLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                {
                    //打开块表
                    BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                    //打开块表记录
                    BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    //编辑器类
                    Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                    //创建过滤器
                    TypedValue[] value = new TypedValue[2];
                    // DxfCode.Start filters by entity type and LayerName filters by layer, and an
                    // entity must match both.
                    value.SetValue(new TypedValue((int)DxfCode.Start, "Circle"), 0);
                    value.SetValue(new TypedValue((int)DxfCode.LayerName, "Cir"), 1);
                    //实例化过滤器
                    SelectionFilter filter = new SelectionFilter(value);
                    //获取选择集
                    PromptSelectionResult acSSPrompt = ed.SelectAll(filter);
                    //判断提示状态
                    if (acSSPrompt.Status == PromptStatus.OK)
                    {
                        SelectionSet acSSet = acSSPrompt.Value;

                        ObjectId[] _tmpArrary = new ObjectId[acSSet.Count];
                        _tmpArrary = acSSet.GetObjectIds();

                        foreach (ObjectId id in _tmpArrary)
                        {
                            Entity _ent = trans.GetObject(id, OpenMode.ForWrite) as Entity;
                            _ent.Erase();
                        }
                    }
                   trans.Commit();
                }
            }
            catch (GrxCAD.Runtime.Exception ex)
            {
            }
            finally
            {
                // These null checks cover a failure that happens before the transaction or the
                // lock was obtained.
                if (trans != null)
                    trans.Dispose();
                if (mydocLock != null)
                    mydocLock.Dispose();
            }
           
           


        }


    }

}
