using DesktopAgents;
using DesktopAgents.QBW;
using DesktopAgents.Services;
using DesktopAgents.UI;
using MilaVo.QuickBooks.Redux;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// What the program's AppSettings gives the classes under test (it reads them from its settings file),
/// pointed at a web stand-in at baseUrl.
/// </summary>
internal sealed class TestSettings(string baseUrl = "http://127.0.0.1:9") : IAppInfo, IRemindersConfig, IBrowserLaunchSettings,
    IConnectOrSyncConfig, IQBDataExtConfig, IQBConnectionSettings, INexusSettings
{
    public string AppId => "MilaVo.QuickBooks.Tests";
    public string AppName { get; private init; } = "MilaVo QuickBooks tests";
    public string AppVariant => "tests";
    public string Version => "1.2.0.0";
    public string LogoFilePath => null;
    public bool IsFeatureEnabled(string featureName) => true;
    public string WebBrowserLaunchUrl { get; } = baseUrl + "/signin";
    public Guid DataOwnerId { get; } = new("5d3b8a8e-3c2f-4a43-9f7e-0a51c3a6c1d2");
    public Uri ApiUri { get; } = new(baseUrl + "/api");
    public Uri AuthUri { get; } = new(baseUrl + "/identity");

    /// <summary>
    /// Settings whose user files (under ApplicationData/AppName) are their own, for DeleteUserFiles.
    /// </summary>
    public static TestSettings WithOwnUserFiles() => new() { AppName = "MilaVoTests-" + Guid.NewGuid().ToString("N") };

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
/// Answers the modal dialogs with the queued button (and radio) choices, then as if closed without a
/// choice (0), recording the dialogs shown.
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
        return _answers.TryDequeue(out var answer) ? answer : default;
    }

    public int Open(string windowTitle, DialogButton[] buttons, string? logoPath = null) =>
        Open(windowTitle, buttons, -1, Array.Empty<RadioOptionChoice>(), logoPath).buttonChoice;
}

/// <summary>
/// Records every message shown; questions are answered Cancel/No.
/// </summary>
internal sealed class MessageBoxDouble : IMessageBox
{
    public List<string> Shown { get; } = new();
    public int Error(string text, string title) { Shown.Add(text); return 0; }
    public void Information(string text, string title) => Shown.Add(text);
    public bool QuestionOkCancel(string text, string title) { Shown.Add(text); return false; }
    public bool QuestionYesNo(string text, string title) { Shown.Add(text); return false; }
    public int Warning(string text, string title) { Shown.Add(text); return 0; }
}

/// <summary>
/// The tray icon: whether it is shown, and its menu.
/// </summary>
internal sealed class StatusIconDouble : IStatusIcon
{
    private readonly List<ContextMenuOption> _menu = new();
    private int _lastId;
    public bool Added { get; private set; }
    public bool MenuEnabled { get; set; }

    public IReadOnlyCollection<ContextMenuOption> MenuOptions
    {
        get { lock (_menu) return _menu.ToArray(); }
    }

    public int AddMenuOption(string label, Action<int, string> onClick, int? sortOrder = null)
    {
        lock (_menu)
        {
            _menu.Add(new ContextMenuOption(++_lastId, label, onClick, sortOrder ?? int.MaxValue));
            return _lastId;
        }
    }

    public void RemoveMenuOption(int id)
    {
        lock (_menu) _menu.RemoveAll(o => o.Id == id);
    }

    public void EnsureAdded() => Added = true;
    public void Remove() => Added = false;
    public void SetIconPath(string iconPath) { }
    public void SetNotification(INotification notification, bool visible = false) { }
    public void SetTooltip(string tooltip) { }
    public void Update() { }
    public void Dispose() { }
}

/// <summary>
/// The IPC server (named shared memory, Windows only): hands the test the responder it was started with.
/// </summary>
internal sealed class IPCServerDouble : IIPCServerFactory, IIPCServer
{
    public string ServerId { get; private set; }
    public Func<object, object> Responder { get; private set; }
    public IIPCServer Create() => this;
    public void Start(string serverId, Func<object, object> messageResponder) => (ServerId, Responder) = (serverId, messageResponder);
    public void Dispose() { }
}
