using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using UnityEngine;
using Xunit;

public class BootTests {

	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own empty store folder.
	/// </summary>
	string store = Path.Combine(Path.GetTempPath(), "gamebook-store-" + Guid.NewGuid().ToString("N"));

	void Put(string path, string text) {
		path = Path.Combine(store, path);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
	}

	/// <summary>
	/// The shipped main book with only editor.version changed, so the opened copy can be told
	/// apart: Book(2) reads "vers.2" in section 1.
	/// </summary>
	static string Book(int version) {
		var book = BBJSONParser.JsonDecode(File.ReadAllText(Path.Combine(Program.FindResources(), "GAML", "mainBook.txt"))) as BBHashTable;
		(book["editor"] as BBHashTable)["version"] = version;
		return BBJSONParser.JsonEncode(book);
	}

	// Starts play's scenes with the store as the bookstore and hands back the download before it runs.
	BBCloudDownload Start() {
		// The trailing slash keeps set paths such as mainBook/manifest.txt beneath the store
		// folder.
		BuildTimeConfig.args = new[] { "-bookURL", new Uri(store).AbsoluteUri + "/" };
		World.Boot(0);
		BBCloudDownload download;
		// There is no frame limit here, so a boot that never makes a download hangs the test.
		while ((download = UnityEngine.Object.FindObjectOfType(typeof(BBCloudDownload)) as BBCloudDownload) == null) {
			EngineHost.Frame();
		}
		return download;
	}

	/// <summary>
	/// Runs 300 frames, then checks that section 1 shows the given version, the loading panel is
	/// gone and the section has content. Stripping \r lets the match work with either line ending.
	/// </summary>
	static void AssertBookOpensAt(int version) {
		EngineHost.Frames(300);
		string screen = World.Screen();
		Assert.Contains("Section:1\nvers." + version + "\n", screen.Replace("\r", ""));
		Assert.DoesNotContain("Loading...", screen);
		Assert.NotEmpty(BBBookController.instance.currentSection.contentChunks);
	}

	[Fact]
	public void OfflineBootShowsTheLoadingPanelThenOpensTheBook() {
		World.Fresh();
		// With no internet, no download is made, yet the loading panel still shows before the
		// shipped book, which reads as version 1.
		EngineHost.InternetReachable = false;
		World.Boot(10);
		Assert.Contains("Loading...", World.Screen());
		AssertBookOpensAt(1);
	}

	[Fact]
	public void NewerBookIsDownloadedSavedAndUsedAndTheDeviceRecordStored() {
		string data = World.Fresh();
		// The manifest holds the name of the file to fetch. After the download, the same name is
		// stored locally as mainBook_manifest.txt.
		Put("mainBook/manifest.txt", "2_sample");
		Put("mainBook/2_sample", Book(2));
		Start();
		AssertBookOpensAt(2);
		Assert.Equal("2_sample", File.ReadAllText(Path.Combine(data, "mainBook_manifest.txt")));
		Assert.True(File.Exists(Path.Combine(data, "mainBook_external.txt")));
		Assert.Contains("\"tcid\":\"" + PlayerPrefs.GetString("solvedexUserID") + "\"", File.ReadAllText(Path.Combine(data, "app42", "feardb", "device_records.json")));
	}

	[Fact]
	public void FailedDownloadEndsOnTheErrorPathAndBootsTheShippedBook() {
		string data = World.Fresh();
		// The store is empty, so there is no manifest to fetch and nothing may be saved as the
		// external book.
		Start();
		AssertBookOpensAt(1);
		Assert.False(File.Exists(Path.Combine(data, "mainBook_external.txt")));
	}

	[Fact]
	public void SetsOfOtherLanguagesAreSkipped() {
		string data = World.Fresh();
		// Both sets are published, but only mainBook is taken, because no other language is
		// chosen.
		foreach (string set in new[] { "mainBook", "mainBook.fr" }) {
			Put(set + "/manifest.txt", "2_sample");
			Put(set + "/2_sample", Book(2));
		}
		Start();
		AssertBookOpensAt(2);
		Assert.False(File.Exists(Path.Combine(data, "mainBook.fr_manifest.txt")));
	}

	[Fact]
	public void ALanguageWithNoBookSetFinishesTheDownloadAndOpensTheBookItHas() {
		string data = World.Fresh();
		PlayerPrefs.SetString("au.com.privivel.language", "fr");
		File.WriteAllText(Path.Combine(data, "fr_mainBook_external.txt"), Book(3));
		BBCloudDownload download = Start();
		// Trimming to the first set before the first frame leaves fr without a book set. The
		// download must still finish and open the fr book already stored (version 3).
		download.bookConfigSets = new[] { download.bookConfigSets[0] };
		AssertBookOpensAt(3);
	}

	[Fact]
	public void AZipThatWillNotUnzipKeepsTheBookAndManifestThatThereWere() {
		string data = World.Fresh();
		File.WriteAllText(Path.Combine(data, "mainBook_manifest.txt"), "2_sample");
		File.WriteAllText(Path.Combine(data, "mainBook_external.txt"), Book(2));
		Put("mainBook/manifest.txt", "3_sample");
		// The file is not a zip, so unzipping fails. The version 2 book and its manifest must both
		// stay as they were.
		Put("mainBook/3_sample.zip", "not a zip");
		Start().usesZippedFiles = true;
		AssertBookOpensAt(2);
		Assert.Equal("2_sample", File.ReadAllText(Path.Combine(data, "mainBook_manifest.txt")));
	}

	[Fact]
	public void ZippedBooksAreUnzippedAndFlatFilesRead() {
		Put("mainBook/manifest.txt", "2_sample");
		// One zip with a single book.txt entry serves both unzip runs.
		using (ZipArchive zip = ZipFile.Open(Path.Combine(store, "mainBook", "2_sample.zip"), ZipArchiveMode.Create)) {
			using (StreamWriter writer = new StreamWriter(zip.CreateEntry("book.txt").Open())) {
				writer.Write(Book(2));
			}
		}
		foreach (bool background in new[] { false, true }) {
			World.Fresh();
			BBCloudDownload download = Start();
			download.usesZippedFiles = true;
			download.unzipInBackground = background;
			EngineHost.Frames(30);
			// Waits at most 1000 × 10 ms for a background unzip to empty setsBeingProcessed. The
			// sleep gives the worker thread time to run.
			for (int i = 0; download.setsBeingProcessed.Count > 0 && i < 1000; i++) {
				Thread.Sleep(10);
				EngineHost.Frame();
			}
			AssertBookOpensAt(2);
		}
		// A flat book: "t":"text" in s_1 must read back as a chunk with "type":"text", and the one
		// meta entry gives one object of type item.
		Put("mainBook/2_sample.flat", "{\"map\":{\"1\":\"1\"},\"meta\":[{\"gameID\":\"key\",\"t\":\"item\"}],\"engineConfig\":{\"belrelin flat file format\":\"1\"},\"editor\":{\"version\":3},\"s_1\":[{\"t\":\"text\",\"v\":\"Flat.\"}]}");
		World.Fresh();
		Start().usesFlattenedFiles = true;
		AssertBookOpensAt(3);
		Assert.Equal("text", (BBBookController.instance.currentSection.contentChunks[0] as BBHashTable)["type"]);
		Assert.Single(BBBookController.instance.book.gameObjectsOfType("item"));
	}

	[Fact]
	public void BookInTheDocumentsFolderComesBeforeTheShippedOne() {
		string data = World.Fresh();
		// Offline, only local copies compete: the documents-folder book (version 3) must win over
		// the shipped one (version 1).
		EngineHost.InternetReachable = false;
		File.WriteAllText(Path.Combine(data, "mainBook_external.txt"), Book(3));
		World.Boot(0);
		AssertBookOpensAt(3);
	}
}
