// Замена клиентских библиотек WCF Keysystems (Keysystems.WCF.*), которые не распространяются:
// файловый сервис - любой HTTP сервер файлов или папка с адресом file://
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Keysystems.WCF.Common
{
	public class ConnectionParams
	{
		public Uri Url;

		public ConnectionParams(string url)
		{
			Url = new Uri(url);
		}
	}

	public class CredentialInfo
	{
		public string UserName;
	}

	public static class ExceptionExtensions
	{
		public static string GetExceptionMessage(this Exception ex)
		{
			List<string> messages = new List<string>();
			for (; ex != null; ex = ex.InnerException)
				if (!messages.Contains(ex.Message))
					messages.Add(ex.Message);
			return string.Join("\r\n", messages);
		}
	}
}

namespace Keysystems.WCF.UploadService.Common
{
	public class TransferFileInfo
	{
		public long Length;
	}
}

namespace Keysystems.WCF.UploadService.Client
{
	using Keysystems.WCF.Common;
	using Keysystems.WCF.UploadService.Common;

	public class UploadService : IDisposable
	{
		ConnectionParams connectionParams;
		int bufferSize;

		public CredentialInfo Credentials { get; set; }

		public UploadService(ConnectionParams connectionParams, int bufferSize)
		{
			this.connectionParams = connectionParams;
			this.bufferSize = bufferSize;
		}

		// Запрос файла по адресу сервиса + "/" + имя файла
		WebResponse Request(string serverFile, string method)
		{
			WebRequest request = WebRequest.Create(connectionParams.Url.AbsoluteUri.TrimEnd('/') + "/" + serverFile);
			request.Method = method;
			return request.GetResponse();
		}

		// null - файла на сервисе нет
		public TransferFileInfo GetFileInfo(string serverFile)
		{
			try
			{
				using (WebResponse response = Request(serverFile, "HEAD"))
					return new TransferFileInfo { Length = response.ContentLength };
			}
			catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound || ex.GetBaseException() is FileNotFoundException)
			{
				return null;
			}
		}

		// true - пришла вся объявленная длина
		public bool DownloadFile(string serverFile, string localFile, bool overwrite, bool useStreams)
		{
			using (WebResponse response = Request(serverFile, "GET"))
			using (FileStream file = File.Create(localFile))
			{
				response.GetResponseStream().CopyTo(file, bufferSize);
				return file.Length == response.ContentLength;
			}
		}

		public void Close() { }

		public void Dispose() { }
	}
}
