// Stand-in for the CAD program's .NET API (GrxCAD): not the CAD program. Only what src/ calls.
// A drawing is a list of objects; transactions hand out the objects themselves, so every change
// takes effect at once. Drawing files hold the objects in .NET binary serialization, not DWG.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using Exception = GrxCAD.Runtime.Exception;

namespace GrxCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1 }
    public enum DwgVersion { AC1021 = 27, Current = 29 }
    public enum DxfCode { Start = 0, LayerName = 8 }

    public sealed class SecurityParameters { }

    [Serializable]
    public struct TypedValue
    {
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public short TypeCode { get; }
        public object Value { get; }
    }

    [Serializable]
    public struct Extents3d
    {
        public Extents3d(Point3d min, Point3d max) { MinPoint = min; MaxPoint = max; }
        public Point3d MinPoint { get; }
        public Point3d MaxPoint { get; }
    }

    /// <summary>The objects of one drawing; what a drawing file holds.</summary>
    [Serializable]
    internal sealed class Store
    {
        readonly List<DBObject> objects = new List<DBObject>();
        internal ObjectId BlockTableId, LayerTableId, TextStyleTableId, Clayer, ImageDictionaryId;
        [NonSerialized] internal Database Owner;

        internal Store(Database owner)
        {
            Owner = owner;
            LayerTableId = Add(new LayerTable(), ObjectId.Null);
            var layers = (LayerTable)Get(LayerTableId);
            Clayer = layers.Add(new LayerTableRecord { Name = "0" });
            BlockTableId = Add(new BlockTable(), ObjectId.Null);
            ((BlockTable)Get(BlockTableId)).Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            TextStyleTableId = Add(new TextStyleTable(), ObjectId.Null);
            ((TextStyleTable)Get(TextStyleTableId)).Add(new TextStyleTableRecord { Name = "Standard" });
        }

        internal ObjectId Add(DBObject obj, ObjectId owner)
        {
            if (!obj.ObjectId.IsNull) throw new Exception(ErrorStatus.InvalidInput, "object is already in a drawing");
            objects.Add(obj);
            obj.id = new ObjectId(this, objects.Count);
            obj.ownerId = owner;
            return obj.id;
        }

        internal DBObject Get(int handle) => objects[handle - 1];
        internal DBObject Get(ObjectId id) => objects[id.handle - 1];

        internal void Save(string fileName)
        {
            using (var stream = File.Create(fileName)) new BinaryFormatter().Serialize(stream, this);
        }

        internal static Store Load(string fileName, Database owner)
        {
            if (!File.Exists(fileName)) throw new Exception(ErrorStatus.FileNotFound, fileName);
            using (var stream = File.OpenRead(fileName))
            {
                var store = (Store)new BinaryFormatter().Deserialize(stream);
                store.Owner = owner;
                return store;
            }
        }
    }

    [Serializable]
    public struct ObjectId
    {
        internal readonly Store store;
        internal readonly int handle;
        internal ObjectId(Store store, int handle) { this.store = store; this.handle = handle; }

        public static ObjectId Null => default(ObjectId);
        public bool IsNull => store == null;
        internal bool IsErased => store != null && store.Get(handle).IsErased;
        public Database Database => store?.Owner;

        /// <summary>
        /// Works with no transaction started, unlike the library, where ObjectId.GetObject opens
        /// through the top transaction and throws when none is active.
        /// </summary>
        public DBObject GetObject(OpenMode mode) => Transaction.Open(this, mode, false);

        public static bool operator ==(ObjectId a, ObjectId b) => a.store == b.store && a.handle == b.handle;
        public static bool operator !=(ObjectId a, ObjectId b) => !(a == b);
        public override bool Equals(object obj) => obj is ObjectId id && id == this;
        public override int GetHashCode() => handle;
        public override string ToString() => "(" + handle + ")";
    }

    public class ObjectIdCollection : IEnumerable
    {
        readonly List<ObjectId> items = new List<ObjectId>();
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) { items.AddRange(ids); }
        public int Count => items.Count;
        public ObjectId this[int index] { get => items[index]; set => items[index] = value; }
        public int Add(ObjectId id) { items.Add(id); return items.Count - 1; }
        public void Remove(ObjectId id) => items.Remove(id);
        public bool Contains(ObjectId id) => items.Contains(id);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class DBObjectCollection : IEnumerable
    {
        readonly List<DBObject> items = new List<DBObject>();
        public int Count => items.Count;
        public DBObject this[int index] => items[index];
        public int Add(DBObject obj) { items.Add(obj); return items.Count - 1; }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    [Serializable]
    public abstract class DBObject : IDisposable
    {
        internal ObjectId id;
        internal ObjectId ownerId;
        bool erased;
        bool writeEnabled;

        public ObjectId ObjectId => id;
        public ObjectId Id => id;
        internal ObjectId OwnerId => ownerId;
        public Database Database => id.Database;
        public bool IsErased => erased;
        public bool IsWriteEnabled => writeEnabled;

        internal void Opened(OpenMode mode) => writeEnabled = mode == OpenMode.ForWrite;
        public void UpgradeOpen() => writeEnabled = true;
        public void Erase() => Erase(true);
        /// <summary>
        /// Any open mode may erase here; the library throws NotOpenForWrite for an object opened
        /// only for read.
        /// </summary>
        public void Erase(bool erasing) => erased = erasing;
        public void Dispose() { }

        /// <summary>A copy that belongs to no drawing.</summary>
        internal DBObject Copy()
        {
            var copy = (DBObject)MemberwiseClone();
            copy.id = ObjectId.Null;
            copy.ownerId = ObjectId.Null;
            copy.erased = false;
            copy.CopyParts();
            return copy;
        }

        internal virtual void CopyParts() { }
    }

    public sealed class Database : IDisposable
    {
        internal Store store;

        /// <summary>
        /// Both arguments are ignored, and the default tables, layer 0, model space and the
        /// Standard style are always built; in the library a database made with buildDefaultDrawing
        /// false starts empty, ready for ReadDwgFile.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            store = new Store(this);
            TransactionManager = new TransactionManager();
        }

        public ObjectId BlockTableId => store.BlockTableId;
        public ObjectId LayerTableId => store.LayerTableId;
        public ObjectId TextStyleTableId => store.TextStyleTableId;
        public ObjectId Clayer { get => store.Clayer; set => store.Clayer = value; }
        public string Filename { get; private set; } = "";
        public TransactionManager TransactionManager { get; }
        public SecurityParameters SecurityParameters => null;

        public void ReadDwgFile(string fileName, FileShare shareOption, bool allowCPConversion, string password)
        {
            store = Store.Load(fileName, this);
            Filename = fileName;
        }

        public void CloseInput(bool closeInput) { }

        /// <summary>
        /// bakAndRename, version and security are ignored here; the library writes a DWG file of
        /// the given version.
        /// </summary>
        public void SaveAs(string fileName, bool bakAndRename, DwgVersion version, SecurityParameters security)
        {
            store.Save(fileName);
            Filename = fileName;
        }

        public void Dispose() { }

        internal BlockTableRecord ModelSpace =>
            (BlockTableRecord)store.Get(((BlockTable)store.Get(BlockTableId))[BlockTableRecord.ModelSpace].handle);

        internal LayerTable Layers => (LayerTable)store.Get(LayerTableId.handle);
    }

    public sealed class TransactionManager
    {
        public Transaction StartTransaction() => new Transaction();
    }

    /// <summary>Opens objects; nothing to roll back, since changes are made in place.</summary>
    public class Transaction : IDisposable
    {
        internal static DBObject Open(ObjectId id, OpenMode mode, bool openErased)
        {
            if (id.IsNull) throw new Exception(ErrorStatus.InvalidInput, "null object id");
            DBObject obj = id.store.Get(id.handle);
            if (obj.IsErased && !openErased) throw new Exception(ErrorStatus.WasErased);
            if (mode == OpenMode.ForWrite && obj is Entity entity && entity.OnLockedLayer) throw new Exception(ErrorStatus.OnLockedLayer);
            obj.Opened(mode);
            return obj;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode) => Open(id, mode, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => Open(id, mode, openErased);
        /// <summary>
        /// Does nothing here; in the library this hands the new object to the transaction, which
        /// then closes it when the transaction ends.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }
        public void Commit() { }
        /// <summary>
        /// Abort changes nothing, so edits made before it stay; in the library, Abort, or Dispose
        /// without Commit, undoes every change made through the transaction.
        /// </summary>
        public void Abort() { }
        public void Dispose() { }
    }

    public static class HostApplicationServices
    {
        public static Database WorkingDatabase => ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
    }

    [Serializable]
    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    /// <summary>A table of named records; names compare without case.</summary>
    [Serializable]
    public abstract class SymbolTable : DBObject, IEnumerable
    {
        readonly List<ObjectId> records = new List<ObjectId>();

        IEnumerable<ObjectId> Live => records.Where(r => !r.IsErased);

        public bool Has(string name) => Live.Any(r => Named(r, name));

        public ObjectId this[string name]
        {
            get
            {
                foreach (ObjectId rid in Live) if (Named(rid, name)) return rid;
                throw new Exception(ErrorStatus.KeyNotFound, name);
            }
        }

        public ObjectId Add(SymbolTableRecord record)
        {
            if (string.IsNullOrEmpty(record.Name) || Has(record.Name)) throw new Exception(ErrorStatus.DuplicateRecordName, record.Name);
            ObjectId rid = id.store.Add(record, id);
            records.Add(rid);
            return rid;
        }

        public IEnumerator GetEnumerator() => Live.ToList().GetEnumerator();

        static bool Named(ObjectId id, string name) =>
            string.Equals(((SymbolTableRecord)id.store.Get(id.handle)).Name, name, StringComparison.OrdinalIgnoreCase);
    }

    [Serializable]
    public sealed class LayerTable : SymbolTable
    {
        /// <summary>Sets each layer's IsUsed: whether an entity of any block (model space or a
        /// block definition) lies on it.</summary>
        public void GenerateUsageData()
        {
            var used = ((BlockTable)id.store.Get(id.store.BlockTableId)).Cast<ObjectId>()
                .SelectMany(b => ((BlockTableRecord)b.store.Get(b)).Entities).Select(e => e.LayerId).ToList();
            foreach (ObjectId rid in this) ((LayerTableRecord)rid.store.Get(rid)).IsUsed = used.Contains(rid);
        }
    }
    [Serializable] public sealed class BlockTable : SymbolTable { }
    [Serializable] public sealed class TextStyleTable : SymbolTable { }

    [Serializable]
    public sealed class LayerTableRecord : SymbolTableRecord
    {
        public Colors.Color Color { get; set; } = Colors.Color.FromColorIndex(Colors.ColorMethod.ByAci, 7);
        public bool IsOff { get; set; }
        public bool IsLocked { get; set; }
        public bool IsUsed { get; internal set; }
    }

    [Serializable]
    public sealed class TextStyleTableRecord : SymbolTableRecord
    {
        public string FileName { get; set; }
        public string BigFontFileName { get; set; }
        public double ObliquingAngle { get; set; }
        public double XScale { get; set; } = 1;
    }

    /// <summary>A block definition; model space is the one named *Model_Space. Its entities are
    /// kept in draw order.</summary>
    [Serializable]
    public sealed class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";
        internal readonly List<ObjectId> entities = new List<ObjectId>();
        ObjectId drawOrder;

        public Point3d Origin { get; set; }

        public ObjectId AppendEntity(Entity entity)
        {
            ObjectId eid = id.store.Add(entity, id);
            entities.Add(eid);
            return eid;
        }

        /// <summary>Moves the entities from their block into this one; they keep their ids.</summary>
        public void AssumeOwnershipOf(ObjectIdCollection ids)
        {
            foreach (ObjectId eid in ids)
            {
                DBObject entity = eid.store.Get(eid.handle);
                ((BlockTableRecord)entity.OwnerId.store.Get(entity.OwnerId.handle)).entities.Remove(eid);
                entities.Add(eid);
                entity.ownerId = id;
            }
        }

        public ObjectId DrawOrderTableId => drawOrder.IsNull ? drawOrder = id.store.Add(new DrawOrderTable(), id) : drawOrder;

        public IEnumerator GetEnumerator() => entities.Where(e => !e.IsErased).ToList().GetEnumerator();

        internal IEnumerable<Entity> Entities => entities.Where(e => !e.IsErased).Select(e => (Entity)e.store.Get(e.handle));
    }

    /// <summary>The draw order of a block: the order of the block's entity list.</summary>
    [Serializable]
    public sealed class DrawOrderTable : DBObject
    {
        public void MoveToBottom(ObjectIdCollection ids)
        {
            var owner = (BlockTableRecord)OwnerId.store.Get(OwnerId.handle);
            var moved = owner.entities.Where(ids.Contains).ToList();
            owner.entities.RemoveAll(ids.Contains);
            owner.entities.InsertRange(0, moved);
        }
    }

    [Serializable]
    public sealed class DBDictionary : DBObject
    {
        readonly Dictionary<string, ObjectId> entries = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public ObjectId SetAt(string key, DBObject value)
        {
            ObjectId vid = value.ObjectId.IsNull ? id.store.Add(value, id) : value.ObjectId;
            entries[key] = vid;
            return vid;
        }
    }

    /// <summary>A view: display only, without effect on selection.</summary>
    [Serializable]
    public sealed class ViewTableRecord : SymbolTableRecord
    {
        public Point2d CenterPoint { get; set; }
        public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
        public double Width { get; set; } = 100;
        public double Height { get; set; } = 100;
    }
}
