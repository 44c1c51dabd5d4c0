// Stand-in for the Android phone's own state that the Java classes below read (Android device not available here):
// plain settings a host or test may change. Reset() puts the defaults back, signs out and clears what the Java
// stand-ins kept (push tags, analytics events, a paid answer a test asked for).
using System;
using System.Collections.Generic;

namespace Android
{
    public static class Device
    {
        public const string DefaultPayCompany = "test_company";
        public const string DefaultQQUser =
            "{\"ret\":0,\"openid\":\"TEST_OPENID\",\"access_token\":\"TEST_ACCESS_TOKEN\",\"pay_token\":\"TEST_PAY_TOKEN\"," +
            "\"expires_in\":7776000,\"pf\":\"desktop_m_qq-10000144-android-2002-\",\"pfkey\":\"TEST_PF_KEY\",\"msg\":\"\",\"nickname\":\"Tester\"}";
        public const string DefaultTwitterUser = "{\"screen_name\":\"tester\",\"user_id\":\"1\"}";

        // system language as the AdService reports it: 0 Chinese, 1 English
        public static int SystemLanguage { get; set; }
        // package names of the apps installed on the phone
        public static List<string> InstalledPackages { get; set; }
        // pay company (channel) name of the offline billing SDK; env DEVICE_PAY_COMPANY or the default
        public static string PayCompany { get; set; }
        // the QQ account that signs in, as the QQ SDK hands it over
        public static string QQUser { get; set; }
        public static bool QQSignedIn { get; set; }
        // the Twitter account that signs in
        public static string TwitterUser { get; set; }
        public static bool TwitterSignedIn { get; set; }

        static Device()
        {
            Reset();
        }

        public static void Reset()
        {
            SystemLanguage = 0;
            InstalledPackages = new List<string>();
            string company = Environment.GetEnvironmentVariable("DEVICE_PAY_COMPANY");
            PayCompany = string.IsNullOrEmpty(company) ? DefaultPayCompany : company;
            QQUser = DefaultQQUser;
            QQSignedIn = false;
            TwitterUser = DefaultTwitterUser;
            TwitterSignedIn = false;
            XinGeService.Tags.Clear();
            lock (MtaService.Events) {
                MtaService.Events.Clear();
            }
            TencentOfflineUnipayService.AnswerPaidForTest(false);
            TencentUnipayService.AnswerPaidForTest(false);
        }
    }
}
