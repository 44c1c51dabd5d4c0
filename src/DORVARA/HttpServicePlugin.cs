/*
 * Base for service plugins: it supplies a fixed PlugId "unknown" and Version "1.0", and subclasses
 * implement Register to subscribe to a service's events.
 */
using System;

namespace DORVARA
{
    public abstract class HttpServicePlugin : IHttpServicePlugin
    {
        #region IHttpServicePlugin implementation

        public string PlugId { get { return "unknown"; } }

        public string Version { get { return "1.0"; } }

        public abstract void Register(HttpService service);

        #endregion


    }
}
