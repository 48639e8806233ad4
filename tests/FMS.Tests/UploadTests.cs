using System.Text.RegularExpressions;

namespace FMS.Tests;

/// <summary>A file reaches the server only in a full postback: the button that the visible Save or Update clicks
/// must be one of the update panel's full-postback triggers, which the page script lists by client id.</summary>
public class UploadTests
{
    internal static void AssertUploadPostsInFull(Browser browser)
    {
        var triggers = Regex.Match(browser.Html, @"_updateControls\(\[[^\]]*\], \[[^\]]*\], \[([^\]]*)\]").Groups[1].Value
            .Split(',', StringSplitOptions.RemoveEmptyEntries).Select(id => id.Trim('\'').Replace('$', '_')).ToList();
        var buttons = browser.Document.QuerySelectorAll("input[id$=htmlSave], input[id$=htmlUpdate]");
        Assert.NotEmpty(buttons);
        foreach (var button in buttons)
        {
            string target = Regex.Match(button.GetAttribute("onclick"), @"getElementById\('([^']+)'\)").Groups[1].Value;
            Assert.Contains(target, triggers);
            Assert.NotNull(browser.Document.GetElementById(target));
        }
    }

    [Theory]
    [InlineData("ItemMaster")]
    [InlineData("AssetsManagement")]
    [InlineData("BillEntry")]
    [InlineData("FMSLibrary")]
    [InlineData("OfficeRentManagement")]
    public async Task SaveOfAnUploadPagePostsInFull(string page)
    {
        var browser = await Browser.SignIn();
        await browser.Get($"/FMS/{page}.aspx");
        if (page != "FMSLibrary") await browser.Post(target: "btnAdd");
        AssertUploadPostsInFull(browser);
    }
}
