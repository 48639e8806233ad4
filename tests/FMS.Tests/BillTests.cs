/*
 * Tests bill entry and bill registration through Browser. Masters makes a vendor type, a bill type
 * and a vendor, each named with a fresh tag, then opens the target page in add mode and returns
 * the signed-in browser. Bill builds the form shared by the entry tests. The tests enter a bill
 * with a scan and then reopen, export and download it. They also check that two bills with one
 * number keep their own scans, that a bill without a scan is refused, and that a registration can
 * be added and edited.
 */
namespace FMS.Tests;

public class BillTests
{
    /// <summary>A bill type and a vendor made through their pages; returns the bill type and the vendor's code.</summary>
    private static async Task<(Browser Browser, string BillType, string Vendor)> Masters(string page)
    {
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/VendorTypeMaster.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtVendorType"] = "utility " + tag }, button: "btnSave");
        await browser.Get("/FMS/BillTypeMaster.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtBillType"] = "power " + tag }, button: "btnSave");
        await browser.Get("/FMS/VendorMaster.aspx");
        await browser.Post(target: "btnAdd");
        // The vendor type is typed upper-cased, unlike the lower-case text it was created with, so
        // the lookup must not depend on case.
        await browser.Post(new() { ["txtVendorType"] = "UTILITY " + tag, ["txtVendorCode"] = "V" + tag, ["txtVendorName"] = "POWER CO " + tag,
            ["txtAddress"] = "1 MAIN ROAD", ["txtState"] = "DELHI", ["txtCity"] = "NDL", ["txtPhone"] = "9811000000" }, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
        // The Add postback leaves the form open, so callers post their fields straight away.
        await browser.Get(page);
        await browser.Post(target: "btnAdd");
        // Texts as the pages show them: the bill type upper-cased, and the vendor as its
        // upper-cased name with the code in brackets.
        return (browser, "POWER " + tag, "POWER CO " + tag + " [V" + tag + "]");
    }

    /// <summary>
    /// One fixed set of branch, dates, amount 1520.50 and remarks. Only the bill type, vendor and
    /// number vary.
    /// </summary>
    private static Dictionary<string, string> Bill(string billType, string vendor, string billNo) => new()
    {
        ["txtBranchName"] = "DELHI BRANCH [DEL]", ["txtBillType"] = billType, ["txtVendorName"] = vendor, ["txtBillNo"] = billNo,
        ["txtBillDate"] = "05/01/2024", ["txtBillPeriodFrom"] = "01/12/2023", ["txtBillPeriodTo"] = "31/12/2023",
        ["txtBillDueDate"] = "20/01/2024", ["txtBillAmount"] = "1520.50", ["txtRemarks"] = "december"
    };

    [Fact]
    public async Task EnterABillWithItsScanThenViewAndOpenIt()
    {
        var (browser, billType, vendor) = await Masters("/FMS/BillEntry.aspx");
        string scan = "scan of " + billType;
        // billType[6..] skips the six characters "POWER ", leaving the tag. Tag 3F9A0C1B gives
        // bill number inv/3F9A0C1B, listed as INV/3F9A0C1B.
        await browser.Post(Bill(billType, vendor, "inv/" + billType[6..]), button: "btnSave",
            files: new() { ["fuBill"] = ("bill.png", System.Text.Encoding.ASCII.GetBytes(scan)) });
        Assert.Equal("Record added successfully !", browser.Message);
        await browser.Post(button: "btnCancel");

        await browser.Post(new() { ["txtSearch"] = billType }, button: "btnSearch");
        string billNo = "INV/" + billType[6..];
        Assert.Contains(billNo, browser.Html);
        Assert.Contains("1520.50", browser.Html);

        await browser.Post(target: "lnkUpdate", row: billNo);
        // Name throws unless exactly one field name ends in txtBillType, so it proves the field is
        // unique before its value is read.
        Assert.Equal(billType, browser.Document.QuerySelector($"[name='{browser.Name("txtBillType")}']").GetAttribute("value"));
        Assert.Equal(billNo, browser.Document.QuerySelector("[name$=txtBillNo]").GetAttribute("value"));
        await browser.Post(button: "btnCancel");

        await browser.Post(new() { ["txtSearch"] = billType }, target: "lnkExport");
        Assert.Contains("FMS_BillEntry.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains(billNo, browser.Html);

        await browser.Get("/FMS/BillEntry.aspx");
        await browser.Post(target: "lbtnBillPath", row: billNo);
        // The scan link opens the stored file itself. Its name turns the slash of inv/ into an
        // underscore and adds a GUID before the uploaded name. The body must be the uploaded
        // bytes.
        Assert.Matches("/Bills/inv_" + billType[6..] + "_[0-9a-f-]{36}_bill\\.png$", browser.Response.RequestMessage.RequestUri.AbsolutePath);
        Assert.Equal(scan, browser.Html);
    }

    [Fact]
    public async Task BillsOfOneNumberKeepTheirOwnScans()
    {
        var (browser, billType, vendor) = await Masters("/FMS/BillEntry.aspx");
        foreach (string amount in new[] { "100", "200" })
        {
            // Both bills share the number "same" and the upload name bill.png, differing only in
            // amount and scan text.
            var bill = Bill(billType, vendor, "same");
            bill["txtBillAmount"] = amount;
            await browser.Post(bill, button: "btnSave", files: new() { ["fuBill"] = ("bill.png", System.Text.Encoding.ASCII.GetBytes("scan of " + amount)) });
            Assert.Equal("Record added successfully !", browser.Message);
        }
        foreach (string amount in new[] { "100", "200" })
        {
            await browser.Get("/FMS/BillEntry.aspx");
            await browser.Post(new() { ["txtSearch"] = billType }, button: "btnSearch");
            // Each row is told apart by its amount, shown with two decimals, so 100 is found as
            // 100.00.
            await browser.Post(target: "lbtnBillPath", row: amount + ".00");
            Assert.Equal("scan of " + amount, browser.Html);
        }
    }

    [Fact]
    public async Task BillWithoutScanIsRefused()
    {
        var (browser, billType, vendor) = await Masters("/FMS/BillEntry.aspx");
        // No files are sent, so the post goes form-encoded with no upload at all.
        await browser.Post(Bill(billType, vendor, "NOSCAN"), button: "btnSave");
        Assert.Equal("Please Upload Bill !", browser.Message);
    }

    [Fact]
    public async Task RegisterABillThenEditIt()
    {
        var (browser, billType, vendor) = await Masters("/FMS/BillRegistration.aspx");
        // The branch is given only by its code; the list later shows the full branch text.
        await browser.Post(new() { ["txtBranchName"] = "DEL", ["txtBillType"] = billType, ["txtVendorName"] = vendor,
            ["txtConsumerAcNo"] = "ca-100", ["txtBillReceivingDay"] = "5", ["txtBillDueDays"] = "3", ["txtEstimatedAmount"] = "2500",
            ["ddlExpenceType"] = "VARIABLE", ["IsGSTApplicable"] = "on" }, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
        await browser.Post(button: "btnCancel");

        await browser.Post(new() { ["txtSearch"] = billType }, button: "btnSearch");
        // The consumer account number is stored upper-cased, so the row is found as CA-100.
        await browser.Post(target: "lnkUpdate", row: "CA-100");
        // A null value leaves the active box out of the post, clearing it, while the GST box is
        // posted as checked.
        await browser.Post(new() { ["txtConsumerAcNo"] = "ca-200", ["IsGSTApplicable"] = "on", ["chkIsActive"] = null }, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        await browser.Post(new() { ["txtSearch"] = billType }, button: "btnSearch");
        var row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("CA-200"));
        Assert.Contains("DELHI BRANCH [DEL]", row.TextContent);
        Assert.Contains("VARIABLE", row.TextContent);
        // The row must show YES and later NO, so the two flags differ after the update.
        Assert.Matches(@"YES\s*NO", row.TextContent);

        await browser.Post(new() { ["txtSearch"] = billType }, target: "lnkExport");
        Assert.Contains("FMS_BillRegistration.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("CA-200", browser.Html);
    }
}
