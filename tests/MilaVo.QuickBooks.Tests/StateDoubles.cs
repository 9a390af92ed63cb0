using DesktopAgents.QBW;
using DesktopAgents.UI;
using MilaVo.QuickBooks.Redux;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// Settings for the classes under test (the program's AppSettings reads them from its settings file).
/// </summary>
internal sealed class TestSettings : IAppInfo, IRemindersConfig, IBrowserLaunchSettings
{
    public string AppId => "milavo-tests";
    public string AppName { get; } = "MilaVoTests-" + Guid.NewGuid().ToString("N");
    public string AppVariant => "tests";
    public string Version => "1.2.0.0";
    public string LogoFilePath => null;
    public string WebBrowserLaunchUrl => "http://127.0.0.1:9/signin";
    public bool IsFeatureEnabled(string featureName) => true;

    public void DeleteUserFiles()
    {
        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppName);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }
}

/// <summary>
/// Keeps the last state the store pushed.
/// </summary>
internal sealed class LastState : IObserver<ApplicationState>
{
    public ApplicationState Value { get; private set; }
    public void OnNext(ApplicationState value) => Value = value;
    public void OnCompleted() { }
    public void OnError(Exception error) { }
}

/// <summary>
/// Answers the modal dialogs with the queued button (and radio) choices, counting the dialogs shown.
/// </summary>
internal sealed class ModalDialogDouble : IModalDialog
{
    private readonly Queue<(int button, int radio)> _answers;
    public ModalDialogDouble(params (int button, int radio)[] answers) => _answers = new(answers);
    public List<string> Shown { get; } = new();

    public (int buttonChoice, int radioOptionChoice) Open(string windowTitle, DialogButton[] buttons, int selectedOption,
        RadioOptionChoice[] options, string? logoPath = null)
    {
        Shown.Add(windowTitle);
        return _answers.Dequeue();
    }

    public int Open(string windowTitle, DialogButton[] buttons, string? logoPath = null) =>
        Open(windowTitle, buttons, -1, Array.Empty<RadioOptionChoice>(), logoPath).buttonChoice;
}
