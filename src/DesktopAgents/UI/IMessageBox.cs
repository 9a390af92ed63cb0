namespace DesktopAgents.UI;

/// <summary>
/// Blocking message boxes; the question forms return true for OK or Yes.
/// </summary>
public interface IMessageBox
{
    int Error(string text, string title);
    void Information(string text, string title);
    bool QuestionOkCancel(string text, string title);
    bool QuestionYesNo(string text, string title);
    int Warning(string text, string title);
}
