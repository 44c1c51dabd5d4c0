/*
 * Logs every stage of a request to the Unity console; HttpService registers one in its
 * constructor, so every service logs. Before the request it logs the method, the final URL and the
 * parameters as JSON. After Start it logs the loader actually used, which is a MockerLoader when
 * the mock plugin stepped in. It then logs the response text or the error's exception.
 */
using System;
using UnityEngine;
using MiniJSON;

namespace DORVARA
{
    public class HttpRequestLogPlugin : HttpServicePlugin
    {
        public override void Register(HttpService service)
        {
            service.onServiceWillRequestHandler += OnServiceWillRequest;
            service.onServiceDidRequestHandler += OnServiceDidRequest;
            service.onServiceDidResponseHandler += OnServiceDidResponse;
            service.onServiceDidErrorHandler += OnServiceDidError;
        }

        public void OnServiceWillRequest(HttpService service, HttpRequest request)
        {
            Debug.Log(request.Method + " " + request.FinalUrl);
            if (request.Paramters != null)
            {
                string paramsJson = Json.Serialize(request.Paramters);
                Debug.Log("params:" + paramsJson);
            }            
        }

        public void OnServiceDidRequest(HttpService service, HttpRequest request)
        {
            Debug.Log("HttpLoader:" + service.HttpLoader);
        }

        public void OnServiceDidResponse(HttpService service, HttpResponse response)
        {
            Debug.Log(response.Text);
        }

        public void OnServiceDidError(HttpService service, System.String msg, System.Exception ex)
        {
            // Only the exception is logged; the message argument is dropped.
            Debug.LogWarning(ex);
        }

    }
}
