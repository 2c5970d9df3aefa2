// Stand-in for the ShepHertz App42 cloud SDK: a local server that keeps its data in the data folder (Application.persistentDataPath/app42) and answers through App42CallBack.
using System;
using System.IO;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp.customcode;
using com.shephertz.app42.paas.sdk.csharp.social;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.upload;
using com.shephertz.app42.paas.sdk.csharp.user;

namespace com.shephertz.app42.paas.sdk.csharp {
	public interface App42CallBack {
		void OnSuccess(object response);
		void OnException(Exception e);
	}

	public class App42Exception : Exception {
		public App42Exception(string message) : base(message) {}
	}

	// The keys are taken as given: this local server has no accounts.
	public class ServiceAPI {
		public ServiceAPI(string apiKey, string secretKey) {}
		public StorageService BuildStorageService() { return new StorageService(); }
		public UploadService BuildUploadService() { return new UploadService(); }
		public LogService BuildLogService() { return new LogService(); }
		public CustomCodeService BuildCustomCodeService() { return new CustomCodeService(); }
		public UserService BuildUserService() { return new UserService(); }
		public SocialService BuildSocialService() { return new SocialService(); }

		internal static string DataFile(params string[] parts) {
			string path = Path.Combine(Application.persistentDataPath, "app42", Path.Combine(parts));
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			return path;
		}

		// Runs one request: its answer goes to OnSuccess, its failure to OnException.
		internal static void Answer(App42CallBack callBack, Func<object> request) {
			object response;
			try {
				response = request();
			} catch (Exception e) {
				callBack.OnException(e);
				return;
			}
			callBack.OnSuccess(response);
		}
	}

	public class LogService {
		internal LogService() {}
		public void Info(string message, string module, App42CallBack callBack) {
			ServiceAPI.Answer(callBack, () => {
				string line = DateTime.UtcNow.ToString("o") + "\t" + module + "\t" + message;
				File.AppendAllText(ServiceAPI.DataFile("log.txt"), line + "\n");
				return line;
			});
		}
	}
}
