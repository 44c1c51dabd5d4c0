/*
 * Spawns prop and gem pickups from two JSON configs loaded in Awake. The timed table is rolled
 * every interval seconds once StartGenerateProps runs, and the kill table is rolled by
 * DropPropOnKillEnemy. Both use weighted cumulative picks over rates that MultiConst scales into
 * integers. Timed drops land at a random screen point. Kill drops set usePointPosition and
 * dropPosition so that the next FixPropPosition uses the enemy's spot, and FixPropPosition then
 * clears the flag.
 */
using System;
using System.Collections;
using UnityEngine;

public class PropGenerateManager : MonoBehaviour {
	private static PropGenerateManager _instance;
	private float preCheckTime = -1;

	/// <summary>
	/// Scales fractional rates to integers out of 100000. For example, 0.3 becomes 30000 and is
	/// compared with Random.Range(0, 100000), which yields 0 to 99999.
	/// </summary>
	private readonly int MultiConst = 100000;
	
	public static PropGenerateManager shareInstance { 
		get { 
			// Creates a new GameObject with this component on first access if no instance is
			// stored.
			if (_instance == null) {
				var gameObject = new GameObject("_PropGenerateManager");
				_instance = gameObject.AddComponent<PropGenerateManager>();
			}
			return _instance; 
		}
	}

	private bool isStart;
	private float startTime;
	private long checkInterval;
	private string propPrefabName = "Props/PropPrefab_"; 
	private string gemPropPrefabName = "Props/GemPropPrefab"; 
	private bool isFirstDrop = true;
	private System.Collections.IDictionary fixedTimeDropConfigs;
	private System.Collections.IDictionary killEnemyDropConfigs;
	private Vector3 dropPosition;
	private bool usePointPosition;
	
	private string fixedTimeConfigFileName = "configs/PropsFixedTimeDropConfig";
	private string killEnemyDropConfigName = "configs/PropsDropConfig";
	private float dropGemMinTime = 30;
	private System.Collections.IDictionary firstDropConfig;
	
	void Awake() {
		LoadConfig();
		// These are unboxing casts. Interval, time and count must parse as Int64 (whole JSON
		// numbers in MiniJSON) and rates as double (decimal numbers), or the casts throw.
		checkInterval = (long)fixedTimeDropConfigs ["interval"];
		firstDropConfig = (System.Collections.IDictionary)fixedTimeDropConfigs ["firstDrop"];
	}
	
	void FixedUpdate () {
		// Timed drops are skipped in debug mode.
		if (GameManager.Instance.debugMode == true) {
			return;
		}
		if (isStart && Time.time - preCheckTime >= checkInterval) {
			preCheckTime = Time.time;
			CheckFixedTimeGenerateConfig();
		}
	}

	public void StartGenerateProps() {
		isStart = true;
		startTime = Time.time;
		isFirstDrop = true;
		usePointPosition = false;
		// Backdates preCheckTime so that the first check lands firstDrop's time seconds after
		// start. For example, interval 20 and time 5 give startTime − 15, so the check fires at
		// startTime + 5.
		preCheckTime = startTime - (checkInterval - (long)firstDropConfig ["time"]);
	}

	public void DropPropOnKillEnemy(Vector3 position) {
		// The first roll decides whether anything drops at all; a rate of 0.1 becomes 10000 and
		// passes on about 10% of rolls.
		int propRate = (int)((double)killEnemyDropConfigs["rate"] * MultiConst);
		int rand1 = UnityEngine.Random.Range(0, MultiConst);

		float playingTime = Time.time - startTime;

		if (propRate >= rand1) {
			int total = 0;
			int rand2 = UnityEngine.Random.Range(0, MultiConst);
			foreach (System.Collections.IDictionary propConfig in (System.Collections.IList)killEnemyDropConfigs["props"]) {
				string itemType = (string)propConfig["type"];
				// Before dropGemMinTime (30 s), gems are skipped and every other entry gets an
				// equal 0.25 weight. With three non-gem entries the totals are 25000, 50000 and
				// 75000, so rolls above 75000 drop nothing.
				if (playingTime < dropGemMinTime) {
					if (itemType == "gem") {
						continue;
					}else{
						total += (int)(0.25 * MultiConst);
					}
				}else{
					total += (int)((double)propConfig["rate"] * MultiConst);
				}
				
				if (total >= rand2) {
					// Drops at the enemy's position; FixPropPosition clears the flag after using
					// it.
					usePointPosition = true;
					dropPosition = position;
					if (itemType == "gem") {
						DropGem((System.Collections.IList)killEnemyDropConfigs["gem_counts"]);
					}else{
						CreateProp(itemType);
					}
					return;
				}
			}
		}

	}

	private void CheckFixedTimeGenerateConfig() {
		// The first timed check always drops the configured first type, without rolling.
		if (isFirstDrop) {
			isFirstDrop = false;
			CreateProp((string)firstDropConfig["type"]);
			return;
		}
		int total = 0;
		int rand = UnityEngine.Random.Range(0, MultiConst);
		foreach (System.Collections.IDictionary propConfig in (System.Collections.IList)fixedTimeDropConfigs["props"]) {
			// An entry wins when the running total reaches the roll, so if the rates add up to
			// less than 1, some checks drop nothing.
			total += (int)((double)propConfig["rate"] * MultiConst);
			if (total >= rand) {
				string itemType = (string)propConfig["type"];
				if (itemType == "gem") {
					DropGem((System.Collections.IList)fixedTimeDropConfigs["gem_counts"]);
				}else{
					CreateProp(itemType);
				}

				return;
			}
		}
	}

	void DropGem(IList gemDropConfig) {
		int total = 0;
		int rand = UnityEngine.Random.Range(0, MultiConst);
		foreach (System.Collections.IDictionary dropAmount in gemDropConfig) {
			total += (int)((double)dropAmount["rate"] * MultiConst);
			if (total >= rand) {
				// The count parses as Int64 and is narrowed to int.
				CreateGemProp((int)((Int64)dropAmount["count"]));
				return;
			}
		}
	}

	private void CreateProp(string itemType) {
		// The prefab path is the prefix plus the type, so type X loads "Props/PropPrefab_X".
		GameObject prop = Instantiate (U3DUtils.LoadPrefab (propPrefabName + itemType, true)) as GameObject;

		PropController propController = prop.GetComponent<PropController>();
		PropItem propItem = UserDataManager.Instance.GetPropItem (itemType);
		propController.CurrentPropItem = propItem;
		FixPropPosition(prop);
	}

	void CreateGemProp(int gemCount) {
		GameObject prop = Instantiate (U3DUtils.LoadPrefab (gemPropPrefabName, true)) as GameObject;
		GemPropController gemPropController = prop.GetComponent<GemPropController>();
		
		gemPropController.gemCount = gemCount;
		FixPropPosition (prop);
	}

	void FixPropPosition(GameObject prop) {
		Vector3 position = dropPosition;
		if (!usePointPosition) {
			int x = UnityEngine.Random.Range(0, Screen.width);
			int y = UnityEngine.Random.Range (0, Screen.height);
			// A random pixel is converted with z 10 as its distance from the camera.
			position = Camera.main.ScreenToWorldPoint (new Vector3 (x, y, 10));
		}
		usePointPosition = false;
		// The pickup is registered with DynamicObjectManager before it is placed.
		DynamicObjectManager.shareInstance.AddGameObject (prop);
		prop.transform.position = position;
	}
	
	private void LoadConfig()
	{
		string jsonData = DORVARA.FileUtil.LoadTextFileFromResources(fixedTimeConfigFileName);
		String md5value = DORVARA.DORVARAUtils.GetMD5(jsonData);
		// Each config's text must match a stored MD5 hash. On a mismatch the game quits and
		// neither config is parsed.
		if (!md5value.Equals("3a90b368ef44b5fa2e474767e41a7556"))
		{
			Debug.LogWarning("gesture config MD5 invalid");
			Application.Quit();
			return;
		}
		
		string killEnemyJsonData = DORVARA.FileUtil.LoadTextFileFromResources(killEnemyDropConfigName);
		md5value = DORVARA.DORVARAUtils.GetMD5(killEnemyJsonData);
		if (!md5value.Equals("aa58e1e75351fb007f627adb5cd341c1"))
		{
			Debug.LogWarning("gesture config MD5 invalid:");
			Application.Quit();
			return;
		}

		fixedTimeDropConfigs = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(jsonData);
		killEnemyDropConfigs = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(killEnemyJsonData);
	}
	
}
