// Stand-in for the Google Play OBB downloader plugin: this build never runs on Android, so there is no expansion file to find or fetch.
public static class GooglePlayDownloader {
	public static bool RunningOnAndroid() { return false; }
	public static string GetExpansionFilePath() { return null; }
	public static string GetMainOBBPath(string expansionFilePath) { return null; }
	public static void FetchOBB() {}
}
