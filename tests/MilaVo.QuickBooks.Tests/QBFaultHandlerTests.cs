/*
 * Checks that QBFaultHandler shows a message box for the COMException code the test labels modal,
 * but not for another code, and that Handle returns false for both.
 */
using System.Runtime.InteropServices;
using MilaVo.QuickBooks.Handlers;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

public class QBFaultHandlerTests
{
    [Fact]
    public async Task A_modal_dialog_in_QuickBooks_prompts_the_user_and_other_errors_do_not()
    {
        var messageBox = new MessageBoxDouble();
        var handler = new QBFaultHandler(new TestSettings(), messageBox);

        Assert.False(await handler.Handle(new COMException("modal", unchecked((int)0x80040414))));
        Assert.Single(messageBox.Shown);

        Assert.False(await handler.Handle(new COMException("no file", unchecked((int)0x80040417))));
        // The count stays at one, so the second code showed nothing.
        Assert.Single(messageBox.Shown);
    }
}
