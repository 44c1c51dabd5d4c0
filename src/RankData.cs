/// <summary>
/// The server rank of a mode: its registration key and rank name.
/// </summary>
public class RankData {
	public RankData(GameMode mode) {
		RegKey = ProjectConfig.RankRegKey(mode);
		RankName = ProjectConfig.RankName(mode);
	}

	public string RegKey {
		get;
		private set;
	}

	public string RankName {
		get;
		private set;
	}
}
