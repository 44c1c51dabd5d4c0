/*
 * Posts a score to the server's custom rank endpoint, then hands the returned rank and rate to one
 * callback or an error string to another.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using DORVARA;
using UnityEngine;
using MiniJSON;

public class RankService
{
    public RankService()
    {
    }
    
    public void RequestRank(string userIdentifier, float score, string regKey, string rankName, System.Action<long, string> succCallback, System.Action<string> errorCallback)
    {
        string url = Config.ServerName + "/custom_rank/";
        
        var service = new HttpService();
        IDictionary data = new Dictionary<string, object>();
        data["reg_key"] = regKey;
        data["app_id"] =Config.GetBundleId();
        data["rank_name"]=rankName;
        data["user_id"] = userIdentifier;
        data["rank_score"]=score;
        data["rank_reverse"]=0;
        Debug.LogWarning("score:"+score);
        service.Request(url, data, "POST", (resp) => {
            IDictionary tdic = (IDictionary)Json.Deserialize(resp.Text);
            try{
                // MiniJSON returns integers as long, hence the casts. A null parse result or a
                // missing code key throws NullReferenceException, which reaches errorCallback,
                // while a nonzero code calls neither callback.
                if((long)tdic["code"] == 0 && succCallback != null){
                    succCallback((long)tdic["rank"], (string)tdic["rate"]);
                }
            }catch(NullReferenceException ne){
                if(errorCallback != null){
                    errorCallback(ne.ToString());
                }
            }
        }, (msg, exp) => {
            // Transport failures pass on only the message string.
            if(errorCallback != null){
                errorCallback(msg);
            }
        });
        
    }
}
