using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace Peldador
{
    // The start: as 021's Dos70, each command creates the real classes with a RichTextBox that is
    // never shown, runs one job and writes the box's text to the console.
    public static class Program
    {
        private static readonly string[,] commands =
        {
            { "autoretrain", "autoretrain <folder>: prepares a folder of class subfolders for retraining (019)" },
        };

        [STAThread]
        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            RichTextBox display = new RichTextBox();
            int rc = run(args, display);
            Console.Write(display.Text);
            return rc;
        }

        // 0 when the job succeeds, 1 when it fails, 2 for a wrong or missing argument
        public static int run(string[] args, RichTextBox display)
        {
            string command = args.Length == 0 ? "help" : args[0];
            switch (command)
            {
                case "help":
                    for (int i = 0; i < commands.GetLength(0); i++) Console.WriteLine(commands[i, 1]);
                    return 0;
                case "autoretrain":
                    if (args.Length != 2) return usage(command);
                    return ok(new TransApplet80.AutoRetrain.AutoRetrain(display).start(args[1]));
                default:
                    Console.Error.WriteLine("unknown command: " + command + " (help lists the commands)");
                    return 2;
            }
        }

        private static int ok(bool b)
        {
            return b ? 0 : 1;
        }

        private static int usage(string command)
        {
            for (int i = 0; i < commands.GetLength(0); i++)
                if (commands[i, 0] == command) Console.Error.WriteLine("usage: " + commands[i, 1]);
            return 2;
        }
    }
}
