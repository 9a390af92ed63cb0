/*
 * Checks that ModalDialog.Open rejects radio options it cannot use: a single option on its own,
 * and an option whose id equals a button id.
 */
using DesktopAgents.UI;
using DesktopAgents.UI.Win32;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// Open checks its arguments before creating any window, so these run without Windows.
/// </summary>
public class ModalDialogTests
{
    /// <summary>
    /// A single OK button with id 1, so any radio option with id 1 collides with it.
    /// </summary>
    private static readonly DialogButton[] Buttons = { new DialogButton(1, "OK", 70, DialogButtonAlignment.Right) };

    [Fact]
    public void Open_refuses_a_single_radio_option() =>
        Assert.Throws<ArgumentOutOfRangeException>("options",
            () => new ModalDialog().Open("Title", Buttons, 2, new[] { new RadioOptionChoice(2, "Only") }));

    [Fact]
    public void Open_refuses_a_radio_option_sharing_a_button_id() =>
        Assert.Throws<ArgumentOutOfRangeException>(
            () => new ModalDialog().Open("Title", Buttons, 2, new[] { new RadioOptionChoice(1, "A"), new RadioOptionChoice(2, "B") }));
}
