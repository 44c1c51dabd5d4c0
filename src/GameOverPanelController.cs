/*
 * Shows the end-of-game result panel for either game mode. ShowPanel resets and plays the panel
 * tweens, then hands off to a per-mode method that updates the stored best records and labels. If
 * that method reports a new best, ShowPanel plays a delayed new-record effect. Both per-mode
 * methods request a rank from RankService, and its callback fills userRank and rate, which
 * ShareToWeiXin and RankShareURL read later. Survive-mode play time adds up across games and
 * unlocks item mode once it passes 30.
 */
using UnityEngine;
using System.Collections.Generic;
using DORVARA;

public class GameOverPanelController : MonoBehaviour 
{
	public GameObject controlModeTip;
	public GameObject surviveModeWrapper;
	public GameObject itemModeWrapper;
	
	public AudioClip failAudioClip;
	public AudioClip newRecordAudioClip;

	public TweenScale containerAnimation;
	public TweenScale button1Animation;
	public TweenScale button2Animation;
	public TweenScale button3Animation;

	public GameObject newRecordObject;
	public UISprite modeTitle;
	public UILabel scoreLabel;
	public UILabel bestLabel;
	public UILabel rankLabel;
	/// <summary>
	/// Stays 0, and rate stays null, until a rank callback arrives; sharing before that sends these
	/// values.
	/// </summary>
	long userRank;
	string rate;

	public UILabel timeScoreLabel;
	public UILabel killScoreLabel;
	public UILabel totalScoreLabel;
	public UILabel oldbestLabel;

	public ItemModeUnlockTipPanelController itemModeUnlockTipController;
	public GameObject backButton;

	private GameMode currentMode;

	void Update ()
	{
		// Escape is honoured only while the back button is shown.
		if (Input.GetKeyUp (KeyCode.Escape) && backButton.activeSelf) 
		{
			GoBack ();
		}
	}

	public void ShowPanel(GameMode mode, float time)
	{
		currentMode = mode;

		NGUITools.PlaySound(failAudioClip);

		gameObject.SetActive(true);

		newRecordObject.SetActive(false);

		// Each tween is reset before it plays, so it restarts from its first frame every time the
		// panel opens.
		containerAnimation.ResetToBeginning();
		containerAnimation.PlayForward();

		button1Animation.ResetToBeginning();
		button1Animation.PlayForward();

		button2Animation.ResetToBeginning();
		button2Animation.PlayForward();

		button3Animation.ResetToBeginning();
		button3Animation.PlayForward();

		bool needShowNewScore = false;

		if (mode == GameMode.Survive)
		{
			needShowNewScore = ShowResultForSurviveMode (time);
		}
		else
		{
			needShowNewScore = ShowResultForItemMode (time, GameManager.Instance.GetKillCount ());
		}

		// The new-record sound and scale effect start 0.7 seconds after the panel opens.
		if (needShowNewScore)
		{
			TaskUtil.Instance.Execute (() => {
				NGUITools.PlaySound(newRecordAudioClip);

				newRecordObject.SetActive(true);
				
				var animation = newRecordObject.GetComponent<TweenScale>();
				animation.ResetToBeginning();
				animation.PlayForward();
			}, 0.7f, true);

		}

		// The banner is shown only to users who have not paid.
		if (!UserDataManager.Instance.HasCharged())
		{
			AdsManager.ShowBannerAdsWithPosition(0, 0);
		}


		// The control-mode tip stays visible until the settings page has been visited once.
		if (!UserDataManager.Instance.HasVisitedSettingPage)
		{
			controlModeTip.SetActive(true);
		}
		else
		{
			controlModeTip.SetActive(false);
		}
	}

	private bool ShowResultForSurviveMode(float time)
	{
		itemModeWrapper.SetActive (false);
		surviveModeWrapper.SetActive (true);
		modeTitle.spriteName = "survive_mode_label";

		float bestRecord = UserDataManager.Instance.GetBestScore();
		bool isNewRecord = false;

		// The comparison is strictly greater, so matching the best time is not a new record.
		if (time > bestRecord)
		{
			isNewRecord = true;
			bestRecord = time;

			UserDataManager.Instance.SetBestScore(bestRecord);
		}

		scoreLabel.text = string.Format("{0:F}s", time);
		bestLabel.text = string.Format("{0:F}s", bestRecord);


		// Placeholder until the rank request answers; if the request fails, the placeholder stays.
		rankLabel.text = "--";
		string rankRegKey = ProjectConfig.RankRegKey(GameMode.Survive);
		string rankName = ProjectConfig.RankName(GameMode.Survive);
		// The rank is requested for the best record, not for this run's time.
		new RankService().RequestRank(UserDataManager.Instance.UUID, bestRecord, rankRegKey, rankName, (rank, winRate) => {
			userRank = rank;
			rankLabel.text = rank.ToString();
			rate = winRate;
        }, msg => {
			Debug.LogWarning("loading rank fail:" + msg);
        });
		

		float playTime = UserDataManager.Instance.TotalPlayingTimeForSurviveMode;
		playTime += time;
		UserDataManager.Instance.TotalPlayingTimeForSurviveMode = playTime;
		Debug.Log("total play time:" + playTime);

		// Compares cumulative seconds over all survive games: for example, 12 and then 20 make 32,
		// which unlocks item mode on the second game. Once the flag is set, the tip is not shown
		// again.
		if (!UserDataManager.Instance.IsItemModeUnlocked && playTime > 30)
		{
			UserDataManager.Instance.IsItemModeUnlocked = true;
			
			itemModeUnlockTipController.Show();
			AdsManager.CloseBannerAds();
		}

		return isNewRecord;
	}

	private bool ShowResultForItemMode(float time, int killCount)
	{
		itemModeWrapper.SetActive(true);
		surviveModeWrapper.SetActive (false);
		modeTitle.spriteName = "item_mode_label";

		int timeRatio = 100;
		int killRatio = 100;

		// Example: 12.345 seconds and 3 kills give floor(1234.5) = 1234, plus 300, for a total of
		// 1534.
		int timeScore = Mathf.FloorToInt(time * timeRatio);
		int killScore = killCount * killRatio;

		timeScoreLabel.text = string.Format ("{0:F}", time);
		killScoreLabel.text = killCount.ToString ();

		int totalScore = timeScore + killScore;
		totalScoreLabel.text = totalScore.ToString ();

		UserDataManager userData = UserDataManager.Instance;
		int bestScore = userData.GetBestScoreForItemMode ();

		bool isNewRecord = false;
		if (totalScore > bestScore) 
		{
			isNewRecord = true;
			UserDataManager.Instance.SetBestScoreForItemMode ( totalScore);
			bestScore = totalScore;
		}

		oldbestLabel.text = bestScore.ToString ();

		string rankRegKey = ProjectConfig.RankRegKey(GameMode.Prop);
		string rankName = ProjectConfig.RankName(GameMode.Prop);
		// Sends bestScore, which has already been raised to this run's total if the run set a new
		// record.
		new RankService().RequestRank(UserDataManager.Instance.UUID, bestScore, rankRegKey, rankName, (rank, winRate) => {
			userRank = rank;
			rankLabel.text = rank.ToString();
			rate = winRate;
        }, msg => {
			Debug.LogWarning("loading rank fail:" + msg);
        });



	
		// Time and kill records are kept apart from the total score and updated independently, so
		// they may come from different games. ShareToWeiXin and RankShareURL report these values.
		int recordKill = userData.KillRecordForItemMode;
		float recordTime = userData.TimeRecordForItemMode;

		bool beNeedSave = false;

		if (time > recordTime)
		{
			userData.TimeRecordForItemMode = time;
			beNeedSave = true;
		}

		if (killCount > recordKill)
		{
			userData.KillRecordForItemMode = killCount;
			beNeedSave = true;
		}

		// Save runs only when one of these two records has changed.
		if (beNeedSave)
		{
			userData.Save();
		}

		return isNewRecord;
	}

	public void ShareToWeiXin()
	{
		string content;
		if (currentMode == GameMode.Prop)
		{
			MtaUtil.ReportClickButtonEvent ("Share_FromPropItemMode");
			// Uses the stored records and the rate from the rank callback, not the figures from
			// this game.
			content = "我成功干掉" + UserDataManager.Instance.KillRecordForItemMode.ToString() + "敌人, 坚持了" + UserDataManager.Instance.TimeRecordForItemMode.ToString("#.##") + "s，超越了" + rate + "的战友";
		}
		else
		{
			MtaUtil.ReportClickButtonEvent ("Share_FromSurviveMode");
			content = "我在枪林弹雨中撑了" + UserDataManager.Instance.GetBestScore().ToString("#.##") + "s，超越了" + rate + "的战友"; 

		}

		Debug.LogWarning(content);
		WeiXinService.SendMessageToCircleWithURL(content, ProjectConfig.icon, string.Empty, string.Empty, RankShareURL());
	}

	public void Retry()
	{
		GameManager.Instance.RestartGame(GameMode.Survive);
		AdsManager.CloseBannerAds();
	}

	public void GoBack()
	{
		Application.LoadLevel("Menu");
		AdsManager.CloseBannerAds();
	}

	/// <summary>
	/// Builds the share link's query from the current mode's stored records plus rank and rate,
	/// then combines it with ProjectConfig.JumpShareLink. The "#.##" format drops trailing zeros,
	/// so 12.50 is sent as 12.5.
	/// </summary>
	private string RankShareURL() 
	{
		Dictionary<string, string> args = new Dictionary<string, string> ();
		if (currentMode == GameMode.Prop) 
		{
			args.Add ("m", "props");
			args.Add ("num", UserDataManager.Instance.KillRecordForItemMode.ToString());
			args.Add ("time", UserDataManager.Instance.TimeRecordForItemMode.ToString("#.##"));
		} 
		else 
		{
			args.Add ("m", "survival");
			args.Add ("time", UserDataManager.Instance.GetBestScore ().ToString("#.##") );
		}

		args.Add ("rank", userRank.ToString ());
		args.Add ("rate", rate);

		string host = ProjectConfig.JumpShareLink;

		return DORVARAUtils.MakeURLByParams (host, args);
	}

	public void GotoSetting()
	{
		AdsManager.CloseBannerAds();
		Application.LoadLevel("Settings");
	}
}
