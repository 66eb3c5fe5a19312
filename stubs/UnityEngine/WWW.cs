// Stand-in for Unity's WWW (a real HTTP request through System.Net.Http, read in a coroutine) and
// for AndroidJavaObject, which reaches the C# stand-ins of the Java plugin classes in stubs/Android.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityStandIn;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;

		public bool isDone { get { return task.IsCompleted; } }
		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
			foreach (var header in headers) request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
			Interlocked.Increment(ref Host.requestsInFlight);
			task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				var response = await client.SendAsync(request);
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			finally
			{
				Interlocked.Decrement(ref Host.requestsInFlight);
			}
		}

		/// <summary>Percent escapes back to text, read as UTF-8; a plus becomes a space.</summary>
		public static string UnEscapeURL(string s)
		{
			return System.Web.HttpUtility.UrlDecode(s, Encoding.UTF8);
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly object instance;

		public AndroidJavaObject(string className, params object[] args)
		{
			var type = typeof(AndroidJavaObject).Assembly.GetType(className);
			if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			instance = Activator.CreateInstance(type, args);
		}

		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

		public T Call<T>(string methodName, params object[] args)
		{
			try
			{
				return (T)instance.GetType().GetMethod(methodName).Invoke(instance, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		/// <summary>
		/// Dispose releases nothing in this stub, unlike Unity, which frees the reference to the
		/// Java object.
		/// </summary>
		public void Dispose() { }
	}
}
