// Stand-in for the VoxelBusters push-notification wrapper: Add keeps the notification's fire time under a fresh id and returns the id; Remove drops it. Nothing is delivered.
using System;
using System.Collections.Generic;

public class GVBNotificationManager : GSingletonMono<GVBNotificationManager>
{
    public Dictionary<string, DateTime> dicNotification = new Dictionary<string, DateTime>();

    public string Add(string userInfoKey, string userInfoValue, string title, string ticker, string body, string sound, long fireAfterSec)
    {
        string id = Guid.NewGuid().ToString("N");
        dicNotification[id] = DateTime.Now.AddSeconds(fireAfterSec);
        return id;
    }

    public void Remove(string id)
    {
        if (null != id)
            dicNotification.Remove(id);
    }
}
