/*
 * Loads a language table of lower-cased keys and text, either from .msel files in a folder built
 * from the app path, folder and app name, or, when an assembly is given, from its embedded
 * resources ending in .msel. Parsing goes through LanguagesTools.LoadStream into a read-only
 * dictionary plus the header's culture names. Each load ends in PerformNewLanguage, which raises
 * NewFile and then runs the registered callbacks. The indexers look keys up, apply per-call and
 * instance ReplaceRules, and turn any failure into "%" plus the key, so lookups made before any
 * load return that marker. GetEnumString throws instead.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BeldeRex.Data.Xml;
using BeldeRex.Data;
using BeldeRex.Events;
using BeldeRex.Linq;
using BeldeRex.Tools;
using System.Text.RegularExpressions;

namespace BeldeRex.MLI
{
    public sealed class Languages
    {

        /// <summary>
        /// Only files and manifest resources ending in this extension count as languages; resource
        /// matching ignores case.
        /// </summary>
        private const string extension = ".msel";
        private const string slash = "\\";
        /// <summary>
        /// Null until the first load, and each load replaces it whole. Keys are lower-cased by the
        /// parser, matching the lowering in GetLangString.
        /// </summary>
        private IReadOnlyDictionary<string, string> values;
        private readonly List<ReplaceRule> replaceRules;
        private string currentFile = "";
        private readonly string appPath;
        private readonly string folder = "Languages";
        private readonly string appName = "";
        /// <summary>
        /// When non-null, CurrentFile, Current, FromLanguageName, GetLanguages, GetCultures,
        /// FromCultureName and GetFlagImageBytes read embedded resources instead of the folder.
        /// </summary>
        private readonly AssemblyInfo assemblyInfo = null;

        public const char Colon = (char)0x003A;
        public const char Semicolon = (char)0x003B;
        public const char Ampersand = (char)0x0026;
        /// <summary>
        /// U+2026 is the single-character ellipsis that GetFormattedLanguageValue substitutes for
        /// "%elipsis".
        /// </summary>
        public const char Ellipsis = (char)0x2026;

        /// <summary>
        /// Callbacks run after each load; PerformNewLanguage prunes those that throw or whose
        /// target is a disposed ILanguagesObject.
        /// </summary>
        readonly List<System.Action> newFileMethods;

        public event System.EventHandler<NewLanguageEventArgs> NewFile;




        /// <summary>
        /// Creates a blank Languages object.
        /// </summary>
        private Languages()
        {
            replaceRules = new List<ReplaceRule>();
            // Encoding.Default is used until a constructor or caller replaces it; it applies only
            // to LoadStream, not to FromLanguageResource or flag reading.
            Encoding = Encoding.Default;
            newFileMethods = new List<System.Action>();
        }

        public Languages(AssemblyInfo assemblyInfo) : this()
        {

            // appPath stays null in this mode; every method that branches on assemblyInfo takes
            // its resource path before reaching Folder.
            this.assemblyInfo = assemblyInfo;
        }

        public Languages(Assembly assembly) : this(new AssemblyInfo(assembly))
        {

        }

        /// <summary>
        /// Initializes a new Languages object.
        /// </summary>
        /// <param name="AppPath">The path to the root directory of the application.</param>
        public Languages(string AppPath) : this()
        {
            // Ensures a trailing backslash, e.g. "App" becomes "App\"; Path.Combine in Folder
            // works either way.
            appPath = AppPath.EndsWith(slash) ? AppPath : AppPath + slash;
        }

        /// <summary>
        /// Initializes a new Languages object and loads the specified language.
        /// </summary>
        /// <param name="file">The language file to load.</param>
        public Languages(FileInfo file) : this(file.DirectoryName)
        {
            // The directory becomes the app path, and the setter loads the file at once and fires
            // PerformNewLanguage, so NewFile handlers cannot be attached before this first load.
            CurrentFile = file.FullName;
        }

        public Languages(string AppPath, Encoding enc) : this(AppPath)
        {
            Encoding = enc;
        }

        /// <summary>
        /// Initializes a new Languages object.
        /// </summary>
        /// <param name="AppPath">The path to the root directory of the application.</param>
        /// <param name="folder">The name of the folder where the language files are stored. This name will be attached to the AppPath in the construction.</param>
        public Languages(string AppPath, string folder) : this(AppPath)
        {
            // An empty folder name keeps the default "Languages".
            if (folder.Length != 0) this.folder = folder;
        }

        public Languages(string AppPath, string folder, Encoding enc) : this(AppPath, folder)
        {
            Encoding = enc;
        }

        /// <summary>
        /// Initializes a new Languages object.
        /// </summary>
        /// <param name="AppPath">The path to the root directory of the application.</param>
        /// <param name="folder">The name of the folder where the language files are stored. These names will be attached to the AppPath in the construction.</param>
        /// <param name="AppName">The name of the subfolder where the language files are stored.</param>
        public Languages(string AppPath, string folder, string AppName) : this(AppPath, folder)
        {
            appName = AppName;
        }


        public Languages(string AppPath, string folder, string AppName, Encoding enc) : this(AppPath, folder, AppName)
        {
            Encoding = enc;
        }


        /// <summary>
        /// Gets the path to the language file folder.
        /// </summary>
        public string Folder
        {
            get
            {
                // Path.Combine skips the empty default appName, so "App\", "Languages", "" gives
                // "App\Languages".
                return Path.Combine(appPath, folder, appName);
            }
        }

        /// <summary>
        /// The currently loaded language file.
        /// </summary>
        public string CurrentFile
        {
            get
            {
                return currentFile;
            }
            set
            {
                // In file mode the path must exist, and currentFile is set before LoadFile because
                // LoadFile reads it back through this property. In assembly mode the value is
                // treated as a language name matched against resource names.
                if (assemblyInfo == null)
                {
                    if (!File.Exists(value))
                        throw new FileNotFoundException("Could not find language file", value);
                    currentFile = value;
                    LoadFile();
                    PerformNewLanguage(value);
                }
                else
                    FromAssemblyResource(value);
            }
        }

        void PerformNewLanguage(string fileName)
        {
            // The event fires before the callbacks; an exception from an event handler is not
            // caught and stops the callbacks from running.
            NewFile?.Invoke(this, new NewLanguageEventArgs(fileName));
            // Removals are collected and applied after the loop, because removing from
            // newFileMethods inside the foreach would throw InvalidOperationException.
            List<System.Action> toBeRemoved = new List<System.Action>();
            foreach (System.Action newFileMethod in newFileMethods)
            {
                try
                {
                    // A callback whose target is a disposed ILanguagesObject is dropped without
                    // running; one that throws is dropped and its exception swallowed.
                    if (newFileMethod.Target is ILanguagesObject languagesObject && languagesObject.IsDisposed)
                        toBeRemoved.Add(newFileMethod);
                    else
                        newFileMethod.Invoke();
                }
                catch
                {
                    toBeRemoved.Add(newFileMethod);
                }
            }

            foreach (var item in toBeRemoved)
            {
                if (newFileMethods.Contains(item))
                    newFileMethods.Remove(item);
            }
        }

        public void AddNewFileMethod(System.Action newFileMethod, bool invokeNow = false)
        {
            // Duplicates are kept, and each copy runs on every load. With invokeNow the callback
            // also runs once immediately, and its exceptions reach the caller.
            newFileMethods.Add(newFileMethod);
            if (invokeNow)
                newFileMethod.Invoke();
        }

        public void RemoveNewFileMethod(System.Action newFileMethod)
        {
            newFileMethods.Remove(newFileMethod);
        }

        public void RemoveNewFileMethod(object target)
        {
            // Only the first callback bound to target is removed; with none, FirstOrDefault yields
            // null and Remove does nothing.
            var method = newFileMethods.FirstOrDefault(m => m.Target == target);
            newFileMethods.Remove(method);
        }

        /// <summary>
        /// The encoding of the language file.
        /// </summary>
        public Encoding Encoding { get; set; }

        /// <summary>
        /// Gets the name of the currently loaded language file.
        /// </summary>
        [Browsable(false)]
        public string Current
        {
            get
            {
                if (assemblyInfo != null)
                    return GetNameFromAssembly(currentFile);
                else if (currentFile.StartsWith("nofile://"))
                    return currentFile.Remove(0, 9);
                else
                    return Path.GetFileNameWithoutExtension(currentFile);
            }
        }

        /// <summary>
        /// Gets all the available languages.
        /// </summary>
        /// <returns>The names of the language files.</returns>
        public IEnumerable<string> GetLanguages()
        {
            // Assembly mode lists resource names shortened by GetNameFromAssembly. Folder mode
            // lists the top-level .msel files in Folder, and a missing folder makes GetFiles throw
            // DirectoryNotFoundException.
            if (assemblyInfo != null)
                return GetAssemblyFiles().Select(GetNameFromAssembly);
            else
            {
                var di = new DirectoryInfo(Folder);
                return di.GetFiles("*" + extension).Select(f => Path.GetFileNameWithoutExtension(f.Name));
            }
        }

        /// <summary>
        /// Returns a <see cref="CultureInfo"/> instances from all avalable language resources.
        /// </summary>
        public IEnumerable<CultureInfo> GetCultures()
        {
            // files is used only in assembly mode; folder mode scans the directory again.
            IEnumerable<string> files = GetLanguages();
            var streamOpeners = new List<Func<Stream>>();
            if (assemblyInfo != null)
            {
                foreach (var file in files)
                {
                    // Each lambda captures its own foreach variable, so each opener reads a
                    // different resource when enumeration reaches it.
                    streamOpeners.Add(() => GetStreamFromAssembly(file).Value);
                }
            }
            else
            {
                DirectoryInfo dir = new DirectoryInfo(Folder);
                foreach (var file in dir.GetFiles("*" + extension, SearchOption.TopDirectoryOnly))
                {
                    streamOpeners.Add(() => file.Open(FileMode.Open, FileAccess.Read));
                }
            }

            // Lazy: each stream is opened and read only when the result is enumerated that far,
            // and GetCulturesFromStream closes it. A file with no culture header returns null, and
            // SelectMany throws on it.
            return streamOpeners.SelectMany(s => LanguagesTools.GetCulturesFromStream(s()),
                                           (s, c) => CultureInfo.CreateSpecificCulture(c));

        }

        public void FromLanguageName(string language)
        {
            // Assembly mode matches the name by substring. Folder mode builds
            // Folder\language.msel, and the CurrentFile setter throws FileNotFoundException if
            // that file is missing.
            if (assemblyInfo != null)
                FromAssemblyResource(language);
            else
                CurrentFile = Path.Combine(Folder, language + extension);
        }

        public void FromLanguageResource(string resource, string language)
        {
            currentFile = "nofile://" + language;
            var res = LanguagesTools.LoadStream(resource.ToStreamReader());
            CultureNames = res.Cultures;
            values = new ReadOnlyDictionary<string, string>(res.Values);
            PerformNewLanguage(currentFile);
        }

        /// <summary>
        /// Loads a language contained as an embedded resource in the current <see cref="Assembly"/>.
        /// </summary>
        /// <param name="language">Name of the language file.</param>
        public void FromAssemblyResource(string language)
        {
            // currentFile gets the full resource name before loading so that Current can derive
            // the short name; the notification passes the name the caller gave.
            var pair = GetStreamFromAssembly(language);
            currentFile = pair.Key;
            using (pair.Value)
                LoadStream(pair.Value);
            PerformNewLanguage(language);
        }

        private KeyValuePair<string, Stream> GetStreamFromAssembly(string language)
        {
            // Takes the first resource whose name contains language (ordinal, case-sensitive), so
            // "Eng" would match a resource containing "English". No match makes First throw
            // InvalidOperationException.
            var file = GetAssemblyFiles().First(f => f.Contains(language));
            return new KeyValuePair<string, Stream>(file, assemblyInfo.GetResource(file));
        }

        public void FromCultureInfo(CultureInfo culture)
        {
            FromCultureName(culture.Name);
        }

        private IEnumerable<string> GetAssemblyFiles()
        {
            return assemblyInfo.ManifestResources.Where(s => s.EndsWith(extension, System.StringComparison.InvariantCultureIgnoreCase));
        }

        private static string GetNameFromAssembly(string s)
        {
            // Strips the extension, then keeps the text after the last remaining dot:
            // "App.Languages.English.msel" becomes "App.Languages.English", then "English". With
            // no inner dot, LastIndexOf gives -1 and the whole remaining name is kept.
            var fileName = s.Remove(s.LastIndexOf('.'));
            var index = fileName.LastIndexOf('.') + 1;
            return fileName.Substring(index, fileName.Length - index);
        }

        public void FromCultureName(string culture)
        {
            // Culture names must match a header entry exactly, e.g. "de-DE", and the first file
            // listing the culture wins.
            string file = "";
            if (assemblyInfo != null)
            {
                foreach (var f in GetAssemblyFiles())
                {
                    // GetCulturesFromStream closes each stream. A resource without a culture
                    // header returns null, and Contains then throws ArgumentNullException, ending
                    // the search.
                    if (LanguagesTools.GetCulturesFromStream(assemblyInfo.GetResource(f)).Contains(culture))
                    {
                        // Stores the short name so that the CurrentFile setter's assembly branch
                        // can match it again.
                        file = GetNameFromAssembly(f);
                        break;
                    }
                }
            }
            else
            {
                var di = new DirectoryInfo(Folder);
                foreach (var fi in di.GetFiles(
                    "*" + extension))
                {
                    if (LanguagesTools.GetCulturesFromStream(fi.Open(FileMode.Open, FileAccess.Read)).Contains(culture))
                    {
                        // Stores the full path so that the CurrentFile setter's existence check
                        // passes.
                        file = fi.FullName;
                        break;
                    }
                }
            }

            // No match throws FileNotFoundException, which LoadFromCurrentCulture catches to fall
            // back.
            if (!string.IsNullOrEmpty(file))
                CurrentFile = file;
            else
                throw new FileNotFoundException();
        }

        public IEnumerable<CultureInfo> CultureInfos
        {
            get
            {
                // CultureNames is null before any load, and then nothing is yielded. Each name
                // goes through CreateSpecificCulture only as enumeration reaches it, so an unknown
                // name throws at that point.
                if (CultureNames != null)
                    foreach (var culture in CultureNames)
                        yield return CultureInfo.CreateSpecificCulture(culture);
            }
        }

        public IEnumerable<string> CultureNames { get; set; }

        /// <summary>
        /// Tries to load a language based on the current culture.
        /// </summary>
        /// <param name="fallbackCultureName">The culture to load if the current culture has no language.</param>
        /// <param name="useUICulture">Whether to use the current UI culture instead of the current culture.</param>
        /// <returns>True if the language of the current culture was loaded, false if the fallback was loaded.</returns>
        public bool LoadFromCurrentCulture(string fallbackCultureName, bool useUICulture = true)
        {
            try
            {
                // Any exception from the first attempt, not only a missing culture, leads to the
                // fallback; a failing fallback propagates to the caller.
                FromCultureInfo(useUICulture ? CultureInfo.CurrentUICulture : CultureInfo.CurrentCulture);
                return true;
            }
            catch
            {
                FromCultureName(fallbackCultureName);
                return false;
            }
        }


        private void LoadStream(Stream stream)
        {
            // LanguagesTools.LoadStream closes the reader and so the stream. Both fields are
            // replaced whole, dropping every key of the previous language.
            if (!stream.CanRead)
                throw new System.ArgumentException("Can't read the stream", nameof(stream));
            var res = LanguagesTools.LoadStream(new StreamReader(stream, Encoding));
            CultureNames = res.Cultures;
            values = new ReadOnlyDictionary<string, string>(res.Values);
        }

        private void LoadFile()
        {
            using (var fs = new FileStream(CurrentFile, FileMode.Open, FileAccess.Read))
            {
                LoadStream(fs);
            }
        }

        public void AddReplaceRules(params ReplaceRule[] rules)
        {
            // ToArray fixes the filter before AddRange, so duplicates are judged only against
            // rules already stored: AddReplaceRules(r, r) with a new r adds it twice. Struct
            // equality compares Replace and With.
            replaceRules.AddRange(rules.Where(r => !replaceRules.Contains(r)).ToArray());
        }

        public void RemoveReplaceRule(ReplaceRule rule)
        {
            // Removes the first rule equal in both Replace and With.
            replaceRules.Remove(rule);
        }

        public void RemoveAllReplaceRules()
        {
            replaceRules.Clear();
        }

        public string this[string variable, bool dontReplace = false]
        {
            get
            {
                try
                {
                    string output = GetLangString(variable);

                    // Rules run in insertion order, each on the previous result. Any failure,
                    // including a missing key or no language loaded, returns "%" plus variable as
                    // passed, so a missing "%save" gives "%%save".
                    if (replaceRules.Any() && !dontReplace)
                        replaceRules.ForEach(rule => rule.Execute(ref output));

                    return output;
                }
                catch (System.Exception)
                {
                    return "%" + variable;
                }
            }
        }

        public string this[string variable, string replace, string with, bool dontReplace = false]
        {
            get
            {
                try
                {
                    // The replace/with pair applies before the instance rules. An empty replace
                    // string makes String.Replace throw ArgumentException, which returns the "%"
                    // marker.
                    string output = GetLangString(variable).Replace(replace, with);

                    if (replaceRules.Any() && !dontReplace)
                        replaceRules.ForEach(rule => rule.Execute(ref output));

                    return output;
                }
                catch (System.Exception)
                {
                    return "%" + variable;
                }
            }
        }

        /// <summary>
        /// Both params overloads forward to the IEnumerable indexer; this one always enables the
        /// instance rules.
        /// </summary>
        public string this[string variable, params ReplaceRule[] replaceRules] => this[variable, replaceRules.AsEnumerable(), false];
        public string this[string variable, bool dontReplace, params ReplaceRule[] replaceRules] => this[variable, replaceRules.AsEnumerable(), dontReplace];

        public string this[string variable, IEnumerable<ReplaceRule> replaceRules, bool dontReplace = false]
        {
            get
            {
                try
                {
                    string output = GetLangString(variable);

                    // Per-call rules run first, then instance rules; with dontReplace only the
                    // per-call rules apply. For example, per-call ("a","b") followed by instance
                    // ("b","c") turns "a" into "c".
                    if (!dontReplace)
                        replaceRules = replaceRules.Concat(this.replaceRules).ToArray();

                    foreach (var rule in replaceRules)
                        rule.Execute(ref output);
                    return output;
                }
                catch (System.Exception)
                {
                    return "%" + variable;
                }
            }
        }

        /// <summary>
        /// Puts the language value into the format: "%value" stands for the value, "%colon" for a
        /// colon and "%elipsis" for an ellipsis.
        /// </summary>
        public string GetFormattedLanguageValue(string value, string format, params ReplaceRule[] replaceRules)
        {
            // Format markers are replaced before %value, so marker text inside the language value
            // stays as it is. With format "%value%colon" and value "Save", the result is "Save:".
            // A missing key inserts "%" plus the key.
            return format.Replace("%colon", Colon.ToString())
                         .Replace("%elipsis", Ellipsis.ToString())
                         .Replace("%value", this[value, replaceRules]);
        }

        public string GetEnumString<TEnum>(TEnum variable) where TEnum : System.Enum
        {
            System.Type type = typeof(TEnum);

            // The key is "(enum)" plus the type's full name, a dot and the member name,
            // lower-cased by GetLangString. Unlike the indexers, a missing key throws
            // KeyNotFoundException, and no rules apply.
            string item = $"(enum){type.FullName}.{variable}";
            return GetLangString(item);
        }

        public IReadOnlyDictionary<TEnum, string> GetEnumString<TEnum>() where TEnum : System.Enum
        {
            var dic = new Dictionary<TEnum, string>();
            var type = typeof(TEnum);

            // Members that share a value come back as the same key twice, so Add throws
            // ArgumentException.
            foreach (TEnum item in System.Enum.GetValues(type))
                dic.Add(item, GetLangString($"(enum){type.FullName}.{item}"));

            return dic;

        }

        private string GetLangString(string variable)
        {
            // Only one leading "%" is stripped. This lookup and the parser both use
            // culture-sensitive ToLower, so keys match regardless of case.
            if (variable.StartsWith("%"))
                variable = variable[1..];
            return values[variable.ToLower()];
        }

        public byte[] GetFlagImageBytes(string language)
        {
            // Assembly mode picks the resource by substring and throws if none matches, and its
            // StreamReader uses its own default encoding rather than Encoding. Folder mode returns
            // null for a missing file.
            if (assemblyInfo != null)
            {
                var file = GetStreamFromAssembly(language);

                using (var str = new StreamReader(file.Value))
                    return LanguagesTools.GetFlagImageBytes(str);
            }

            var fi = new FileInfo(Path.Combine(Folder, language + extension));
            byte[] bytes;
            if (fi.Exists)
            {
                using (var str = fi.OpenText())
                    bytes = LanguagesTools.GetFlagImageBytes(str);
            }
            else
                return null;
            return bytes;
        }

        public static byte[] GetFlagImageBytesFromResource(string resource)
        {
            // Any failure, from reading the resource to bad Base64, returns null.
            try
            {
                using (var reader = resource.ToStreamReader())
                    return LanguagesTools.GetFlagImageBytes(reader);
            }
            catch (System.Exception)
            {
                return null;
            }

        }

        public string PrepareString(string input, bool dontReplace = false)
        {
            // A placeholder is "%" followed by word characters, so in "Open %file" the text
            // "%file" goes to the indexer. The indexer strips the "%" for the lookup and returns
            // "%%file" if the key is missing.
            Regex reg = new Regex("(?<langvar>%\\w*)");
            return reg.ReplaceGroup(input, "langvar", languageValue => this[languageValue, dontReplace]);
        }

        public void AddLanguagesObject(params ILanguagesObject[] objects)
        {
            // Objects already bound to this instance are skipped, so the setter runs only when the
            // binding changes.
            foreach (var obj in objects.Where(obj => obj.LanguagesObject != this))
                obj.LanguagesObject = this;
        }

    }
}
