/*
 * Runs a program body with the current thread's culture set to invariant, so number and text
 * formatting does not depend on the machine locale, and prints the elapsed milliseconds when the
 * body returns. Without a debugger attached, any exception is caught and its message and full
 * trace are written to the console. With a debugger attached, the exception propagates so the
 * debugger stops at it.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace Melbetro.RpgMaker
{
    public static class Initialize
    {
        public static void Init(string[] args, Action fn)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            if (Debugger.IsAttached)
                Run(fn);
            else
                try
                {
                    Run(fn);
                }
                catch (Exception ex)
                {
                    // If anything in the coloured output throws, the message and trace are written
                    // again without colour, so parts of them may appear twice.
                    try
                    {
                        var prevColor = Console.ForegroundColor;
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.WriteLine("ERROR: {0}", ex.Message);
                        Console.ForegroundColor = prevColor;
                        Console.WriteLine(ex.ToString());
                    }
                    catch
                    {
                        Console.WriteLine("ERROR: {0}", ex.Message);
                        Console.WriteLine(ex.ToString());
                    }
                }
        }

        private static void Run(Action fn)
        {
            var sw = new Stopwatch();
            sw.Start();
            // The elapsed time is printed only when fn returns normally.
            fn();
            Console.WriteLine("Elapsed: {0} ms", sw.ElapsedMilliseconds);
        }
    }
}
