/*
 * Defines the lifecycle every plugin follows. A host calls Start with a contract and later calls
 * Stop, and derived classes raise PluginStarted and PluginStopped themselves through the Perform
 * methods. Disposing stops the plugin only while IsActive reports true.
 */
using System;

namespace BeldeRex.Plugins
{
    public abstract class PluginBase : IDisposable
    {
        public abstract bool IsActive { get; }

        public event EventHandler PluginStarted;

        protected void PerformPluginStarted()
        {
            PluginStarted?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler PluginStopped;

        protected void PerformPluginStopped()
        {
            PluginStopped?.Invoke(this, EventArgs.Empty);
        }

        public abstract void Start(PluginContract contract);

        public abstract void Stop();

        public void Dispose()
        {
            if (IsActive)
            {
                Stop();
            }
        }
    }
}
