using System;
using System.Collections;
using System.Windows.Forms;

namespace EMD
{
	/// <summary>
	/// Compares two rows of the mod list on the text of one column, reversed for Descending.
	/// </summary>
	public class ListViewItemComparer : IComparer
	{
		private int col;
		private SortOrder order;

		public ListViewItemComparer(int column, SortOrder order)
		{
			col = column;
			this.order = order;
		}

		public int Compare(object x, object y)
		{
			int returnVal = String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);
			if(order == SortOrder.Descending)
				returnVal = -returnVal;
			return returnVal;
		}
	}
}
