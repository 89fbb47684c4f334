// Stand-in for the Revit host program Revit.exe: for now it only reports the arguments it got.
using System;

namespace Revit
{
    static class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Revit.exe started with " + args.Length + " argument(s): " + string.Join(" | ", args));
        }
    }
}
