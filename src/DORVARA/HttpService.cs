using System;
using System.Collections;

namespace DORVARA
{
	/// <summary>
	/// Sends requests through a loader with plugin hooks; the logging plugin is always registered
	/// first.
	/// </summary>
	public class HttpService
	{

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
				
		/// <summary>
		/// Only the latest callbacks are kept, so a second Request on the same instance replaces
		/// the first one's handlers.
		/// </summary>
		private Action<HttpResponse> action;
        private Action<string, Exception> errorAction;


        public HttpService()
        {
            InitDefaultPlugins();            
        }

        System.Collections.Generic.IList<IHttpServicePlugin> plugins = null;

        protected void InitDefaultPlugins()
        {
            if (plugins == null)
            {
                plugins = new System.Collections.Generic.List<IHttpServicePlugin>();
            }
            RegisterPlugin(new HttpRequestLogPlugin());            
        }

        public void RegisterPlugin(IHttpServicePlugin plugin)
        {
            plugins.Add(plugin);
            plugin.Register(this);
        }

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
            this.action = action;
            this.errorAction = errorAction;
                        

            // Runs before the loader is picked so a plugin such as the mock plugin can install its
            // own loader.
            if (onServiceWillRequestHandler != null)
            {
                onServiceWillRequestHandler(this, request);
            }
			// The loader is created once and reused, and a reused loader keeps the request it was
			// built with, not the new one.
			if (httpLoader == null) 
			{
				httpLoader = new UniWebHttpLoader (request);
			}            
			
			// Handlers are added on every call, so reusing one service fires each completion more
			// than once.
			httpLoader.LoadCompleted += new EventHandler<HttpLoader.LoadCompletedEventArgs> (OnLoadConmpleted);
			httpLoader.LoadError += new EventHandler<HttpLoader.LoadErrorEventArgs> (OnLoadError);
            httpLoader.Start();


            // Runs after Start returns; with a synchronous loader the response callbacks have
            // already fired by then.
            if (onServiceDidRequestHandler != null)
            {
                onServiceDidRequestHandler(this, request);
            }
        }
        
        
        
        private void OnLoadError(object sender, HttpLoader.LoadErrorEventArgs args)
		{
            if (onServiceDidErrorHandler != null)
            {
                onServiceDidErrorHandler(this, args.Message, args.Exception);
            }
            if (errorAction != null){
                errorAction(args.Message, args.Exception);                
            }
		}		
				
		private void OnLoadConmpleted (object sender, HttpLoader.LoadCompletedEventArgs args)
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
