using System;
using System.Collections.Generic;
using Foundation;
using AppKit;
namespace MacMBoxExport
{
	/// <summary>
	/// Outline data source over the root nodes. A null item stands for the roots; any other item
	/// gives its Children list.
	/// </summary>
	public class Tab2UTableDataSource : NSOutlineViewDataSource
	{
		public List<NodeU> Tab2UTableList = new List<NodeU> ();
		public Tab2UTableDataSource ()
		{
		}

		#region Override Methods
		public override nint GetChildrenCount (NSOutlineView outlineView, NSObject item)
		{
			return item == null ? Tab2UTableList.Count : ((NodeU)item).Children.Count;
		}
		public override NSObject GetChild (NSOutlineView outlineView, nint childIndex, NSObject item)
		{
			return item == null ? Tab2UTableList [(int)childIndex] : ((NodeU)item).Children [(int)childIndex];
		}
		public override bool ItemExpandable (NSOutlineView outlineView, NSObject item)
		{
			return ((NodeU)item).HasChildren;
		}
		#endregion
	}
}
