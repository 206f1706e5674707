/*
 * Checks that MainClass.Initialize adds a named menu to the host menu bar with exactly one item
 * per command. The macros of all non-separator items, sorted ordinally, must equal the global
 * names of MainClass's CommandMethod methods, each followed by one space. Every such item needs a
 * label, and at least one separator must exist.
 */
using System;
using System.Linq;
using System.Reflection;
using GrxCAD.Interop;
using GrxCAD.Runtime;
using Xunit;

namespace MireBex.Tests
{
    public class LoadTests
    {
        [Fact]
        public void LoadBuildsTheMenu()
        {
            new MainClass().Initialize();

            var app = (GcadApplication)GrxCAD.ApplicationServices.Application.AcadApplication;
            // If several menus on the bar have this name, the last one is checked.
            var menu = Enumerable.Range(0, app.MenuBar.Count).Select(i => app.MenuBar.Item(i)).LastOrDefault(m => m.Name == "地形图辅助");
            Assert.NotNull(menu);
            var items = Enumerable.Range(0, menu.Count).Select(i => menu.Item(i)).ToList();
            Func<GcadPopupMenuItem, bool> separator = i => i.Type == GcadMenuItemType.gcMenuSeparator;

            var commands = typeof(MainClass).GetMethods()
                .Select(m => m.GetCustomAttribute<CommandMethodAttribute>()).Where(a => a != null)
                .Select(a => a.GlobalName + " ").OrderBy(s => s, StringComparer.Ordinal);
            var macros = items.Where(i => !separator(i)).Select(i => i.Macro).OrderBy(s => s, StringComparer.Ordinal);
            Assert.Equal(commands, macros);
            Assert.All(items.Where(i => !separator(i)), i => Assert.False(string.IsNullOrEmpty(i.Label)));
            Assert.Contains(items, i => separator(i));
        }
    }
}
