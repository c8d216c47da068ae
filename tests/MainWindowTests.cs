/*
 * Tests drive the tree and results table through the text-based AppKit classes, joining data
 * sources and delegates the way Main does. The constructor points HOME at a fresh temporary
 * folder, so Desktop files that the code writes land there and can be read back. Each test builds
 * NodeU or Tab4UTable rows, calls ReloadData to make the views, then reads cells with GetView or
 * raises clicks with PerformClick.
 */
using System;
using System.IO;
using System.Linq;
using AppKit;
using Xunit;
namespace MacMBoxExport
{
	// One class, so that the tests, which share HOME and the console, run one at a time.
	public class MainWindowTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own random folder, and
		/// the log files it reads start out missing.
		/// </summary>
		string Desktop = Path.Combine (Path.GetTempPath (), Path.GetRandomFileName (), "Desktop");

		public MainWindowTests ()
		{
			Directory.CreateDirectory (Desktop);
			// HOME is set to the parent of Desktop so that GetFolderPath(Desktop) resolves to this
			// folder.
			Environment.SetEnvironmentVariable ("HOME", Path.GetDirectoryName (Desktop));
		}

		/// <summary>
		/// Adding the node to its parent's Children is what makes it show up in the outline; a null
		/// parent makes a root.
		/// </summary>
		static NodeU Node (string name, NodeU parent, int state = 1)
		{
			NodeU node = new NodeU { Name = name, Parent = parent, State = state };
			parent?.Children.Add (node);
			return node;
		}
		// The tree as Main joins it: a data source with the roots, and the delegate made with it.
		static NSOutlineView Tree (NodeU root, params string[] titles)
		{
			NSOutlineView view = new NSOutlineView ();
			foreach (string title in titles.Prepend ("PDF Files"))
				view.AddColumn (new NSTableColumn { Title = title });
			Tab2UTableDataSource source = new Tab2UTableDataSource ();
			source.Tab2UTableList.Add (root);
			view.DataSource = source;
			view.Delegate = new Tab2UTableDelegate (source);
			view.ReloadData ();
			return view;
		}
		static NSButton CheckBox (NSOutlineView tree, int row)
		{
			// Single also asserts that the cell holds exactly one checkbox.
			return tree.GetView (0, row, false).Subviews.OfType<NSButton> ().Single ();
		}

		[Fact]
		public void TreeRowShowsStateIconAndName ()
		{
			NodeU root = Node ("Mail", null, 2);
			Node ("Inbox contacts", root, 3);
			// The extra "Other" column checks that the icon shows only in the first column.
			NSOutlineView tree = Tree (root, "Other");

			NSTableCellView cell = (NSTableCellView)tree.GetView (0, 1, false);
			// State 3 is drawn as Mixed and state 2 as On.
			Assert.Equal (NSCellStateValue.Mixed, CheckBox (tree, 1).State);
			Assert.Equal (NSCellStateValue.On, CheckBox (tree, 0).State);
			Assert.Equal ("Contact.png", cell.ImageView.Image.Name);
			Assert.Equal ("Folder.png", ((NSTableCellView)tree.GetView (0, 0, false)).ImageView.Image.Name);
			Assert.Equal ("Inbox contacts", cell.TextField.StringValue);
			Assert.Null (((NSTableCellView)tree.GetView (1, 1, false)).ImageView.Image);
		}

		[Fact]
		public void ClickCascadesDownAndUp ()
		{
			NodeU root = Node ("Mail", null);
			NodeU inbox = Node ("Inbox", root);
			NodeU pdf = Node ("a.pdf", inbox);
			NodeU sent = Node ("Sent.pdf", root);
			NSOutlineView tree = Tree (root);

			// Rows are Mail 0, Inbox 1, a.pdf 2 and Sent.pdf 3, so this click checks the root and
			// must reach every descendant.
			CheckBox (tree, 0).PerformClick ();
			Assert.All (new [] { root, inbox, pdf, sent }, n => Assert.Equal (2, n.State));
			Assert.All (Enumerable.Range (0, 4), row => Assert.Equal (NSCellStateValue.On, CheckBox (tree, row).State));
			CheckBox (tree, 0).PerformClick ();
			Assert.All (new [] { root, inbox, pdf, sent }, n => Assert.Equal (1, n.State));

			// Checking one of the root's two children leaves the root Mixed, and unchecking it
			// returns the root to Off.
			CheckBox (tree, 3).PerformClick ();
			Assert.Equal (2, sent.State);
			Assert.Equal (NSCellStateValue.Mixed, CheckBox (tree, 0).State);
			CheckBox (tree, 3).PerformClick ();
			Assert.Equal (1, sent.State);
			Assert.Equal (NSCellStateValue.Off, CheckBox (tree, 0).State);

			// Below the root: unchecking a leaf, or a mixed folder, leaves its unchecked parent off.
			Node ("b.pdf", Node ("Sub", inbox));
			// The rows were built before Sub and b.pdf existed, so without this reload row 3 would
			// still be Sent.pdf rather than Sub.
			tree.ReloadData ();
			CheckBox (tree, 2).PerformClick ();
			CheckBox (tree, 2).PerformClick ();
			Assert.Equal (NSCellStateValue.Off, CheckBox (tree, 1).State);
			foreach (int click in Enumerable.Range (0, 3))
				CheckBox (tree, 3).PerformClick ();
			Assert.Equal (NSCellStateValue.Off, CheckBox (tree, 1).State);
		}

		[Fact]
		public void ResultsTableShowsRowsAndReusesViews ()
		{
			string[] titles = { "Files/ Folders", "Total Counts", "UnLocked Counts", "Failed Counts", "Status" };
			NSTableView table = new NSTableView ();
			foreach (string title in titles)
				table.AddColumn (new NSTableColumn { Title = title });
			Tab4UTableDataSource source = new Tab4UTableDataSource ();
			source.Tab4UTableList.Add (new Tab4UTable ("/a/b.pdf", "5", "4", "1", "Done"));
			source.Tab4UTableList.Add (new Tab4UTable ("/a/c.pdf", "2", "2", "0", "Done"));
			table.DataSource = source;
			table.Delegate = new Tab4UTableDelegate (source);
			table.ReloadData ();
			NSView first = table.GetView (0, 0, false);

			source.Tab4UTableList [0].SecondColumn = "6";
			table.ReloadData ();
			// The second ReloadData gets the old cell back from MakeView by its identifier, yet
			// its text still changes to the new "6".
			Assert.Same (first, table.GetView (0, 0, false));
			Assert.Equal (new [] { "/a/c.pdf", "2", "2", "0", "Done" }, Enumerable.Range (0, 5).Select (c => ((NSTextField)table.GetView (c, 1, false)).StringValue));
			Assert.Equal ("6", ((NSTextField)table.GetView (1, 0, false)).StringValue);
			// Only the first column carries the full path as a tooltip.
			Assert.Equal ("/a/b.pdf", first.ToolTip);
			Assert.Null (table.GetView (1, 0, false).ToolTip);
		}

		[Fact]
		public void NodeWithNoNameIsLoggedAndDrawnEmpty ()
		{
			NSOutlineView tree = Tree (Node (null, null));

			Assert.Empty (tree.GetView (0, 0, false).Subviews);
			// A null Name makes the delegate's view step fail; it logs the error and returns an
			// empty view rather than throwing.
			Assert.Contains ("in T2TD.GetView2", File.ReadAllText (Path.Combine (Desktop, "ErrorLog.txt")));
		}

		[Fact]
		public void WriteLogAppendsToDirInfo ()
		{
			Tab2UTableDelegate tab2 = new Tab2UTableDelegate ();
			Assert.True (tab2.WriteLog ("one"));
			Assert.True (tab2.WriteLog ("two"));
			Assert.Equal (new [] { "one", "two" }, File.ReadAllLines (Path.Combine (Desktop, "DirInfo.txt")));
		}

		[Fact]
		public void MainShowsFolderTreeAndClicks ()
		{
			string folder = Path.Combine (Path.GetDirectoryName (Desktop), "Mail");
			Directory.CreateDirectory (Path.Combine (folder, "Inbox"));
			Directory.CreateDirectory (Path.Combine (folder, "Sent Items"));
			File.WriteAllText (Path.Combine (folder, "Sent Items", "r.pdf"), "");
			StringWriter screen = new StringWriter ();
			Console.SetOut (screen);
			// Input "1" clicks the root row once; the end of input then ends the event loop inside
			// Main.
			Console.SetIn (new StringReader ("1\n"));
			MainClass.Main (new [] { folder });
			// Standard output is restored so that later tests don't write into this StringWriter.
			Console.SetOut (new StreamWriter (Console.OpenStandardOutput ()) { AutoFlush = true });

			// The tree is drawn first, then the empty results table's header, then the tree again
			// after the click, with every box checked.
			Assert.Equal (new [] {
				"  1 [ ] Folder.png Mail", "  2   [ ] Inbox.png Inbox", "  3   [ ] Sent.png Sent Items", "  4     [ ] Folder.png r.pdf",
				"Files/ Folders | Total Counts | UnLocked Counts | Failed Counts | Status",
				"  1 [x] Folder.png Mail", "  2   [x] Inbox.png Inbox", "  3   [x] Sent.png Sent Items", "  4     [x] Folder.png r.pdf",
			}, screen.ToString ().Split (Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
		}
	}
}
