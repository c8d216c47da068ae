using System;
using System.IO;
using System.Linq;
using AppKit;
namespace MacMBoxExport
{
	/// <summary>
	/// Starts the main window: the tree of the folder given as the first argument (tab 2) and
	/// the results table (tab 4).
	/// </summary>
	public static class MainClass
	{
		public static void Main (string[] args)
		{
			NSApplication.Init ();

			NSOutlineView Tab2View = new NSOutlineView ();
			Tab2View.AddColumn (new NSTableColumn { Title = "PDF Files" });
			Tab2UTableDataSource Tab2DataSource = new Tab2UTableDataSource ();
			Tab2DataSource.Tab2UTableList.Add (AddNodes (Path.GetFullPath (args [0]).TrimEnd ('/'), null));
			Tab2View.DataSource = Tab2DataSource;
			Tab2View.Delegate = new Tab2UTableDelegate (Tab2DataSource);

			NSTableView Tab4View = new NSTableView ();
			foreach (string Title in new [] { "Files/ Folders", "Total Counts", "UnLocked Counts", "Failed Counts", "Status" }) {
				Tab4View.AddColumn (new NSTableColumn { Title = Title });
			}
			Tab4UTableDataSource Tab4DataSource = new Tab4UTableDataSource ();
			Tab4View.DataSource = Tab4DataSource;
			Tab4View.Delegate = new Tab4UTableDelegate (Tab4DataSource);

			Tab2View.ReloadData ();
			Tab4View.ReloadData ();
			NSApplication.Main (args);
		}
		/// <summary>
		/// Makes the node of a folder or PDF file, with a node below it for each subfolder and
		/// PDF file, in name order.
		/// </summary>
		static NodeU AddNodes (string path, NodeU parent)
		{
			NodeU node = new NodeU { Name = Path.GetFileName (path), Parent = parent };
			try
			{
				if (Directory.Exists (path)) {
					foreach (string entry in Directory.GetFileSystemEntries (path).OrderBy (e => e, StringComparer.Ordinal)) {
						if (Directory.Exists (entry) || entry.EndsWith (".pdf", StringComparison.OrdinalIgnoreCase)) {
							node.Children.Add (AddNodes (entry, node));
						}
					}
				}
			}
			catch (Exception ex)
			{
				string Error = string.Format ("{0} exception caught", ex);
				Log.WriteErrorLog (" " + Error + " in Main.AddNodes");
			}
			return node;
		}
	}
}
