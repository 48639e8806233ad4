/*
 * Adds, edits, searches and exports the tag permissions of the AUDITOR role, reading the saved
 * flags back from the grid as a comma list. The second test checks that Update is refused when no
 * record is chosen.
 */
namespace FMS.Tests;

public class RoleWiseTagPermissionTests
{
    /// <summary>
    /// Skips the first two cells of the single row that mentions AUDITOR, so the list starts with
    /// the role name and then its nine YES or NO flags.
    /// </summary>
    private static string Flags(Browser browser) => string.Join(",", browser.Document.QuerySelectorAll("tr")
        .Single(r => r.TextContent.Contains("AUDITOR")).QuerySelectorAll("td").Skip(2).Select(c => c.TextContent.Trim()));

    [Fact]
    public async Task SaveEditSearchAndExport()
    {
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/RoleWiseTagPermission.aspx");
        await browser.Post(target: "btnAdd");
        // The dropdown posts an option's value, not its text, so the value of the AUDITOR option
        // is looked up.
        string role = browser.Document.QuerySelectorAll("option").First(o => o.TextContent == "AUDITOR").GetAttribute("value");
        await browser.Post(new() { ["ddlRole"] = role, ["chkPendingPI"] = "on", ["chkVOC"] = "on" }, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
        await browser.Post(new() { ["txtSearch"] = "AUD" }, button: "btnSearch");
        // Ticking PendingPI and VOC gives YES in the first and third flag places after the role
        // name.
        Assert.Equal("AUDITOR,YES,NO,YES,NO,NO,NO,NO,NO,NO", Flags(browser));

        await browser.Post(target: "lnkUpdate", row: "AUDITOR");
        Assert.Equal(["chkPendingPI", "chkVOC"], browser.Document.QuerySelectorAll("input[checked]").Select(e => e.Id.Split('_').Last()));
        // PendingPI is posted as null and reads NO afterwards, VOC stays YES, and
        // JobSkillAuditChart, the ninth flag, turns YES.
        await browser.Post(new() { ["chkPendingPI"] = null, ["chkVOC"] = "on", ["chkJobSkillAuditChart"] = "on" }, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        Assert.Equal("AUDITOR,NO,NO,YES,NO,NO,NO,NO,NO,YES", Flags(browser));

        await browser.Post(target: "lnkExport");
        Assert.Contains("FMS_RoleWiseTagPermission.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("AUDITOR", browser.Html);
    }

    [Fact]
    public async Task UpdateWithoutARecordIsRefused()
    {
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/RoleWiseTagPermission.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(button: "btnUpdate");
        Assert.Equal("Please select the record !", browser.Message);
    }
}
