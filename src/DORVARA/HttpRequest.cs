/*
 * Carries one request's URL, parameters, method, context and body bytes from HttpService to a
 * loader. Its only logic is FinalUrl: for GET it appends the parameters as an escaped query
 * string, and for any other method it returns the URL unchanged, so the loader must send the
 * parameters another way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace DORVARA
{
	public class HttpRequest
	{
        public static string GET = "GET";
        public static string POST = "POST";
        
        private string url;
		private IDictionary paramters;
		private string method;
        /// <summary>
        /// HttpService copies the caller's context map here unchanged; it defaults to null.
        /// </summary>
        private IDictionary context = null;
        private byte[] data;

        public string FinalUrl
        {
            get
            {
                // The method comparison ignores case, so "get" counts as GET, and a null method
                // throws. An empty parameter map still adds the "?", so /a becomes /a?.
                if (paramters != null && method.ToUpper().Equals(GET))
                {
                    string urlParamstString = escapeUrlParams(paramters);
                    string finalUrl = url + "?" + urlParamstString;
                    return finalUrl;
                }
                else
                {
                    return url;
                }
            }
        }        

        /// <summary>
        /// Keys and values are escaped with Uri.EscapeDataString. Example: {a:"1 2", b:"x"} gives
        /// "a=1%202&amp;b=x". A null value throws.
        /// </summary>
        private string escapeUrlParams(IDictionary paramters)
        {
            StringBuilder sb = new StringBuilder();
            int count = paramters.Count;
            int index = 0;
            foreach (DictionaryEntry entry in paramters)
            {
                index++;
                sb.Append(Uri.EscapeDataString(entry.Key.ToString()));
                sb.Append("=");
                sb.Append(Uri.EscapeDataString(entry.Value.ToString()));
                
                // index counts the entries written so far, so "&" follows every entry except the
                // last.
                if (index < count)
                {
                    sb.Append("&");
                }
            }

            return sb.ToString();
        }

		public string Url {
			get {
				return this.url;
			}
			set {
				url = value;
			}
		}
		
		public IDictionary Paramters {
			get {
				return paramters;
			}
			set {
				paramters = value;
			}
		}
		
		public string Method {
			get {
				return method;
			}
			set {
				method = value;
			}
		}

        public IDictionary Context
        {
            get
            {
                return context;
            }
            set
            {
                context = value;
            }
        }

        public byte[] Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }
    }
}
