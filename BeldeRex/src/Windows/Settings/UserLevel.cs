namespace BeldeRex.Windows.Settings {
    /// <summary>
    /// Picks the current-user (0) or local-machine (1) scope for settings.
    /// </summary>
    public enum UserLevel
    {
        CurrentUser = 0,
        LocalMachine = 1
    }
}
