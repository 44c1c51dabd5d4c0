/*
 * Default loader, which performs the request with the HTTP library's Request class. A GET sends
 * FinalUrl, so the parameters travel in the query string. Any other method packs the parameters
 * into a WWWForm as strings and uses the url-and-form constructor, so the method string itself is
 * not passed on. The library's success callback becomes LoadCompleted with Text, Data and Request
 * filled in, and its error callback becomes LoadError with the exception's message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using HTTP;

namespace DORVARA
{
    public class UniWebHttpLoader : HttpLoader
	{
        public UniWebHttpLoader(HttpRequest request)
            : base(request)
        {

        }

        private Request req;

        public override void Start()
		{
			string url = Request.FinalUrl;
			string method = Request.Method;
			IDictionary paramters = Request.Paramters;
            if (method.ToUpper().Equals(HttpRequest.GET))
            {
                req = new Request(method, url);               
            }
            else
            {
                WWWForm form = new WWWForm();
                // Requests other than GET need a parameter map; a null map throws here, and each
                // key and value is sent through ToString.
                foreach (DictionaryEntry de in paramters)
                {
                    form.AddField(de.Key.ToString(), de.Value.ToString());
                }
                req = new Request(url, form);
            }
            req.Send((response) =>
            {
                HttpResponse httpResponse = new HttpResponse();
                httpResponse.Text = response.Text;
                httpResponse.Data = response.Bytes;
                httpResponse.Request = Request;
                NotifyLoadCompleted(httpResponse);
            }, (ex) =>
            {
                NotifyLoadError(ex.Message, ex);
            });
		}	
		
	}
}
