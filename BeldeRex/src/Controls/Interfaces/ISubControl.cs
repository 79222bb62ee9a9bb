namespace BeldeRex.Controls.Interfaces
{
    /// <summary>
    /// Marks a control that is an inner part of another control (such as the panel of a
    /// closable container); the <see cref="LanguageExtender"/> does not extend it.
    /// </summary>
    public interface ISubControl
    {
    }
}
