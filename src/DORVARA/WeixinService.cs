/*
 * Sends WeChat shares, either text with a link or a screenshot, to a friend or to the circle
 * through a static Java class, and reports each attempt as an analytics event.
 * WeiXinCallbackManager is one component on the shared native object that holds a success callback
 * and a fail callback. Each public SendMessage method first stores the caller's pair there, or
 * nulls to drop a pair left from an earlier share; the screenshot senders leave the stored pair
 * untouched. Results then arrive at WeixinShareSuccess or WeixinShareFail by name. In the macOS
 * editor each send returns before any native call, so no result comes back.
 */
using System;
using UnityEngine;

public class WeiXinCallbackManager : MonoBehaviour {
    
    private static WeiXinCallbackManager instance = null;
    private System.Action SuccessCallBack;
    private System.Action<string> FailCallBack;
    
    /// <summary>
    /// Created lazily on first use by attaching to the shared native object. The field is static,
    /// so later calls reuse that one component.
    /// </summary>
    public static WeiXinCallbackManager SharedInstance { get {
            if (instance == null)
            {
                var gameObj =  NativeCodeExternalObject.GameObject;
                instance = NGUITools.AddMissingComponent<WeiXinCallbackManager>(gameObj);
            }
            return instance;
        } }

    public void UpdateCallBack(Action successCallBack, Action<string> failCallBack)
    {
        this.SuccessCallBack = successCallBack;
        this.FailCallBack = failCallBack;
    }

    /// <summary>
    /// Reached only by name and never called in this code. The success callback is cleared after it
    /// runs, but the fail callback stays until the next UpdateCallBack.
    /// </summary>
    void WeixinShareSuccess()
    {
        if (SuccessCallBack != null)
        {
            SuccessCallBack();
        }
        this.SuccessCallBack = null;
        DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareToWXSuccess");
    }

    /// <summary>
    /// Mirrors the success path: the error code string is passed to the fail callback, which is
    /// then cleared, leaving the success callback set.
    /// </summary>
    void WeixinShareFail(string errcode)
    {
        if (FailCallBack != null)
        {
            FailCallBack(errcode);
        }
        this.FailCallBack = null;
        DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareToWXFail");
    }
}

namespace DORVARA {
    public static class WeiXinService {

        private static System.Action<string> AppTokenCallBack;
        private static System.Action<string> AuthCodeCallBack;

        public static void SendMessageToFriendWithURL(string title, string imagePath, string text, string level, string url)
        {
            var callBack = WeiXinCallbackManager.SharedInstance;
            // Nulls clear any callbacks from an earlier share, so that share's late result cannot
            // fire them.
            callBack.UpdateCallBack(null, null);
            SendMessageToFriend_(title, imagePath, text, level, url);
        }
        
        public static void SendMessageToCircleWithURL(string title, string imagePath, string text, string level, string url){
			WeiXinCallbackManager callBack = WeiXinCallbackManager.SharedInstance;
			callBack.UpdateCallBack (null, null);
			SendMessageToCircle_(title, imagePath, text, level, url);
		}

        public static void SendMessageToFriend(string title, string imagePath, string text, string level)
        {
            var callBack = WeiXinCallbackManager.SharedInstance;
            callBack.UpdateCallBack(null, null);
            // Uses the configured default share link in place of a caller URL.
            SendMessageToFriend_(title, imagePath, text, level, Config.WeixinShareLink);
        }

        public static void SendMessageToCircle(string title, string imagePath, string text, string level)
        {
			WeiXinCallbackManager callBack = WeiXinCallbackManager.SharedInstance;
			callBack.UpdateCallBack (null, null);
			SendMessageToCircle_(title, imagePath, text, level, Config.WeixinShareLink);
		}
        
        public static void SendMessageToCircle(string title, string imagePath, string text, string level, string url, Action successAction, Action<string> failAction)
        {
			WeiXinCallbackManager callBack = WeiXinCallbackManager.SharedInstance;
			callBack.UpdateCallBack (successAction, failAction);
			SendMessageToCircle_(title, imagePath, text, level, url);
		}
        
        public static void SendMessageToFriend(string title, string imagePath, string text, string level, string url, Action successAction, Action<string> failAction)
        {
            var callBack = WeiXinCallbackManager.SharedInstance;
            callBack.UpdateCallBack(successAction, failAction);
            SendMessageToFriend_(title, imagePath, text, level, url);
        }

        public static void SendMessageToFriend_(string title, string imageName, string text, string level, string url){
            
            if(Application.platform == RuntimePlatform.OSXEditor){
                return;
            }

			// A level such as "3" becomes the file name "level3.png"; null or empty is passed on
			// unchanged.
			if(level != null && level != string.Empty){
				level = "level" + level + ".png";
			}
			
			// Only EntryPointNotFoundException is caught and reported, and other exceptions from
			// the Java call leave this method. The analytics event is sent only when the call
			// returned without throwing.
			try{
                AndroidJavaClass weixinService = new AndroidJavaClass("com.renlaro.service.WeixinService");
                // The last argument picks the target: "friend" here, "circle" in
                // SendMessageToCircle_.
                weixinService.CallStatic("sendMessage", title, imageName, text, level, url, "friend");

                DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareToWXFriend");
			}catch(System.EntryPointNotFoundException ex){
				MtaErrorReport("CallFromUnity_SendMessageToFriend not define, error:"+ ex);
			}
		}
		
        public static void SendMessageToCircle_(string title, string imageName, string text, string level, string url){
            
            if(Application.platform == RuntimePlatform.OSXEditor){
                return;
            }


			if(level != null && level != string.Empty){
				level = "level" + level + ".png";
			}
			
			try{
                AndroidJavaClass weixinService = new AndroidJavaClass("com.renlaro.service.WeixinService");
                weixinService.CallStatic("sendMessage", title, imageName, text, level, url, "circle");

                DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareToWXCircle");
			}catch(System.EntryPointNotFoundException ex){
				MtaErrorReport("CallFromUnity_SendMessageToCircle not define, error:"+ ex);
			}
		}
        
        #region share screenshot
        
        public static void SendScreenShotToFriend(){
            
            // Returns before capturing, so the editor gets no screenshot and no event.
            if(Application.platform == RuntimePlatform.OSXEditor){
                return;
            }
			
            // The native send happens inside the screenshot callback, once the capture has
            // produced the image string, which is passed on with a fixed thumbnail name.
            DORVARAUtils.ScreenShot((string image) => { 
                try{
					string thumb = "share_thumb.png";
					Debug.Log("BEFORE:share to screenshot to friend");
					AndroidJavaClass weixinService = new AndroidJavaClass("com.renlaro.service.WeixinService");
					weixinService.CallStatic("sendImage", image, thumb, "friend");
					Debug.Log("AFTER:share to screenshot to friend");
					
					DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareScreenToWXFriend");
				}catch(System.EntryPointNotFoundException ex){
					Debug.LogError(ex);
					MtaErrorReport("CallFromUnity_SendScreenShotToFriend not define, error:"+ ex);
				}
			});
		}
		
		public static void SendScreenShotToCircle(){
            
            if(Application.platform == RuntimePlatform.OSXEditor){
                return;
            }

            // Same as SendScreenShotToFriend except for the "circle" target and its event names.
            DORVARAUtils.ScreenShot((string image)=>{
				try{
					string thumb = "share_thumb.png";				
					Debug.Log("BEFORE:share to screenshot to circle");
					AndroidJavaClass weixinService = new AndroidJavaClass("com.renlaro.service.WeixinService");
					weixinService.CallStatic("sendImage", image, thumb, "circle");
					Debug.Log("AFTER:share to screenshot to circle");
					
					DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareScreenToWXCircle");
				}catch(System.EntryPointNotFoundException ex){
					Debug.LogError(ex);
					MtaErrorReport("CallFromUnity_SendScreenShotToCircle not define, error:"+ ex);
				}				
            });
		}
        #endregion share screenshot

        /// <summary>
        /// Forwards the message to MtaUtil's error report; every catch block in this class uses it.
        /// </summary>
        public static void MtaErrorReport(string msg){
			DORVARA.MtaUtil.ReportError(msg);
		}
	}
}
