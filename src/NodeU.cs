using System;
using System.Collections.Generic;
using Foundation;
namespace MacMBoxExport
{
	/// <summary>
	/// One node of the folder tree. State is 1 for off, 2 for on and 3 for mixed; a new node is 1.
	/// A root has no Parent.
	/// </summary>
	public class NodeU : NSObject
	{
		public string Name { get; set; }
		public int State { get; set; } = 1;
		public NodeU Parent { get; set; }
		public List<NodeU> Children = new List<NodeU> ();
		public bool HasChildren {
			get { return Children.Count > 0; }
		}
	}
}
