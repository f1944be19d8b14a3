namespace MIROVIO.Saints.Mobile.Enumerations
{
    /// <summary>
    /// Notification duration.
    /// </summary>
    public enum NotificationDuration
    {
        /// <summary>
        /// How long a toast stays on screen.
        /// </summary>
        Short,
        Long
    }
}
