using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using BeldeRex.Linq;
using BeldeRex.Controls.Interfaces;
using BeldeRex.MLI;

namespace BeldeRex.Controls
{
    /// <summary>
    /// Represents a <see cref="Component"/> which extends the <see cref="MLI.Languages"/> system on <see cref="Component"/> objects.
    /// </summary>
    [ToolboxBitmap(typeof(LanguageExtender), "Images.LanguageExtender.png")]
    [ProvideProperty("LanguageValue", typeof(Component)), ProvideProperty("LanguageFormat", typeof(Component))]
    public sealed class LanguageExtender : Component, IExtenderProvider, ILanguagesObject
    {
        private readonly IDictionary<Component, string> languageValueDictionary;
        private readonly IDictionary<Component, string> languageFormatDictionary;
        private Languages languages;

        /// <summary>
        /// Initializes a <see cref="LanguageExtender"/>.
        /// </summary>
        public LanguageExtender()
        {
            languageValueDictionary = new Dictionary<Component, string>();
            languageFormatDictionary = new Dictionary<Component, string>();
        }

        public bool CanExtend(object extendee)
        {
            // Components that translate themselves or are sub-controls are excluded. Anything else
            // needs a public Text property.
            bool languagesObject = extendee is ILanguagesObject;
            bool extendeeIsSubControl = extendee is ISubControl;
            bool extendeeHasTextProperty = extendee.GetType().GetProperty("Text") is PropertyInfo prop;
            return (!languagesObject && !extendeeIsSubControl) && extendeeHasTextProperty;
        }

        /// <summary>
        /// Sets the LanguageValue for the specified components object.
        /// </summary>
        /// <param name="extendee">The Object on which the <see cref="LanguageExtender"/> should be applied.</param>
        /// <param name="value">The value which should be set as the setting.</param>
        public void SetLanguageValue(Component extendee, string value)
        {
            // A leading % is stripped, so the raw-value display written by UpdateControl can be
            // fed back without piling up prefixes.
            if (value.StartsWith("%"))
                value = value.Substring(1);

            // SetValue ignores components that cannot be extended, but UpdateControl still runs
            // and writes the Text property.
            SetValue(extendee, value, languageValueDictionary);

            UpdateControl(extendee, value, GetLanguageFormat(extendee));
        }

        public void SetLanguageFormat(Component extendee, string value)
        {
            SetValue(extendee, value, languageFormatDictionary);

            UpdateControl(extendee, GetLanguageValue(extendee), value);
        }

        /// <summary>
        /// Gets the LanguageValue of the specified <see cref="Component"/> object.
        /// </summary>
        /// <param name="extendee">The object for which the Setting should be read.</param>
        /// <returns>The value of the object.</returns>
        [ExtenderProvidedProperty, DisplayName("FolderSeperator"), Category("Language"), Description("Set the value to read from the BeldeRex.MLI.Languages file"), DefaultValue("")]
        public string GetLanguageValue(Component extendee) =>
            GetValue(extendee, languageValueDictionary, string.Empty);

        /// <summary>
        /// Gets or sets the format for the <see cref="LanguageExtender.LanguageValue"/>. Use %value for the value, %colon to replace a colon and %elipsis to replace elipsis".
        /// </summary>
        /// <param name="extendee">The object for which the Setting should be read.</param>
        /// <returns>The value of the object.</returns>
        [ExtenderProvidedProperty, DisplayName("Format"), Category("Language"), Description("Get or set the format for the LanguageValue.  Use %value for the value, %colon for a colon, %elipsis for an elipsis"), DefaultValue("%value")]
        public string GetLanguageFormat(Component extendee) =>
           GetValue(extendee, languageFormatDictionary, "%value");

        /// <summary>
        /// Gets or sets the default <see cref="MLI.Languages"/> for all <see cref="LanguageExtender"/> objects.
        /// </summary>
        [DefaultValue(null), Browsable(false)]
        public Languages LanguagesObject
        {
            get => languages;
            set
            {
                // The handler is registered once, on the object assigned last.
                languages?.RemoveNewFileMethod(SetLanguage);
                if (value != null)
                {
                    languages = value;
                    languages.AddNewFileMethod(SetLanguage, true);
                }
                else
                    languages = null;
            }
        }

        /// <summary>
        /// Updates the language settings with the <see cref="Languages"/> object and the languagevalues.
        /// </summary>
        public void SetLanguage()
        {
            foreach (KeyValuePair<Component, string> item in languageValueDictionary)
            {
                // Only components with a stored value are refreshed. A format without a value
                // never changes any text.
                string format = GetLanguageFormat(item.Key);
                UpdateControl(item.Key, item.Value, format);
            }
        }

        private void UpdateControl(Component extendee, string languageValue, string format)
        {
            PropertyInfo prop = GetTextProperty(extendee);

            if (prop == null) return;
            // Show the raw language value if no Languages object has been set.
            if (LanguagesObject == null || DesignMode)
                prop.SetValue(extendee, string.IsNullOrWhiteSpace(languageValue) ? "" : "%" + languageValue);
            else if (!string.IsNullOrWhiteSpace(languageValue))
            {
                prop.SetValue(extendee, LanguagesObject.GetFormattedLanguageValue(languageValue, format));
            }
        }

        private void SetValue(Component extendee, string value, IDictionary<Component, string> dictionary)
        {
            if (!CanExtend(extendee)) return;
            // A blank value removes the entry, so the getter falls back to its default value.
            if (string.IsNullOrWhiteSpace(value))
            {
                dictionary.Remove(extendee);
                return;
            }
            dictionary[extendee] = value;
        }

        private static string GetValue(Component extendee, IDictionary<Component, string> dictionary, string defaultValue)
        {
            if (dictionary.ContainsKey(extendee))
                return dictionary[extendee];
            return defaultValue;
        }

        private static PropertyInfo GetTextProperty(object obj)
        {
            try
            {
                return obj.GetType().GetProperty("Text");
            }
            catch { return null; }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Clearing the maps drops the references to the extended components.
                languageFormatDictionary.Clear();
                languageValueDictionary.Clear();

                LanguagesObject?.RemoveNewFileMethod(SetLanguage);
            }

            this.IsDisposed = true;
        }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Component"/> can raise an event.
		/// </summary>
		protected override bool CanRaiseEvents => false;

		/// <summary>
		/// Gets a value indicating whether this object has been disposed.
		/// </summary>
		public bool IsDisposed { get; private set; }
    }
}
