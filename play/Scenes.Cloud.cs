using System;
using System.Collections.Generic;
using UnityEngine;

// Boot to the book: the loading panel and the cloud controller before the cloud, the book download and
// the book after it, the controllers that BBMasterLayout bootstraps when the download completes, the book's labels.
// The bookstore address is a setting: `-bookURL <url>` (a file: folder or a server on this machine); none means offline.
public static partial class Scenes {

	static void AddCloud(GameObject control, List<GameObject> preCloud, List<GameObject> postCloud) {
		string url = Setting("-bookURL");
		GameObject loading = Child(control, "LoadingPanel");
		BBLoadingPanel panel = loading.AddComponent<BBLoadingPanel>();
		panel.blackout = Child(loading, "Blackout");
		panel.panelContainer = Child(loading, "Container");
		Child(panel.panelContainer, "Label").AddComponent<TextMesh>().text = "Loading...";
		panel.progressQuad = Child(panel.panelContainer, "Progress").AddComponent<BBProgressBar>();
		Child(panel.panelContainer, "Spinner").AddComponent<BBSpinner>();
		preCloud.Add(loading);

		GameObject cloud = Child(control, "CloudController");
		CloudController controller = cloud.AddComponent<CloudController>();
		controller.storageService = controller.loggingService = controller.uploadService = true;
		controller.fakeNoInternet = url.Length == 0;
		cloud.AddComponent<BBCloudServiceController>();
		cloud.AddComponent<BBTestModeInit>();
		preCloud.Add(cloud);

		GameObject book = Child(control, "BookController");
		BBCloudDownload download = Child(control, "CloudDownload").AddComponent<BBCloudDownload>();
		download.bookURL = url;
		download.bookConfigSets = new[] { new CloudConfigSet { bookID = "mainBook", baseVersion = 1 }, new CloudConfigSet { bookID = "mainBook.fr", baseVersion = 1 } };
		book.AddComponent<BBBookController>().cloudDownloader = download;
		postCloud.Add(book);
		postCloud.Add(download.gameObject);

		Child(control, "GameController").AddComponent<BBGameController>();
		Child(control, "AchievementController").AddComponent<BBAchievementController>();
		Child(control, "TradingCardController").AddComponent<BBTradingCardController>().tradingCardRoot = Child(control, "TradingCards");

		GameObject info = Root("BookInfo");
		Label<BBPageNumber>(info);
		Label<BBBookMMVersion>(info);
		Label<BBBookMMEditor>(info);
	}

	static void Label<T>(GameObject parent) where T : MonoBehaviour {
		GameObject label = Child(parent, typeof(T).Name);
		label.AddComponent<TextMesh>();
		label.AddComponent<BBUILabelContent>();
		label.AddComponent<T>();
	}

	static string Setting(string flag) {
		int i = Array.IndexOf(BuildTimeConfig.args, flag);
		return i >= 0 && i + 1 < BuildTimeConfig.args.Length ? BuildTimeConfig.args[i + 1] : "";
	}
}
