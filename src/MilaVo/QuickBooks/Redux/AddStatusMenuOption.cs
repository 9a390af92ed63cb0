using Redux;
using System;

namespace MilaVo.QuickBooks.Redux
{
	/// <summary>
	/// Adds an option to the status icon menu.
	/// </summary>
	public class AddStatusMenuOption: IAction
	{
		/// <summary>
		/// The default sort order of int.MaxValue places options without an explicit order after
		/// all others.
		/// </summary>
		public AddStatusMenuOption(Guid commandId, string label, int sortOrder = int.MaxValue)
		{
			CommandId = commandId;
			Label = label;
			SortOrder = sortOrder;
		}

		public Guid CommandId { get; set; }
		public string Label { get; set; }
		public int SortOrder { get; set; }
	}
}
