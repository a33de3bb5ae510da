/*
 * Builds the InfoWidget's widget tree: a heading label over an indented box that holds the name
 * and size labels, each packed in order at its natural height. The constructor must call Build
 * before styling these labels, and SetData fills them in later.
 */
namespace WaveUpdater.GTK
{
	public partial class InfoWidget
	{
		private global::Gtk.VBox vbox3;
		private global::Gtk.Label label2;
		private global::Gtk.VBox vbox4;
		private global::Gtk.Label nameLabel;
		private global::Gtk.Label sizeLabel;

		protected virtual void Build ()
		{
			global::Stetic.Gui.Initialize (this);
			// Widget
			global::Stetic.BinContainer.Attach (this);
			this.Name = "WaveUpdater.GTK.InfoWidget";

			this.vbox3 = new global::Gtk.VBox ();
			this.vbox3.Name = "vbox3";
			this.vbox3.Spacing = 6;

			this.label2 = new global::Gtk.Label ();
			this.label2.Name = "label2";
			this.label2.Xalign = 0F;
			// This heading is fixed text; the InfoWidget constructor restyles it.
			this.label2.LabelProp = global::Mono.Unix.Catalog.GetString ("Update Summary");
			this.vbox3.Add (this.label2);
			var titleChild = (global::Gtk.Box.BoxChild)this.vbox3 [this.label2];
			titleChild.Position = 0;
			titleChild.Expand = false;
			titleChild.Fill = false;

			this.vbox4 = new global::Gtk.VBox ();
			this.vbox4.Name = "vbox4";
			this.vbox4.Spacing = 6;
			// The border of 12 indents the name and size under the heading.
			this.vbox4.BorderWidth = 12;

			this.nameLabel = new global::Gtk.Label ();
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Xalign = 0F;
			// This is a placeholder that SetData replaces with the bold name.
			this.nameLabel.LabelProp = global::Mono.Unix.Catalog.GetString ("Name");
			this.nameLabel.UseMarkup = true;
			this.vbox4.Add (this.nameLabel);
			var nameChild = (global::Gtk.Box.BoxChild)this.vbox4 [this.nameLabel];
			nameChild.Position = 0;
			nameChild.Expand = false;
			nameChild.Fill = false;

			this.sizeLabel = new global::Gtk.Label ();
			this.sizeLabel.Name = "sizeLabel";
			this.sizeLabel.Xalign = 0F;
			// SetData replaces this with the size in megabytes.
			this.sizeLabel.LabelProp = global::Mono.Unix.Catalog.GetString ("UpdateSize: ");
			this.vbox4.Add (this.sizeLabel);
			var sizeChild = (global::Gtk.Box.BoxChild)this.vbox4 [this.sizeLabel];
			sizeChild.Position = 1;
			sizeChild.Expand = false;
			sizeChild.Fill = false;

			this.vbox3.Add (this.vbox4);
			var detailsChild = (global::Gtk.Box.BoxChild)this.vbox3 [this.vbox4];
			detailsChild.Position = 1;
			detailsChild.Expand = false;
			detailsChild.Fill = false;

			this.Add (this.vbox3);
			if (this.Child != null)
			{
				this.Child.ShowAll ();
			}
			// Calling Hide after ShowAll leaves the children shown but the widget itself hidden
			// until something calls Show.
			this.Hide ();
		}
	}
}
