// Stand-in for the Unity engine: WWW downloads a file:// address at once and an http:// one in
// the background; a coroutine that yields it waits until it is done.
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient();
		private readonly Task<byte[]> download;
		private byte[] data;
		private string failure;

		public WWW(string url)
		{
			if (url.StartsWith("file://"))
			{
				try
				{
					data = File.ReadAllBytes(new System.Uri(url).LocalPath);
				}
				catch (IOException e)
				{
					failure = e.Message;
				}
			}
			else
			{
				download = client.GetByteArrayAsync(url);
			}
		}

		public bool isDone
		{
			get { return download == null || download.IsCompleted; }
		}

		/// <summary>null on success.</summary>
		public string error
		{
			get
			{
				if (download != null && download.IsFaulted)
					return download.Exception.InnerException.Message;
				return failure;
			}
		}

		public byte[] bytes
		{
			get { return download != null && download.IsCompletedSuccessfully ? download.Result : data; }
		}

		public string text
		{
			get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); }
		}
	}
}
