using System;

namespace BeldeRex.Events
{
    /// <summary>
    /// Carries an exception that was caught and reported through an event.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        /// <summary>
        /// The exception that occurred.
        /// </summary>
        public Exception Exception { get; }
    }
}
