/*
 * Test helper: an entry assembly for code that reads Assembly.GetEntryAssembly(), and a program
 * that records the arguments it is started with, one per line, in a file beside itself.
 */
using System.IO;
using System.Reflection;

internal static class Program
{
    private static void Main(string[] args)
    {
        if (args.Length > 0)
            File.WriteAllLines(Assembly.GetEntryAssembly().Location + ".args", args);
    }
}
