/*
 * Shows the item-mode unlock tip with a sound; its buttons either hide it or close the banner and
 * load the menu.
 */
using UnityEngine;

public class ItemModeUnlockTipPanelController : MonoBehaviour 
{
	public AudioClip unlockAudioClip;

	public void HaveALookClick()
	{
		AdsManager.CloseBannerAds();
		Application.LoadLevel("Menu");
	}

	public void Close()
	{
		this.gameObject.SetActive(false);
	}

	public void Show()
	{
		NGUITools.PlaySound(unlockAudioClip);
		this.gameObject.SetActive(true);
	}
}
