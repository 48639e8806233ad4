/*
 * Tests the office rent page. A contract is saved against a branch with a scanned document, found
 * by landlord, edited and exported, and its stored document is fetched back by link. Open puts the
 * page in add mode and posts back on the branch box, which fills in the branch's office details.
 * Another test checks that two contracts of one branch with equal file names keep separate
 * documents, and a third that a missing landlord is refused.
 */
namespace FMS.Tests;

public class OfficeRentTests
{
    private static async Task<Browser> Open()
    {
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/OfficeRentManagement.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtBranchName"] = "DELHI BRANCH [DEL]" }, target: "txtBranchName");
        return browser;
    }

    /// <summary>
    /// Contract values for one landlord. Dates are entered day first, as dd/MM/yyyy, and the grid
    /// shows them the same way.
    /// </summary>
    private static Dictionary<string, string> Contract(string landlord) => new()
    {
        ["txtLandlordName"] = landlord, ["txtOfficeArea"] = "1200", ["txtContractStartDate"] = "01/04/2023",
        ["txtRenewalDate"] = "31/03/2026", ["txtRentAmount"] = "85000", ["txtSecurityDeposit"] = "255000",
        ["txtIncreaseTerm"] = "12", ["txtIncreasePersentage"] = "5", ["txtRemarks"] = "first floor"
    };

    [Fact]
    public async Task RecordAContractWithItsDocumentThenOpenAndEditIt()
    {
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await Open();
        // These three texts come from the branch lookup posted by Open, before any contract is
        // saved.
        Assert.Contains("HEAD OFFICE", browser.Html);
        Assert.Contains("NEW DELHI", browser.Html);
        Assert.Contains("DELHI~110001", browser.Html);
        string document = "lease deed " + tag;
        await browser.Post(Contract("landlord " + tag), button: "btnSave",
            files: new() { ["imgUpload"] = ($"lease{tag}.jpg", System.Text.Encoding.ASCII.GetBytes(document)) });
        Assert.Equal("Record added successfully !", browser.Message);
        await browser.Post(button: "btnCancel");

        await browser.Post(new() { ["txtSearch"] = "LANDLORD " + tag }, button: "btnSearch");
        var row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("LANDLORD " + tag));
        Assert.Contains("01/04/2023", row.TextContent);
        Assert.Contains("31/03/2026", row.TextContent);
        var link = row.QuerySelector("a[href*='RentDocs']");
        // The stored name joins the branch name, a 36-character hexadecimal-and-dash part and the
        // uploaded name, as in DELHI BRANCH_<that part>_lease1A2B3C4D.jpg. The href is unescaped
        // first because the space is encoded in it.
        Assert.Matches($"/RentDocs/DELHI BRANCH_[0-9a-f-]{{36}}_lease{tag}\\.jpg$", Uri.UnescapeDataString(link.GetAttribute("href")));

        await browser.Post(target: "lnkUpdate", row: "LANDLORD " + tag);
        Assert.Equal("01/04/2023", browser.Document.QuerySelector("[name$=txtContractStartDate]").GetAttribute("value"));
        // Clearing the increase term is accepted on update; the checks below look only at the rent
        // and the active flag.
        await browser.Post(new() { ["txtRentAmount"] = "90000", ["txtIncreaseTerm"] = "", ["chkIsActive"] = null }, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        await browser.Post(new() { ["txtSearch"] = "LANDLORD " + tag }, button: "btnSearch");
        row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("LANDLORD " + tag));
        Assert.Contains("90000", row.TextContent);
        Assert.Contains("NO", row.TextContent);

        // The search text is posted with the export so the file contains the filtered rows.
        await browser.Post(new() { ["txtSearch"] = "LANDLORD " + tag }, target: "lnkExport");
        Assert.Contains("OfficeRentMaster.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("LANDLORD " + tag, browser.Html);

        await browser.Get(link.GetAttribute("href"));
        Assert.Equal(document, browser.Html);
    }

    [Fact]
    public async Task ContractsOfOneBranchKeepTheirOwnDocuments()
    {
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await Open();
        foreach (string landlord in new[] { tag + " FIRST", tag + " SECOND" })
        {
            var contract = Contract(landlord);
            // The branch is posted again with each save, and both uploads are named lease.jpg.
            // Each row's link must still return its own text.
            contract["txtBranchName"] = "DELHI BRANCH [DEL]";
            await browser.Post(contract, button: "btnSave", files: new() { ["imgUpload"] = ("lease.jpg", System.Text.Encoding.ASCII.GetBytes("deed of " + landlord)) });
            Assert.Equal("Record added successfully !", browser.Message);
        }
        await browser.Post(button: "btnCancel");
        await browser.Post(new() { ["txtSearch"] = tag }, button: "btnSearch");
        foreach (string landlord in new[] { tag + " FIRST", tag + " SECOND" })
        {
            var row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains(landlord));
            Assert.Equal("deed of " + landlord, await new HttpClient().GetStringAsync(new Uri(new Uri(Browser.BaseUrl + "/FMS/"),
                row.QuerySelector("a[href*='RentDocs']").GetAttribute("href"))));
        }
    }

    [Fact]
    public async Task ContractWithoutLandlordIsRefused()
    {
        var browser = await Open();
        await browser.Post(Contract(""), button: "btnSave");
        Assert.Equal("Please Enter Landlord Name !", browser.Message);
    }
}
