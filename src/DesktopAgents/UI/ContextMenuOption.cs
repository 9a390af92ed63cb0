namespace DesktopAgents.UI;

public class ContextMenuOption : Button
{
    /// <summary>
    /// SortOrder defaults to int.MaxValue so entries without an explicit order fall last.
    /// </summary>
    public ContextMenuOption(int id, string label, Action<int, string> clickHandler, int sortOrder = int.MaxValue)
        : base(id, label)
    {
        OnClick = clickHandler;
        SortOrder = sortOrder;
    }

    /// <summary>
    /// An action delegate with a parameter of the id of the option that was clicked and a string value of label text.
    /// </summary>
    public Action<int, string> OnClick { get; set; }
    /// <summary>
    /// Not read by ContextMenu.Show, which appends options in the order given.
    /// </summary>
    public int SortOrder { get; set; }
}
