/*
 * Adds a width and an alignment to a labelled button; the constructor's alignment always overrides
 * the Right initializer.
 */
namespace DesktopAgents.UI;

public class DialogButton : Button
{
    public DialogButton(int id, string label, int width, DialogButtonAlignment alignment) : base(id, label)
    {
        Width = width;
        Alignment = alignment;
    }

    public int Width { get; set; }
    public DialogButtonAlignment Alignment { get; set; } = DialogButtonAlignment.Right;
}
