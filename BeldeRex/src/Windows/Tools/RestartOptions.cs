namespace BeldeRex.Windows.Tools
{
    /// <summary>
    /// Allowed options for Windows Restart Requests
    /// </summary>
    public enum RestartOptions
    {
        /// <summary>
        /// Logs off current user
        /// </summary>
        LogOff = 0,
        /// <summary>
        /// Reboots the System
        /// </summary>
        Reboot = 2,
        /// <summary>
        /// Shuts the system down
        /// </summary>
        ShutDown = 1,
        /// <summary>
        /// Suspends the system
        /// </summary>
        Suspend = -1,
        /// <summary>
        /// hibernates the system
        /// </summary>
        Hibernate = -2
    }
}
