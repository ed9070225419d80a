using System.Collections.Generic;

namespace System.Windows
{
    /// <summary>
    /// Takes the place of WPF's MessageBox in the tests, which run without a window: it records
    /// the text that the code shows.
    /// </summary>
    public static class MessageBox
    {
        public static readonly List<string> Shown = new List<string>();

        public static void Show(string text)
        {
            Shown.Add(text);
        }
    }
}
