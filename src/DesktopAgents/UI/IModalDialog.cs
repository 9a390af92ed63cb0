namespace DesktopAgents.UI;

/// <summary>
/// A dialog that blocks until one of its buttons is pressed and returns that button's id.
/// </summary>
public interface IModalDialog
{
    /// <summary>
    /// Also returns the id of the radio option selected when the button was pressed.
    /// </summary>
    (int buttonChoice, int radioOptionChoice) Open(string windowTitle, DialogButton[] buttons, int selectedOption,
        RadioOptionChoice[] options, string? logoPath = null);

    int Open(string windowTitle, DialogButton[] buttons, string? logoPath = null);
}
