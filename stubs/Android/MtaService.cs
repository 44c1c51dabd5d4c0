// Stand-in for the Java class com.renlaro.service.MtaService (Tencent MTA analytics on the phone; Android device and
// analytics service not available here): keeps every event in Events, as "<method> <args...>", and logs it.
// The device sends no answer.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    [JavaClass("com.renlaro.service.MtaService")]
    public class MtaService
    {
        public static readonly List<string> Events = new List<string>();

        public static void init(string appKey, string channel)
        {
            Keep("init " + appKey + " " + channel);
        }

        public static void reportError(string error)
        {
            Keep("reportError " + error);
        }

        public static void trackCustomEvent(string eventId)
        {
            Keep("trackCustomEvent " + eventId);
        }

        public static void trackCustomKVEvent(string eventId, string propertiesJson)
        {
            Keep("trackCustomKVEvent " + eventId + " " + propertiesJson);
        }

        static void Keep(string entry)
        {
            lock (Events) {
                Events.Add(entry);
            }
            Debug.Log("[MtaService] " + entry);
        }
    }
}
