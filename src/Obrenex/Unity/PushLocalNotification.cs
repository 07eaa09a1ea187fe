/*
 * Wraps iOS local notifications from UnityEngine.iOS. EnableLocalNotification asks for alert and
 * sound permission. AddNotification schedules one notice with the default sound, and
 * ClearAllScheduleLocalNotification cancels pending notices and removes delivered ones.
 */
using System;
using UnityEngine.iOS;

namespace Obrenex.Unity
{
    public class PushLocalNotification
    {
        public bool isCanPush;

        public PushLocalNotification()
        {
            isCanPush = false;
        }

        public void EnableLocalNotification()
        {
            NotificationServices.RegisterForNotifications(NotificationType.Alert | NotificationType.Sound);
        }

        public void ClearAllScheduleLocalNotification()
        {
            NotificationServices.CancelAllLocalNotifications();
            NotificationServices.ClearLocalNotifications();
        }


        public void AddNotification(string body, TimeSpan timeSpan)
        {
            LocalNotification notification = new LocalNotification();
            // Fires at local time now plus timeSpan; a two-hour span fires two hours after the
            // call.
            notification.fireDate = DateTime.Now.Add(timeSpan);
            notification.alertBody = body;
            notification.soundName = LocalNotification.defaultSoundName;
            NotificationServices.ScheduleLocalNotification(notification);
        }
    }
}
