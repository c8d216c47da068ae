using System;
using System.Collections.Generic;
using Foundation;
using AppKit;
namespace MacMBoxExport
{
	/// <summary>
	/// One row of the results table. The values are display strings shown exactly as stored.
	/// </summary>
	public class Tab4UTable
	{
		#region Public Variables
		public string FirstColumn {
			get;
			set;
		}
		public string SecondColumn {
			get;
			set;
		}
		public string ThirdColumn {
			get;
			set;
		}
		public string ForthColumn {
			get;
			set;
		}
		public string FifthColumn {
			get;
			set;
		}
		#endregion

		#region Constructors

		public Tab4UTable ()
		{
			FirstColumn = "";
			SecondColumn = "";
			ThirdColumn = "";
			ForthColumn = "";
			FifthColumn = "";
		}
		public Tab4UTable(string FirstColumn,string SecondColumn,string ThirdColumn,string ForthColumn,string FifthColumn)
		{
			this.FirstColumn=FirstColumn;
			this.SecondColumn=SecondColumn;
			this.ThirdColumn=ThirdColumn;
			this.ForthColumn=ForthColumn;
			this.FifthColumn=FifthColumn;
		}
		#endregion
	}

	#region NSTableViewDataSource

	public class Tab4UTableDataSource : NSTableViewDataSource
	{
		/// <summary>
		/// Row order in this list is the display order. GetViewForItem indexes it directly by row.
		/// </summary>
		public List<Tab4UTable> Tab4UTableList = new List<Tab4UTable>();
		public Tab4UTableDataSource ()
		{
		}

		public override nint GetRowCount (NSTableView tableView)
		{
			return Tab4UTableList.Count;
		}
	}
	#endregion


	#region NSTableDelegate
	public class Tab4UTableDelegate : NSTableViewDelegate
	{
		private const string CellIdentifier = "ProdCell";
		private Tab4UTableDataSource DataSource;

		public Tab4UTableDelegate ()
		{

		} 
		public Tab4UTableDelegate (Tab4UTableDataSource datasource)
		{
			this.DataSource = datasource;
		}
		#region Override Methods
		public override bool ShouldSelectRow (NSTableView tableView, nint row)
		{
			return true;
		}
		/// <summary>
		/// Views are reused by the "ProdCell" identifier. Only newly made fields are configured
		/// here; reused ones keep their earlier settings, except the tooltip, which is cleared.
		/// </summary>
		public override NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row) {

			// This pattern allows you reuse existing views when they are no-longer in use.
			// If the returned view is null, you instance up a new view
			// If a non-null view is returned, you modify it enough to reflect the new data
			NSTextField view = (NSTextField)tableView.MakeView (CellIdentifier, this);
			if (view == null) {
				view = new NSTextField ();
				view.Identifier = CellIdentifier;
				view.BackgroundColor = NSColor.Clear;
				view.Bordered = false;
				view.Selectable = false;
				view.Editable = false;
				view.Cell.LineBreakMode=NSLineBreakMode.TruncatingTail;
			}
			view.ToolTip=null;

			// Setup view based on the column selected
			switch (tableColumn.Title) {
			// Only this column sets a tooltip, because long paths are cut off with a trailing
			// ellipsis.
			case "Files/ Folders":
				view.StringValue = DataSource.Tab4UTableList [(int)row].FirstColumn;
				view.ToolTip=DataSource.Tab4UTableList [(int)row].FirstColumn;
				break;
			case "Total Counts":
				view.StringValue = DataSource.Tab4UTableList [(int)row].SecondColumn;
				break;
			case "UnLocked Counts":
				view.StringValue = DataSource.Tab4UTableList [(int)row].ThirdColumn;
				break;
			case "Failed Counts":
				view.StringValue = DataSource.Tab4UTableList [(int)row].ForthColumn;
				break;
			case "Status":
				view.StringValue = DataSource.Tab4UTableList [(int)row].FifthColumn;
				break;
			}
			return view;
		}
		#endregion
	}
	#endregion
}
