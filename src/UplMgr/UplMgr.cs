using System;
using System.IO;
using Keysystems.WCF.Common;

namespace UplMgr
{
	/// <summary>
	/// Прикладной класс для работы с WCF Upload сервисом
	/// </summary>
	public class UplMgr
	{
		#region Переменные

		static int initBufferSize = 65536;

		#endregion

		#region Публичные методы

		/// <summary>
		/// Функция записи файла с сервиса во временный файл локальной системы
		/// </summary>
		/// <param name="ServiceUrl">Адрес 'Verax.Services.FileManagerService' сервиса</param>
		/// <param name="ServerFile">ФайлНа сервере</param>
		/// <returns>путь к временному файлу - выполнено успешно; "Error: <описание ошибки>" - выполнено с ошибкой</returns>
		public static string GetFile(string ServiceUrl, string ServerFile)
		{
			string Result = "";

            // Адрес сервиса
            ConnectionParams connectionParams = null;

			// Сервис загрузки данных
            Keysystems.WCF.UploadService.Client.UploadService uploadSvc = null;

			// Результат работы функции в виде пути к файлу или "Error: <описание ошибки>"
			try
			{
				//Адрес файлогового сервиса
				connectionParams = new ConnectionParams(ServiceUrl);
                using (uploadSvc = new Keysystems.WCF.UploadService.Client.UploadService(connectionParams, initBufferSize))
                {
                    uploadSvc.Credentials = new Keysystems.WCF.Common.CredentialInfo();
                    uploadSvc.Credentials.UserName = "CertServer";
                    // создаём временный файл и сразу его закрываем,
                    // чтобы не было ошибки при обработке 
                    string tmpFile = Path.GetTempFileName();

                    // проверяем передаваемый файл
                    Keysystems.WCF.UploadService.Common.TransferFileInfo srvFileInfo = uploadSvc.GetFileInfo(ServerFile);
                    if (srvFileInfo != null)
                    {
                        // загружаем файл с сервиса в виде потоков
                        bool Ok = uploadSvc.DownloadFile(ServerFile, tmpFile, true, true);
                        if (Ok)
                        {
                            // The caller gets the temp file path and is responsible for the file
                            // afterwards.
                            Result = tmpFile;
                        }
                        else
                        {
                            // The temp file is deleted here because only an error string is
                            // returned.
                            File.Delete(tmpFile);
                            Result = "Error: Ошибка загрузки файла с сервиса";
                        }
                        uploadSvc.Close();
                    }
                    else
                    {
                        Result = "Error: Файл на сервере не найден";
                    }
				}
			}
			catch (Exception ex)
			{
				// Any exception, including one from creating the client, is returned as an "Error:
				// " string and never thrown, so callers check that prefix.
				Result = "Error: " +
					Keysystems.WCF.Common.ExceptionExtensions.GetExceptionMessage(ex);
			}
			finally
			{
				connectionParams = null;
				uploadSvc = null;
			}
			// Only CRLF pairs are replaced so the result stays on one line, e.g. "a\r\nb" becomes
			// "a :: b"; a lone "\n" is kept.
			Result = Result.Trim().Replace("\r\n", " :: ");
			// Success paths and error texts share this string, so a path of 500 or more characters
			// is cut too.
			if (Result.Length >= 500)
				Result = Result.Substring(0, 500);

			return Result;
		}
		#endregion
	}
}
