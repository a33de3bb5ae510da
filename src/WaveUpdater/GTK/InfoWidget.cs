/*
 * Styles the heading and name labels built in Build, and fills in an update's bold name and its
 * size, which SetData converts from bytes to megabytes.
 */
using Gtk;
using Pango;
using Gdk;

namespace WaveUpdater.GTK
{
	[System.ComponentModel.ToolboxItem(true)]
	public partial class InfoWidget : Gtk.Bin
	{
		public InfoWidget ()
		{
			this.Build ();

			this.nameLabel.ModifyFont (Pango.FontDescription.FromString ("Arial 12"));
			this.nameLabel.UseMarkup = true;

			this.label2.ModifyFont (Pango.FontDescription.FromString ("Arial 12"));
			this.label2.ModifyFg (Gtk.StateType.Normal,new Gdk.Color (20, 20, 20));
		}

		public void SetData(string name, long size)
		{
			this.nameLabel.LabelProp = string.Format("<b>{0}</b>", name);
			// For example, 2097152 bytes gives 2.00 MB.
			float realSize = size / (1024.0f * 1024.0f);
			this.sizeLabel.Text = string.Format ("Update size: {0:0.00} MB", realSize);
		}
	}
}
