namespace BeldeRex.Controls;

/// <summary>
/// The display a <see cref="ColorBar"/> refers to through its internal Display property. Nothing
/// sets or reads that property yet, so this control has no members of its own.
/// </summary>
internal sealed class ColorDisplay : System.Windows.Forms.Control
{
}
