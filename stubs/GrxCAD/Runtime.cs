// Stand-in for the CAD program's .NET API (GrxCAD): not the CAD program. Only what src/ calls.
using System;

namespace GrxCAD.Runtime
{
    /// <summary>The plug-in's entry point, created by the host when it loads the assembly.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    /// <summary>Marks a method as a command the host runs when its name is typed.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    public enum ErrorStatus { InvalidInput, KeyNotFound, DuplicateRecordName, WasErased, InvalidLayer, FileNotFound, NotApplicable, OnLockedLayer }

    /// <summary>The error the API throws.</summary>
    [Serializable]
    public class Exception : System.Exception
    {
        public Exception(ErrorStatus status, string message = null) : base(message ?? status.ToString()) { }
    }
}
