// Stands in for Assets.SimpleAndroidNotifications, the device's notifications: what is
// scheduled is kept in NotificationManager.Scheduled and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Heart
    }

    public class NotificationParams
    {
        public int Id { get; set; }
        public TimeSpan Delay { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Ticker { get; set; }
        public bool Sound { get; set; }
        public bool Vibrate { get; set; }
        public bool Light { get; set; }
        public NotificationIcon SmallIcon { get; set; }
        public Color SmallIconColor { get; set; }
        public string LargeIcon { get; set; }
    }

    public static class NotificationManager
    {
        // Scheduled and not cancelled, oldest first.
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        public static void SendCustom(NotificationParams n)
        {
            Scheduled.Add(n);
            double days = n.Delay.TotalDays;
            Host.Print("[notification] in " + days + (days == 1 ? " day: " : " days: ") + n.Title + ": " + n.Message);
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Host.Print("[notification] all cancelled");
        }
    }
}
