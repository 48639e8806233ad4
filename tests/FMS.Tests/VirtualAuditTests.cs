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
        string area = "RECEPTION " + Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await OpenRequest();
        await browser.Post(new() { ["txtBranchName"] = "HEAD OFFICE [HO]", ["txtAreaName"] = area, ["txtAuditCompletionDate"] = "31/12/2030",
            ["txtAuditCompletionTime"] = "10:30", ["IsImageRequired"] = "on", ["txtRemarks"] = "show the desk" }, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);

        await browser.Get("/FMS/VirtualAudit.aspx");
        Assert.Contains(area, browser.Html);
        await browser.Post(target: "lnkUpdate", row: area);
        Assert.Contains("show the desk", browser.Html);
        await browser.Post(new() { ["txtRemarks"] = "desk is clean" }, button: "btnUpdate");
        Assert.Equal("Please Upload Image !", browser.Message);
        await browser.Post(new() { ["txtRemarks"] = "desk is clean" }, button: "btnUpdate",
            files: new() { ["fuImage"] = ("desk.png", new byte[] { 137, 80, 78, 71 }) });
        Assert.Equal("Record updated successfully !", browser.Message);
        Assert.DoesNotContain(area, browser.Html);

        await browser.Get("/FMS/VirtualAuditRequest.aspx");
        await browser.Post(new() { ["txtSearch"] = "HEAD OFFICE" }, button: "btnSearch");
        Assert.Contains("ANSWERED", browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains(area)).TextContent);
    }

    [Fact]
    public async Task RequestWithoutAreaIsRefused()
    {
        var browser = await OpenRequest();
        await browser.Post(new() { ["txtBranchName"] = "HEAD OFFICE [HO]", ["txtAreaName"] = "", ["txtAuditCompletionDate"] = "31/12/2030",
            ["txtAuditCompletionTime"] = "10:30" }, button: "btnSave");
        Assert.Equal("Please Enter Area Name !", browser.Message);
    }
}
