/*
 * Shows a full-screen picture ad over the game and handles taps on it. InitAd takes the current ad
 * from BigAdInfoData, loads its cached image into the adImage sprite and fits it to the screen,
 * relying on Start having fetched the renderer. OnGUI then lays invisible buttons over the screen
 * for close, download and background taps. Closing or tapping the ad refreshes BigAdInfoData and
 * reruns InitAd, which hides the view when no ad or image is ready.
 */
using UnityEngine;

namespace DORVARA.AdSDK
{
	/*
	 *   大图广告显示控制器，该脚本被挂载在广告根节点下
	 */
	public class AdShowController : MonoBehaviour {
		/// 广告图片
		public GameObject adImage;
		/// 广告相机
		public Camera adCamera;
		/// 按钮图片
		public Texture buttonImg;
		/// 广告中测试物体
		public GameObject testObject;

		public bool IsFullScreenAd {
			get { return _isFullScreenAd; }
			set { _isFullScreenAd = value; }
		}

		/// 第一次执行该函数
		void Start ()
		{
			// Half the screen height in units of 100 pixels, e.g. 9.6 for 1920. One world unit
			// then spans 100 screen pixels, which matches the default 100 pixels per unit of
			// Sprite.Create, so sprite scale 1 shows the texture at pixel size.
			adCamera.orthographicSize = Mathf.Floor (Screen.height) / 2 / 100;
			_spriteRenderer = (adImage.transform.GetComponent<SpriteRenderer> ());
			NotificationCenter.DefaultCenter.AddObserver (this, NotificationManager.Notification_ShowTableScreenAd);

			// Unless InitAd has already succeeded, the view starts hidden until ShowTableScreenAd
			// loads an ad.
			if (!_isLoadedInit) {
				gameObject.SetActive (false);
				Debug.LogWarning(" AD SDK - adInfo Data is not init, the hidden advertising view ");
			}
		}


		void Update ()
		{

		}

		/// 显示开机大图广告
		public void ShowTableScreenAd ()
		{
			if (_isLoadedInit) {
				Debug.Log(" AD SDK table Screen is show ");
				gameObject.SetActive (true);
				return;
			}

			if (InitAd ()) {
				Debug.Log(" AD SDK table Screen is show ");
				gameObject.SetActive (true);
			}
		}

		/*
			*   制作一个掩膜， 将游戏画面遮盖，然后绘制按钮和大图广告
			*   掩膜作为广告的背景
		*/
		void OnGUI ()
		{
		
			GUI.depth = 0;
		
			// Buttons handled earlier in OnGUI take the click first. The close button therefore
			// wins over the ad image, which wins over the full-screen background button.
			if (GUI.Button (new Rect (Screen.width - 70, 24, 80, 80), buttonImg, GUIStyle.none)) {
				CloseAdRefresh ();
				gameObject.SetActive (false);
				Debug.Log(" AD_SDK - close the AD ");
			}
		
			GUI.BeginGroup (new Rect (0f, 0f, (float)Screen.width, (float)Screen.height));
			// The hit area is the sprite's pixel size times _imgScale, centred like the sprite,
			// e.g. 960x1920 for a 500x1000 image scaled 1.92. The view is not deactivated here and
			// stays visible only if InitAd loads a next ad.
			if (GUI.Button (new Rect { size = new Vector2 (_imgRectX * _imgScale, _imgRectY * _imgScale), center = new Vector2 (Mathf.Floor (Screen.width) / 2, Mathf.Floor (Screen.height) / 2) }, string.Empty, GUIStyle.none)) {
				AdSdkUtil.AdDownload (_bigadInfo.ADJumpUrl, _bigadInfo.AdName);
				CloseAdRefresh ();
				Debug.Log(" AD_SDK - Pop-up url and close the AD ");
			}
		
			if (GUI.Button (new Rect (0f, 0f, (float)Screen.width, (float)Screen.height), string.Empty, GUIStyle.none)) {
				testObject.SetActive (!testObject.activeSelf);
				// Clears Unity's input state for the frame so the game underneath does not also
				// act on the backdrop click.
				Input.ResetInputAxes ();
				Debug.Log(" AD_SDK - Click background ");
			}
			GUI.EndGroup ();
		}

		/// 重新刷新广告对象数据
		void CloseAdRefresh ()
		{
			BigAdInfoData adInfoData = BigAdInfoData.Inctance;
			adInfoData.refreshAdInfo ();
			NotificationCenter.DefaultCenter.PostNotification (this, NotificationManager.Notification_CloseTableScreen);
			// Reloads from whatever BigAdInfoData now reports as current. If nothing is ready,
			// InitAd hides the view.
			InitAd ();
		}
	

		/// 初始化大图广告对象
		public bool InitAd ()
		{
			if (_isFullScreenAd) {
				BigAdInfoData adInfoData = BigAdInfoData.Inctance;
				_bigadInfo = adInfoData.CurrentAdInfo ();

				if (_bigadInfo == null) {
					gameObject.SetActive (false);
					Debug.LogWarning(" AD SDK - adInfo Data is null, the hidden advertising view ");
					_isLoadedInit = false;
					return false;
				}
		
				if (!DORVARAImageFileService.imgExists (_bigadInfo.AdImageCacheName)) {
					gameObject.SetActive (false);
					Debug.LogWarning(" AD SDK - Image is not loaded, cannot display ");
					_isLoadedInit = false;
					return false;
				}

				Texture2D tempTexture = DORVARAImageFileService.ReadImage (_bigadInfo.AdImageCacheName);
				Rect tempRect = new Rect (0, 0, tempTexture.width, tempTexture.height);
				Vector2 tempPivot = new Vector2 (0.5f, 0.5f);
				_spriteRenderer.sprite = Sprite.Create (tempTexture, tempRect, tempPivot);
				adImage.transform.localScale = SetTheImageProprotion ();

				// OnGUI sizes the ad's tap area from these values and _imgScale.
				_imgRectX = _spriteRenderer.sprite.rect.size.x;
				_imgRectY = _spriteRenderer.sprite.rect.size.y;
				_isLoadedInit = true;
				return true;
			}
			_isLoadedInit = false;
			return false;
		}


		/// 设定广告现实比例
		Vector3 SetTheImageProprotion ()
		{
			// Starting from Vector3.one rather than the current scale lets each new ad be scaled
			// afresh instead of compounding the previous factor.
			Vector3 localScale = Vector3.one;
		
			// 按屏幕尺寸缩放图片，填充屏幕
			Texture2D tempTexture = (_spriteRenderer.sprite.texture);
			int tempTextureWidth = tempTexture.width;
			int tempTextureHeight = tempTexture.height;
			int screenWidth = Screen.width;
			int screenHeight = Screen.height;
			float xScale = Mathf.Floor (screenWidth) / Mathf.Floor (tempTextureWidth);
			float yScale = Mathf.Floor (screenHeight) / Mathf.Floor (tempTextureHeight);
			float scaleRate = Mathf.Floor (tempTextureWidth) / Mathf.Floor (tempTextureHeight);
			var scaleWidth = screenWidth;
			var imageHeight = Mathf.FloorToInt (scaleWidth / scaleRate);
			float widthScale = localScale.x * xScale;
			if (imageHeight > screenHeight) {
				// 大于屏幕，高度修真宽高比
				widthScale = localScale.y * yScale;
				imageHeight = screenHeight;
				scaleWidth = Mathf.FloorToInt (imageHeight / scaleRate);
				Debug.Log("AD_SDK - ad image rate is versa = true ");
			}
		
			Debug.Log("AD_SDK - ad image widthScale = " + widthScale);
			localScale.x = widthScale;
			localScale.y = widthScale;
			_imgScale = widthScale;
			return localScale;
		}
	
		/// 该节点的广告贴图渲染器
		private SpriteRenderer _spriteRenderer;
		/// 图片矩阵-X的值
		float _imgRectX;
		/// 图片矩阵-Y的值
		float _imgRectY;
		/// 图片比例
		float _imgScale;
		/// 广告信息
		BigAdInfo _bigadInfo;
		/// 是否初始化完成
		bool _isLoadedInit;
		/// 是否为全屏广告
		private bool _isFullScreenAd = true;

	}
}
