/// <summary>
/// Holds the notification name used to signal a change in the diamond count.
/// </summary>
public class GlobalNotifications {

	public static string DIAMOND_CHANGE = "HandleDiamondChangeNotification";

}
