using System;

namespace BeldeRex.Events
{
    /// <summary>
    /// Tells which language file was loaded.
    /// </summary>
    public class NewLanguageEventArgs : EventArgs
    {
        public NewLanguageEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }
}
