/*
 * On Start, stretches the Background sprite so its texture fills the whole screen and moves it to
 * the centre of its parent. Each axis is scaled on its own, so the image's aspect ratio is not
 * kept.
 */
using UnityEngine;

namespace DORVARA.AdSDK
{
	/*
	 *   大图广告背景控制器，该脚本被挂载在广告根节点下子节点Background
	 */
	public class AdBackgroundController : MonoBehaviour {
		/// 当本物体和Camera处在同一个场景的时候，第一次执行该函数
		void Start () {
			ChangeBackGroudFrame();
		}

		/// 每帧调用该方法
		void Update () {

		}

		/// 通过Background的宽和高，及UnityEngine.Screen的宽和高，控制图片的居中、背景适应大小
		void ChangeBackGroudFrame ()
		{
			SpriteRenderer spriteRenderer = (gameObject.transform.GetComponent<SpriteRenderer> ());
			Sprite sprite  = spriteRenderer.sprite;
			Texture2D tempTexture = sprite.texture;
			int screenWidth = Screen.width;
			int screenHeight = Screen.height;
			int tempTexWidth = tempTexture.width;
			int tempTexHeight = tempTexture.height;
			//设置背景的宽高
			Vector3 tempScale = gameObject.transform.localScale;
			// This multiplies the existing scale. From scale 1, a 540x960 texture on a 1080x1920
			// screen gives 2 on both axes.
			tempScale.x = tempScale.x * ((float)screenWidth / tempTexWidth);
			tempScale.y = tempScale.y * ((float)screenHeight / tempTexHeight);
			gameObject.transform.localScale = tempScale;
			// 设置背景位置
			Vector3 tempPosition = gameObject.transform.localPosition;
			tempPosition.x = 0;
			tempPosition.y = 0;
			gameObject.transform.localPosition = tempPosition;

		}
	}
}
