/*
 * Checks three cases: the right password lands on Default.aspx and opens the pages, a wrong one
 * stays on LogIn.aspx with a message, and a Browser that never signed in is sent to LogIn.aspx.
 */
namespace FMS.Tests;

public class SignInTests
{
    [Fact]
    public async Task RightPasswordOpensTheSite()
    {
        var browser = await Browser.SignIn();
        // Checks the address the sign-in ended on.
        Assert.EndsWith("/Default.aspx", browser.Response.RequestMessage.RequestUri.AbsolutePath);
        await browser.Get("/FMS/VendorTypeMaster.aspx");
        Assert.Contains("FMS Management", browser.Html);
    }

    [Fact]
    public async Task WrongPasswordStaysWithAMessage()
    {
        var browser = await Browser.SignIn(password: "wrong");
        Assert.EndsWith("/LogIn.aspx", browser.Response.RequestMessage.RequestUri.AbsolutePath);
        Assert.Equal("Invalid Employee Code or Password !", browser.Message);
    }

    [Fact]
    public async Task PagesSendAStrangerToSignIn()
    {
        var browser = new Browser();
        await browser.Get("/FMS/VendorTypeMaster.aspx");
        Assert.EndsWith("/LogIn.aspx", browser.Response.RequestMessage.RequestUri.AbsolutePath);
    }
}
