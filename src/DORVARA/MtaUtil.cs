/*
 * Every report goes through Call, which invokes the static Java method of the same name with the
 * given arguments. Click, make-order and pay events are key-value events whose string properties
 * are serialized to JSON text before crossing to Java. Price and amount are turned into strings
 * here, so Java gets only strings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORVARA
{
    /// <summary>
    /// Hands analytics events to the Android MTA service. The Java class is bound and initialised
    /// with Config.MtaAndroidKey and Config.MtaChannerl on the first event. A failing call is only
    /// logged, so reporting never breaks the caller.
    /// </summary>
    public static class MtaUtil
    {
        private const string JavaClassName = "com.renlaro.service.MtaService";

        /// <summary>
        /// Set only after init returns, so if init throws, this stays null and the next event tries
        /// binding and init again.
        /// </summary>
        private static AndroidJavaClass jc;

        public static void ReportError(string error)
        {
            Call("reportError", error);
        }

        public static void MtaSimpleTimerEventReport(string eventId)
        {
            Call("trackCustomEvent", eventId);
        }

        /// <summary>
        /// The properties go to Java as one JSON object text.
        /// </summary>
        public static void TrackCustomKVEvent(string eventId, Dictionary<string, string> properties)
        {
            Call("trackCustomKVEvent", eventId, MiniJSON.Json.Serialize(properties));
        }

        public static void ReportClickButtonEvent(string buttonName)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties["button"] = buttonName;
            TrackCustomKVEvent("ClickButton", properties);
        }

        public static void ReportMakeOrderEvent(double price, int amount)
        {
            TrackCustomKVEvent("MakeOrder", OrderProperties(price, amount));
        }

        public static void ReportPayEvent(double price, int amount)
        {
            TrackCustomKVEvent("Pay", OrderProperties(price, amount));
        }

        /// <summary>
        /// Shared by the make-order and pay events, so both carry the same two keys and differ only
        /// in event name.
        /// </summary>
        private static Dictionary<string, string> OrderProperties(double price, int amount)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            // Invariant culture keeps a dot as the decimal mark, so 9.5 becomes "9.5" even on a
            // device whose locale writes "9,5".
            properties["price"] = price.ToString(System.Globalization.CultureInfo.InvariantCulture);
            properties["amount"] = amount.ToString();
            return properties;
        }

        private static void Call(string method, params object[] args)
        {
            // Only the macOS editor returns early here, with no Java call and nothing logged.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                return;
            }

            try
            {
                if (jc == null)
                {
                    AndroidJavaClass mtaService = new AndroidJavaClass(JavaClassName);
                    mtaService.CallStatic("init", Config.MtaAndroidKey, Config.MtaChannerl);
                    jc = mtaService;
                }
                jc.CallStatic(method, args);
            }
            catch (System.Exception e)
            {
                Debug.LogWarning(JavaClassName + ":" + e.ToString());
            }
        }
    }
}
