using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton that spawns the enemy waves listed in a JSON config in Resources, one wave every
/// GameManager.generateInterval seconds, starting at once and going round the list again after
/// the last wave.
/// </summary>
public class EnemyGeneratorManager : MonoBehaviour {
	private static EnemyGeneratorManager _instance;

	/// <summary>
	/// Created on first access on a new GameObject when no instance exists.
	/// </summary>
	public static EnemyGeneratorManager shareInstance {
		get {
			if (_instance == null) {
				var gameObject = new GameObject("_EnemyGeneratorManager");
				_instance = gameObject.AddComponent<EnemyGeneratorManager>();
			}
			return _instance;
		}
	}

	private string configFileName = "configs/EnemyGenerateConfig";
	private string enemyPrefabPath = "Enemies/";
	private IList waves;
	private bool isStart = false;
	// Enemies appear this many pixels inside a screen edge.
	private float edgeInset = 40;

	void Awake() {
		string jsonData = DORVARA.FileUtil.LoadTextFileFromResources(configFileName);
		IDictionary config = (IDictionary)MiniJSON.Json.Deserialize(jsonData);
		// Each wave is a list of enemy names; a name is a prefab under Resources/Enemies.
		waves = (IList)config["waves"];
	}

	public void StartGenerateEnemy() {
		if (isStart) {
			return;
		}
		isStart = true;
		StartCoroutine(GenerateWaves());
	}

	IEnumerator GenerateWaves() {
		int waveIndex = 0;
		while (true) {
			foreach (string enemyName in (IList)waves[waveIndex]) {
				CreateEnemy(enemyName);
			}
			waveIndex = (waveIndex + 1) % waves.Count;
			// WaitForSeconds uses scaled time, so no wave comes while the game is paused.
			yield return new WaitForSeconds(GameManager.Instance.generateInterval);
		}
	}

	private void CreateEnemy(string enemyName) {
		GameObject enemy = Instantiate(U3DUtils.LoadPrefab(enemyPrefabPath + enemyName, true)) as GameObject;
		DynamicObjectManager.shareInstance.AddGameObject(enemy);
		enemy.transform.position = RandomEdgePosition();
	}

	/// <summary>
	/// A random point just inside one of the four screen edges, 10 units in front of the camera.
	/// </summary>
	private Vector3 RandomEdgePosition() {
		float x = Random.Range(edgeInset, Screen.width - edgeInset);
		float y = Random.Range(edgeInset, Screen.height - edgeInset);
		switch (Random.Range(0, 4)) {
		case 0:
			y = Screen.height - edgeInset;
			break;
		case 1:
			y = edgeInset;
			break;
		case 2:
			x = edgeInset;
			break;
		default:
			x = Screen.width - edgeInset;
			break;
		}
		return Camera.main.ScreenToWorldPoint(new Vector3(x, y, 10));
	}
}
