/*
 * Reports that a plugin archive held no usable plugin, and keeps the archive path in FileName.
 */
using System;

namespace BeldeRex.Plugins
{
    public sealed class PluginNotFoundException : Exception
    {
        public PluginNotFoundException(string message, string fileName) : base(message)
        {
            this.FileName = fileName;
        }

        public string FileName { get; private set; }
    }
}
