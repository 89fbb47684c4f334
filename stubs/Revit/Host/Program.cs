// Stand-in for the Revit host program Revit.exe: started with a model path (and, here, the full names of
// commands to run), it opens a document for the path, starts the add-ins that the .addin manifests in its
// folder register, runs the commands on the document as a user's clicks would, and shuts the add-ins down.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Revit
{
    static class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Revit.exe started with " + args.Length + " argument(s): " + string.Join(" | ", args));
            var ui = new UIControlledApplication();
            var apps = new List<IExternalApplication>();
            var assemblies = new List<Assembly>();
            foreach (string manifest in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.addin"))
                foreach (XElement addIn in XDocument.Load(manifest).Root.Elements("AddIn").Where(a => (string)a.Attribute("Type") == "Application"))
                {
                    Assembly asm = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifest), (string)addIn.Element("Assembly")));
                    var app = (IExternalApplication)asm.CreateInstance((string)addIn.Element("FullClassName"));
                    assemblies.Add(asm);
                    apps.Add(app);
                    Try(app.GetType().FullName + ".OnStartup", () => app.OnStartup(ui), false);
                }
            if (args.Length == 0) return;
            var uiApp = new UIApplication(new Document(args[0]));
            ui.ActivateView(uiApp);
            foreach (string name in args.Skip(1))
            {
                var command = (IExternalCommand)assemblies.Select(a => a.GetType(name)).First(t => t != null).GetConstructor(Type.EmptyTypes).Invoke(null);
                string message = "";
                Try(name, () => command.Execute(new ExternalCommandData(uiApp), ref message, new ElementSet()), true);
            }
            foreach (IExternalApplication app in apps)
                Try(app.GetType().FullName + ".OnShutdown", () => app.OnShutdown(ui), false);
        }

        /// <summary>Prints the Result of a command, and of a start or shutdown that did not succeed; where a call
        /// throws, says so in one line (to stderr) and goes on.</summary>
        static void Try(string what, Func<Result> call, bool always)
        {
            try { Result r = call(); if (always || r != Result.Succeeded) Console.WriteLine(what + ": " + r); }
            catch (Exception e) { Console.Error.WriteLine(what + " stopped: " + (e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message); }
        }
    }
}
