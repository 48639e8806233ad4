/*
 * Follows one audit request from creation to answer. The request is saved with a completion date
 * and an image demand, then reopened and re-dated. It is answered on the audit page, where the
 * image demand blocks an answer that has no file. Finally the request list shows it as ANSWERED. A
 * theory checks that an empty area and an impossible date are refused.
 */
namespace FMS.Tests;

public class VirtualAuditTests
{
    private static async Task<Browser> OpenRequest()
    {
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/VirtualAuditRequest.aspx");
        await browser.Post(target: "btnAdd");
        return browser;
    }

    [Fact]
    public async Task RequestThenAnswerWithImage()
    {
        // A unique area name lets each later lookup find exactly one row.
        string area = "RECEPTION " + Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await OpenRequest();
        await browser.Post(new() { ["txtBranchName"] = "HEAD OFFICE [HO]", ["txtAreaName"] = area, ["txtAuditCompletionDate"] = "31/12/2030",
            ["txtAuditCompletionTime"] = "10:30", ["IsImageRequired"] = "on", ["txtRemarks"] = "show the desk" }, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
        // After saving, the form is blank again; a missing value attribute counts as empty.
        Assert.Equal("", browser.Document.QuerySelector("[name$=txtAuditCompletionDate]").GetAttribute("value") ?? "");
        Assert.Null(browser.Document.QuerySelector("[name$=IsImageRequired]").GetAttribute("checked"));

        await browser.Post(button: "btnCancel");
        await browser.Post(new() { ["txtSearch"] = "HEAD OFFICE" }, button: "btnSearch");
        await browser.Post(target: "lnkUpdate", row: area);
        // Reopening shows the stored date and the ticked image box.
        Assert.Equal("31/12/2030", browser.Document.QuerySelector("[name$=txtAuditCompletionDate]").GetAttribute("value"));
        Assert.NotNull(browser.Document.QuerySelector("[name$=IsImageRequired]").GetAttribute("checked"));
        await browser.Post(new() { ["txtAuditCompletionDate"] = "15/11/2030" }, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        Assert.Contains("15/11/2030", browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains(area)).TextContent);

        await browser.Get("/FMS/VirtualAudit.aspx");
        Assert.Contains(area, browser.Html);
        await browser.Post(target: "lnkUpdate", row: area);
        Assert.Contains("show the desk", browser.Html);
        UploadTests.AssertUploadPostsInFull(browser);
        await browser.Post(new() { ["txtRemarks"] = "desk is clean" }, button: "btnUpdate");
        // The request demanded an image, so an answer without a file is refused.
        Assert.Equal("Please Upload Image !", browser.Message);
        // A four-byte file is posted under fuImage; once answered, the request leaves this page's
        // list.
        await browser.Post(new() { ["txtRemarks"] = "desk is clean" }, button: "btnUpdate",
            files: new() { ["fuImage"] = ("desk.png", new byte[] { 137, 80, 78, 71 }) });
        Assert.Equal("Record updated successfully !", browser.Message);
        Assert.DoesNotContain(area, browser.Html);

        await browser.Get("/FMS/VirtualAuditRequest.aspx");
        await browser.Post(new() { ["txtSearch"] = "HEAD OFFICE" }, button: "btnSearch");
        Assert.Contains("ANSWERED", browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains(area)).TextContent);
    }

    /// <summary>
    /// Dates are day/month/year, and 31/02/2030 names a day February never has.
    /// </summary>
    [Theory]
    [InlineData("", "31/12/2030", "Please Enter Area Name !")]
    [InlineData("LOBBY", "31/02/2030", "Please Check Audit Completion Date !")]
    public async Task InvalidRequestIsRefused(string area, string date, string message)
    {
        var browser = await OpenRequest();
        await browser.Post(new() { ["txtBranchName"] = "HEAD OFFICE [HO]", ["txtAreaName"] = area, ["txtAuditCompletionDate"] = date,
            ["txtAuditCompletionTime"] = "10:30" }, button: "btnSave");
        Assert.Equal(message, browser.Message);
    }
}
