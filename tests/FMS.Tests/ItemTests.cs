namespace FMS.Tests;

public class ItemTests
{
    [Fact]
    public async Task AddWithImageSearchEditAndExport()
    {
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        byte[] image = [0x89, (byte)'P', (byte)'N', (byte)'G', 1, 2, 3];
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/ItemMaster.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtItemGroup"] = "stationery " + tag }, button: "btnAddItemGroup");
        Assert.Equal("Record added successfully !", browser.Message);

        await browser.Post(new() { ["chkIsGSTApplicable"] = "on" }, target: "chkIsGSTApplicable");
        await browser.Post(new()
        {
            ["txtItemCode"] = "i" + tag, ["txtItemName"] = "paper " + tag, ["txtItemGroup"] = "Stationery " + tag, ["ddlItemType"] = "ASSET",
            ["txtItemMaxPurchaseRate"] = "250.50", ["txtMinimumQty"] = "10", ["chkIsAllowPurchaseLocally"] = "on", ["chkIsGSTApplicable"] = "on", ["txtGST"] = "18", ["txtHSNCode"] = "4802",
        }, button: "btnSave", files: new() { ["imgUpload"] = ("pic.png", image) });
        Assert.Equal("Record added successfully !", browser.Message);
        await browser.Post(button: "btnCancel");

        await browser.Post(new() { ["txtSearch"] = "I" + tag }, button: "btnSearch");
        var row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("PAPER " + tag));
        Assert.Contains("STATIONERY " + tag, row.TextContent);
        var link = row.QuerySelector("a[href*='ItemImages']").GetAttribute("href");
        var response = await new HttpClient().GetAsync(new Uri(new Uri(Browser.BaseUrl + "/FMS/"), link));
        Assert.Equal(image, await response.Content.ReadAsByteArrayAsync());

        await browser.Post(target: "lnkUpdate", row: "PAPER " + tag);
        await browser.Post(new() { ["txtItemName"] = "paper a4 " + tag, ["chkIsActive"] = null }, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        await browser.Post(new() { ["txtSearch"] = "PAPER A4 " + tag }, button: "btnSearch");
        row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("PAPER A4 " + tag));
        Assert.Contains("ASSET", row.TextContent);
        Assert.Contains("18.00", row.TextContent);
        Assert.Contains("NO", row.TextContent);
        Assert.NotNull(row.QuerySelector("a[href*='ItemImages']"));

        await browser.Post(target: "lnkExport");
        Assert.Contains("ItemMaster.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("PAPER A4 " + tag, browser.Html);
        Assert.DoesNotContain("<th>ItemImagePath</th>", browser.Html);
        Assert.DoesNotContain("<th>ItemID</th>", browser.Html);
    }
}
