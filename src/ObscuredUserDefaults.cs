/// <summary>
/// The player data store: DORVARA.UserDefaults (PlayerPrefs) with one shared instance and HasKey.
/// </summary>
public class ObscuredUserDefaults : DORVARA.UserDefaults {
	private static ObscuredUserDefaults instance = new ObscuredUserDefaults();

	public static ObscuredUserDefaults Instance {
		get { return instance; }
	}

	public bool HasKey(string key) {
		return ContainsKey(key);
	}
}
