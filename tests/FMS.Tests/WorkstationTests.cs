/*
 * Covers two pages. The master page creates, edits and exports workstations whose codes it builds
 * from branch, area and sub-area, and the allocation page assigns employees to them. Create is the
 * shared step: it returns the generated code, which later lookups use, and leaves the browser back
 * on the list. The allocation test checks that one employee can't hold two workstations, that a
 * refused allocation changes nothing, and that both exports come out.
 */
namespace FMS.Tests;

public class WorkstationTests
{
    /// <summary>
    /// Signs in and opens the named page under /FMS.
    /// </summary>
    private static async Task<Browser> Open(string page)
    {
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/" + page + ".aspx");
        return browser;
    }

    /// <summary>Creates a workstation of the Delhi branch in the given area and returns the code the page shows; back on the list.</summary>
    private static async Task<string> Create(Browser browser, string area)
    {
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtBranchName"] = "DELHI BRANCH [DEL]", ["txtAreaName"] = area, ["txtSubAreaName"] = "a" }, button: "btnSave");
        // The code is read from the form field the page fills in on save.
        string code = browser.Document.QuerySelector("[name$=txtWSCode]").GetAttribute("value");
        Assert.Equal("WS code:" + code + " is generted !", browser.Message);
        // The code begins with the branch code, LL, the upper-cased area, the upper-cased
        // sub-area, and the current month and year; the month is an unpadded number.
        Assert.StartsWith($"DEL/LL/{area.ToUpper()}/A/{DateTime.Now.Month}/{DateTime.Now.Year}/", code);
        await browser.Post(button: "btnCancel");
        return code;
    }

    private static string Tag() => Guid.NewGuid().ToString("N")[..8].ToUpper();

    [Fact]
    public async Task CreateSearchEditAndExportWorkstation()
    {
        string tag = Tag();
        var browser = await Open("WorkstationMaster");
        string code = await Create(browser, "F" + tag);
        await browser.Post(new() { ["txtSearch"] = tag }, button: "btnSearch");
        Assert.Contains(code, browser.Html);

        await browser.Post(target: "lnkUpdate", row: code);
        await browser.Post(new() { ["txtSubAreaName"] = "b", ["txtRemarks"] = "near door" }, button: "btnUpdate");
        // Changing the sub-area to b regenerates the code with B in that place.
        Assert.Matches($"^Update WS code:DEL/LL/F{tag}/B/.* is generted !$", browser.Message);

        await browser.Post(new() { ["txtSearch"] = tag }, target: "lnkExport");
        Assert.Contains("FMS_WorkstationMaster.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains($"DEL/LL/F{tag}/B/", browser.Html);
        Assert.Contains("NEAR DOOR", browser.Html);

        await browser.Get("/FMS/WorkstationMaster.aspx");
        // A search that matches nothing still exports a file, holding the header row but none of
        // this run's codes.
        await browser.Post(new() { ["txtSearch"] = "X" + tag }, target: "lnkExport");
        Assert.Contains("FMS_WorkstationMaster.xls", browser.Response.Content.Headers.ContentDisposition?.ToString());
        Assert.Contains("WS Code", browser.Html);
        Assert.DoesNotContain($"DEL/LL/F{tag}/", browser.Html);
    }

    [Fact]
    public async Task WorkstationWithoutAreaIsRefused()
    {
        var browser = await Open("WorkstationMaster");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtBranchName"] = "DEL", ["txtAreaName"] = "", ["txtSubAreaName"] = "a" }, button: "btnSave");
        Assert.Equal("Please Enter Area Name !", browser.Message);
    }

    [Fact]
    public async Task AllocateRefuseSecondAndUnknownEditAndSummarise()
    {
        string tag = Tag();
        var master = await Open("WorkstationMaster");
        string first = await Create(master, "F" + tag), second = await Create(master, "S" + tag);

        var browser = await Open("WorkstationAllocation");
        // Opens the row holding the code, posts the employee and checks the message.
        async Task Allocate(string code, string employee, string message)
        {
            await browser.Post(target: "lnkUpdate", row: code);
            await browser.Post(new() { ["txtEmployeeName"] = employee }, button: "btnUpdate");
            Assert.Equal(message, browser.Message);
        }
        // Single throws unless exactly one row holds the code.
        string Row(string code) => browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains(code)).TextContent;

        await Allocate(first, "E1001", "Record updated successfully !");
        Assert.Contains("RAVI KUMAR [E1001]", Row(first));
        // The employee already on the first workstation is refused for the second, here given in
        // its listed name-and-code form.
        await Allocate(second, "RAVI KUMAR [E1001]", "Employee Already Exists !");
        await browser.Post(button: "btnCancel");
        // Re-allocating the first workstation to another employee is allowed and replaces the
        // shown name.
        await Allocate(first, "E1002", "Record updated successfully !");
        Assert.Contains("ANITA SHARMA [E1002]", Row(first));
        await browser.Post(target: "btnAdd");
        // After these edits, a fresh add form has its branch field enabled.
        Assert.False(browser.Document.QuerySelector("[name$=txtBranchName]").HasAttribute("disabled"));
        await browser.Post(button: "btnCancel");
        await Allocate(first, "NOBODY [X9]", "Please Check Employee Name !");
        // Reloading shows that the refused allocation left the previous employee in place.
        await browser.Get("/FMS/WorkstationAllocation.aspx");
        Assert.Contains("ANITA SHARMA [E1002]", Row(first));

        await browser.Post(new() { ["txtSearch"] = tag }, button: "btnSearch");
        Assert.Contains(second, browser.Html);
        // The row export comes as WorkstationLocation.xls and the summary export as WSSummary.xls,
        // which names the branch.
        await browser.Post(target: "lnkExport");
        Assert.Contains("WorkstationLocation.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains(first, browser.Html);
        await browser.Get("/FMS/WorkstationAllocation.aspx");
        await browser.Post(target: "lnkExportSummary");
        Assert.Contains("WSSummary.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("DELHI BRANCH [DEL]", browser.Html);
    }

    [Fact]
    public async Task AllocationToUnknownEmployeeIsRefused()
    {
        var browser = await Open("WorkstationAllocation");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtBranchName"] = "DEL", ["txtWSCode"] = "DEL/LL/X/A/1/2024/1", ["txtEmployeeName"] = "NOBODY [X9]" }, button: "btnSave");
        Assert.Equal("Please Check Employee Name !", browser.Message);
    }
}
