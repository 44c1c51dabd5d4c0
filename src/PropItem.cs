/// <summary>
/// A prop type with its live time at each level and the diamonds each upgrade costs. Level starts
/// at 0; liveTimes has one entry per level and upgradeCosts one per level that can still rise.
/// </summary>
public class PropItem {
	private float[] liveTimes;
	private int[] upgradeCosts;

	public PropItem(PropTypes type, string icon, string label, float[] liveTimes, int[] upgradeCosts) {
		Type = type;
		Icon = icon;
		Label = label;
		this.liveTimes = liveTimes;
		this.upgradeCosts = upgradeCosts;
	}

	public PropTypes Type {
		get;
		private set;
	}

	public string Icon {
		get;
		private set;
	}

	public string Label {
		get;
		private set;
	}

	public int Level {
		get;
		set;
	}

	/// <summary>
	/// Seconds the prop lasts at its level; a level past the table uses the last entry.
	/// </summary>
	public float LiveTime {
		get {
			int level = Level < liveTimes.Length ? Level : liveTimes.Length - 1;
			return liveTimes[level];
		}
	}

	/// <summary>
	/// At the top level there is no upgrade, and int.MaxValue makes sure no balance affords one.
	/// </summary>
	public int CostToUpgrade() {
		if (Level < upgradeCosts.Length) {
			return upgradeCosts[Level];
		}
		return int.MaxValue;
	}
}
