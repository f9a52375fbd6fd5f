namespace SelsaRen.Common.Misc
{
    /// <summary>
    /// Writes the command-line output of a GUI application, to the console that
    /// <see cref="ComConsole.InitializeConsoleMode"/> attached.
    /// </summary>
    public static class Console
    {
        /// <summary>Writes a line of text.</summary>
        public static void WriteLine(string text)
        {
            System.Console.Out.WriteLine(text);
            System.Console.Out.Flush();
        }
    }
}
