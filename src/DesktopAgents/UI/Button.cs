/*
 * Holds an id, settable only within subclasses, and a label.
 */
namespace DesktopAgents.UI;

public class Button
{
    public Button(int id, string label)
    {
        Id = id;
        Label = label;
    }

    public int Id { get; protected set; }
    public string Label { get; set; }
}
