/*
 * Works on the drawing that is open in the host CAD application. It can draw a circle on a named
 * layer, prompt the user for polylines and return their object ids, read an entity back by id,
 * append any entity to model space, and turn four-character code keys into name strings. The write
 * methods follow the same steps: lock the document, start a transaction, open the block table and
 * the model-space record for write, append the entity, register it with the transaction, then
 * commit. The selection helpers return only ids, which can then be passed to GetDBObject to read
 * each entity.
 */
using GrxCAD.DatabaseServices;
using GrxCAD.Runtime;
using GrxCAD.ApplicationServices;
using GrxCAD.Geometry;
using GrxCAD.GraphicsInterface;
using GrxCAD.Colors;
using GrxCAD.EditorInput;

namespace MireBex
{
    /// <summary>
    /// Holds no state. Each member fetches the database and document from the application on every
    /// call, so nothing carries over between calls, and only makeflag needs an instance.
    /// </summary>
    class BasicFunction
    {
        /// <summary>
        /// Adds one circle centred at (x, y, z) with the given radius to model space on the named
        /// layer, then commits. This method does not create the layer; LayerControl.creatlayer can
        /// do that.
        /// </summary>
        public void makeflag(double x, double y, double z, double radius, string layername)
        {

            Database db = HostApplicationServices.WorkingDatabase;

            // The usings dispose the transaction before the lock, so the commit completes while
            // the document is still locked.
            using (DocumentLock mydocLock = Application.DocumentManager.MdiActiveDocument.LockDocument())
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                // Model space is opened for write because AppendEntity modifies it.
                BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace],
                                                       OpenMode.ForWrite) as BlockTableRecord;

                Circle acCirc = new Circle();
                acCirc.Center = new Point3d(x, y, z);
                acCirc.Radius = radius;
                // A normal of (0, 0, 1) lays the circle flat in the XY plane at elevation z.
                acCirc.Normal = new Vector3d(0, 0, 1);
                // SetDatabaseDefaults applies the database's current defaults, such as layer and
                // colour. Layer is assigned after it so that the given layer name replaces the
                // current layer.
                acCirc.SetDatabaseDefaults();
                acCirc.Layer = layername;
                btr.AppendEntity(acCirc);

                // Registering the new circle with the transaction makes it part of the commit on
                // the next line.
                trans.AddNewlyCreatedDBObject(acCirc, true);
                trans.Commit();
            }
        }

        /// <summary>
        /// Prompts the user to pick lightweight polylines on the given layer, or on any layer of a
        /// comma list. Returns null when the prompt is cancelled or finds nothing, so callers must
        /// check for null before iterating.
        /// </summary>
        public static ObjectId[] getHeight(string LayerName)
        {
            ObjectId[] ids = null;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            //使用过滤器,过滤出需要的数据
            TypedValue[] value = new TypedValue[]
             {
                new TypedValue((int)DxfCode.LayerName,LayerName),
                new TypedValue((int)DxfCode.Start,"LWPOLYLINE")
              };
            // The two filter entries must both match, so an entity needs a matching layer and the
            // type LWPOLYLINE. Old-style POLYLINE entities are left out here, unlike in getPll.
            SelectionFilter filter = new SelectionFilter(value);
            // GetSelection waits for the user to pick objects interactively, using the filter
            // above.
            PromptSelectionResult psr = ed.GetSelection(filter);
            //判断选择是否成功
            if (psr.Status == PromptStatus.OK)
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    //将要返回的物体存放起来
                    SelectionSet acSSet = psr.Value;
                    // The ids come straight from the selection set, and no entity is opened here.
                    ids = acSSet.GetObjectIds();
                    trans.Commit();
                }
            }
            return ids;
        }

        /// <summary>
        /// Follows the same flow as getHeight, with no layer condition and the type list
        /// "LWPOLYLINE,POLYLINE". Lightweight and old-style polylines on any layer therefore
        /// qualify. Returns null unless the selection ends with OK.
        /// </summary>
        public static ObjectId[] getPll()
        {
            ObjectId[] ids = null;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            //使用过滤器,过滤出需要的数据
            TypedValue[] value = new TypedValue[]
             {
                 new TypedValue((int)DxfCode.Start,"LWPOLYLINE,POLYLINE")
              };
            SelectionFilter filter = new SelectionFilter(value);
            PromptSelectionResult psr = ed.GetSelection(filter);
            //判断选择是否成功
            if (psr.Status == PromptStatus.OK)
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    //将要返回的物体存放起来
                    SelectionSet acSSet = psr.Value;
                    ids = acSSet.GetObjectIds();
                    trans.Commit();
                }
            }
            return ids;
        }



        /// <summary>
        /// Opens the entity with this id for read inside its own locked transaction and returns it
        /// after the commit. The third GetObject argument lets an erased object be opened as well.
        /// The cast throws InvalidCastException when the id belongs to a non-entity object.
        /// </summary>
        public static Entity GetDBObject(ObjectId i)
        {
            Database db = GrxCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            Entity entity = null;
            DocumentLock mydocLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                entity = (Entity)trans.GetObject(i, OpenMode.ForRead, true);
                trans.Commit();
            }
            mydocLock.Dispose();
            return entity;

        }
        /// <summary>
        /// Maps a four-character code string to its name through an exact, case-sensitive switch.
        /// Any key that is not listed, including null or a key with padding, matches no case, and
        /// because there is no default the empty string comes back. For example, "0103" yields
        /// "旱地", but "103" without the leading zero matches nothing.
        /// </summary>
        public static string get_TypeName(string key)
        {
            string TypeName = "";
            switch (key) 
            {
                case "0101"://水田
                   TypeName= "水田";
                    break;
                case "0102"://水浇地
                    TypeName = "水浇地";
                break;
                case "0103":    //旱地
                    TypeName = "旱地";
                    break;
                case "0201": //果园
                    TypeName = "果园";        
                    break;
                case "0202":    //茶园
                    TypeName = "茶园";
                    break;
                case "0203":    //橡胶园
                    TypeName = "橡胶园";
                    break;
                case "0204":    //其他园地
                    TypeName = "其他园地";
                    break;
                case "0301"://乔木林地
                    TypeName = "乔木林地";
                    break;
                case "0302":    //竹林地
                    TypeName = "竹林地";
                    break;
                case "0303":    //红树林地
                    TypeName = "红树林地";
                    break;
                case "0304":    //森林沼泽
                    TypeName = "森林沼泽";
                    break;
                case "0305":    //灌木林地
                    TypeName = "灌木林地";
                    break;
                case "0306":    //灌丛沼泽
                    TypeName = "灌丛沼泽";
                    break;
                case "0307":    //其他林地
                    TypeName = "其他林地";
                    break;
                case "0401":    //天然牧草地
                    TypeName = "天然牧草地";
                    break;
                case "0402":    //沼泽草地
                    TypeName = "沼泽草地";
                    break;
                case "0403":    //人工牧草地
                    TypeName = "人工牧草地";
                    break;
                case "0404":    //其他草地
                    TypeName = "其他草地";
                    break;
                case "0501":   //零售商业用地
                    TypeName= "零售商业用地";
                    break;
                case "0502":    //批发市场用地
                    TypeName = "批发市场用地";
                    break;
                case "0503":    //餐饮用地
                    TypeName = "餐饮用地";
                    break;
                case "0504":    //旅馆用地
                    TypeName = "旅馆用地";
                    break;
                case "0505":    //商业金融用地
                    TypeName = "商业金融用地";
                    break;
                case "0506":    //娱乐用地
                    TypeName = "娱乐用地";
                    break;
                case "0507":    //其他商服用地
                    TypeName = "其他商服用地";
                    break;
                case "0601":    //工业用地
                    TypeName = "工业用地";
                    break;
                case "0602":    //采矿用地
                    TypeName = "采矿用地";
                    break;
                case "0603":    //盐田
                    TypeName = "盐田";
                    break;
                case "0604":    //仓储用地
                    TypeName = "仓储用地";
                    break;
                case "0701":    //城镇住宅用地
                    TypeName = "城镇住宅用地";
                    break;
                case "0702":    //农村宅基地
                    TypeName = "农村宅基地";
                    break;
                case "0801":    //机关团体用地
                    TypeName = "机关团体用地";
                    break;
                case "0802":    //新闻出版用地
                    TypeName = "新闻出版用地";
                    break;
                case "0803":    //教育用地
                    TypeName = "教育用地";
                    break;
                case "0804":    //科研用地
                    TypeName = "科研用地";
                    break;
                case "0805":    //医疗卫生用地
                    TypeName = "医疗卫生用地";
                    break;
                case "0806":    //社会福利用地
                    TypeName = "社会福利用地";
                    break;
                case "0807":    //文化设施用地
                    TypeName = "文化设施用地";
                    break;
                case "0808":    //体育用地
                    TypeName = "体育用地";
                    break;
                case "0809":    //公用设施用地
                    TypeName = "公用设施用地";
                    break;
                case "0810":    //公园与绿地
                    TypeName = "公园与绿地";
                    break;
                case "0901":    //军事设施用地
                    TypeName = "军事设施用地";
                    break;
                case "0902":    //使领馆用地
                    TypeName = "使领馆用地";
                    break;
                case "0903":    //监教场所用地
                    TypeName = "监教场所用地";
                    break;
                case "0904":    //宗教用地
                    TypeName = "宗教用地";
                    break;
                case "0905":    //殡葬用地
                    TypeName = "殡葬用地";
                    break;
                case "0906":    //风景名胜设施用地   
                    TypeName = "风景名胜设施用地";
                    break;
                case "1001":    //铁路用地             
                    TypeName = "铁路用地";
                    break;
                case "1002":    //轨道交通用地
                    TypeName = "轨道交通用地";
                    break;
                case "1003":    //公路用地
                    TypeName = "公路用地";
                    break;
                case "1004":    //城镇村道路用地
                    TypeName = "城镇村道路用地";
                    break;
                case "1005":    //交通服务场所用地
                    TypeName = "交通服务场所用地";
                    break;
                case "1006":    //农村道路
                    TypeName = "农村道路";
                    break;
                case "1007":    //机场用地
                    TypeName = "机场用地";
                    break;
                case "1008":    //港口码头用地
                    TypeName = "港口码头用地";
                    break;
                case "1009":    //管道运输用地
                    TypeName = "管道运输用地";
                    break;
                case "1101":    //河流水面
                    TypeName = "河流水面";
                    break;
                case "1102":    //湖泊水面
                    TypeName = "湖泊水面";
                    break;
                case "1103":    //水库水面
                    TypeName = "水库水面";
                    break;
                case "1104":    //坑塘水面
                    TypeName = "坑塘水面";
                    break;
                case "1105":    //沿海滩涂
                    TypeName = "沿海滩涂";
                    break;
                case "1106":    //内陆滩涂
                    TypeName = "内陆滩涂";
                    break;
                case "1107":    //沟渠
                    TypeName = "沟渠";
                    break;
                case "1108":    //沼泽地
                    TypeName = "沼泽地";
                    break;
                case "1109":    //水工建筑用地   
                    TypeName = "水工建筑用地";
                    break;
                case "1110":    //冰川及永久积雪
                    TypeName = "冰川及永久积雪";
                    break;
                case "1201":    //空闲地
                    TypeName = "空闲地";
                    break;
                case "1202":    //设施农用地
                    TypeName = "设施农用地";
                    break;
                case "1203":    //田坎
                    TypeName = "田坎";
                    break;
                case "1204":    //盐碱地
                    TypeName = "盐碱地";
                    break;
                case "1205":    //沙地
                    TypeName = "沙地";
                    break;
                case "1206":    //裸土地
                    TypeName = "裸土地";
                    break;
                case "1207":    //裸岩石砾地
                    TypeName = "裸岩石砾地";
                    break;

            }

            return TypeName;
       
        }

        /// <summary>
        /// Appends an entity that is not yet in a database to model space of the given document and
        /// returns its new ObjectId. Unlike makeflag, this method locks and writes the document
        /// passed in, so the lock and the database belong to the same drawing.
        /// </summary>
        public static ObjectId AddObj(Document doc, Entity ent)
        {
            ObjectId id = new ObjectId();
            //获取工程文档的数据库对象
            Database db = doc.Database;
            //加锁
            using (DocumentLock mydocLock = doc.LockDocument())
            //开启事务管理器
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                //获取块表
                BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                //从块表获得块表记录
                BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // The entity receives its ObjectId only when it is appended, so reading
                // ent.ObjectId earlier would give the null id.
                btr.AppendEntity(ent);
                // Ties the new object to this transaction so that Commit saves it.
                trans.AddNewlyCreatedDBObject(ent, true);
                id = ent.ObjectId;
                trans.Commit();
            }
            return id;
        }
    }

    

}
