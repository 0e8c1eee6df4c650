// Stand-in for the VoxelBusters push-notification wrapper: Add keeps the notification under a fresh id and returns it; Remove drops it. Nothing is delivered.
using System;
using System.Collections.Generic;

public class GVBNotificationManager : GSingletonMono<GVBNotificationManager>
{
    public class Notification
    {
        public string id;
        public string title;
        public string ticker;
        public string body;
        public string sound;
        public DateTime fireDate;
    }

    public Dictionary<string, Notification> dicNotification = new Dictionary<string, Notification>();

    public string Add(string userInfoKey, string userInfoValue, string title, string ticker, string body, string sound, long fireAfterSec)
    {
        Notification noti = new Notification();
        noti.id = Guid.NewGuid().ToString("N");
        noti.title = title;
        noti.ticker = ticker;
        noti.body = body;
        noti.sound = sound;
        noti.fireDate = DateTime.Now.AddSeconds(fireAfterSec);

        dicNotification[noti.id] = noti;
        return noti.id;
    }

    public void Remove(string id)
    {
        if (null != id)
            dicNotification.Remove(id);
    }
}
