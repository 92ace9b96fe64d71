using System.Collections.Generic;

namespace APP
{
	/// <summary>
	/// One board column: its cards from bottom to top, and how many of the bottom ones lie face down.
	/// </summary>
	public class ColumnData {

		public List<int> cards = new List<int>();
		public int hiddenCount = 0;
	}
}
