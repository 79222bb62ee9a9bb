/*
 * Four background choices for an image banner, numbered 0 to 3, with DefaultBackground as 0.
 */
namespace BeldeRex.Controls {
    public enum ImageBannerBackgroundStyle
    {
        DefaultBackground, ImageBackground, CustomBackground, NoBackground
    }

}
