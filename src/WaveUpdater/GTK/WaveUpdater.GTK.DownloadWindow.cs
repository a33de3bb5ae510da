/*
 * Builds the DownloadWindow's whole widget tree and wires its events. A top box holds, in order, a
 * content box, an empty filler and a button row. The content box stacks a step heading above the
 * info, download, success and error panels. The other part of the class switches between these
 * panels by toggling Visible, so each one is created here and shown once with ShowAll. The click
 * and close handlers are attached last, after the window is shown.
 */
namespace WaveUpdater.GTK
{
	public partial class DownloadWindow
	{
		/// <summary>
		/// These fields are assigned in Build, and the constructor and UpdateState in the other
		/// part of the class use them, so Build must run first.
		/// </summary>
		private global::Gtk.VBox vbox1;
		private global::Gtk.VBox infoPanel2;
		private global::Gtk.Label stepLabel;
		private global::Gtk.VBox infoPanel;
		private global::Gtk.Label nameLabel1;
		private global::Gtk.Label sizeLabel1;
		private global::Gtk.VBox downloadPanel;
		private global::Gtk.Label processLabel;
		private global::Gtk.ProgressBar progressbar;
		private global::Gtk.HBox successPanel;
		private global::Gtk.Image image16;
		private global::Gtk.VBox vbox2;
		private global::Gtk.Label label1;
		private global::Gtk.HBox errorPanel;
		private global::Gtk.Image image17;
		private global::Gtk.VBox vbox3;
		private global::Gtk.Label label2;
		private global::Gtk.VBox fillPanel;
		private global::Gtk.HBox hbox1;
		private global::Gtk.Button cancelButton;
		private global::Gtk.Button nextButton;

		protected virtual void Build ()
		{
			// Initialization comes before any widget is created or any icon is loaded.
			global::Stetic.Gui.Initialize (this);
			// Window
			this.Name = "WaveUpdater.GTK.DownloadWindow";
			// Catalog.GetString looks up a translation of each visible string and falls back to
			// the text given.
			this.Title = global::Mono.Unix.Catalog.GetString ("Found Updates for Wave Engine");
			this.WindowPosition = global::Gtk.WindowPosition.Center;
			this.BorderWidth = 6;

			// Main layout
			this.vbox1 = new global::Gtk.VBox ();
			this.vbox1.Name = "vbox1";
			this.vbox1.Spacing = 6;

			// infoPanel2 stacks the step label at position 0 above the four state panels at
			// positions 1 through 4.
			this.infoPanel2 = new global::Gtk.VBox ();
			this.infoPanel2.Name = "infoPanel2";
			this.infoPanel2.Spacing = 6;

			this.stepLabel = new global::Gtk.Label ();
			this.stepLabel.Name = "stepLabel";
			this.stepLabel.Xalign = 0F;
			// UpdateState overwrites this with each state's heading.
			this.stepLabel.LabelProp = global::Mono.Unix.Catalog.GetString ("Update Summary");
			this.infoPanel2.Add (this.stepLabel);
			// Packing properties are reached by indexing the box with the child after Add.
			// Position sets the order, and setting Expand and Fill to false keeps the label at its
			// natural height.
			var stepChild = (global::Gtk.Box.BoxChild)this.infoPanel2 [this.stepLabel];
			stepChild.Position = 0;
			stepChild.Expand = false;
			stepChild.Fill = false;

			// Info panel
			this.infoPanel = new global::Gtk.VBox ();
			this.infoPanel.Name = "infoPanel";
			this.infoPanel.Spacing = 6;
			// The 12-pixel border indents the panel's content under the step heading.
			this.infoPanel.BorderWidth = 12;

			this.nameLabel1 = new global::Gtk.Label ();
			this.nameLabel1.Name = "nameLabel1";
			this.nameLabel1.Xalign = 0F;
			// This is placeholder text; the constructor replaces it with the bold update name.
			this.nameLabel1.LabelProp = global::Mono.Unix.Catalog.GetString ("Name");
			this.nameLabel1.UseMarkup = true;
			this.infoPanel.Add (this.nameLabel1);
			var nameChild = (global::Gtk.Box.BoxChild)this.infoPanel [this.nameLabel1];
			nameChild.Position = 0;
			nameChild.Expand = false;
			nameChild.Fill = false;

			this.sizeLabel1 = new global::Gtk.Label ();
			this.sizeLabel1.Name = "sizeLabel1";
			this.sizeLabel1.Xalign = 0F;
			// The constructor replaces this with the formatted size.
			this.sizeLabel1.LabelProp = global::Mono.Unix.Catalog.GetString ("UpdateSize: ");
			this.infoPanel.Add (this.sizeLabel1);
			var sizeChild = (global::Gtk.Box.BoxChild)this.infoPanel [this.sizeLabel1];
			sizeChild.Position = 1;
			sizeChild.Expand = false;
			sizeChild.Fill = false;

			this.infoPanel2.Add (this.infoPanel);
			var infoChild = (global::Gtk.Box.BoxChild)this.infoPanel2 [this.infoPanel];
			infoChild.Position = 1;
			infoChild.Expand = false;
			infoChild.Fill = false;

			// Download panel
			this.downloadPanel = new global::Gtk.VBox ();
			this.downloadPanel.Name = "downloadPanel";
			this.downloadPanel.Spacing = 6;
			this.downloadPanel.BorderWidth = 12;

			this.processLabel = new global::Gtk.Label ();
			this.processLabel.Name = "processLabel";
			this.processLabel.Xalign = 0F;
			// OnDownloadProgress rewrites this as received and total megabytes, and the Installing
			// state clears it.
			this.processLabel.LabelProp = global::Mono.Unix.Catalog.GetString ("(0/0)");
			this.downloadPanel.Add (this.processLabel);
			var processChild = (global::Gtk.Box.BoxChild)this.downloadPanel [this.processLabel];
			processChild.Position = 0;
			processChild.Expand = false;
			processChild.Fill = false;

			// Fraction follows the download percentage and is set to 1 when installing.
			this.progressbar = new global::Gtk.ProgressBar ();
			this.progressbar.Name = "progressbar";
			this.downloadPanel.Add (this.progressbar);
			var progressChild = (global::Gtk.Box.BoxChild)this.downloadPanel [this.progressbar];
			progressChild.Position = 1;
			progressChild.Expand = false;
			progressChild.Fill = false;

			this.infoPanel2.Add (this.downloadPanel);
			var downloadChild = (global::Gtk.Box.BoxChild)this.infoPanel2 [this.downloadPanel];
			downloadChild.Position = 2;
			downloadChild.Expand = false;
			downloadChild.Fill = false;

			// Success panel
			this.successPanel = new global::Gtk.HBox ();
			this.successPanel.Name = "successPanel";
			this.successPanel.Spacing = 6;
			this.successPanel.BorderWidth = 12;

			this.image16 = new global::Gtk.Image ();
			this.image16.Name = "image16";
			// The stock apply icon is loaded at menu size as the success mark.
			this.image16.Pixbuf = global::Stetic.IconLoader.LoadIcon (this, "gtk-apply", global::Gtk.IconSize.Menu);
			this.successPanel.Add (this.image16);
			var successImageChild = (global::Gtk.Box.BoxChild)this.successPanel [this.image16];
			successImageChild.Position = 0;
			successImageChild.Expand = false;
			successImageChild.Fill = false;

			this.vbox2 = new global::Gtk.VBox ();
			this.vbox2.Name = "vbox2";
			this.vbox2.Spacing = 6;

			this.label1 = new global::Gtk.Label ();
			this.label1.Name = "label1";
			// This text is visible only when UpdateState reaches Success.
			this.label1.LabelProp = global::Mono.Unix.Catalog.GetString ("Wave Engine successfully installed");
			this.vbox2.Add (this.label1);
			var successLabelChild = (global::Gtk.Box.BoxChild)this.vbox2 [this.label1];
			successLabelChild.Position = 0;
			successLabelChild.Expand = false;
			successLabelChild.Fill = false;

			// vbox2 holds the success text to the right of the icon, at position 1.
			this.successPanel.Add (this.vbox2);
			var successTextChild = (global::Gtk.Box.BoxChild)this.successPanel [this.vbox2];
			successTextChild.Position = 1;
			successTextChild.Expand = false;
			successTextChild.Fill = false;

			this.infoPanel2.Add (this.successPanel);
			var successChild = (global::Gtk.Box.BoxChild)this.infoPanel2 [this.successPanel];
			// Success at 3 and error at 4 complete the stack; each defined state in UpdateState
			// leaves exactly one of the four panels visible.
			successChild.Position = 3;
			successChild.Expand = false;
			successChild.Fill = false;

			// Error panel
			this.errorPanel = new global::Gtk.HBox ();
			this.errorPanel.Name = "errorPanel";
			this.errorPanel.Spacing = 6;
			this.errorPanel.BorderWidth = 12;

			this.image17 = new global::Gtk.Image ();
			this.image17.Name = "image17";
			// The error icon sits beside the failure text that the Error state shows.
			this.image17.Pixbuf = global::Stetic.IconLoader.LoadIcon (this, "gtk-dialog-error", global::Gtk.IconSize.Menu);
			this.errorPanel.Add (this.image17);
			var errorImageChild = (global::Gtk.Box.BoxChild)this.errorPanel [this.image17];
			errorImageChild.Position = 0;
			errorImageChild.Expand = false;
			errorImageChild.Fill = false;

			this.vbox3 = new global::Gtk.VBox ();
			this.vbox3.Name = "vbox3";
			this.vbox3.Spacing = 6;

			this.label2 = new global::Gtk.Label ();
			this.label2.Name = "label2";
			this.label2.LabelProp = global::Mono.Unix.Catalog.GetString ("Wave Engine installation failed ");
			this.vbox3.Add (this.label2);
			var errorLabelChild = (global::Gtk.Box.BoxChild)this.vbox3 [this.label2];
			errorLabelChild.Position = 0;
			errorLabelChild.Expand = false;
			errorLabelChild.Fill = false;

			this.errorPanel.Add (this.vbox3);
			var errorTextChild = (global::Gtk.Box.BoxChild)this.errorPanel [this.vbox3];
			errorTextChild.Position = 1;
			errorTextChild.Expand = false;
			errorTextChild.Fill = false;

			this.infoPanel2.Add (this.errorPanel);
			var errorChild = (global::Gtk.Box.BoxChild)this.infoPanel2 [this.errorPanel];
			errorChild.Position = 4;
			errorChild.Expand = false;
			errorChild.Fill = false;

			// The state area sits at the top of vbox1, followed by the filler at 1 and the buttons
			// at 2.
			this.vbox1.Add (this.infoPanel2);
			var contentChild = (global::Gtk.Box.BoxChild)this.vbox1 [this.infoPanel2];
			contentChild.Position = 0;
			contentChild.Expand = false;
			contentChild.Fill = false;

			// Filler
			this.fillPanel = new global::Gtk.VBox ();
			this.fillPanel.Name = "fillPanel";
			this.fillPanel.Spacing = 6;
			this.vbox1.Add (this.fillPanel);
			var fillChild = (global::Gtk.Box.BoxChild)this.vbox1 [this.fillPanel];
			fillChild.Position = 1;

			// Buttons
			this.hbox1 = new global::Gtk.HBox ();
			this.hbox1.Name = "hbox1";
			this.hbox1.Spacing = 6;

			this.cancelButton = new global::Gtk.Button ();
			// WidthRequest gives both buttons a minimum width of 60 pixels.
			this.cancelButton.WidthRequest = 60;
			this.cancelButton.CanFocus = true;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseUnderline = true;
			// This is relabelled OK once a Success or Error state is reached.
			this.cancelButton.Label = global::Mono.Unix.Catalog.GetString ("Cancel");
			this.hbox1.Add (this.cancelButton);
			var cancelChild = (global::Gtk.Box.BoxChild)this.hbox1 [this.cancelButton];
			// PackType.End packs both buttons toward the trailing end of the row.
			cancelChild.PackType = global::Gtk.PackType.End;
			cancelChild.Position = 1;
			cancelChild.Expand = false;
			cancelChild.Fill = false;

			this.nextButton = new global::Gtk.Button ();
			this.nextButton.WidthRequest = 60;
			this.nextButton.CanFocus = true;
			this.nextButton.Name = "nextButton";
			this.nextButton.UseUnderline = true;
			// UpdateState disables this while downloading or installing and hides it afterwards.
			this.nextButton.Label = global::Mono.Unix.Catalog.GetString ("Next");
			this.hbox1.Add (this.nextButton);
			var nextChild = (global::Gtk.Box.BoxChild)this.hbox1 [this.nextButton];
			nextChild.PackType = global::Gtk.PackType.End;
			nextChild.Position = 2;
			nextChild.Expand = false;
			nextChild.Fill = false;

			this.vbox1.Add (this.hbox1);
			var buttonsChild = (global::Gtk.Box.BoxChild)this.vbox1 [this.hbox1];
			buttonsChild.Position = 2;
			buttonsChild.Expand = false;
			buttonsChild.Fill = false;

			this.Add (this.vbox1);
			// ShowAll makes every panel visible; the constructor's first UpdateState then hides
			// all but the info panel.
			if (this.Child != null)
			{
				this.Child.ShowAll ();
			}
			// The starting size is 400 by 303 pixels.
			this.DefaultWidth = 400;
			this.DefaultHeight = 303;
			// The window is shown here, inside Build, before the constructor sets the icon, fonts
			// and initial state.
			this.Show ();
			this.nextButton.Clicked += new global::System.EventHandler (this.OnNextClicked);
			this.cancelButton.Clicked += new global::System.EventHandler (this.OnCancelClicked);
			// Closing the window goes to the same handler as Cancel, so it quits the application.
			this.DeleteEvent += new global::Gtk.DeleteEventHandler (this.OnCancelClicked);
		}
	}
}
