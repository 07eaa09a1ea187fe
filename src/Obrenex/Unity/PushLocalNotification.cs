using System;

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

        }

        public void ClearAllScheduleLocalNotification()
        {

        }


        public void AddNotification(string body, TimeSpan timeSpan)
        {

        }
    }
}
