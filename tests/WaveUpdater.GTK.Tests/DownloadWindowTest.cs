/*
 * Drives the update window through real GTK main loops: each test opens a window with fixed
 * parameters, clicks or closes it inside the loop, and checks labels, download state, the saved
 * file and the installer's output. A local HTTP listener serves a random package and counts
 * requests, while an unreachable URL or a useless PATH forces failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Unix.Native;
using NUnit.Framework;

namespace WaveUpdater.GTK.Tests
{
	// Run with HOME pointed at an empty folder: the package lands in $HOME/.config/WaveEngine2/Updates.
	[TestFixture]
	public class DownloadWindowTest
	{
		/// <summary>
		/// Four levels up from the test binaries; SetUp puts it ahead of the system PATH so stub
		/// commands there are found first.
		/// </summary>
		static readonly string Stubs = Path.GetFullPath (Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
		static readonly string SystemPath = Environment.GetEnvironmentVariable ("PATH");

		string filePath = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "WaveEngine2", "Updates", "test-update.deb");
		/// <summary>
		/// 600000 bytes is 600000 / 1048576 ≈ 0.572 MB, which the summary shows as 0.57 MB.
		/// </summary>
		byte[] package = new byte[600000];
		TcpListener server;
		int requests;
		DownloadWindow window;

		[SetUp]
		public void SetUp ()
		{
			Gtk.Application.Init ();
			Environment.SetEnvironmentVariable ("PATH", Stubs + ":" + SystemPath);
			new Random ().NextBytes (this.package);
			// Removes any package an earlier test left behind; a full-length file would make the
			// window skip the download.
			File.Delete (this.filePath);
		}

		[TearDown]
		public void TearDown ()
		{
			// Stopping the listener makes the serving thread's AcceptTcpClient throw, which ends
			// that thread.
			if (this.server != null)
				this.server.Stop ();
			if (this.window != null)
				this.window.Destroy ();
		}

		[Test]
		public void TheSummaryShowsNameAndSize ()
		{
			// Nothing listens on port 1, so any download would fail; only the summary page is
			// checked here.
			this.Open ("http://127.0.0.1:1/test-update.deb");

			Assert.AreEqual ("Update Summary", this.Find<Gtk.Label> ("stepLabel").LabelProp);
			Assert.AreEqual ("<b>Update 2.2.1</b>", this.Find<Gtk.Label> ("nameLabel1").LabelProp);
			Assert.AreEqual ("Update size: 0.57 MB", this.Find<Gtk.Label> ("sizeLabel1").Text);
			Assert.IsTrue (this.Find<Gtk.Button> ("nextButton").Visible);
			Assert.IsNotNull (this.window.Icon);
		}

		[Test]
		public void NextDownloadsThePackageAndHandsItToTheInstaller ()
		{
			this.Open (this.Serve ());
			var progressShown = false;
			DownloadState? stateWhileHeld = null;
			var output = Path.GetTempFileName ();
			// Saves the real stdout, then points descriptor 1 at a temp file so output from
			// programs the window starts lands there; the finally block restores it.
			var stdout = Syscall.dup (1);
			var file = Syscall.open (output, OpenFlags.O_WRONLY);
			Syscall.dup2 (file, 1);
			try
			{
				// Done always returns false, so Click succeeds only if the updater quits the main
				// loop by itself.
				Assert.IsTrue (this.Click ("nextButton", () => {
					// Matches text such as 0.34 MB of 0.57 MB, 60% complete.
					progressShown |= this.Find<Gtk.Label> ("stepLabel").LabelProp == "Downloading new version"
						&& Regex.IsMatch (this.Find<Gtk.Label> ("processLabel").Text, @"^\d\.\d\d MB of 0\.57 MB, \d+% complete$")
						&& this.Find<Gtk.ProgressBar> ("progressbar").Fraction > 0;
					if (progressShown && stateWhileHeld == null)
					{
						// Holds the main loop past the download's end: the step may change only on the loop's thread.
						for (var i = 0; i < 500 && new FileInfo (this.filePath).Length < this.package.Length; i++)
							Thread.Sleep (10);
						// Waits at most 500 × 10 ms for the whole file, then 300 ms more; the
						// state read after that must still be Downloading.
						Thread.Sleep (300);
						stateWhileHeld = this.window.DownloadState;
					}
					return false;
				}), "the updater did not close");
			}
			finally
			{
				Syscall.dup2 (stdout, 1);
				Syscall.close (file);
			}

			Assert.IsTrue (progressShown);
			Assert.AreEqual (DownloadState.Downloading, stateWhileHeld);
			CollectionAssert.AreEqual (this.package, File.ReadAllBytes (this.filePath));
			// The installer may write after the loop ends, so this polls up to 50 × 100 ms for its
			// output.
			for (var i = 0; i < 50 && File.ReadAllText (output) == string.Empty; i++)
				Thread.Sleep (100);
			Assert.AreEqual ("software-center: " + this.filePath + "\n", File.ReadAllText (output));
		}

		[Test]
		public void AFinishedDownloadIsNotFetchedAgain ()
		{
			var url = this.Serve ();
			// A zero-filled file of full length counts as finished: no request is made, so
			// completion is judged by size, not content.
			File.WriteAllBytes (this.filePath, new byte[this.package.Length]);
			this.Open (url);
			Assert.IsTrue (this.Click ("nextButton", () => false));
			Assert.AreEqual (0, this.requests);

			File.WriteAllBytes (this.filePath, new byte[10]);
			this.Open (url);
			Assert.IsTrue (this.Click ("nextButton", () => false));
			Assert.AreEqual (1, this.requests);
			CollectionAssert.AreEqual (this.package, File.ReadAllBytes (this.filePath));
		}

		[Test]
		public void AFailedDownloadOrInstallerShowsTheError ()
		{
			this.Open ("http://127.0.0.1:1/test-update.deb");
			this.AssertError ();

			// With the package already complete no download happens; pointing PATH at a missing
			// folder makes starting the installer fail instead.
			File.WriteAllBytes (this.filePath, this.package);
			Environment.SetEnvironmentVariable ("PATH", "/nonexistent");
			this.Open ("http://127.0.0.1:1/test-update.deb");
			this.AssertError ();
		}

		[Test]
		public void CancelClosesTheUpdater ()
		{
			this.Open ("http://127.0.0.1:1/test-update.deb");
			Assert.IsTrue (this.Click ("cancelButton", () => false));

			// So does closing the window from its title bar.
			this.Open ("http://127.0.0.1:1/test-update.deb");
			// Sending a delete event is how the title bar closes a window.
			Assert.IsTrue (this.Run (() => this.window.ProcessEvent (Gdk.EventHelper.New (Gdk.EventType.Delete)), () => false));
		}

		void AssertError ()
		{
			// Done turns true once the state is Error, so Click returns false: the window stays
			// open instead of quitting the loop.
			Assert.IsFalse (this.Click ("nextButton", () => this.window.DownloadState == DownloadState.Error));
			Assert.AreEqual (DownloadState.Error, this.window.DownloadState);
			Assert.IsTrue (this.Find<Gtk.HBox> ("errorPanel").Visible);
			Assert.IsFalse (this.Find<Gtk.Button> ("nextButton").Visible);
			Assert.AreEqual ("OK", this.Find<Gtk.Button> ("cancelButton").Label);
		}

		void Open (string url)
		{
			if (this.window != null)
				this.window.Destroy ();
			this.window = new DownloadWindow (new Dictionary<string, string> {
				{ "Name", "Update 2.2.1" },
				{ "URL", url },
				{ "Size", this.package.Length.ToString () },
				{ "Version", "2.2.1.67" }
			});
		}

		// Serves the package over HTTP on 127.0.0.1, slowly enough for the progress to be seen.
		string Serve ()
		{
			this.server = new TcpListener (IPAddress.Loopback, 0);
			this.server.Start ();
			new Thread (() => {
				try
				{
					while (true)
					{
						using (var client = this.server.AcceptTcpClient ())
						{
							var stream = client.GetStream ();
							var reader = new StreamReader (stream);
							// Skips the request line and headers up to the blank line; the
							// requested path is ignored.
							while (!string.IsNullOrEmpty (reader.ReadLine ()))
								;
							this.requests++;
							var head = Encoding.ASCII.GetBytes ("HTTP/1.0 200 OK\r\nContent-Length: " + this.package.Length + "\r\n\r\n");
							stream.Write (head, 0, head.Length);
							// Ten 60000-byte chunks with 20 ms pauses spread the body over about
							// 200 ms.
							for (var i = 0; i < this.package.Length; i += 60000)
							{
								stream.Write (this.package, i, Math.Min (60000, this.package.Length - i));
								Thread.Sleep (20);
							}
						}
					}
				}
				catch (Exception)
				{
					// the listener was stopped
				}
			}) { IsBackground = true }.Start ();
			return string.Format ("http://127.0.0.1:{0}/test-update.deb", ((IPEndPoint)this.server.LocalEndpoint).Port);
		}

		bool Click (string button, Func<bool> done)
		{
			return this.Run (() => this.Find<Gtk.Button> (button).Click (), done);
		}

		// Takes the step (a click or a close) inside the main loop, then runs the loop until the updater quits it (true),
		// or until done holds or 10 s pass (false).
		bool Run (Action step, Func<bool> done)
		{
			var stop = DateTime.Now.AddSeconds (10);
			var quitByTest = false;
			// Queued to run once Application.Run below starts the loop.
			Gtk.Application.Invoke (delegate { step (); });
			var poll = GLib.Timeout.Add (20, () => {
				if (!done () && DateTime.Now < stop)
					return true;
				quitByTest = true;
				Gtk.Application.Quit ();
				return false;
			});
			Gtk.Application.Run ();
			// When the updater quit the loop, the poll is still registered; removing it keeps it
			// from firing in a later loop.
			if (!quitByTest)
				GLib.Source.Remove (poll);
			return !quitByTest;
		}

		T Find<T> (string name) where T : Gtk.Widget
		{
			return Find<T> (this.window, name);
		}

		internal static T Find<T> (Gtk.Widget widget, string name) where T : Gtk.Widget
		{
			// Depth-first search returning the first widget with that name; the cast throws if it
			// has another type, and null means no match.
			if (widget.Name == name)
				return (T)widget;
			var container = widget as Gtk.Container;
			if (container != null)
			{
				foreach (var child in container.Children)
				{
					var found = Find<T> (child, name);
					if (found != null)
						return found;
				}
			}
			return null;
		}
	}
}
