// Stand-in for iOS local notifications (UnityEngine.iOS): scheduled notifications are kept in
// memory and printed with their fire time; nothing is ever delivered.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.iOS
{
    [Flags]
    public enum NotificationType
    {
        None = 0,
        Badge = 1,
        Sound = 2,
        Alert = 4
    }

    public class LocalNotification
    {
        /// <summary>The sound name meaning the system's default sound.</summary>
        public static string defaultSoundName
        {
            get { return "default"; }
        }

        public DateTime fireDate { get; set; }

        public string alertBody { get; set; }

        public string soundName { get; set; }
    }

    public static class NotificationServices
    {
        private static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

        /// <summary>Notifications scheduled and not cancelled, in the order they were scheduled.</summary>
        public static LocalNotification[] scheduledLocalNotifications
        {
            get { return scheduled.ToArray(); }
        }

        /// <summary>Notifications delivered to the player; the stand-in never delivers, so this stays 0.</summary>
        public static int localNotificationCount
        {
            get { return 0; }
        }

        public static void RegisterForNotifications(NotificationType notificationTypes)
        {
            Debug.Log("notifications: registered for " + notificationTypes);
        }

        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            if (notification == null)
            {
                return;
            }
            scheduled.Add(notification);
            Debug.Log("notifications: scheduled \"" + notification.alertBody + "\" at "
                + notification.fireDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        }

        /// <summary>Cancels every scheduled notification.</summary>
        public static void CancelAllLocalNotifications()
        {
            Debug.Log("notifications: cancelled " + scheduled.Count + " scheduled");
            scheduled.Clear();
        }

        /// <summary>
        /// Clears the delivered notifications, of which the stand-in has none; scheduled ones stay
        /// (CancelAllLocalNotifications drops those).
        /// </summary>
        public static void ClearLocalNotifications()
        {
            Debug.Log("notifications: cleared delivered (none)");
        }
    }
}
