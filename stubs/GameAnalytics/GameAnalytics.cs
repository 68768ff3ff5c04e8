// Stand-in for the GameAnalytics SDK: the service can't be reached here, so each call is printed on one line.
using System;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail
    }

    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Console.WriteLine("GameAnalytics init");
        }

        public static void NewDesignEvent(string eventName)
        {
            Console.WriteLine("GameAnalytics design " + eventName);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression)
        {
            Console.WriteLine("GameAnalytics progression " + status + " " + progression);
        }
    }
}
