// Stand-in for the product's installer: appends the arguments it was started with, as one line,
// to Installer.log beside itself, and exits.
using System;
using System.IO;

namespace Installer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Installer.log");
            File.AppendAllText(log, string.Join(" ", args) + Environment.NewLine);
        }
    }
}
