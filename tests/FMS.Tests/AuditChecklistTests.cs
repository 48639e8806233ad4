/*
 * Adds an audit checklist point under a freshly made category, then finds it by search, edits it
 * and exports it, all through Browser. Text entered in lower or mixed case is checked back in
 * upper case. A random tag keeps each run's rows apart.
 */
namespace FMS.Tests;

public class AuditChecklistTests
{
    [Fact]
    public async Task AddSearchEditAndExport()
    {
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/CategoryMaster.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtCategory"] = "fire safety " + tag }, button: "btnSave");
        await browser.Get("/FMS/AuditChecklistMaster.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new()
        {
            ["ddlAuditType"] = "VIRTUAL AUDIT", ["txtCategory"] = "Fire Safety " + tag, ["txtAuditActivityDescription"] = "check extinguishers " + tag,
            ["txtActivityRecurrence"] = "monthly", ["chkIsImageRequired"] = "on",
        }, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
        await browser.Post(button: "btnCancel");

        await browser.Post(new() { ["txtSearch"] = "VIRTUAL" }, button: "btnSearch");
        // Single throws when no row or more than one row holds the text, so the tag must make the
        // description unique.
        var row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("CHECK EXTINGUISHERS " + tag));
        Assert.Contains("MONTHLY", row.TextContent);

        await browser.Post(target: "lnkUpdate", row: "CHECK EXTINGUISHERS " + tag);
        // A null value drops the active box from the post, which unchecks it.
        await browser.Post(new() { ["txtAuditActivityDescription"] = "check all extinguishers " + tag, ["chkIsActive"] = null }, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        await browser.Post(button: "btnCancel");
        await browser.Post(new() { ["txtSearch"] = "VIRTUAL" }, button: "btnSearch");
        row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("CHECK ALL EXTINGUISHERS " + tag));
        Assert.Contains("FIRE SAFETY " + tag, row.TextContent);

        // Exporting with no new search text uses the page as it stands after the last search.
        await browser.Post(target: "lnkExport");
        Assert.Contains("AuditChecklist.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("CHECK ALL EXTINGUISHERS " + tag, browser.Html);
    }
}
