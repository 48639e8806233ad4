/*
 * Each vendor test first creates a uniquely named vendor type, because the vendor form names one,
 * and then opens an empty vendor form. One test adds, finds, edits and exports a full vendor. The
 * other two check that a malformed phone and a GST number that doesn't fit the chosen state are
 * each refused with a message.
 */
namespace FMS.Tests;

public class VendorTests
{
    /// <summary>
    /// Returns the browser on the vendor add form, together with the tag that names both the type
    /// and the vendor.
    /// </summary>
    private static async Task<(Browser, string Tag)> OpenWithVendorType()
    {
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/VendorTypeMaster.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtVendorType"] = "housekeeping " + tag }, button: "btnSave");
        await browser.Get("/FMS/VendorMaster.aspx");
        await browser.Post(target: "btnAdd");
        return (browser, tag);
    }

    /// <summary>
    /// Field values for one vendor. The type name here differs in case from the saved one, and the
    /// save still succeeds.
    /// </summary>
    private static Dictionary<string, string> Vendor(string tag, string phone, string state, string gst) => new()
    {
        ["txtVendorType"] = "Housekeeping " + tag, ["txtVendorCode"] = "v" + tag, ["txtVendorName"] = "clean co " + tag,
        ["txtAddress"] = "12 ring road", ["txtState"] = state, ["txtCity"] = "ndl", ["txtPhone"] = phone, ["txtGSTNo"] = gst,
    };

    [Fact]
    public async Task AddSearchEditAndExport()
    {
        var (browser, tag) = await OpenWithVendorType();
        await browser.Post(Vendor(tag, "98765 43210", "delhi", "07AAACC1234D1Z5"), button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
        await browser.Get("/FMS/VendorMaster.aspx");
        Assert.NotNull(browser.Document.QuerySelector("a[id*=lnkUpdate]"));

        await browser.Post(new() { ["txtSearch"] = "CLEAN CO " + tag }, button: "btnSearch");
        var row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("CLEAN CO " + tag));
        // The city was entered as ndl and is listed as NEW DELHI [NDL].
        Assert.Contains("NEW DELHI [NDL]", row.TextContent);

        await browser.Post(target: "lnkUpdate", row: "CLEAN CO " + tag);
        // Renames the vendor and posts the active box as null; the searched row then shows NO.
        await browser.Post(new() { ["txtVendorName"] = "clean house " + tag, ["chkIsActive"] = null }, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        await browser.Post(new() { ["txtSearch"] = "CLEAN HOUSE " + tag }, button: "btnSearch");
        row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("CLEAN HOUSE " + tag));
        Assert.Contains("07AAACC1234D1Z5", row.TextContent);
        Assert.Contains("NO", row.TextContent);

        await browser.Post(target: "lnkExport");
        Assert.Contains("FMS_VendorMaster.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("CLEAN HOUSE " + tag, browser.Html);
    }

    [Fact]
    public async Task BadPhoneIsRefused()
    {
        var (browser, tag) = await OpenWithVendorType();
        await browser.Post(Vendor(tag, "12AB", "delhi", ""), button: "btnSave");
        Assert.Equal("Please Enter Correct Phone !", browser.Message);
    }

    [Fact]
    public async Task GSTNumberOfAnotherStateIsRefused()
    {
        var (browser, tag) = await OpenWithVendorType();
        // The same GST number that passes with delhi is refused with maharashtra, so the check
        // ties the number to the state.
        await browser.Post(Vendor(tag, "9876543210", "maharashtra", "07AAACC1234D1Z5"), button: "btnSave");
        Assert.Equal("GST No does not match the State !", browser.Message);
    }
}
