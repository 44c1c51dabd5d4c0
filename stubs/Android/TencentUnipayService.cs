// Stand-in for the Java class com.renlaro.service.TencentUnipayService (Tencent online billing SDK on the phone;
// Android device and billing service not available here). A pay call answers unpaid: TencentPayFail(code) to the
// TencentPayService's kept object on the next frame. Only a test's own AnswerPaidForTest(true) makes the next pay
// call answer TencentPaySuccess.
using UnityEngine;

namespace Android
{
    [JavaClass("com.renlaro.service.TencentUnipayService")]
    public class TencentUnipayService
    {
        public const string ObjectName = "PaymentService<TencentPayService>";
        // result code the billing SDK reports when the user leaves the pay page without paying
        public const string UnpaidCode = "-2";

        static bool answerPaid;

        public static void AnswerPaidForTest(bool paid)
        {
            answerPaid = paid;
        }

        public static void Unity_tencenterPay(string title, string itemIntId, string price, string amount, string channel,
            string uuid, string appVersion)
        {
            Debug.Log("[TencentUnipayService] Unity_tencenterPay " + title + " " + itemIntId + " " + price + " " + amount +
                " " + channel + " " + uuid + " " + appVersion);
            if (answerPaid) {
                answerPaid = false;
                Host.UnitySendMessage(ObjectName, "TencentPaySuccess", itemIntId);
            } else {
                Host.UnitySendMessage(ObjectName, "TencentPayFail", UnpaidCode);
            }
        }
    }
}
