// Stand-in for App42 uploads: files copied to app42/upload/<name> in the data folder, answered with their file: URL.
using System;
using System.Collections.Generic;
using System.IO;

namespace com.shephertz.app42.paas.sdk.csharp.upload {
	public class UploadService {
		internal UploadService() {}

		public void UploadFile(string name, string filePath, string fileType, string description, App42CallBack callBack) {
			ServiceAPI.Answer(callBack, () => {
				string path = ServiceAPI.DataFile("upload", name);
				File.Copy(filePath, path, true);
				return new Upload(new Upload.File(name, fileType, new Uri(path).AbsoluteUri, description));
			});
		}
	}

	public class Upload {
		readonly List<File> files;
		internal Upload(params File[] files) { this.files = new List<File>(files); }
		public IList<File> GetFileList() { return files; }

		public class File {
			readonly string name, type, url, description;
			internal File(string name, string type, string url, string description) {
				this.name = name;
				this.type = type;
				this.url = url;
				this.description = description;
			}
			public string GetName() { return name; }
			public new string GetType() { return type; }
			public string GetUrl() { return url; }
			/// <summary>
			/// Gives the same full file: URL as GetUrl, where App42 gives a shortened link.
			/// </summary>
			public string GetTinyUrl() { return url; }
			public string GetDescription() { return description; }
		}
	}
}
