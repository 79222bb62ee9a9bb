/*
 * Holds a culture name and a flag for using the system culture.
 */
namespace BeldeRex.MLI
{
    public interface ILanguageSetting
    {
        string CultureName { get; set; }
        bool UseSystemCulture { get; set; }
    }
}
