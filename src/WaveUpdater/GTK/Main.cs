/*
 * Initializes GTK, maps each key=value argument split at its first '=', opens the download window
 * with that map and runs the main loop.
 */
using System;
using System.Collections.Generic;
using Gtk;

namespace WaveUpdater.GTK
{
	class MainClass
	{
		public static void Main (string[] args)
		{
			Application.Init ();

			var parameters = new Dictionary<string, string> ();
			foreach (var arg in args)
			{
				var pair = arg.Split (new[] { '=' }, 2);
				parameters [pair [0]] = pair [1];
			}

			new DownloadWindow (parameters);
			Application.Run ();
		}
	}
}
