// Stands in for the GameAnalytics SDK (GameAnalyticsSDK): events are printed to standard output, nothing is sent.
using System;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Console.WriteLine("[GameAnalytics] Initialize");
        }

        public static void NewDesignEvent(string _EventName)
        {
            Console.WriteLine("[GameAnalytics] DesignEvent " + _EventName);
        }

        public static void NewDesignEvent(string _EventName, float _EventValue)
        {
            Console.WriteLine("[GameAnalytics] DesignEvent " + _EventName + " = " + _EventValue);
        }
    }
}
