namespace DORVARA.AdSDK
{
    /// <summary>
    /// 有關與NotificationCenter管理.
    /// </summary>
    public class NotificationManager
    {
        /// <summary>
        /// Instances hold no state; the notification names are static fields read through the
        /// class.
        /// </summary>
        public NotificationManager()
        {
        }

        /// <summary>
        /// The notification_ show ad screen.
        /// 通知顯示桌面Ad
        /// </summary>
        public static string Notification_ShowTableScreenAd = "ShowTableScreenAd";

        /// <summary>
        /// Notification_s the hide ad screen.
        /// 通知關閉桌面Ad
        /// </summary>
        public static string Notification_CloseTableScreen = @"NotofocationCloseTableScreen";
    }
}
