// Plain stand-in for the Twitter plug-in, a sign-in and posting service that can't be had here: the
// login dialog is answered on a later frame, and a posted status is printed.
using System;
using UnityEngine;

public static class TwitterAndroid
{
    internal static bool loggedIn;

    public static void init(string consumerKey, string consumerSecret) { }

    public static bool isLoggedIn() { return loggedIn; }

    public static void showLoginDialog()
    {
        Engine.Later(() =>
        {
            loggedIn = true;
            TwitterManager.LoginSucceeded("player");
        });
    }

    public static void postStatusUpdate(string status) { Console.WriteLine("[twitter] " + status); }
}

public static class TwitterManager
{
    public static event Action<string> loginSucceededEvent;

    internal static void LoginSucceeded(string username) { loginSucceededEvent?.Invoke(username); }

    internal static void Clear() { loginSucceededEvent = null; }
}
