// Stand-ins for the phone's services: local notifications (each scheduled text and fire time is
// kept) and the app store, which answers every purchase unpaid unless a test's own call sets it.
using System;
using System.Collections.Generic;

namespace Phone
{
    public static class LocalNotifications
    {
        public static readonly List<(string text, DateTime fireTime)> scheduled = new List<(string, DateTime)>();
        public static void Schedule(string text, DateTime fireTime) { scheduled.Add((text, fireTime)); }
    }

    public static class AppStore
    {
        public static bool pays;
        public static void Buy(string productId, Action<bool> done) { done(pays); }
    }
}
