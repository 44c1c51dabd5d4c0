using System;
using UnityEngine;
using HTTP;

namespace DORVARA 
{
	/// <summary>
	/// Http请求事件。正在执行
	/// </summary>
	public delegate void OnServiceWillRequest( HttpService service, HttpRequest request );

	/// <summary>
	/// Http请求事件。已处理请求Request对象
	/// </summary>
	public delegate void OnServiceDidRequest( HttpService service, HttpRequest request );

	/// <summary>
	/// Http请求事件。已处理请求错误
	/// </summary>
	public delegate void OnServiceDidError( HttpService service, string msg, Exception ex );

	/// <summary>
	/// Http请求事件。已处理请求Response对象
	/// </summary>
	public delegate void OnServiceDidResponse( HttpService service, HttpResponse response );
}
