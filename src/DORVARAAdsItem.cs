/*
 * Fills one row of an ad-mission list and handles its button. renderCell stores the AdMission and
 * sets the title, the reward text and the button label. It then loads the icon from a local file
 * or downloads it, keyed by appId in DORVARACache. ClickButton reads the stored mission. A mission
 * with no reward or with drawStatus 0 starts a download. Any other mission asks
 * AdSDK.UpdateDrawStatus and, on status 0, credits diamonds converted by GetRewardGold.
 */
using UnityEngine;
using DORVARA.AdSDK;
using DORVARA;
using System.Text;

public class DORVARAAdsItem : MonoBehaviour
{
	public UILabel labelTitle;
	public UILabel labelDesc;
	public UITexture spriteIcon;
	public UIButton button;

	/// <summary>
	/// Set by renderCell, and ClickButton reads it, so renderCell must run before any click.
	/// </summary>
	public AdMission missionItem;

	public void renderCell(AdMission item)
	{
		missionItem = item;
		labelTitle.text = item.appName;
		labelDesc.text = DescriptionForReward(item.appName, item.reward);
		// Uses the same test as ClickButton, so the label matches the action a click will take.
		if (item.reward == null ||item.drawStatus == 0) 
		{
			button.GetComponentInChildren <UILabel> ().text = "立即下载";
		} 
		else 
		{
			button.GetComponentInChildren <UILabel> ().text = "领取奖励";
		}

		// Re-enabled on every render because ClickButton leaves it disabled.
		button.isEnabled = true;

		// The cached icon URL for each appId decides what happens. No URL means download. A
		// changed URL or a missing file means delete and download again. Otherwise the local file
		// is read.
		DORVARACache cache = DORVARACache.CreateCache;
		string url = cache.GetKeyValue<string> (item.appId + "_icon_url");
		if (url == null) 
		{
			DORVARAImageFileService.CreateURLImage(item.appIconUrl, item.appIcon, (response) => {
				// The URL is cached only after a download succeeds, so a failed download is tried
				// again on the next render.
				cache.SetKeyValue<string>(item.appId + "_icon_url", item.appIconUrl);
				cache.Synchronize();
				spriteIcon.mainTexture = DORVARAImageFileService.ReadImage(item.appIcon);
			}, (msg) => {
				Debug.Log(msg);
			});

		} 
		else if (url != item.appIconUrl || !DORVARAImageFileService.imgExists(item.appIcon)) 
		{
			DORVARAImageFileService.DeleteAdImage(item.appIcon);
			DORVARAImageFileService.CreateURLImage(item.appIconUrl, item.appIcon, (response) => {
				cache.SetKeyValue<string>(item.appId + "_icon_url", item.appIconUrl);
				cache.Synchronize();
				spriteIcon.mainTexture = DORVARAImageFileService.ReadImage(item.appIcon);
			}, (msg) => {
				Debug.Log(msg);
			});
		} 
		else 
		{
			spriteIcon.mainTexture = DORVARAImageFileService.ReadImage(item.appIcon);
		}
	}

	public string DescriptionForReward(string appName, AdReward reward)
	{
		StringBuilder sb = new StringBuilder ("安装“");
		sb.Append (appName);
		sb.Append ("”，奖励:宝石x");
		// A null reward shows zero gems.
		sb.Append (GetRewardGold (reward != null ? reward.gold : 0f));
		return sb.ToString ();
	}

	public int GetRewardGold(float rmb)
	{
		// Floors the converted amount: a gold of 1.5 gives 24, and 0.99 gives 15.84, which floors
		// to 15.
		return Mathf.FloorToInt (rmb * GetRMBRate ());
	}

	public int GetRMBRate()
	{
		return 16;
	}

	public void ClickButton()
	{
		if (missionItem.reward == null || missionItem.drawStatus == 0) 
		{
			button.GetComponentInChildren <UILabel> ().text = "下载中";
			button.isEnabled = false;
			AdSdkUtil.AdDownload (missionItem.downLoadURL, missionItem.appName);
		} 
		else 
		{
			GameCenterPanelController.instance.ShowLoading ();
			button.SetState (UIButtonColor.State.Disabled, true);
			button.isEnabled = false;
			AdSDK sdk = AdSDK.Instance;
			sdk.UpdateDrawStatus (missionItem.appId, (status) => {
				
				if (status == 0) 
				{
					// Uses the same conversion as the description, so the credited amount matches
					// the text that was shown.
					UserDataManager.Instance.AddDiamonds(GetRewardGold(missionItem.reward.gold));

					// The button stays disabled here, so this cell can't request the same reward
					// twice.
					button.GetComponentInChildren <UILabel> ().text = "已领取";
				} 
				else
				{
					button.SetState (UIButtonColor.State.Normal, true);
					button.isEnabled = true;
				}

				GameCenterPanelController.instance.CloseLoading();
			}, (msg) => {
				button.SetState (UIButtonColor.State.Normal, true);
				button.isEnabled = true;
				GameCenterPanelController.instance.CloseLoading();

				Debug.Log (msg);
			});
		}
	}
}
