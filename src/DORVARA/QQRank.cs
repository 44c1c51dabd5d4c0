/*
 * Fetches the QQ user's friend ranking from the game server and shares screenshots to QZone
 * through an Android Java class. GetFriendRank stores the callbacks, user id and score in static
 * fields, registers a login handler with QQCallbackManager and starts a QQ login. On login the
 * handler posts the openid and access token with the id and score to the rank endpoint and hands
 * the reply to parseRankData, which builds a QQRank, marks the user's own entry and reports
 * through the stored callbacks. In the Windows editor the login is skipped with a built-in login
 * JSON and the rank is parsed from the qqrankmock resource.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

namespace DORVARA
{		
	/// <summary>
	/// myRankItem stays null when the user's openid is not in the list, and rankList stays null
	/// until the first addItem.
	/// </summary>
	public class QQRank {

		public QQRankItem myRankItem;

		public ArrayList rankList;

		public QQRank ()
		{
		}

		public void addItem(QQRankItem item) {
			if (rankList == null) {
				rankList = new ArrayList();
			}

			rankList.Add(item);
		}
	}

	public class QQRankItem {
		public string openId;
		public long rank;
		public decimal golds;
		public string image;
		public string nickName;
		public bool IsMe { get; set; }

		public QQRankItem ()
		{
		}
	}
	
	public static class QQService
	{

		/// <summary>
		/// Loads the Java class only once; every device path in this class calls it before using
		/// jc.
		/// </summary>
		public static void init() {
			if (!isInit) {
				jc = new AndroidJavaClass("com.renlaro.service.TencentService");
				isInit = true;
			}
		}

		public static bool HasLogin()
		{
            if (Application.platform != RuntimePlatform.WindowsEditor) {
				init();
				bool has = jc.CallStatic<bool>("Unity_isQQLogined");
				return has;
			}

			// Never queries QQ in the Windows editor, so it always reports no login there.
			return false;	
		}

		static bool isInit = false;
		static System.Action<QQRank> successCallBack;
		static System.Action<string > failCallBack;
		/// <summary>
		/// UUID and score are posted with the next rank request; GetFriendRank sets them.
		/// </summary>
		static string UUID = string.Empty;
		static string score = "0";
		static AndroidJavaClass jc;
        static AndroidJavaClass tencentServiceJC;
        static System.Action<string> fq;

		/// <summary>
		/// A fresh handler is built on each read; it reads UUID and score when it runs, not when it
		/// is built.
		/// </summary>
		static System.Action<string> LoginCallBack {
            get {
                return (userInfoJsonString) => {
                    Debug.Log("====qq login info received");
                    IDictionary userInfoDic = (IDictionary)MiniJSON.Json.Deserialize(userInfoJsonString);
                    string myOpenId = (string)userInfoDic["openid"];
                    HttpService httpService = new HttpService();
                    Dictionary<string, string> options = new Dictionary<string, string>();
                    options.Add("uid", QQService.UUID);
                    options.Add("golds", QQService.score);
                    options.Add("locale", Config.Locale);
                    options.Add("oauth_consumer_key", DORVARA.Config.OpenQQAppId);
                    options.Add("openid", myOpenId);
                    options.Add("access_token", (string)userInfoDic["access_token"]);
                    options.Add("api_name", "get_app_friends");
					// The mock text is loaded before the request so that both response paths can
					// use it in the editor.
					string mockResponseText = string.Empty;
					if (Application.platform == RuntimePlatform.WindowsEditor) {
						mockResponseText = ((TextAsset)Resources.Load("qqrankmock")).text;
					}
                    // In the editor the server's reply is ignored and the mock is parsed even when
                    // the request fails, so editor runs take the parse path either way.
                    httpService.Request(DORVARA.Config.ServerName + "/penguin/rank/", options, "POST", response => {
						if (Application.platform != RuntimePlatform.WindowsEditor)
						{
                        	parseRankData(response.Text, myOpenId);
						}
						else
						{
							parseRankData(mockResponseText, myOpenId);
						}
                    }, (string msg, Exception ex) => {
                        string failMsg = "get friend rank fail:" + msg;
                        DORVARA.MtaUtil.ReportError(failMsg);
						// On device a failed request is reported to analytics and then passed to
						// the caller's fail callback.
						if (Application.platform != RuntimePlatform.WindowsEditor)
						{
	                        if (failCallBack != null) {
	                            failCallBack(failMsg);
	                        }
						}
						else
						{
							parseRankData(mockResponseText, myOpenId);
						}
                    });
                };
            }
		}
		
		/// <summary>
		/// Each call replaces the stored callbacks, so only the latest request's callbacks fire.
		/// </summary>
		public static void GetFriendRank(string userIdentifier, string rankScore, System.Action<QQRank> successAction, System.Action<string> failAction)
		{
			successCallBack = successAction;
			failCallBack = failAction;
			UUID = userIdentifier;
			score = rankScore;
            if (Application.platform != RuntimePlatform.WindowsEditor) {
				init();
                QQCallbackManager callbackManager = QQCallbackManager.SharedInstance;
                // failAction goes straight to the login manager, so a login failure reaches the
                // caller without passing through failCallBack.
                callbackManager.UpdateCallBack(LoginCallBack, failAction);
                jc.CallStatic("Unity_QQLogin");
                DORVARA.MtaUtil.MtaSimpleTimerEventReport("GetQQRank");
			} else {
				LoginCallBack("{\"ret\":0,\"pay_token\":\"PAY_TOKEN\",\"pf\":\"desktop_m_qq-10000144-android-2002-\",\"openid\":\"OPEN_ID\",\"expires_in\":7776000,\"pfkey\":\"PF_KEY\",\"msg\":\"\",\"access_token\":\"ACCESS_TOKEN\"}");
			}
		}

        /// <summary>
        /// The share callbacks are registered before the screenshot is taken; in the Windows editor
        /// nothing is shared and neither callback runs.
        /// </summary>
        public static void ShareScreenShotToQZone(string title, string description, System.Action<string> successCallBack, System.Action<string> failCallBack) {
            QQCallbackManager callbackManager = QQCallbackManager.SharedInstance;
            callbackManager.UpdateShareCallBack(successCallBack,failCallBack);
            ShareScreenShotToQZone(title, description);
        }

        public static void ShareScreenShotToQZone(string title, string description) {
            if (Application.platform != RuntimePlatform.WindowsEditor) {
				init();
                // The Java call runs inside the screenshot callback with the image value it
                // yields; an EntryPointNotFoundException is reported and logged instead of thrown.
                DORVARAUtils.ScreenShot((string image) => {
					try {
	                    jc.CallStatic("Unity_shareToQzone", image, title, description, DORVARA.Config.QZoneShareLink);
                        DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareToQzone");
					} catch (EntryPointNotFoundException e) {
						DORVARA.MtaUtil.ReportError(e.ToString());						
						Debug.LogError("call share to qzone error:" + e);
					}
                });
            }
        }
		
		public static void parseRankData(string data, string myOpenId)
		{
			try {
                IDictionary result = (IDictionary)MiniJSON.Json.Deserialize(data);
                IList items = (IList)result["items"];
                if (items != null) {
                    QQRank qqRank = new QQRank();
					int rank = 0;
                    foreach (IDictionary item in items) {
                        rank++;
                        QQRankItem qqRankItem = new QQRankItem();
                        qqRankItem.openId = (string)item["openid"];
                        // The casts expect rank to deserialize as a long and gold as a string, so
                        // "1200" becomes 1200m.
                        qqRankItem.rank = (long)item["rank"];
                        qqRankItem.golds = System.Convert.ToDecimal((string)item["gold"]);
                        qqRankItem.image = (string)item["figureurl_2"];
                        qqRankItem.nickName = (string)item["nickname"];
                        // A null myOpenId throws here and lands in the catch below; an entry with
                        // no openid simply doesn't match.
                        if (myOpenId.Equals(qqRankItem.openId)) {
                            qqRankItem.IsMe = true;
                            qqRank.myRankItem = qqRankItem;
                        }
                        qqRank.addItem(qqRankItem);
                    }

                    if (successCallBack != null) {
                        successCallBack(qqRank);
                    }

                } else {
                    // A reply with no items list is reported as an empty rank.
                    if (failCallBack != null) {
                        failCallBack("Empty rank.");
                    }
                }
            } catch (NullReferenceException) {
                string failMsg = "decode friend rank error with data:" + data;
                DORVARA.MtaUtil.ReportError(failMsg);
                if (failCallBack != null) {
                    failCallBack(failMsg);
                }
            }	
		}
	}
}
