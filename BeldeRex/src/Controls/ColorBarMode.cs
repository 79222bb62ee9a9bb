/*
 * Lists the Red, Green, Blue and Alpha channels as 0 to 3, with None as -1.
 */
namespace BeldeRex.Controls {
    public enum ColorBarMode
    {
        None = -1, Red = 0, Green = 1, Blue = 2, Alpha = 3,
    }

}
