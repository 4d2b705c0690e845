// Stand-in for StandaloneFileBrowser (namespace SFB): a file or folder dialog asks on the console and
// reads the path the user types; an empty line (or end of input) cancels, giving an empty array.
using System;

namespace SFB
{
    public struct ExtensionFilter
    {
        public ExtensionFilter(string filterName, params string[] filterExtensions) { }
    }

    public static class StandaloneFileBrowser
    {
        /// <summary>Where the dialogs read their answers (the start's input; tests may set another).</summary>
        public static Func<string> ReadAnswer = Console.ReadLine;

        static string[] Ask(string prompt)
        {
            Console.WriteLine("[" + prompt + "] type a path (empty cancels):");
            string answer = ReadAnswer()?.Trim();
            return string.IsNullOrEmpty(answer) ? new string[0] : new[] { answer };
        }

        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect) => Ask(title);
        public static string[] OpenFolderPanel(string title, string directory, bool multiselect) => Ask(title);
    }
}

