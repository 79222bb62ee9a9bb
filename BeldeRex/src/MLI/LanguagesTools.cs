/*
 * Parses the .msel text format: optional leading "//" comment lines, then a header line starting
 * ";;mselang;" that may carry culture names after "langc;", then header lines up to ";;lng", then
 * "key;value" lines up to the first blank line or the end of input. LoadFile and LoadStream build
 * a dictionary of lower-cased keys in which the first occurrence of a key wins. A read or split
 * failure ends parsing and keeps what was already read. GetCulturesFromStream and
 * GetFlagImageBytes read only the header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BeldeRex.MLI
{
    public static class LanguagesTools
    {
        public static byte[] GetFlagImageBytes(StreamReader reader)
        {
            string line = reader.ReadLine();
            // ReadLine returns null at end of input, so input made only of comments throws
            // NullReferenceException here.
            while (line.StartsWith("//"))
                line = reader.ReadLine();
            if (!line.StartsWith(";;mselang;"))
                return null;
            line = reader.ReadLine();
            // The image marker must be the line right after the header. Its Base64 payload is the
            // single following line, and bad Base64 throws FormatException.
            if (line != ";;img")
                return null;
            line = reader.ReadLine();
            return Convert.FromBase64String(line);
        }

        /// <summary>
        /// Loads the culture names from a stream.
        /// </summary>
        /// <param name="stream">The stream of a language file.</param>
        /// <returns>The culture names, or null if the stream has no culture header.</returns>
        public static IEnumerable<string> GetCulturesFromStream(Stream stream)
        {
            // Disposing the reader closes the caller's stream.
            using (var reader = new StreamReader(stream))
            {
                while (!reader.EndOfStream)
                {
                    string item = reader.ReadLine();
                    // Only the first non-comment line is examined. The 16 removed characters are
                    // ";;mselang;langc;", so ";;mselang;langc;en-US;en-GB" yields "en-US" and
                    // "en-GB".
                    if (!item.StartsWith("//"))
                    {
                        if (item.StartsWith(";;mselang;langc"))
                            return item.Remove(0, 16).Split(";".ToCharArray());
                        else
                            return null;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Loads a language from an .msel file.
        /// </summary>
        /// <param name="fileName">The file to load.</param>
        /// <returns>A value tuple with the values, a list of cultures loaded from the file and a byte array of the image.</returns>
        public static (IDictionary<string, string> Values, IEnumerable<string> Cultures, byte[] Flag) LoadFile(string fileName)
        {
            FileInfo file = new FileInfo(fileName);

            if (!file.Exists)
                throw new System.IO.FileNotFoundException("Could not find the language", fileName);

            var reader = file.OpenText();

            var cultures = new List<string>();
            var values = new Dictionary<string, string>();
            byte[] flagBytes = null;

            string line;
            do
            {
                line = reader.ReadLine();
                try
                {
                    // continue in a do-while jumps to the loop condition, which a non-empty
                    // comment line passes, so reading goes on.
                    if (line.StartsWith("//"))
                        continue;
                    else if (line.StartsWith(";;mselang;"))
                    {
                        if (line.Contains("langc;"))
                            cultures.AddRange(line.Remove(0, 16).Split(";".ToCharArray()));
                        // The header block is consumed here. ";;img" is checked on the previous
                        // line, so the line after it is decoded as Base64. Only a ";;lng" marker
                        // leads on to the values: if the block ends with a blank line, the outer
                        // condition sees it and no values are read.
                        do
                        {
                            if (line.StartsWith(";;img"))
                            {
                                line = reader.ReadLine();
                                flagBytes = Convert.FromBase64String(line);
                            }
                            line = reader.ReadLine();

                            if (line == ";;lng")
                                break;

                        }
                        while (!string.IsNullOrWhiteSpace(line));
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(line))
                            break;
                        if (line.Contains("//"))
                        {
                            // Cuts from one character before the first "//", which drops a
                            // separating space: "save;Save // note" becomes "save;Save". A "//"
                            // inside a value cuts it too.
                            line = line.Remove(line.IndexOf("//") - 1);
                        }

                        // Splits at the first ';' only, so values may contain semicolons. A line
                        // with no ';' makes keyAndValue[1] throw, which ends parsing.
                        string[] keyAndValue = line.Split(new[] { ';' }, 2);
                        string key = keyAndValue[0].ToLower();

                        if (!values.ContainsKey(key))
                            values.Add(key, keyAndValue[1]);
                    }


                }
                catch
                {
                    // Also reached at end of input, where the null line throws on StartsWith.
                    break;
                }


            }
            while (!string.IsNullOrWhiteSpace(line));

            reader.Close();

            return (values, cultures,flagBytes);

        }

        /// <summary>
        /// Loads values from a stream.
        /// </summary>
        /// <param name="reader">The reader of a language file.</param>
        /// <returns>A value tuple with the values and a list of cultures loaded from the stream.</returns>
        public static (IDictionary<string, string> Values, IEnumerable<string> Cultures) LoadStream(StreamReader reader)
        {
            var cultures = new List<string>();
            var values = new Dictionary<string, string>();

            string line;
            do
            {
                line = reader.ReadLine();
                try
                {
                    if (line.StartsWith("//"))
                        continue;
                    else if (line.StartsWith(";;mselang;"))
                    {
                        if (line.Contains("langc;"))
                            cultures.AddRange(line.Remove(0, 16).Split(";".ToCharArray()));
                        // Unlike LoadFile, this loop skips the image marker and its Base64 line as
                        // ordinary header lines.
                        do
                        {
                            line = reader.ReadLine();

                            if (line == ";;lng")
                                break;

                        }
                        while (!string.IsNullOrWhiteSpace(line));
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(line))
                            break;
                        if (line.Contains("//"))
                        {
                            line = line.Remove(line.IndexOf("//") - 1);
                        }

                        string[] keyAndValue = line.Split(new[] { ';' }, 2);
                        string key = keyAndValue[0].ToLower();

                        if (!values.ContainsKey(key))
                            values.Add(key, keyAndValue[1]);
                    }


                }
                catch
                {
                    break;
                }


            }
            while (!string.IsNullOrWhiteSpace(line));

            // Closes the caller's reader, and with it the underlying stream.
            reader.Close();

            return (values, cultures);

        }
    }
}
