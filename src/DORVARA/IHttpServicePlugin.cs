/*
 * Contract for plugins that attach to an HttpService and report an id and version.
 */
using System;
using DORVARA;

namespace DORVARA
{
	public interface IHttpServicePlugin 
	{
		void Register(HttpService service);
		
		string PlugId { get; }
		string Version { get; }
	}
}
