/*
 * Relaunches Revit 2016 with a path read from a live.conf INI file beside the executable, after
 * first ending a process whose id may be given as the first argument. Main waits until that
 * process is gone, then starts the first installed product whose name contains the year, elevated.
 * The path comes from GetPathName, which empties the stored entry after reading it.
 */
using System;
using System.Linq;
using System.Text;

using System.Diagnostics;
using Autodesk.RevitAddIns;
using System.Runtime.InteropServices;

using System.Threading;

using System.Reflection;

namespace RunRevit
{
  static class Program
  {
    [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
    static extern bool WritePrivateProfileString(
      string lpAppName,
      string lpKeyName,
      string lpString,
      string lpFileName);

    [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
    static extern int GetPrivateProfileString(
      string lpAppName,
      string lpKeyName,
      string lpDefault,
      StringBuilder lpReturnedString,
      int nSize,
      string lpFileName);

    [STAThread]
    static void Main(string[] args)
    {

      if (args.Count() != 0)
      {
        int id = Convert.ToInt32(args[0]);

        bool killed;
        // The loop repeats while a kill happened, so it ends only after a pass finds no process
        // with that id.
        do
        {
          Thread.Sleep(100);

          killed = false;
          Process[] ps = Process.GetProcesses();
          foreach(Process p in ps)
          {
            if (id == p.Id)
            {
              p.Kill();
              killed = true;
              break;
            }
          }
          Thread.Sleep(100);
        }
        while (killed);
      }
      

      foreach (RevitProduct revitProduct in RevitProductUtility.GetAllInstalledRevitProducts())
      {
        string product = revitProduct.Name;
        string version = "2016";
        if( product.IndexOf(version) != -1)
        {
          string path = revitProduct.InstallLocation;
          // The file name is appended with no separator, so InstallLocation must already end in
          // one.
          path += @"Revit.exe";

          ProcessStartInfo psi = new ProcessStartInfo();
          psi.FileName = path;
          // The "runas" verb asks Windows to start Revit with elevated rights.
          psi.Verb = "runas";
          psi.Arguments = "\"" + GetPathName() + "\"";

          Process.Start(psi);
          break;
        }
      }
    }

    private static string GetPathName()
    {
      string path = Assembly.GetExecutingAssembly().Location;
      int index = path.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
      path = path.Substring(0, index);
      path = path + System.IO.Path.DirectorySeparatorChar + "live.conf";

      StringBuilder pathName = new StringBuilder(255);
      // If the key is missing, an empty path is returned; the 255-character buffer caps the
      // value's length.
      GetPrivateProfileString("PRODUCT OPTION", "PATHNAME", "", pathName, 255, path);
      // The entry is blanked right after reading, so a given path is passed to Revit only once.
      WritePrivateProfileString("PRODUCT OPTION", "PATHNAME", "", path);
      return pathName.ToString();
    }
  }
}
