// The tests' one helper: builds drawings through the stand-in, reaches a form's private controls and
// handlers by reflection, answers the modal dialogs (MessageBox, file and folder dialogs: forms under
// Mono) that a command opens, and captures what a command writes or reads on the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.IO;
using System.Windows.Forms;
using GrxCAD.DatabaseServices;
using GrxCAD.Geometry;
using CadApp = GrxCAD.ApplicationServices.Application;

namespace MireBex.Tests
{
    static class TestKit
    {
        /// <summary>A new empty drawing, made active, with the given layers.</summary>
        public static Database NewDrawing(params string[] layers)
        {
            Database db = CadApp.DocumentManager.Add("acad.dwt").Database;
            var table = (LayerTable)db.LayerTableId.GetObject(OpenMode.ForWrite);
            foreach (string name in layers) table.Add(new LayerTableRecord { Name = name });
            return db;
        }

        /// <summary>Locks the layer of the active drawing.</summary>
        public static void Lock(string layer) =>
            ((LayerTableRecord)((LayerTable)HostApplicationServices.WorkingDatabase.LayerTableId.GetObject(OpenMode.ForRead))[layer].GetObject(OpenMode.ForWrite)).IsLocked = true;

        /// <summary>Appends the entity to model space of the active drawing, on the layer.</summary>
        public static T Add<T>(T entity, string layer) where T : Entity
        {
            Database db = HostApplicationServices.WorkingDatabase;
            var blocks = (BlockTable)db.BlockTableId.GetObject(OpenMode.ForRead);
            ((BlockTableRecord)blocks[BlockTableRecord.ModelSpace].GetObject(OpenMode.ForWrite)).AppendEntity(entity);
            entity.Layer = layer;
            return entity;
        }

        /// <summary>A contour: a polyline through the x,y pairs at the elevation.</summary>
        public static Polyline Contour(string layer, double elevation, params double[] xy)
        {
            var pl = new Polyline { Elevation = elevation };
            for (int i = 0; i < xy.Length / 2; i++) pl.AddVertexAt(i, new Point2d(xy[2 * i], xy[2 * i + 1]), 0, 0, 0);
            return Add(pl, layer);
        }

        public static DBText Text(string layer, string text, double x, double y, double height = 1) =>
            Add(new DBText { TextString = text, Position = new Point3d(x, y, 0), Height = height }, layer);

        /// <summary>A spot height: an insert of an empty block whose position Z is the height.</summary>
        public static BlockReference SpotHeight(string layer, double x, double y, double z, string block = "GC200")
        {
            var blocks = (BlockTable)HostApplicationServices.WorkingDatabase.BlockTableId.GetObject(OpenMode.ForWrite);
            ObjectId def = blocks.Has(block) ? blocks[block] : blocks.Add(new BlockTableRecord { Name = block });
            return Add(new BlockReference(new Point3d(x, y, z), def), layer);
        }

        /// <summary>The live entities of a drawing's model space, by default the active one's.</summary>
        public static List<Entity> ModelSpace(Database db = null)
        {
            db = db ?? HostApplicationServices.WorkingDatabase;
            var blocks = (BlockTable)db.BlockTableId.GetObject(OpenMode.ForRead);
            return ((BlockTableRecord)blocks[BlockTableRecord.ModelSpace].GetObject(OpenMode.ForRead))
                .Cast<ObjectId>().Select(id => (Entity)id.GetObject(OpenMode.ForRead)).ToList();
        }

        /// <summary>Runs test in a new temporary folder, deleted afterwards.</summary>
        public static void InTempFolder(Action<string> test)
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try { test(dir); }
            finally { Directory.Delete(dir, true); }
        }

        /// <summary>Runs call with the given standard input and returns what it wrote.</summary>
        public static string Console(Action call, string input = "")
        {
            TextWriter oldOut = System.Console.Out;
            TextReader oldIn = System.Console.In;
            var output = new StringWriter();
            System.Console.SetOut(output);
            System.Console.SetIn(new StringReader(input));
            try { call(); }
            finally { System.Console.SetOut(oldOut); System.Console.SetIn(oldIn); }
            return output.ToString();
        }

        /// <summary>Opens the form as its command does (Show raises Load).</summary>
        public static T Open<T>(T form) where T : Form
        {
            form.Show();
            return form;
        }

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static FieldInfo Find(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, AnyInstance | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        /// <summary>A private field of an object, e.g. a form's control.</summary>
        public static T Get<T>(object obj, string field) =>
            (T)(Find(obj.GetType(), field) ?? throw new MissingFieldException(obj.GetType().Name, field)).GetValue(obj);

        /// <summary>Sets a private control's value: bool → Checked, int → SelectedIndex of a list or
        /// combo box, NumericUpDown → Value, anything else → Text.</summary>
        public static void Set(Form form, string field, object value)
        {
            switch (Get<object>(form, field))
            {
                case CheckBox c when value is bool b: c.Checked = b; break;
                case RadioButton r when value is bool b: r.Checked = b; break;
                case ListControl l when value is int i: l.SelectedIndex = i; break;
                case NumericUpDown n: n.Value = Convert.ToDecimal(value); break;
                case Control c: c.Text = Convert.ToString(value); break;
                default: throw new ArgumentException(field + " is not a control");
            }
        }

        /// <summary>Calls a private (object, EventArgs) handler, e.g. Click(form, "btn_OK_Click");
        /// what it throws is rethrown as it is.</summary>
        public static void Click(object form, string handler)
        {
            var m = form.GetType().GetMethod(handler, AnyInstance) ?? throw new MissingMethodException(form.GetType().Name, handler);
            try { m.Invoke(form, new object[] { form, EventArgs.Empty }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>Runs call; each modal dialog it opens is closed and its text (a message box's message,
        /// another dialog's title) returned in order. A file or folder dialog is answered with answer
        /// (a file name or a folder) when one is given, else cancelled.</summary>
        public static List<string> Dialogs(Action call, string answer = null)
        {
            var texts = new List<string>();
            var done = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && done.Add(f)).ToList())
                    {
                        var owner = Find(f.GetType(), "owner")?.GetValue(f);
                        texts.Add((string)Find(f.GetType(), "msgbox_text")?.GetValue(f) ?? f.Text);
                        if (answer != null && owner is FileDialog fd)
                        {
                            Get<ComboBox>(fd, "fileNameComboBox").Text = answer;
                            typeof(FileDialog).GetMethod("OnClickOpenSaveButton", AnyInstance).Invoke(fd, new object[] { fd, EventArgs.Empty });
                        }
                        else if (answer != null && owner is FolderBrowserDialog fb)
                        {
                            Find(fb.GetType(), "selectedPath").SetValue(fb, answer);
                            f.DialogResult = DialogResult.OK;
                        }
                        else f.Close();
                    }
                };
                timer.Start();
                call();
            }
            return texts;
        }
    }
}
