// Stand-in for Prime31's Android notifications, a device's service that isn't rebuilt here: it keeps
// the scheduled notifications in memory and says what it does.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        // Seconds from now of each scheduled notification, by id.
        public static readonly Dictionary<int, long> scheduled = new Dictionary<int, long>();
        static int lastId;

        public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int value)
        {
            scheduled[++lastId] = secondsFromNow;
            Console.WriteLine("notification " + lastId + " scheduled in " + secondsFromNow + " s");
            return lastId;
        }

        public static void cancelNotification(int notificationId)
        {
            scheduled.Remove(notificationId);
            Console.WriteLine("notification " + notificationId + " cancelled");
        }
    }
}
