using UnityEngine;
using System.Collections.Generic;
using DORVARA;
using DORVARA.AdSDK;

/// <summary>
/// The offer-wall panel. Its rows reach it through instance to show and close the loading panel.
/// </summary>
public class GameCenterPanelController : MonoBehaviour {
	public static GameCenterPanelController instance;

	public GameObject loadingPanel;

	// One row of the list; each mission gets a copy of it under adsList.
	public GameObject adsItemPrefab;

	public GameObject adsList;

	void Awake() {
		instance = this;
	}

	void Start() {
		AdSDK.Instance.InitAdSDK(Config.GetBundleId(), Config.ShortVersion(), Config.Locale, Config.AdSdkServerName, Config.AdSdkEncryptKey);
		ShowLoading();
		AdSDK.Instance.GetAdMissionsFromRemote((List<AdMission> missions) => {
			foreach (AdMission mission in missions) {
				GameObject item = Instantiate(adsItemPrefab) as GameObject;
				item.transform.parent = adsList.transform;
				item.GetComponent<DORVARAAdsItem>().renderCell(mission);
			}
			CloseLoading();
		}, (string msg) => {
			// A failed request leaves the list empty; the loading panel still closes.
			Debug.Log(msg);
			CloseLoading();
		});
	}

	public void ShowLoading() {
		loadingPanel.SetActive(true);
	}

	public void CloseLoading() {
		loadingPanel.SetActive(false);
	}
}
