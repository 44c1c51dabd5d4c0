/*
 * When full-screen mode is on, Start loads a fixed image file into this node's SpriteRenderer and
 * scales it evenly so the whole image fits on screen, storing the factor in SpriteTextureScale.
 * Start must fetch the renderer before InitAd, because the scaling reads the sprite back from it.
 */
using UnityEngine;

namespace DORVARA.AdSDK
{
	/*
	 *   大图广告图片控制器，该脚本被挂载在广告根节点下子节点AdImage
	 */
	public class AdImageController : MonoBehaviour {

		public bool IsFullScreenAd {
			get { return _isFullScreenAd; }
			set { _isFullScreenAd = value; }
		}

		public float SpriteTextureScale {
			get { return _spriteTextureScale; }
			set { _spriteTextureScale = value; }
		}

		/// 在本物体和Camera处在同一个场景的时候，第一次执行该函数
		void Start () {
			_spriteRenderer = (gameObject.transform.GetComponent<SpriteRenderer> ());
			InitAd();
		}

		/// 在本物体被创建后，每帧调用该方法
		void Update () {

		}

		/*
		 *   初始化广告图片
		*/
		void InitAd ()
		{
			// Setting IsFullScreenAd to false before Start skips loading, so the sprite and scale
			// stay as the scene set them.
			if( _isFullScreenAd ){
				Texture2D tempTexture = DORVARAImageFileService.ReadImage( "meinv2.jpg" );
				Rect tempRect = new Rect ( 0, 0, tempTexture.width, tempTexture.height );
				Vector2 tempPivot = new Vector2(0.5f, 0.5f);
				_spriteRenderer.sprite = Sprite.Create(tempTexture, tempRect, tempPivot);
				gameObject.transform.localScale = SetTheImageProprotion ();
			}


		}
		
		
		/*
		 *   设定广告现实比例
		*/
		Vector3 SetTheImageProprotion ()
		{
			Vector3 localScale =   gameObject.transform.localScale;
			
			// 按屏幕尺寸缩放图片，填充屏幕
			Texture2D tempTexture = (_spriteRenderer.sprite.texture);
			int tempTextureWidth = tempTexture.width;
			int tempTextureHeight = tempTexture.height;
			int screenWidth = Screen.width;
			int screenHeight = Screen.height;
			// Fits to the width unless that overflows the height. Example: a 500x1000 texture on a
			// 1080x1920 screen gives scaleRate 0.5 and imageHeight 2160, above 1920, so the height
			// factor 1.92 is used instead of 2.16.
			float xScale = Mathf.Floor(screenWidth) / Mathf.Floor(tempTextureWidth);
			float yScale = Mathf.Floor(screenHeight) / Mathf.Floor(tempTextureHeight);
			float scaleRate = Mathf.Floor(tempTextureWidth) / Mathf.Floor(tempTextureHeight);
			var scaleWidth = screenWidth;
			var imageHeight = Mathf.FloorToInt(scaleWidth / scaleRate);
			float widthScale = localScale.x * xScale;
			if (imageHeight > screenHeight)
			{
				// 大于屏幕，高度修真宽高比
				widthScale = localScale.y * yScale;
				imageHeight = screenHeight;
				scaleWidth = Mathf.FloorToInt(imageHeight / scaleRate);
				Debug.Log("AD_SDK - ad image rate is versa = true ");
			}
			
			Debug.Log("AD_SDK - ad image widthScale = " + widthScale );
			// Using one factor on x and y keeps the aspect ratio. It multiplies the current scale,
			// so repeated calls would compound.
			localScale.x = widthScale;
			localScale.y = widthScale;
			_spriteTextureScale = widthScale;
			return localScale;
		}
		
		/// 该节点的广告贴图渲染器
		private SpriteRenderer _spriteRenderer;
		/// 当前广告图片名称
		string _currentAdImageName;
		/// 下一张广告图片名
		string _nextAdImageName;
		/// 用于广告现实比例
		private float _spriteTextureScale;
		/// 是否是全屏大图广告
		private bool _isFullScreenAd = true;

	}
}
