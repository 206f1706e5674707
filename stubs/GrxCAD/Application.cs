// Stand-in for the CAD program's .NET API (GrxCAD): not the CAD program. Only what src/ calls.
using System;
using System.Collections.Generic;
using System.IO;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;

namespace GrxCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        /// <summary>The application object of the menus (GrxCAD.Interop.GcadApplication).</summary>
        public static object AcadApplication { get; } = new Interop.GcadApplication();

        public static void ShowAlertDialog(string message) => Console.WriteLine(message);

        /// <summary>Display only.</summary>
        public static void UpdateScreen() { }
    }

    /// <summary>The open drawings; the last one opened is the active one.</summary>
    public sealed class DocumentCollection
    {
        readonly List<Document> documents = new List<Document>();

        public Document MdiActiveDocument
        {
            get
            {
                if (documents.Count == 0) documents.Add(new Document(new Database(true, false)));
                return documents[documents.Count - 1];
            }
        }

        /// <summary>Opens the drawing file and makes it active; a template name that is no file
        /// gives a new empty drawing.</summary>
        public Document Add(string templateFileName)
        {
            var db = new Database(true, false);
            if (File.Exists(templateFileName)) db.ReadDwgFile(templateFileName, FileShare.Read, true, null);
            var doc = new Document(db);
            documents.Add(doc);
            return doc;
        }

        /// <summary>Opens the drawing file and makes it active.</summary>
        public Document Open(string fileName, bool forReadOnly) => Add(fileName);

        internal void Close(Document doc) => documents.Remove(doc);
    }

    public sealed class Document
    {
        internal Document(Database database) { Database = database; Editor = new Editor(database); }
        public Database Database { get; }
        public Editor Editor { get; }
        public TransactionManager TransactionManager => Database.TransactionManager;
        public DocumentLock LockDocument() => new DocumentLock();

        public void CloseAndSave(string fileName)
        {
            Database.SaveAs(fileName, true, DwgVersion.Current, null);
            CloseAndDiscard();
        }

        /// <summary>Closes without saving; the previous drawing becomes active again.</summary>
        public void CloseAndDiscard() => Application.DocumentManager.Close(this);
    }

    public sealed class DocumentLock : IDisposable
    {
        public void Dispose() { }
    }
}
