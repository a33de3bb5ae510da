/*
 * Checks that InfoWidget shows the name in bold and the size in MB, and sizes its single child.
 */
using NUnit.Framework;

namespace WaveUpdater.GTK.Tests
{
	[TestFixture]
	public class InfoWidgetTest
	{
		[Test]
		public void SetDataShowsTheNameInBoldAndTheSizeInMB ()
		{
			Gtk.Application.Init ();
			var widget = new InfoWidget ();
			// 3000000 / 1048576 ≈ 2.861, shown as 2.86 MB.
			widget.SetData ("Update 2.2.1", 3000000);

			var name = DownloadWindowTest.Find<Gtk.Label> (widget, "nameLabel");
			Assert.AreEqual ("<b>Update 2.2.1</b>", name.LabelProp);
			Assert.IsTrue (name.UseMarkup);
			Assert.AreEqual ("Update size: 2.86 MB", DownloadWindowTest.Find<Gtk.Label> (widget, "sizeLabel").Text);

			// The widget asks its child's size and hands the child its allocation.
			Assert.Greater (widget.SizeRequest ().Height, 0);
			widget.SizeAllocate (new Gdk.Rectangle (0, 0, 300, 120));
			Assert.AreEqual (300, widget.Child.Allocation.Width);
		}
	}
}
