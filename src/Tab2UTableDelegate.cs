/*
 * Builds the rows of a checkbox folder tree and keeps the check states of its nodes consistent.
 * Each node's State is an integer: 1 means unchecked, 2 means checked and 3 means mixed. GetView
 * builds each cell from a checkbox, an icon and a label, and hooks a click handler onto the
 * checkbox. That handler picks the node's next state, pushes a state down to all descendants
 * through ShowAllNodes, and then recomputes each ancestor through ShowAllParent. Finally it
 * reloads the outline, so every rebuilt cell reads its state back through GetNodeObjState.
 */
using System;
using AppKit;
using Foundation;
using CoreGraphics;
namespace MacMBoxExport
{
	public class Tab2UTableDelegate : NSOutlineViewDelegate
	{
		#region Constructors

		public Tab2UTableDelegate ()
		{			
		}

		public Tab2UTableDelegate (Tab2UTableDataSource datasource)
		{
		}
		/// <summary>
		/// Walks from the given node up to the root, recomputing each node against the clicked
		/// state. A node takes that state when none of its children differ from it, and 3
		/// otherwise. For example, if the children are A=2 and B=1 and A was just checked with
		/// state 2, the parent becomes 3; once B is also 2, the parent becomes 2.
		/// </summary>
		public void ShowAllParent(NodeU node,int state)
		{
			try
			{
				if (node==null)
				{
					// A null node ends the recursion; it is reached as the parent of the root.
					return;
				}
				if (node!=null)
				{
					if (CheckChildCheckBoxState(node,state)==0)
					{
						node.State=state;
					}
					else
					{
						node.State=3; //3 represents mixed.
					}

					// On a root with children, if every child is 1, the root is forced to 1 even
					// when the passed state was 3.
					if (node.Parent==null && node.HasChildren)
					{
						int ChkCount=0;
						foreach (NodeU no in node.Children) {
							if (no.State!=1) {
								ChkCount=ChkCount+1;
							}
						}
						if (ChkCount==0) {
							node.State=1;
						}
					}
					// Every ancestor is compared against the same original state, not against the
					// state just set on this node.
					ShowAllParent (node.Parent,state);
				}
			}
			catch (Exception ex)
			{
				string Error = string.Format ("{0} exception caught", ex);
				Log.WriteErrorLog (" " + Error + " in T2TD.ShowAllParent");
			}
		}
		/// <summary>
		/// Returns 1 as soon as any direct child's State differs from the given state, and 0 when
		/// all children match or there are no children. If an exception occurs it also returns 0,
		/// which ShowAllParent reads as all children matching.
		/// </summary>
		public int CheckChildCheckBoxState(NodeU node,int state)
		{
			try
			{
				int Differs=0;
				if (node.HasChildren) {
					foreach (NodeU no in node.Children) {
						if (state != no.State) {
							Differs = 1;
							break;
						}
					}
				}
				return Differs;
			}
			catch (Exception ex)
			{
				string Error = string.Format ("{0} exception caught", ex);
				Log.WriteErrorLog (" " + Error + " in T2TD.CheckChildCheckBoxState");
				return 0;
			}
		}
		/// <summary>
		/// Recursively sets every descendant to the given state, depth first; the node passed in
		/// keeps its own state.
		/// </summary>
		public void ShowAllNodes(NodeU node,int state)
		{
			try
			{
				if (node.HasChildren) {
					foreach (NodeU no in node.Children) {
						no.State=state;
						ShowAllNodes (no,state);
					}
				}
			}
			catch (Exception ex)
			{
				string Error = string.Format ("{0} exception caught", ex);
				Log.WriteErrorLog (" " + Error + " in T2TD.ShowAllNodes");
			}
		}
		#endregion

		#region Override Methods

		/// <summary>
		/// Builds a new cell for every call with no view reuse: a checkbox at x=5, an icon at x=22
		/// and the label at x=42.
		/// </summary>
		public override NSView GetView (NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
		{			
			NodeU NodeObj;
			try
			{
				NodeObj = (NodeU)item;
				NSTableCellView cellView = new NSTableCellView ();
				cellView.TextField = new NSTextField (new CGRect (42, 0, 800, 16));
				cellView.AddSubview (cellView.TextField);
				cellView.TextField.BackgroundColor = NSColor.Clear;
				cellView.TextField.Bordered = false;
				cellView.TextField.Editable=false;
				cellView.TextField.Selectable=false;
				cellView.TextField.StringValue = NodeObj.Name;
				cellView.TextField.ToolTip=NodeObj.Name;
				NSButton CheckBox = new NSButton (new CGRect (5, 0, 16, 16));
				cellView.AddSubview (CheckBox);
				CheckBox.SetButtonType (NSButtonType.Switch);
				CheckBox.AllowsMixedState = true;
				CheckBox.State = GetNodeObjState (NodeObj);
				try
				{
					// The handler captures this node and outline view. The root cycles 1→2, 2→1
					// and 3→1. A child goes 1→2; from 2, a leaf returns to 1, while a node with
					// children becomes 3 and its children are cleared to 1; from 3 it goes to 1.
					CheckBox.Activated+=(sender,e)=>{
						int ParentState=0;
						int ChildState=0;

						if (NodeObj.Parent==null)
						{
							// Means this is a parent
							if (NodeObj.State==1)
							{
								NodeObj.State=2; // Making Normal to Checked. All child should be checked
								ParentState=2;
								ChildState=2;
							}
							else if (NodeObj.State==2)
							{
								NodeObj.State=1; // Making Parent Checked + all child are Checked to Normal. All child should be unchecked
								ParentState=1;
								ChildState=1;
							}
							else
							{
								NodeObj.State=1; // Making Parent Checked + all child are unChecked to Normal. All child should be unchecked
								ParentState=1;
								ChildState=1;
							}
						}
						else
						{
							// Means this is a child
							// Scenario 1: when state is Normal.You need to move the state in Check
							if (NodeObj.State==1)
							{
								NodeObj.State=2; // Making Normal to Checked.
								ParentState=2; // Parent might be normal or mixed
								ChildState=2; // All child should be checked
							}
							// Scenario 2: when state is check
							else if (NodeObj.State==2)
							{
								// Check weather this is last leaf or not
								if (NodeObj.HasChildren)
								{
									//Means this has child
									NodeObj.State=3; // Making Checked + has Child = Mixed
									ParentState=3; // Parent might be Mixed or normal
									ChildState=1; // This node has child + parent is mixed, all must be unchecked
								}
								else
								{
									// This is last leaf
									NodeObj.State=1; // Making Checked + Last Leaf = Normal
									ParentState=1; // Parent might be Mixed or normal
									ChildState=1;
								}
							}
							// Scenario 3: when state is mixed
							else
							{
								NodeObj.State=1; // Making mixed to normal. All child should be unchecked
								ParentState=1; // Parent might be Mixed or normal
								ChildState=1;
							}
						}
						// Descendants are updated before ancestors, because ShowAllParent compares
						// each parent against its children's new states.
						ShowAllNodes(NodeObj,ChildState);
						ShowAllParent(NodeObj.Parent,ParentState);
						// The reload rebuilds the cells, and that is how the new states reach the
						// checkboxes.
						outlineView.ReloadData ();
					};
				}
				catch (Exception ex)
				{
					string Error = string.Format ("{0} exception caught", ex);
					Log.WriteErrorLog (" " + Error + " in T2TD.GetView1");
				}
				cellView.ImageView = new NSImageView (new CGRect (22, 0, 16, 16));
				cellView.AddSubview (cellView.ImageView);

				string ImgName = "Folder.png";
				// Icons are set only in the "PDF Files" column. The keyword checks run in order
				// and the first match wins, so a name containing both "inbox" and "contacts" gets
				// Contact.png. A name that matches nothing keeps Folder.png.
				switch (tableColumn.Title) {
				case "PDF Files":
					if (NodeObj.Name.ToLower().Trim().Contains("address book") ||
					    NodeObj.Name.ToLower().Trim().Contains("contacts") ||
					    NodeObj.Name.ToLower().Trim().Contains("blacklist") ||
					    NodeObj.Name.ToLower().Trim().Contains("whitelist") ||
					    NodeObj.Name.ToLower().Trim().Contains("kontakte") ||
					    NodeObj.Name.ToLower().Trim().Contains("adressbuch"))
					{
						ImgName = "Contact.png";
					}
					else if (NodeObj.Name.ToLower().Trim().Contains("calendar") ||
					    NodeObj.Name.ToLower().Trim().Contains("kalender"))
					{
						ImgName = "Calender.png";
					}
					else if (NodeObj.Name.ToLower().Trim().Contains("deleted items"))
					{
						ImgName = "Deleted.png";
					}
					else if (NodeObj.Name.ToLower().Trim().Contains("drafts"))
					{
						ImgName = "Draft.png";
					}
					else if (NodeObj.Name.ToLower().Trim().Contains("inbox"))
					{
						ImgName = "Inbox.png";
					}
					else if (NodeObj.Name.ToLower().Trim().Contains("sent items"))
					{
						ImgName = "Sent.png";
					}
					else if (NodeObj.Name.ToLower().Trim().Contains("notes"))
					{
						ImgName = "Notes.png";
					}
					else if (NodeObj.Name.ToLower().Trim().Contains("tasks"))
					{
						ImgName = "Task.png";
					}
					cellView.ImageView.Image = NSImage.ImageNamed (ImgName);
					cellView.TextField.StringValue = NodeObj.Name;
					break;
				}
				return cellView;
			}
			catch (Exception ex)
			{
				string Error = string.Format ("{0} exception caught", ex);
				Log.WriteErrorLog (" " + Error + " in T2TD.GetView2");
				return new NSOutlineView();
			}
		}
		/// <summary>
		/// Maps the checkbox state to the node codes: On→2, Off→1, Mixed→3, and 1 for any other
		/// value or an exception.
		/// </summary>
		private int  GetCheckboxState (NSButton checkbox)
		{
			try
			{
				switch (checkbox.State) {
				case NSCellStateValue.On:
					return 2;
				case NSCellStateValue.Off:
					return 1;
				case NSCellStateValue.Mixed:
					return 3;
				}
				return 1;
			}
			catch (Exception ex)
			{
				string Error = string.Format ("{0} exception caught", ex);
				Log.WriteErrorLog (" " + Error + " in T2TD.GetCheckboxState");
				return 1;
			}
		}
		/// <summary>
		/// Inverse of GetCheckboxState; any State outside 1–3 shows as Off.
		/// </summary>
		private NSCellStateValue GetNodeObjState(NodeU NodeObj)
		{
			try
			{
				switch (NodeObj.State)
				{
				case 2:
					return NSCellStateValue.On;
				case 1:
					return NSCellStateValue.Off;
				case 3:
					return NSCellStateValue.Mixed;
				}
				return NSCellStateValue.Off;
			}
			catch (Exception ex)
			{
				string Error = string.Format ("{0} exception caught", ex);
				Log.WriteErrorLog (" " + Error + " in T2TD.GetNodeObjState");
				return NSCellStateValue.Off;
			}
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Appends one line to DirInfo.txt in the user's Desktop folder, returning false instead of
		/// throwing when anything fails.
		/// </summary>
		public bool WriteLog (string strMessage)
		{
			try
			{
				System.IO.FileStream objFilestream = new System.IO.FileStream(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)  + "/DirInfo.txt", System.IO.FileMode.Append, System.IO.FileAccess.Write);
				System.IO.StreamWriter objStreamWriter = new System.IO.StreamWriter(objFilestream);
				objStreamWriter.WriteLine(strMessage);
				objStreamWriter.Close();
				objFilestream.Close();
				return true;
			}
			catch (Exception )  
			{
				return false;
			}
		}
		#endregion
	}
}
