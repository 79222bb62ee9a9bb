/*
 * Marks an assembly with the file types it handles.
 */
using System;

namespace BeldeRex.QuickSQL.Shared.Plugins
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public class FileTypePluginAttribute : Attribute
    {
        public FileTypePluginAttribute(string fileType)
        {
            FileTypes = new string[] { fileType };
        }

        /// <summary>
        /// An array passed in directly is kept by reference, so later changes to it show in
        /// FileTypes.
        /// </summary>
        public FileTypePluginAttribute(params string[] fileTypes)
        {
            FileTypes = fileTypes;
        }

        public string[] FileTypes { get; private set; }
    }
}
