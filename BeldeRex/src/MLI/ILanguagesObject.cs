/*
 * Disposable holder of a settable Languages object that also reports whether it is disposed.
 */
using System;

namespace BeldeRex.MLI
{
    public interface ILanguagesObject : IDisposable
    {
        Languages LanguagesObject { get; set; }
        public bool IsDisposed { get; }
    }
}
