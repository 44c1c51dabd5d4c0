/*
 * Single entry point for HTTP calls: the Request overloads build an HttpRequest, and the last
 * overload lets plugins act, picks a loader, starts it and routes the result. The order is fixed:
 * will-request handlers, then a UniWebHttpLoader if no plugin set a loader, then Start, then
 * did-request handlers. Results reach the did-response or did-error handlers first and then the
 * caller's callback. Plugins take part by subscribing to the four events, and the constructor
 * always registers a request-log plugin.
 */
using System;
using System.Collections;

namespace DORVARA
{
	public class HttpService
	{

        /// <summary>
        /// Holds the loader of the most recent request; a will-request handler may replace it for
        /// the current request.
        /// </summary>
        public HttpLoader HttpLoader
        {
            get
            {
                return httpLoader;
            }
            set
            {
                httpLoader = value;
            }
        }

        public event OnServiceWillRequest onServiceWillRequestHandler;
        public event OnServiceDidRequest onServiceDidRequestHandler;
        public event OnServiceDidResponse onServiceDidResponseHandler;
        public event OnServiceDidError onServiceDidErrorHandler;

        private HttpLoader httpLoader;


        public HttpService()
        {
            InitDefaultPlugins();            
        }

        System.Collections.Generic.IList<IHttpServicePlugin> plugins = null;

        /// <summary>
        /// Creates the plugin list if needed and always adds a new HttpRequestLogPlugin.
        /// </summary>
        protected void InitDefaultPlugins()
        {
            if (plugins == null)
            {
                plugins = new System.Collections.Generic.List<IHttpServicePlugin>();
            }
            RegisterPlugin(new HttpRequestLogPlugin());            
        }

        /// <summary>
        /// Registering the same plugin twice subscribes its handlers twice, so each event reaches
        /// it twice.
        /// </summary>
        public void RegisterPlugin(IHttpServicePlugin plugin)
        {
            plugins.Add(plugin);
            plugin.Register(this);
        }

        /// <summary>
        /// Uses GET as the method and null as the context.
        /// </summary>
        public void Request(string url, IDictionary paramters,
            Action<HttpResponse> action, Action<string, Exception> errorAction = null)
        {
            this.Request(url, paramters, HttpRequest.GET, null, action, errorAction);
		}

		public void Request (string url, IDictionary paramters, string method,
		                     Action<HttpResponse> action, Action<string,Exception> errorAction = null)
		{
			this.Request(url, paramters, method, null, action, errorAction);
		}
		
		public void Request (string url, IDictionary paramters, string method, IDictionary context, 
            Action<HttpResponse> action, Action<string, Exception> errorAction = null)
		{
			HttpRequest request = new HttpRequest ();
			request.Url = url;
			request.Paramters = paramters;
			request.Method = method;
            request.Context = context;
			
			Request (request, action, errorAction);
        }

        public void Request(HttpRequest request, 
            Action<HttpResponse> action, Action<string, Exception> errorAction = null)
		{
            // Each request gets its own loader, unless a plugin such as the mock plugin installs
            // one for it before the loader is picked.
            httpLoader = null;
            if (onServiceWillRequestHandler != null)
            {
                onServiceWillRequestHandler(this, request);
            }
			if (httpLoader == null) 
			{
				httpLoader = new UniWebHttpLoader (request);
			}            
			
			// The handlers hold this request's callbacks, so each answer reaches its own caller.
			httpLoader.LoadCompleted += (sender, args) => OnLoadConmpleted (args, action);
			httpLoader.LoadError += (sender, args) => OnLoadError (args, errorAction);
            // A loader that completes inside Start, like the mock loader, delivers its result
            // before the did-request handlers run.
            httpLoader.Start();


            if (onServiceDidRequestHandler != null)
            {
                onServiceDidRequestHandler(this, request);
            }
        }
        
        
        
        /// <summary>
        /// Without an errorAction, only the plugins see the failure.
        /// </summary>
        private void OnLoadError(HttpLoader.LoadErrorEventArgs args, Action<string, Exception> errorAction)
		{
            if (onServiceDidErrorHandler != null)
            {
                onServiceDidErrorHandler(this, args.Message, args.Exception);
            }
            if (errorAction != null){
                errorAction(args.Message, args.Exception);                
            }
		}		
				
		private void OnLoadConmpleted (HttpLoader.LoadCompletedEventArgs args, Action<HttpResponse> action)
		{
            if (onServiceDidResponseHandler != null)
            {
                onServiceDidResponseHandler(this, args.Response);
            }
            if (action != null) {
                action(args.Response);
            }
		}		
	}
}
