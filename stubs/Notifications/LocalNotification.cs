// Stand-in for the local notifications plugin (LocalNotification): nothing is shown; pending notifications are kept in Scheduled.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public enum AndroidSmallIcon
    {
        Cat
    }

    public class Notification
    {
        public int Id;
        public long Delay;
        public string Title;
        public string Message;
    }

    public static readonly List<Notification> Scheduled = new List<Notification>();

    public static void SendNotification(int id, long delay, string title, string message, AndroidSmallIcon smallIcon, Texture2D bigIcon)
    {
        Scheduled.Add(new Notification { Id = id, Delay = delay, Title = title, Message = message });
        Debug.Log("Notification " + id + " in " + delay + " s: " + title + " / " + message);
    }

    public static void CancelNotification(int id)
    {
        Scheduled.RemoveAll(n => n.Id == id);
    }

    public static void CancelAllNotifications()
    {
        Scheduled.Clear();
    }
}
