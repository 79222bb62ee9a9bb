/*
 * Windows Forms helpers. One swaps a tool strip's items, one builds a language menu bound to a
 * settings object, and one maps button states to visual-style push-button states.
 */
using BeldeRex.Controls;
using BeldeRex.MLI;
using BeldeRex.Settings;
using BeldeRex.Windows.Imaging;
using System.Windows.Forms.VisualStyles;

namespace BeldeRex.Linq;

public static class FormsStaticTools {
    public static void ReplaceRange(this ToolStripItemCollection toolstripItemCollection, IEnumerable<ToolStripItem> items) {
        // Clears first, so the collection ends up holding exactly the given items in their given
        // order.
        toolstripItemCollection.Clear();
        foreach (var item in items) {
            toolstripItemCollection.Add(item);
        }
    }

    /// <summary>
    /// This is an iterator, so items are built only when enumerated, and each Checked state is read
    /// at that moment rather than kept in sync afterwards.
    /// </summary>
    public static IEnumerable<ToolStripItem> GetLanguageMenuItems<Tcontainer>(this Languages language, Tcontainer setting, string useSystemCulture = "usd", bool useUiCulture = false)
        where Tcontainer : SettingContainerBase<Tcontainer>, ILanguageSetting {
        // The first entry takes its title from a lookup of useSystemCulture in the language table.
        // Clicking it flips UseSystemCulture when the current culture loads and clears the flag
        // otherwise.
        yield return new ToolStripMenuItem(language[useSystemCulture, false], null, (s, e) => {
            if (language.LoadFromCurrentCulture(setting.CultureName, useUiCulture)) {
                setting.UseSystemCulture = !setting.UseSystemCulture;
            } else {
                setting.UseSystemCulture = false;
            }
        }) { Checked = setting.UseSystemCulture };
        yield return new ToolStripSeparator();
        foreach (var lng in language.GetLanguages()) {
            var image = ImageTools.LanguageImageFlag(language.GetFlagImageBytes(lng));
            // Each language entry shows its flag. Clicking it turns system culture off, loads that
            // language and adopts the language's first culture name, if it has any.
            yield return new ToolStripMenuItem(lng, image, (s, e) => {
                // Reset culture to default (disables UseSystemCulture)
                setting.UseSystemCulture = false;

                // Load all of the language data
                language.FromLanguageName(lng);
                if (language.CultureNames.Any()) {
                    // Get the Alias from the CultureName list and apply it (or change if it is the old
                    // culture)
                    setting.CultureName = language.CultureNames.First();
                }
            }) { Checked = language.Current == lng };
        }
    }

    /// <summary>
    /// MouseOtherDown shares the pressed look; unknown states fall back to Normal.
    /// </summary>
    public static PushButtonState ConvertState(this Controls.ButtonState state, bool isDefault = false) => state switch {
        Controls.ButtonState.Normal => isDefault ? PushButtonState.Default : PushButtonState.Normal,
        Controls.ButtonState.MouseHover => PushButtonState.Hot,
        Controls.ButtonState.MouseDefaultDown
        or Controls.ButtonState.MouseOtherDown => PushButtonState.Pressed,
        Controls.ButtonState.Disabled => PushButtonState.Disabled,
        _ => PushButtonState.Normal,
    };
}
