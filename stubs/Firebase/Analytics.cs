/*
 * Stand-in for Firebase Analytics: no service is reached; each event and screen is printed.
 */
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";

        public static void LogEvent(string name) => Console.WriteLine("analytics: event " + name);

        public static void SetCurrentScreen(string screenName, string screenClass) => Console.WriteLine("analytics: screen " + screenName);
    }
}
