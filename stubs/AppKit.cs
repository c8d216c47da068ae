// A plain stand-in for macOS's Cocoa (AppKit, Foundation and CoreGraphics), which doesn't run
// here. It holds only the members that the project calls. It is the screen: each ReloadData
// writes the view's rows to standard output as text, and NSApplication.Main reads row numbers
// from standard input and clicks the checkbox of that row of the tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;
using CoreGraphics;

namespace CoreGraphics
{
	public record struct CGRect (double X, double Y, double Width, double Height);
}

namespace Foundation
{
	public class NSObject
	{
	}
}

namespace AppKit
{
	public enum NSCellStateValue { Mixed = -1, Off = 0, On = 1 }
	public enum NSButtonType { Switch = 3 }
	public enum NSLineBreakMode { TruncatingTail = 4 }

	public class NSApplication : NSObject
	{
		public static void Init ()
		{
		}
		// The event loop: a line that holds a row number clicks the checkbox of that row of
		// the tree shown last; the end of input ends it.
		public static void Main (string[] args)
		{
			string line;
			while ((line = Console.ReadLine ()) != null) {
				NSOutlineView tree = NSOutlineView.Shown;
				if (tree != null && int.TryParse (line.Trim (), out int row) && row >= 1 && row <= tree.RowCount)
					tree.GetView (0, row - 1, false).Subviews.OfType<NSButton> ().FirstOrDefault ()?.PerformClick ();
			}
		}
	}

	public class NSColor : NSObject
	{
		public static NSColor Clear { get; } = new NSColor ();
	}

	public class NSImage : NSObject
	{
		public string Name { get; private set; }
		// The image of that name in the program's Resources folder; null where no such file is.
		public static NSImage ImageNamed (string name)
		{
			return File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", name)) ? new NSImage { Name = name } : null;
		}
	}

	public class NSCell : NSObject
	{
		public NSLineBreakMode LineBreakMode { get; set; }
	}

	public class NSView : NSObject
	{
		public NSView ()
		{
		}
		public NSView (CGRect frame)
		{
		}
		public string Identifier { get; set; }
		public string ToolTip { get; set; }
		public NSView[] Subviews { get; private set; } = new NSView[0];
		public void AddSubview (NSView view)
		{
			Subviews = Subviews.Append (view).ToArray ();
		}
	}

	public class NSControl : NSView
	{
		public NSControl ()
		{
		}
		public NSControl (CGRect frame) : base (frame)
		{
		}
		public string StringValue { get; set; } = "";
	}

	public class NSTextField : NSControl
	{
		public NSTextField ()
		{
		}
		public NSTextField (CGRect frame) : base (frame)
		{
		}
		public NSColor BackgroundColor { get; set; }
		public bool Bordered { get; set; } = true;
		public bool Editable { get; set; } = true;
		public bool Selectable { get; set; } = true;
		public NSCell Cell { get; } = new NSCell ();
	}

	public class NSButton : NSControl
	{
		public NSButton (CGRect frame) : base (frame)
		{
		}
		public bool AllowsMixedState { get; set; }
		public NSCellStateValue State { get; set; }
		public event EventHandler Activated;
		public void SetButtonType (NSButtonType type)
		{
		}
		// Raises Activated, as a click does.
		public void PerformClick ()
		{
			Activated?.Invoke (this, EventArgs.Empty);
		}
	}

	public class NSImageView : NSControl
	{
		public NSImageView (CGRect frame) : base (frame)
		{
		}
		public NSImage Image { get; set; }
	}

	public class NSTableCellView : NSView
	{
		public NSTextField TextField { get; set; }
		public NSImageView ImageView { get; set; }
	}

	public class NSTableColumn : NSObject
	{
		public string Title { get; set; }
	}

	public class NSTableViewDataSource : NSObject
	{
		public virtual nint GetRowCount (NSTableView tableView)
		{
			return 0;
		}
	}

	public class NSTableViewDelegate : NSObject
	{
		public virtual bool ShouldSelectRow (NSTableView tableView, nint row)
		{
			return true;
		}
		public virtual NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			return null;
		}
	}

	public class NSOutlineViewDataSource : NSObject
	{
		public virtual nint GetChildrenCount (NSOutlineView outlineView, NSObject item)
		{
			return 0;
		}
		public virtual NSObject GetChild (NSOutlineView outlineView, nint childIndex, NSObject item)
		{
			return null;
		}
		public virtual bool ItemExpandable (NSOutlineView outlineView, NSObject item)
		{
			return false;
		}
	}

	public class NSOutlineViewDelegate : NSObject
	{
		public virtual NSView GetView (NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
		{
			return null;
		}
	}

	public class NSTableView : NSView
	{
		protected List<NSTableColumn> Columns = new List<NSTableColumn> ();
		protected List<NSView[]> Rows = new List<NSView[]> ();
		List<NSView> unused = new List<NSView> ();
		public NSTableViewDataSource DataSource { get; set; }
		public NSTableViewDelegate Delegate { get; set; }
		public nint RowCount => Rows.Count;
		public void AddColumn (NSTableColumn tableColumn)
		{
			Columns.Add (tableColumn);
		}
		public NSView GetView (nint column, nint row, bool makeIfNecessary)
		{
			return Rows [(int)row] [(int)column];
		}
		// A view made earlier with this identifier that is no longer shown; else null.
		public NSView MakeView (string identifier, NSObject owner)
		{
			NSView view = unused.Find (v => v.Identifier == identifier);
			unused.Remove (view);
			return view;
		}
		// The views shown so far are no longer shown, and MakeView may hand them back.
		protected void ClearRows ()
		{
			unused = Rows.SelectMany (r => r).Where (v => v != null).ToList ();
			Rows.Clear ();
		}
		public virtual void ReloadData ()
		{
			ClearRows ();
			nint count = DataSource.GetRowCount (this);
			for (nint row = 0; row < count; row++)
				Rows.Add (Columns.Select (c => Delegate.GetViewForItem (this, c, row)).ToArray ());
			Console.WriteLine (string.Join (" | ", Columns.Select (c => c.Title)));
			foreach (NSView[] views in Rows)
				Console.WriteLine (string.Join (" | ", views.Select (Show)));
		}
		// A view as text: the checkbox as [ ], [x] or [-], the image's name and the string.
		protected static string Show (NSView view)
		{
			NSButton box = view?.Subviews.OfType<NSButton> ().FirstOrDefault ();
			NSTableCellView cell = view as NSTableCellView;
			string mark = box == null ? "" : box.State == NSCellStateValue.On ? "[x] " : box.State == NSCellStateValue.Mixed ? "[-] " : "[ ] ";
			string image = cell?.ImageView?.Image == null ? "" : cell.ImageView.Image.Name + " ";
			return mark + image + (cell != null ? cell.TextField?.StringValue : (view as NSControl)?.StringValue);
		}
	}

	public class NSOutlineView : NSTableView
	{
		internal static NSOutlineView Shown;
		public new NSOutlineViewDataSource DataSource { get; set; }
		public new NSOutlineViewDelegate Delegate { get; set; }
		// Every item is shown expanded, one numbered row each, indented by its depth.
		public override void ReloadData ()
		{
			ClearRows ();
			Shown = this;
			AddRows (null, 0);
		}
		void AddRows (NSObject parent, int depth)
		{
			nint count = DataSource.GetChildrenCount (this, parent);
			for (nint i = 0; i < count; i++) {
				NSObject item = DataSource.GetChild (this, i, parent);
				NSView[] views = Columns.Select (c => Delegate.GetView (this, c, item)).ToArray ();
				Rows.Add (views);
				Console.WriteLine ("{0,3} {1}{2}", Rows.Count, new string (' ', 2 * depth), string.Join (" | ", views.Select (Show)));
				if (DataSource.ItemExpandable (this, item))
					AddRows (item, depth + 1);
			}
		}
	}
}
