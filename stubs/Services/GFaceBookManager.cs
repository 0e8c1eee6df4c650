// Stand-in for the Facebook sign-in wrapper: never signed in; Login answers failure through the caller's callback; myInfo and listFriend stay empty.
using System.Collections.Generic;
using UnityEngine;

public class GFaceBookManager : GSingletonMono<GFaceBookManager>
{
    public delegate void func();
    public delegate void funcPicture(Texture2D texture);

    public class User
    {
        public string id = string.Empty;
        public string url = string.Empty;
    }

    public User myInfo = new User();
    public List<User> listFriend = new List<User>();

    public bool connected
    {
        get { return false; }
    }

    public void Login(func onSuccess, func onFailed)
    {
        if (null != onFailed)
            onFailed();
    }

    public void Logout()
    {
    }

    public void GetMyInfo(func onSuccess)
    {
    }

    public void LoadFriend(func onSuccess)
    {
    }

    public void GetPicture(string url, funcPicture onPicture)
    {
    }

    public void Request()
    {
    }
}
