/*
 * Sets or removes a tag string and logs the device out through a static Java class, with one
 * short-lived handle per call. Each method logs first, then skips the native work in the macOS
 * editor.
 */
using UnityEngine;

namespace DORVARA {
public static class XinGeService {

		public static void SetTag(string tag){
			Debug.Log ("set tag in Unity:"+ tag);
			if(Application.platform == RuntimePlatform.OSXEditor){
				return;
			}
			
			// The handle is disposed when the statement ends. Its creation sits outside the try,
			// so only a failing CallStatic is caught and logged as a warning.
			using (AndroidJavaClass xinGeService = new AndroidJavaClass("com.renlaro.service.XinGeService"))
			try{
				xinGeService.CallStatic("setTag",new object[]{tag});
			}catch(System.Exception e){
				Debug.LogWarning("com.renlaro.service.XinGeService:"+e.ToString());
			}
		}
	
		public static void DelTag(string tag){
			Debug.Log ("del tag in Unity:"+ tag);
			if(Application.platform == RuntimePlatform.OSXEditor){
				return;
			}
			using (AndroidJavaClass xinGeService = new AndroidJavaClass("com.renlaro.service.XinGeService"))
			try{
				xinGeService.CallStatic("delTag",new object[]{tag});
			}catch(System.Exception e){
				Debug.LogWarning("com.renlaro.service.XinGeService:"+e.ToString());
			}
		}
		
		public static void LogoutDevice(){
			Debug.Log ("logout device in Unity");
			if(Application.platform == RuntimePlatform.OSXEditor){
				return;
			}
			using (AndroidJavaClass xinGeService = new AndroidJavaClass("com.renlaro.service.XinGeService"))
			try{
				xinGeService.CallStatic("logoutDevice");
			}catch(System.Exception e){
				Debug.LogWarning("com.renlaro.service.XinGeService:"+e.ToString());
			}
		}
	}
}
