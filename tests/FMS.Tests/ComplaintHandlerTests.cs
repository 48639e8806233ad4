/*
 * Drives the complaint handler page end to end in one signed-in session. It adds a handler with a
 * unique mail address, searches by department and edits the employee and the active flag, then
 * exports the grid.
 */
namespace FMS.Tests;

public class ComplaintHandlerTests
{
    [Fact]
    public async Task AddSearchEditAndExport()
    {
        // A random eight-character prefix keeps the address unique across runs, so later steps can
        // pick this one row by it.
        string mail = Guid.NewGuid().ToString("N")[..8] + "@example.com";
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/ComplaintHandelers.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtDepartment"] = "Accounts", ["txtEmployeeName"] = "RAVI KUMAR [E1001]", ["txtEmailID"] = mail,
            ["txtMobile"] = "9800000001" }, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
        await browser.Post(button: "btnCancel");

        await browser.Post(new() { ["txtSearch"] = "ACC" }, button: "btnSearch");
        Assert.Contains(mail, browser.Html);
        Assert.DoesNotContain("HUMAN RESOURCES", browser.Html);

        await browser.Post(target: "lnkUpdate", row: mail);
        // Entering only the code E1002 is enough: the saved row shows the employee's full name
        // followed by [E1002].
        await browser.Post(new() { ["txtEmployeeName"] = "E1002", ["chkIsActive"] = null }, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        var row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains(mail));
        Assert.Contains("ANITA SHARMA [E1002]", row.TextContent);
        Assert.Contains("NO", row.TextContent);

        await browser.Post(target: "lnkExport");
        Assert.Contains("FMS_ComplaintHandlers.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains(mail, browser.Html);
    }
}
