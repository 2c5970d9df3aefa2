using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.social;
using com.shephertz.app42.paas.sdk.csharp.upload;
using com.shephertz.app42.paas.sdk.csharp.customcode;

public class CloudCallback {
	public object responseObject;
	public object responseException;
}

public static class CloudServices {
	static ServiceAPI serviceAPI;
	static string dbName;
	static StorageService storageService;
	static UserService userService;
	static LogService logService;
	static SocialService socialService;
	static UploadService uploadService;
	static CustomCodeService customCodeService;
	
	class Answer : App42CallBack {
		Action<CloudCallback> done;
		
		public Answer(Action<CloudCallback> done) {
			this.done = done;
		}
		
		public void OnSuccess(object response) {
			CloudCallback callback = new CloudCallback();
			callback.responseObject = response;
			if (done != null) {
				done(callback);
			}
		}
		
		public void OnException(Exception e) {
			Debug.Log("cloud service: " + e.Message);
			CloudCallback callback = new CloudCallback();
			callback.responseException = e;
			if (done != null) {
				done(callback);
			}
		}
	}
	
	public static void startCloudServices(string apiKey, string secretKey) {
		serviceAPI = new ServiceAPI(apiKey, secretKey);
	}
	
	public static void startStorageService(string db) {
		dbName = db;
		storageService = serviceAPI.BuildStorageService();
	}
	
	public static void startUserService() {
		userService = serviceAPI.BuildUserService();
	}
	
	public static void startLogginService() {
		logService = serviceAPI.BuildLogService();
	}
	
	public static void startSocialService() {
		socialService = serviceAPI.BuildSocialService();
	}
	
	public static void startUploadService() {
		uploadService = serviceAPI.BuildUploadService();
	}
	
	public static void startCustomCodeService() {
		customCodeService = serviceAPI.BuildCustomCodeService();
	}
	
	// a service that was never started (offline, or off in the CloudController) answers with an exception
	static bool started(object service, Action<CloudCallback> done) {
		if (service == null) {
			new Answer(done).OnException(new Exception("cloud service not started"));
		}
		return service != null;
	}
	
	public static void logEvent(string category, string name) {
		if (logService != null) {
			logService.Info(name, category, new Answer(null));
		}
	}
	
	public static void putJSON(string json, string collection, Action<CloudCallback> done) {
		if (started(storageService, done)) {
			storageService.InsertJSONDocument(dbName, collection, json, new Answer(done));
		}
	}
	
	public static void getJSON(string key, string value, string collection, Action<CloudCallback> done) {
		if (started(storageService, done)) {
			storageService.FindDocumentByKeyValue(dbName, collection, key, value, new Answer(done));
		}
	}
	
	public static void updateJSON(string docId, string collection, string json, Action<CloudCallback> done) {
		if (started(storageService, done)) {
			storageService.UpdateDocumentByDocId(dbName, collection, docId, json, new Answer(done));
		}
	}
	
	public static void callCloudCode(string name, Action<CloudCallback> done) {
		if (started(customCodeService, done)) {
			customCodeService.RunJavaCode(name, new Answer(done));
		}
	}
	
	public static void uploadImage(string name, string filePath, string description, Action<CloudCallback> done) {
		if (started(uploadService, done)) {
			uploadService.UploadFile(name, filePath, "IMAGE", description, new Answer(done));
		}
	}
}
