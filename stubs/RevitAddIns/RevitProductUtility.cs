// Stand-in for Autodesk.RevitAddIns (RevitAddInUtility.dll). Instead of the Windows registry, the
// installed products come from RevitProducts.txt beside this dll, one "Name=InstallLocation" a line.
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Autodesk.RevitAddIns
{
    public class RevitProduct
    {
        public string Name { get; internal set; }
        public string InstallLocation { get; internal set; }
    }

    public static class RevitProductUtility
    {
        public static List<RevitProduct> GetAllInstalledRevitProducts()
        {
            List<RevitProduct> products = new List<RevitProduct>();
            string file = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "RevitProducts.txt");
            if (!File.Exists(file))
            {
                return products;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                int nPos = line.IndexOf('=');
                if (nPos > 0)
                {
                    products.Add(new RevitProduct { Name = line.Substring(0, nPos), InstallLocation = line.Substring(nPos + 1) });
                }
            }
            return products;
        }
    }
}
