/*
 * Fetches the big-ad list from the server and publishes it to the rest of the SDK. InitBigAdData
 * turns the SDK parameters into JSON, encrypts them when a key is set, and posts them as the
 * "data" field to BaseURL + "/ad/a/". On a response, CheckAdDataUpgrade decrypts the "ads" field
 * and builds one BigAdInfo per entry. The list is then stored here and on the BigAdInfoData
 * singleton before successAction runs. A failed request reaches only failAction.
 */
using DORVARA.AdSDK;
using MiniJSON;
using System;
using System.Collections.Generic;
using DORVARA;
using UnityEngine;

namespace DORVARA.AdSDK
{
    /// <summary>
    /// 廣告同步服務.
    /// </summary>
    public class BigAdService
    {
        /// <summary>
        /// AD SDK初始化資訊.
        /// </summary>
        private AdsSDKInfo _adsSDKInfo;
        /// <summary>
        /// 請求口的key
        /// </summary>
        private string _bigAdDataKey = "bigAdData";

        public BigAdService(AdsSDKInfo adsSDKInfo)
        {
            this._adsSDKInfo = adsSDKInfo;
        }

        /// <summary>
        /// Gets the big ad info list.
        /// </summary>
        /// <value>The big ad info list.</value>
        public List<BigAdInfo> BigAdInfoList { get; private set; }

        /// <summary>
        /// 打AD的Api，初始化獲取廣告資料.
        /// </summary>
        /// <param name="successAction">Success action.</param>
        /// <param name="failAction">Fail action.</param>
        public void InitBigAdData(Action<List<BigAdInfo>> successAction, Action<string> failAction)
        {
            #region 打api
            ////數據加密
            var dataString = MiniJSON.Json.Serialize(this._adsSDKInfo.Parameters);
            Debug.Log("dataString = " + dataString);
            // Encryption is skipped only when the key equals string.Empty; a null key still
            // reaches EncryptToBase64.
            if (this._adsSDKInfo.EncryptKey != string.Empty)
            {
                dataString = DORVARAUtils.EncryptToBase64(dataString, this._adsSDKInfo.EncryptKey);
            }
            Debug.Log("dataString encrypt = " + dataString);

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("data", dataString);
            HttpService request = new HttpService();
            request.Request(this._adsSDKInfo.BaseURL + "/ad/a/", param, "POST", respones =>
            {
                //接受的Json string
                var reponesData = respones.Text;
                var dict = Json.Deserialize(reponesData) as Dictionary<string, object>;
                // A response that is not a JSON object, or that has no "ads" key, gives an empty
                // list, not null.
                this.BigAdInfoList = this.CheckAdDataUpgrade(dict);

                BigAdInfoData adInfoData = BigAdInfoData.Inctance;
                adInfoData.BigAsInfoList = this.BigAdInfoList;
                // The list must be assigned before the index, because the CurrentAdIndex setter
                // reads BigAsInfoList.Count. With an empty list, 0 is kept and CurrentAdInfo
                // returns null.
                adInfoData.CurrentAdIndex = 0;
                Debug.Log(" AD SDK initialize success ");
                // The singleton is already updated here, so successAction can read
                // BigAdInfoData.Inctance.
                successAction.Invoke(this.BigAdInfoList);
            }, (msg, ex) =>
             {
                 Debug.LogWarning(" AD SDK Failed to initialize ");
                 failAction.Invoke(msg);
             });
            #endregion
        }

        /// <summary>
        /// Checks the ad data upgrade.
        /// </summary>
        /// <returns>The ad data upgrade.</returns>
        private List<BigAdInfo> CheckAdDataUpgrade(Dictionary<string, object> dict)
        {
            #region 解析數據
            var bigAdInfoList = new List<BigAdInfo>();
            if (dict != null && dict.ContainsKey("ads"))
            {
                // "ads" holds Base64 text, decrypted with EncryptKey, whose plain text must be a
                // JSON array.
                var deCryptData = DORVARAUtils.DecryptFromBase64(dict["ads"].ToString(), this._adsSDKInfo.EncryptKey); //加密的方式改變成一個key

                Debug.Log("deCryptData = " + deCryptData);
                var ads = Json.Deserialize(deCryptData) as List<object>; //反串列化成為一個List

                for (int i = 0; i < ads.Count; i++)
                {
                    // Each entry must be a JSON object with all five keys; a missing key throws
                    // inside the response callback.
                    var adInfoDict = ads[i] as Dictionary<string, object>;
                    BigAdInfo adInfo = new BigAdInfo();
                    adInfo.AdName = adInfoDict["ad_name"].ToString();
                    adInfo.AdDesc = adInfoDict["ad_desc"].ToString();
                    adInfo.Identifier = adInfoDict["ad_id"].ToString();
                    adInfo.AdImageUrl = adInfoDict["ad_pic_url"].ToString();
                    adInfo.ADJumpUrl = adInfoDict["ad_jump_url"].ToString();
                    adInfo.BaseUrl = this._adsSDKInfo.BaseURL;
                    // For example, a screen measured at 6.5 inches gets 2.jpg and one at 5.8 gets
                    // 1.jpg. The image URL is BaseUrl + ad_pic_url + this name.
                    adInfo.AdImageName = "1.jpg";
                    /// 6.1吋以上使用長型圖片比較好，減少放大的失真率.
                    if (DORVARAUtils.ScreenSizeWithInch() > 6)
                    {
                        adInfo.AdImageName = "2.jpg";
                    }
                    // This must come last, because the setter hashes the name with Identifier and
                    // may start a download built from BaseUrl, AdImageUrl and AdImageName.
                    adInfo.AdImageCacheName = adInfo.AdImageName;
                    bigAdInfoList.Add(adInfo);
                }
            }

            return bigAdInfoList;
            #endregion
        }
    }
}
