/*
 * Holds a finished request's result: the request it answers, raw bytes, text and status code.
 * UniWebHttpLoader fills Text, Data and Request, and MockerLoader fills Text and Request; neither
 * sets StatusCode, so it reads 0.
 */
namespace DORVARA
{
	public class HttpResponse
	{
		private HttpRequest request;
		private byte[] data;
        private int statusCode;
        private string text;

		public HttpRequest Request {
			get {
				return request;
			}
			set {
				request = value;
			}
		}
		public byte[] Data {
			get {
				return data;
			}
			set {
				data = value;
			}
		}
        public int StatusCode
        {
            get
            {
                return statusCode;
            }
            set
            {
                statusCode = value;
            }        
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }        
        }
    }
}
