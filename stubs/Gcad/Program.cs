// Stand-in for the CAD program's host: it loads the plug-in as the CAD program does. It opens the drawing
// (or keeps the stand-in's empty one), loads the plug-in assembly, calls Initialize() of its
// IExtensionApplication, prints the menu bar that built, then runs the [CommandMethod] named on each line of
// standard input, with the WinForms message loop running while a form is open.
// Usage: mono Gcad.exe <MireBex.dll> [drawing]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GrxCAD.Interop;
using GrxCAD.Runtime;
using Application = GrxCAD.ApplicationServices.Application;
using Forms = System.Windows.Forms.Application;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length < 1) { Console.Error.WriteLine("usage: Gcad.exe <MireBex.dll> [drawing]"); return 2; }
        if (args.Length > 1) Application.DocumentManager.Add(args[1]);

        Type[] types = Assembly.LoadFrom(args[0]).GetTypes();
        var app = (IExtensionApplication)Activator.CreateInstance(
            types.First(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract));
        app.Initialize();

        GcadMenuBar bar = ((GcadApplication)Application.AcadApplication).MenuBar;
        for (int i = 0; i < bar.Count; i++)
        {
            GcadPopupMenu menu = bar.Item(i);
            Console.WriteLine(menu.Name);
            for (int j = 0; j < menu.Count; j++)
            {
                GcadPopupMenuItem item = menu.Item(j);
                Console.WriteLine(item.Type == GcadMenuItemType.gcMenuSeparator ? "  ----" : $"  {item.Label}\t{item.Macro}");
            }
        }

        MethodInfo[] commands = types.SelectMany(t => t.GetMethods())
            .Where(m => m.GetCustomAttribute<CommandMethodAttribute>() != null).ToArray();
        var instances = new Dictionary<Type, object>();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string name = line.Trim();
            if (name.Length == 0) continue;
            MethodInfo command = commands.FirstOrDefault(m => string.Equals(
                m.GetCustomAttribute<CommandMethodAttribute>().GlobalName, name, StringComparison.OrdinalIgnoreCase));
            if (command == null) { Console.WriteLine($"Unknown command: {name}"); continue; }
            Console.WriteLine($"Command: {name}");
            try
            {
                object target = null;
                if (!command.IsStatic && !instances.TryGetValue(command.DeclaringType, out target))
                    instances[command.DeclaringType] = target = Activator.CreateInstance(command.DeclaringType);
                command.Invoke(target, null);
            }
            catch (System.Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine($"{name} failed: {e.GetType().FullName}: {e.Message}");
            }
            while (Forms.OpenForms.Count > 0) { Forms.DoEvents(); Thread.Sleep(20); }
        }
        app.Terminate();
        return 0;
    }
}
