// Stand-in for the app's installer (setup.exe), which the Launcher starts last. It only
// reports that it ran.
using System;

namespace Setup
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine("setup ran");
        }
    }
}
