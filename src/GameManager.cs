/*
 * Runs one play session: Awake saves this object as the static Instance, reads the joystick
 * preference, and hides the player and the countdown panel. Start pauses the game and, in survive
 * mode, goes on to the guide and then the countdown. StartGame picks the mode, resumes time and
 * starts enemy generation, and also prop generation in prop mode. While isPlaying is true, Update
 * adds elapsed time to the score. Revives draw successive diamond costs from reviveCosts, and the
 * diamond label is redrawn after each diamond change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameManager : MonoBehaviour
{

		public GuidePanelController guidePanelController;

		/// <summary>
		/// Assigned in Awake, so Instance stays null until this component has woken.
		/// </summary>
		private static GameManager instance;

		public PropItemUpgradeSuccessPanelController upradeSuccessPanelController;

		public ChargeConfirmPanelController chargeConfirmPanelController;
	
		public VolumeController backgrounMusicController;

		public GameObject player;

		public GameObject moveJoystick;

		public float generateInterval = 10f;

		private int lastGeneratorIndex = 0;

		public bool debugMode = false;

		public WarningTipController warningTip;

		public bool isSurviveModel = true;

		public PrepareCountdownPanelController preparePanelController;

		public GameOverPanelController gameOverPanelController;

		public ReviveAlertPanelcontroller reviveAlertPanelController;

		public PausePanelController pausePanelController;

		public UILabel secondsLabel;

		public UILabel diamondsLabel;

		public GameObject loadingPanel;
		public bool isPlaying;

		private GameMode gameMode;

		/// <summary>
		/// Seconds of play, summed in Update from scaled frame time.
		/// </summary>
		ObscuredFloat score;
		public float startTime;

		private EasyJoystick joystick;

		int revivedCount = 0;

		/// <summary>
		/// Indexed by revivedCount: the first revive costs 20, the second 50 and the third 100;
		/// after three revives CanRevive returns false.
		/// </summary>
		private int[] reviveCosts = {20, 50, 100};

		ObscuredInt killCount = 0;

		private bool isUseJoy;

		public CameraShake cameraShake;

		void Awake() {
				isUseJoy = UserDataManager.Instance.IsUseJoy;
				instance = this;

				joystick = moveJoystick.GetComponent<EasyJoystick>();
				// The joystick is only usable when the stored preference asks for it.
				joystick.enable = isJoyControl;
				GameAdsManager.Init ();
				NotificationCenter.DefaultCenter.AddObserver(this, GlobalNotifications.DIAMOND_CHANGE);
				preparePanelController.gameObject.SetActive(false);
				player.gameObject.SetActive(false);
				AdsManager.CloseBannerAds();
		}

		void Start() {
				ShowDiamonds(UserDataManager.Instance.GetDiamonds());
				// Freezes time so nothing moves until the countdown path resumes play.
				PauseGame();
				if (isSurviveModel) {
					ShowStartGameCountDown();
				}
		}

		public bool isJoyControl {
				get { return isUseJoy; }
		}

		public void Continue() {
				 preparePanelController.ShowCountDown(true);
		}

		public void ShowStartGameCountDown() {
				PauseGame();
				// The panel and the player are only activated inside this callback, so they stay
				// hidden until ShowGuideIfNeeds runs it.
				guidePanelController.ShowGuideIfNeeds(instance.isJoyControl, () => {
						preparePanelController.gameObject.SetActive(true);
						player.gameObject.SetActive(true);
						preparePanelController.ShowCountDown(false);
				});
		}

		void Update() {
				if (isPlaying) {
						// If ads appear during play, the game is paused behind the pause panel.
						if (GameAdsManager.isShowingAds) {
								PauseGame();
								pausePanelController.Show();
						}
						// deltaTime is scaled, so at a timeScale of 0.9 the score grows by 0.9 per
						// real second.
						this.score = this.score + Time.deltaTime;

						secondsLabel.text = string.Format("{0:F}s", (float)score);
				}
		}

		public int GetKillCount() {
				return this.killCount;
		}

		public void IncreaseKillCount() {
				this.killCount++;
		}

		private float GetScore() {
				return this.score;
		}

		private void ShowDiamonds(int d) {
				diamondsLabel.text = d.ToString ();

		}

		/// <summary>
		/// Only stops scoring; time keeps running until PauseGame is called.
		/// </summary>
		public void NotifyPlayerDead() {
				isPlaying = false;
		}

		public void PauseGame() {
				Time.timeScale = 0;
				this.isPlaying = false;
				// Mirrors ResumeGame, which enables the joystick again only in joystick mode.
				if (isJoyControl) {
						this.joystick.enable = false;
				}

		}

		public void ResumeGame() {
				// Screens under 6 inches play at 90 percent speed; larger screens play at normal
				// speed.
				if (DORVARA.DORVARAUtils.ScreenSizeWithInch () < 6) {
						Time.timeScale = 0.9f;
				} else {
						Time.timeScale = 1;
				}
				Debug.Log ("timeScale:" + Time.timeScale);
				isPlaying = true;
				if (isJoyControl) {
						this.joystick.enable = true;
				}
				
		}

		public void StartPlayBackgroundMusic() {
				if (backgrounMusicController != null) {
						backgrounMusicController.StartPlay();
				}
		}

		public void StopPlayBackgroundMusic() {
				if (backgrounMusicController != null) {
						backgrounMusicController.StopPlay();
				}
		}

		public bool CanRevive() {
			return revivedCount < reviveCosts.Length;
		}

		public int GetReviveCost() {
			if (CanRevive()) {
				return reviveCosts[revivedCount];
			}
			else {
				// With no revives left, 0 is returned as the cost.
				Debug.LogError("cannot revive! more than:" + reviveCosts.Length);
				return 0;
			}
		}

		public void RevivePlayer() {
			if (CanAffordRevive()) {
				Player p = player.GetComponent<Player>();
				p.Revive ();
				p.EnterInvincibleMode ();
				Instance.ResumeGame ();
				// The cost is read before revivedCount is incremented, so the current tier is
				// charged. With 60 diamonds and one earlier revive, 50 is spent, 10 remain, and
				// the next revive would need 100.
				UserDataManager.Instance.AddDiamonds(-GetReviveCost());
				ShowDiamonds(UserDataManager.Instance.GetDiamonds());
				revivedCount ++;
			}	
			else {
				Debug.LogError("cannot revive");
			}
		}

		public void ShowLoading() {
		}

		public void CloseLoading() {
		}

		public void Clean() {
				DynamicObjectManager.shareInstance.CleanAllGameObjects ();
		}

		public void StartCountDown() {
				ShowStartGameCountDown ();
		}

		public void StartGame() {
				gameMode = isSurviveModel ? GameMode.Survive : GameMode.Prop;
				this.startTime = Time.time;
				Debug.Log("Game started with mode:" + this.gameMode);
				backgrounMusicController.StartPlay();
				ResumeGame ();
				EnemyGeneratorManager.shareInstance.StartGenerateEnemy ();
				if (!isSurviveModel) {
						PropGenerateManager.shareInstance.StartGenerateProps ();
				}
		}

		public void RestartGame(GameMode mode = GameMode.Survive) {
				// Reloading the scene resets every field, including revivedCount and the score.
				Application.LoadLevel(Application.loadedLevel);
		}

		public void ShowGameOver() {
				PauseGame ();
				backgrounMusicController.StopPlay();
				gameOverPanelController.ShowPanel (gameMode, GetScore ());
				GameAdsManager.GameOver ();
		}

		public bool CanAffordRevive() {
				if (CanRevive()) {
						// True only when a revive remains and the balance covers its cost.
						if (CanAffordDiamonds(reviveCosts[revivedCount])) {
								return true;
						}
						return false;
				}
				else {
						return false;
				}
		}

		public bool CanAffordDiamonds(int diamonds) {
				int d = UserDataManager.Instance.GetDiamonds ();
				// A balance equal to the cost counts as affordable.
				if (diamonds > d) {
						return false;
				}
				return true;
		}

		public void ShowReviveTip() {
				 
				Dictionary<string, string> dict = new Dictionary<string, string> ();
				dict ["time"] = this.GetScore ().ToString ();
				DORVARA.MtaUtil.TrackCustomKVEvent ("ShowRevive", dict);

				reviveAlertPanelController.ShowAlert ();
		}

		/// <summary>
		/// Runs on both focus loss and focus gain, but only pauses while play is active.
		/// </summary>
		void OnApplicationFocus(bool focusStatus) {
				if (isPlaying) {
						PauseGame ();
						pausePanelController.Show ();
				}
		}

		public void ShowWarningTip() {
				warningTip.Show ();
		}

		public static GameManager Instance {
				get {
						return instance;
				}
		}

		public void ShowUpgradeSuccess() {
			if (upradeSuccessPanelController != null) {
				upradeSuccessPanelController.ShowPanel();
			}
		}

		public void HideUpgradeSuccess() {
			if (upradeSuccessPanelController != null) {
				upradeSuccessPanelController.Hide();
			}
		}

		public void ShowChargeConfirm() {
				if (chargeConfirmPanelController != null) {
						chargeConfirmPanelController.Show(false);
				}
		}

		private void HandleDiamondChangeNotification() {
				ShowDiamonds(UserDataManager.Instance.GetDiamonds());
		}

		public void ShakeCamera(float delay = 0f) {
				StartCoroutine(DoShake(delay));
		}

		IEnumerator DoShake(float delay)
		{
				// WaitForSeconds counts scaled time, so while timeScale is 0 a positive delay does
				// not elapse until play resumes.
				yield return new WaitForSeconds(delay);
				StartCoroutine(cameraShake.Shake(0.25f));
		}
}
