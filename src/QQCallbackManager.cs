/*
 * Receives QQ login, invite and QZone share results as messages on a GameObject created on first
 * use, and forwards login and share results to callbacks registered beforehand. Each login or
 * share result calls one callback of its pair and then clears both, so a registration serves a
 * single result, and each is reported as an analytics timer event. Invite results are only logged.
 */
using UnityEngine;
using System;

public class QQCallbackManager : MonoBehaviour {
	
	private static QQCallbackManager instance;
	

    public static QQCallbackManager SharedInstance {

		get {
			// Unity's null check also treats a destroyed instance as null, so an access after its
			// GameObject is destroyed creates a new one.
			if (instance == null) {
				GameObject go = new GameObject("ExternalQQService");
				instance = go.AddComponent<QQCallbackManager>();
			}
			return instance;
		}
	}
	
	System.Action<string> SuccessCallBack;
	System.Action<string> FailCallBack;

    System.Action<string> ShareSuccessCallBack;
    System.Action<string> ShareFailCallBack;
	
	/// <summary>
	/// Replaces any pending login pair; the previous callbacks are dropped without being called.
	/// </summary>
	public void UpdateCallBack(System.Action<string> successCallBack, System.Action<string> failCallBack)
	{
		this.SuccessCallBack = successCallBack;
		this.FailCallBack = failCallBack;
	}

    public void UpdateShareCallBack(System.Action<string> successCallBack, System.Action<string> failCallBack)
    {
        this.ShareSuccessCallBack = successCallBack;
        this.ShareFailCallBack = failCallBack;
    }
	
	private void LoginSuccess(string userInfoJsonString) {
		if (this.SuccessCallBack != null) {
			this.SuccessCallBack(userInfoJsonString);
		}
		// Cleared after the call, so a pair registered from inside the callback would be wiped
		// here.
		SuccessCallBack = null;
		FailCallBack = null;
        DORVARA.MtaUtil.MtaSimpleTimerEventReport("QQLoginSuccess");
	}
	
	private void LoginFail(string msg) {
		Debug.LogWarning("===login fail:" + msg);
		if (this.FailCallBack != null) {
			this.FailCallBack(msg);
		}
		FailCallBack = null;
		SuccessCallBack = null;
        DORVARA.MtaUtil.MtaSimpleTimerEventReport("QQLoginFail");
	}

	private void InviteSuccess(string inviteInfoJsonString) {
		Debug.Log("===invite success:");
	}

	private void InviteFail(string errcode) {
		Debug.LogWarning("===invite fail:" + errcode);
	}

    private void ShareToZoneSuccess(string msg)
    {
		Debug.Log("===share to qzone success:" + msg);
        if (this.ShareSuccessCallBack != null) {
			this.ShareSuccessCallBack(msg);
		}
		ShareSuccessCallBack = null;
		ShareFailCallBack = null;
        DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareToZoneSuccess");
    }
    
    private void ShareToZoneFail(string msg)
    {
		Debug.LogWarning("===share to qzone fail:" + msg);
        if (this.ShareFailCallBack != null) {
			this.ShareFailCallBack(msg);
		}
		ShareFailCallBack = null;
		ShareSuccessCallBack = null;			
        DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareToZoneFail");
    }
}
