/*
 * Walks the user through an update. It shows the update's name and size, downloads the package
 * into a per-user Updates folder, then launches an external installer on it and quits. Setting
 * DownloadState calls UpdateState, which switches the panels from Build and, for Downloading and
 * Installing, starts the work. Background results come back through Gtk.Application.Invoke and set
 * the state again, moving from Info to Downloading to Installing, then to quitting or Error.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using Gtk;
using Pango;
using Gdk;
using System.Threading.Tasks;

namespace WaveUpdater.GTK
{
	/// <summary>
	/// Order matters here: OnNextClicked adds one to the value, so Info must come directly before
	/// Downloading.
	/// </summary>
	public enum DownloadState
	{
		Info,
		Downloading,
		Installing,
		Success,
		Error
	}

	public partial class DownloadWindow : Gtk.Window
	{
		DownloadState downloadState;
		string url;
		long size;
		string filePath;
		string versionTitle;
		Version version;
		string errorMessage;
		Dictionary<string, string> parameters;

		/// <summary>
		/// Expects the keys Name, URL, Size and Version; a missing key, or a Size or Version that
		/// can't be parsed, throws.
		/// </summary>
		public DownloadWindow (Dictionary<string, string> parameters): 
				base (Gtk.WindowType.Toplevel)
		{
			Build ();

			var icon = System.IO.Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "Resources/AppIcon.ico");
			this.SetIconFromFile (icon);

			this.parameters = parameters;

			this.versionTitle = parameters["Name"];
			this.url = parameters ["URL"];
			this.size = Int64.Parse(parameters ["Size"]);
			this.version = new Version(parameters ["Version"]);

			this.nameLabel1.ModifyFont (Pango.FontDescription.FromString ("Arial 12"));
			this.nameLabel1.UseMarkup = true;

			this.stepLabel.ModifyFont (Pango.FontDescription.FromString ("Arial 12"));
			this.stepLabel.ModifyFg (Gtk.StateType.Normal,new Gdk.Color (20, 20, 20));

			this.nameLabel1.LabelProp = string.Format("<b>{0}</b>", versionTitle);

			this.sizeLabel1.Text = string.Format ("Update size: {0}", ToMBString (size));

			// Downloads go to an Updates folder under the user's ApplicationData directory, which
			// is created when absent so the download can write there.
			var path = System.IO.Path.Combine(Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "WaveEngine2", "Updates");

			if (!Directory.Exists (path))
			{
				Directory.CreateDirectory (path);
			}

			// The file keeps the last path segment of the URL, so a later run finds it again for
			// CheckCurrentInstall.
			filePath = System.IO.Path.Combine (path, System.IO.Path.GetFileName (url));

			// Setting the property rather than the field runs UpdateState once, which leaves only
			// the info panel visible.
			DownloadState = DownloadState.Info;
		}

		public DownloadState DownloadState
		{
			get { return this.downloadState; }
			set
			{
				this.downloadState = value;
				this.UpdateState ();
			}
		}

		/// <summary>
		/// Converts bytes to megabytes with two decimals; for example, 1572864 / 1048576 gives 1.50
		/// MB.
		/// </summary>
		static string ToMBString(long size)
		{
			float value = size / (1024.0f * 1024.0f);
			return string.Format("{0:0.00} MB", value);
		}

		void UpdateState()
		{
			switch (this.downloadState)
			{
			case DownloadState.Info:
				this.infoPanel.Visible = true;
				this.downloadPanel.Visible = false;
				this.stepLabel.LabelProp = "Update Summary";
				this.nextButton.Sensitive = true;
				this.successPanel.Visible = false;
				this.errorPanel.Visible = false;
				break;
			case DownloadState.Downloading:
				this.stepLabel.LabelProp = "Downloading new version";
				this.infoPanel.Visible = false;
				this.downloadPanel.Visible = true;
				this.nextButton.Sensitive = false;
				this.successPanel.Visible = false;
				this.errorPanel.Visible = false;

				// A file already on disk with the advertised size is reused; the nested assignment
				// re-enters UpdateState for Installing.
				if (!CheckCurrentInstall())
				{
					StartDownload ();
				}
				else
				{
					DownloadState = DownloadState.Installing;
				}

				break;
			case DownloadState.Installing:
				this.stepLabel.LabelProp = "Installing new version";
				this.infoPanel.Visible = false;
				this.downloadPanel.Visible = true;
				this.nextButton.Sensitive = false;
				this.processLabel.Text = string.Empty;
				this.progressbar.Fraction = 1;
				this.successPanel.Visible = false;
				this.errorPanel.Visible = false;

				InstallUpdate ();
				break;
			case DownloadState.Success:
				this.stepLabel.LabelProp = "Install Summary";
				this.infoPanel.Visible = false;
				this.downloadPanel.Visible = false;
				this.nextButton.Visible = false;
				this.cancelButton.Label = "OK";
				this.successPanel.Visible = true;
				this.errorPanel.Visible = false;
				break;
			case DownloadState.Error:
				this.stepLabel.LabelProp = "Install Summary";
				this.infoPanel.Visible = false;
				this.downloadPanel.Visible = false;
				this.nextButton.Visible = false;
				this.cancelButton.Label = "OK";
				this.successPanel.Visible = false;
				this.errorPanel.Visible = true;
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Any other length, such as a partial earlier download, returns false, so the file is
		/// downloaded again.
		/// </summary>
		bool CheckCurrentInstall()
		{
			if (File.Exists (filePath))
			{
				var info = new FileInfo (filePath);
				return info.Length == size;
			}
			return false;
		}

		/// <summary>
		/// exitCode stays 0 unless Process.Start throws; the started process is not waited on, so
		/// success means only that it launched.
		/// </summary>
		private async void InstallUpdate()
		{
			var info = new ProcessStartInfo ();
			info.FileName = "software-center";
			info.Arguments = this.filePath;
			info.WorkingDirectory = string.Empty;
			info.RedirectStandardOutput = false;
			info.RedirectStandardError = false;
			info.CreateNoWindow = false;
			info.UseShellExecute = false;

			int exitCode = 0;

			await Task.Run(() => {
				try
				{
					Process.Start (info);
				}
				catch (Exception ex)
				{
					this.errorMessage = ex.Message;
					exitCode = -1;
				}
			});

			// Quit and the widget changes are queued onto the GTK main loop instead of running on
			// whatever thread resumed after the await.
			Gtk.Application.Invoke((a,b) => 
				{
					if (exitCode == 0)
					{
						Gtk.Application.Quit ();
					}
					else
					{
						this.DownloadState = DownloadState.Error;
					}
				});
		}

		private async void StartDownload()
		{
			using (var client = new System.Net.WebClient ())
			{
				try
				{
					client.DownloadProgressChanged += this.OnDownloadProgress;
					await client.DownloadFileTaskAsync (new Uri (this.url), this.filePath);
					Gtk.Application.Invoke ((a, b) => this.DownloadState = DownloadState.Installing);
				}
				catch (Exception ex)
				{
					this.errorMessage = ex.Message;
					Gtk.Application.Invoke ((a, b) => this.DownloadState = DownloadState.Error);
				}
			}
		}

		private void OnDownloadProgress(object sender, System.Net.DownloadProgressChangedEventArgs e)
		{
			Gtk.Application.Invoke((a,b) => 
				{
					this.processLabel.Text = string.Format("{0} of {1}, {2}% complete",ToMBString(e.BytesReceived), ToMBString(e.TotalBytesToReceive), e.ProgressPercentage);
					// ProgressPercentage runs from 0 to 100 and Fraction from 0 to 1, so 42
					// becomes 0.42.
					this.progressbar.Fraction = e.ProgressPercentage * 0.01f;
				});
		}

		protected void OnNextClicked (object sender, System.EventArgs e)
		{
			// Next can be clicked only in Info, since it is insensitive or hidden in every other
			// state, so this moves Info to Downloading.
			this.DownloadState = this.DownloadState + 1;
		}

		protected void OnCancelClicked (object sender, System.EventArgs e)
		{
			Gtk.Application.Quit ();
		}
	}
}
