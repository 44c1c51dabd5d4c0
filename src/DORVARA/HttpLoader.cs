/*
 * Base for one HTTP load. A subclass receives the HttpRequest in its constructor, performs the
 * load in Start and reports back through the protected Notify helpers. Each helper raises its
 * event only when someone is subscribed, so a result with no listener is dropped. HttpService
 * subscribes to LoadCompleted and LoadError before calling Start, so a subclass that finishes
 * synchronously inside Start is still heard.
 */
using System;
using UnityEngine;

namespace DORVARA
{
    public abstract class HttpLoader
    {
        public abstract void Start();

        /// <summary>
        /// Leaves Request null; a subclass that uses this constructor must set Request before
        /// Start.
        /// </summary>
        public HttpLoader() { }

        public HttpLoader(HttpRequest request)
        {
            this.request = request;
        }
				
		private HttpRequest request;		
		
		public event EventHandler<StartLoadEventArgs> StartLoad;
		public event EventHandler<LoadErrorEventArgs> LoadError;
		public event EventHandler<LoadCompletedEventArgs> LoadCompleted;
		public event EventHandler<LoadProgressEventArgs> LoadProgress;
						
		protected HttpRequest Request {
			get {
				return this.request;
			}
			set {
				request = value;
			}
		}
		
		protected void NotifyStartLoad ()
		{
			if (StartLoad != null) {
				StartLoad (this, new StartLoadEventArgs ());
			}
		}
		
		protected void NotifyLoadCompleted (HttpResponse response)
		{
			if (LoadCompleted != null) {
				LoadCompleted (this, new LoadCompletedEventArgs (response));
			}
		}
		
		protected void NotifyLoadError (string msg, Exception ex)
		{
			if (LoadError != null) {
				LoadError (this, new LoadErrorEventArgs (msg, ex));
			}
		}
		
		/// <summary>
		/// The argument order is swapped on purpose: NotifyLoadProgress(30, 100) yields TotalBytes
		/// 100 and LoadedBytes 30.
		/// </summary>
		protected void NotifyLoadProgress (int loaded, int total)
		{
			if (LoadProgress != null) {
				LoadProgress (this, new LoadProgressEventArgs (total, loaded));
			}
		}
		
		public class StartLoadEventArgs : EventArgs
		{
		}

		public class LoadErrorEventArgs : EventArgs
		{
			
			public LoadErrorEventArgs (string message, Exception exception)
			{
				Message = message;
				Exception = exception;
			}
			
			public string Message { get; set; }
			
			public Exception Exception { get; set; }
		}

		public class LoadCompletedEventArgs : EventArgs
		{
			
			public LoadCompletedEventArgs (HttpResponse response)
			{
				Response = response;
			}
			
			public HttpResponse Response { get; set; }
		}
		
		public class LoadProgressEventArgs : EventArgs
		{			
			public LoadProgressEventArgs (int totalBytes, int loadedBytes)
			{
				TotalBytes = totalBytes;
				LoadedBytes = loadedBytes;
			}
			
			public int TotalBytes { get; set; }
			public int LoadedBytes { get; set; }

		}
		
	}
}
