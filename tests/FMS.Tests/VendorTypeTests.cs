/*
 * Adds two vendor types in one add session, searches them, renames one and makes it inactive, then
 * checks the export; an empty name is refused. Names are entered in lower case and looked up in
 * upper case, because the page lists them that way.
 */
namespace FMS.Tests;

public class VendorTypeTests
{
    private static async Task<Browser> Open()
    {
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/VendorTypeMaster.aspx");
        return browser;
    }

    /// <summary>
    /// Saves one type and asserts the success message; the form stays open, so a second Add works
    /// without pressing btnAdd again.
    /// </summary>
    private static async Task Add(Browser browser, string name)
    {
        await browser.Post(new() { ["txtVendorType"] = name }, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
    }

    [Fact]
    public async Task AddSearchEditAndExport()
    {
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await Open();
        await browser.Post(target: "btnAdd");
        await Add(browser, "courier " + tag);
        await Add(browser, "caterer " + tag);
        await browser.Post(button: "btnCancel");

        await browser.Post(new() { ["txtSearch"] = "COURIER " + tag }, button: "btnSearch");
        Assert.Contains("COURIER " + tag, browser.Html);
        // The search matches only text holding COURIER, so the other type from the same run is
        // left out.
        Assert.DoesNotContain("CATERER " + tag, browser.Html);

        await browser.Post(target: "lnkUpdate", row: "COURIER " + tag);
        await browser.Post(new() { ["txtVendorType"] = "couriers " + tag, ["chkIsActive"] = null }, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        await browser.Post(button: "btnCancel");
        await browser.Post(new() { ["txtSearch"] = "COURIERS " + tag }, button: "btnSearch");
        var row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("COURIERS " + tag));
        Assert.Contains("NO", row.TextContent);

        // Clearing the search before exporting makes both types from this run appear in the file.
        await browser.Post(new() { ["txtSearch"] = "" }, target: "lnkExport");
        Assert.Equal("application/vnd.ms-excel", browser.Response.Content.Headers.ContentType.MediaType);
        Assert.Contains("FMS_VendorTypeMaster.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("COURIERS " + tag, browser.Html);
        Assert.Contains("CATERER " + tag, browser.Html);
    }

    [Fact]
    public async Task EmptyVendorTypeIsRefused()
    {
        var browser = await Open();
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtVendorType"] = "" }, button: "btnSave");
        Assert.Equal("Please Enter Vendor Type !", browser.Message);
    }
}
