	/// <summary>
	/// Two game modes and five prop kinds, with NONE as the zero default.
	/// </summary>
	public enum GameMode
	{
		Survive = 0,
		Prop = 1,
	}

	public enum PropTypes
	{
		NONE = 0,
		BOMB = 1,
		GUN = 2,
		SHIELD = 3,
		SPEEDUP = 4,
	}
