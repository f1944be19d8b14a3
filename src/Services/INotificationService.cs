/*
 * Platform contract for user notices: a short or long toast, a titled notification and a badge
 * count.
 */
using MIROVIO.Saints.Mobile.Enumerations;

namespace MIROVIO.Saints.Mobile.Services
{
    /// <summary>
    /// Notification service.
    /// </summary>
    public interface INotificationService
    {
        void DisplayToast(string message, NotificationDuration duration);

        void AddNotification(string title, string message);

        void AddBadge(int count);
    }
}
