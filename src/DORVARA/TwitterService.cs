/*
 * Shares a title and image to Twitter through a static Java class, and defers the share until
 * sign-in when the user is not yet logged in. A pending share is parked in the static shareType,
 * title and image fields, and LoginSuccessed replays it once the native side reports sign-in. Post
 * results come back through TwitterCallbackManager to OnPostFinished or OnPostFailed, which each
 * run and clear one stored callback.
 */
using System.Collections;
using UnityEngine;

namespace DORVARA{
	/// <summary>
	/// Receives the Twitter Java class's answers by name and hands them to TwitterService.
	/// </summary>
	public class TwitterCallbackManager : MonoBehaviour {
		void LoginSuccessed(string msg){ TwitterService.LoginSuccessed(msg); }
		void OnPostFinished(string msg){ TwitterService.OnPostFinished(msg); }
		void OnPostFailed(string error){ TwitterService.OnPostFailed(error); }
	}

	public static class TwitterService {

		public static bool isInitedTwitter = false;

        public enum ShareType
        {
            ScreenShot,
            Normal,
            None
        }

		public static ShareType shareType = ShareType.None;
		public static string postScreenShotOnLoginTitle;
		public static string postNormalImageName;
		
        static System.Action _successAction;
        static System.Action<string> _failAction;


		public static void InitTwitter(){
			isInitedTwitter = true;
		}

		/// <summary>
		/// Each call first makes sure the callback receiver is on the shared native object, so
		/// answers have somewhere to arrive, then returns a fresh class handle.
		/// </summary>
		static AndroidJavaClass Native(){
			NGUITools.AddMissingComponent<TwitterCallbackManager>(NativeCodeExternalObject.GameObject);
			return new AndroidJavaClass("com.renlaro.service.TwitterService");
		}

		/// <summary>
		/// While not signed in, the share waits in the three fields above and sign-in starts.
		/// </summary>
		static bool WaitForLogin(ShareType type, string title, string imageName){
			if(Native().CallStatic<bool>("Unity_isTwitterLogined")){
				return false;
			}
			shareType = type;
			postScreenShotOnLoginTitle = title;
			postNormalImageName = imageName;
			Native().CallStatic("Unity_twitterLogin");
			return true;
		}

		public static void SendScreentShot(string title){
			if(!WaitForLogin(ShareType.ScreenShot, title, null)){
				// The lambda captures the title, so the post still uses it after LoginSuccessed
				// has cleared the pending field.
				DORVARAUtils.ScreenShot((string image) => { PostImage(title, image); });
			}
		}

		public static void SendShare(string title, string imageName){
			if(!WaitForLogin(ShareType.Normal, title, imageName)){
				PostImage(title, imageName);
			}
		}

		public static void PostImage(string title, string imagePath){
			Native().CallStatic("Unity_postImage", title, imagePath);
		}

		public static void SendShare(string title, string imageName, System.Action successAction, System.Action<string> failAction){
            // Only one pair is held. A second share before the first result overwrites it, and the
            // plain overloads leave any earlier pair in place.
            _successAction = successAction;
            _failAction = failAction;
            SendShare(title, imageName);
        }

		public static void LoginSuccessed(string msg){
			Debug.Log("====twitter logined.");
			// By now the login check in WaitForLogin passes, so the replayed call posts at once
			// instead of waiting again. The fields are cleared after it so that the next share
			// starts from None.
			if(shareType == ShareType.ScreenShot){
				SendScreentShot(postScreenShotOnLoginTitle);
				postScreenShotOnLoginTitle = null;
				shareType = ShareType.None;
			}else if(shareType == ShareType.Normal){
				SendShare(postScreenShotOnLoginTitle, postNormalImageName);
				postScreenShotOnLoginTitle = null;
				postNormalImageName = null;
				shareType = ShareType.None;
			}
		}

		public static void TipsShareSuccess(){
			Hashtable args = new Hashtable ();
		}
		
		public static void TipsShareFailed(){
			Hashtable args = new Hashtable ();
		}	
		
		public static void OnPostFinished(object obj){
			TipsShareSuccess();
            if (_successAction != null)
            {
                _successAction();
                _successAction = null;
            }
		}

		public static void OnPostFailed(string error){
			TipsShareFailed();
            Debug.LogWarning("share failed:" + error);
            if (_failAction != null)
            {
                _failAction(error);
                _failAction = null;
            }
		}
	}
}
