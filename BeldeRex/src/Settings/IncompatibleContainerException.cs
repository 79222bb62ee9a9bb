/*
 * Signals that a stored settings file cannot be loaded into a container, with Reason giving which
 * check failed.
 */
using System;

namespace BeldeRex.Settings
{
    public sealed class IncompatibleContainerException : Exception
    {
        public IncompatibleContainerException(IncompatibleContainerReason reason)
        {
            Reason = reason;
        }

        public IncompatibleContainerReason Reason { get; private set; }
    }
}
