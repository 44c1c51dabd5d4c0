/*
 * Shows a one-time control guide for either joystick or drag mode, then hands control back through
 * a callback. ShowGuideIfNeeds saves the shown flag as soon as the guide opens, so each mode's
 * guide appears only once. If the guide was already shown, the callback runs at once. The continue
 * tip appears one second later, and Close runs the stored callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class GuidePanelController : MonoBehaviour 
{
	public GameObject guideForJoy;
	public GameObject guideForDrag;
	public GameObject continueTip;
	private Action finishCallback;

	public void ShowGuideIfNeeds(bool isUsingJoy, Action finishCb)
	{
		if (isUsingJoy)
		{
			if (!UserDataManager.Instance.HasShownGuideForJoyControlMode)
			{
				this.gameObject.SetActive(true);
				
				this.guideForJoy.SetActive(true);
				this.guideForDrag.SetActive(false);

				UserDataManager.Instance.HasShownGuideForJoyControlMode = true;
				UserDataManager.Instance.Save();

				this.finishCallback = finishCb;

				DelayShowContinue();
			}
			else if (finishCb != null)
			{
				finishCb();
			}
		}
		else
		{
			if (!UserDataManager.Instance.HasShownGuideForDragControlMode)
			{
				this.gameObject.SetActive(true);

				this.guideForDrag.SetActive(true);
				this.guideForJoy.SetActive(false);
				
				UserDataManager.Instance.HasShownGuideForDragControlMode = true;
				UserDataManager.Instance.Save();

				this.finishCallback = finishCb;
				DelayShowContinue();
			}
			else if (finishCb != null)
			{
				finishCb();
			}
		}
	}

	private void DelayShowContinue()
	{
		continueTip.SetActive(false);
		StartCoroutine(RadicalRoutine.Run(ShowContinue()));
	}

	private IEnumerator ShowContinue()
	{
		yield return new WaitForRealtimeSeconds(1f);
		continueTip.SetActive(true);
	}

	public void Close()
	{
		this.gameObject.SetActive(false);

		// The callback is kept after it runs, so closing the panel again calls it again.
		if (finishCallback != null)
		{
			finishCallback();
		}
		else
		{
			Debug.LogError("finish callback is null");
		}
	}
}
