/*
 * Entry point that passes the command-line arguments on to Bootstrap.StartApplication.
 */
using System;

namespace Launcher
{
    static class Program
    {
        /// <summary>
        /// Windows Forms needs the main thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Bootstrap.StartApplication(args);
        }
    }
}
