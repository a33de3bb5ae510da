// Designer support for the Stetic-generated partials (WaveUpdater.GTK.*.cs).
namespace Stetic
{
	internal class Gui
	{
		// The windows use stock icons only, so there is no icon factory to register.
		internal static void Initialize (Gtk.Widget iconRenderer)
		{
		}
	}

	// A plain Gtk.Bin neither requests a size for its child nor allocates it one.
	internal class BinContainer
	{
		Gtk.Widget child;

		public static BinContainer Attach (Gtk.Bin bin)
		{
			var container = new BinContainer ();
			bin.SizeRequested += container.OnSizeRequested;
			bin.SizeAllocated += container.OnSizeAllocated;
			bin.Added += container.OnAdded;
			return container;
		}

		void OnSizeRequested (object sender, Gtk.SizeRequestedArgs args)
		{
			if (this.child != null)
				args.Requisition = this.child.SizeRequest ();
		}

		void OnSizeAllocated (object sender, Gtk.SizeAllocatedArgs args)
		{
			if (this.child != null)
				this.child.SizeAllocate (args.Allocation);
		}

		void OnAdded (object sender, Gtk.AddedArgs args)
		{
			this.child = args.Widget;
		}
	}

	internal class IconLoader
	{
		public static Gdk.Pixbuf LoadIcon (Gtk.Widget widget, string name, Gtk.IconSize size)
		{
			var icon = widget.RenderIcon (name, size, null);
			if (icon != null)
				return icon;
			int width, height;
			Gtk.Icon.SizeLookup (size, out width, out height);
			return Gtk.IconTheme.Default.LoadIcon (name, width, 0);
		}
	}
}
