/*
 * Drives the asset page end to end through Browser. Each test first makes an item group and a
 * vendor with Masters under a random tag, so rows from different runs do not clash. It then adds
 * assets with an uploaded image and checks the stored file by downloading it from the URL named in
 * the page's popup script. The first test also edits and exports. The second checks that two
 * assets whose image names match and contain a quote keep separate files.
 */
namespace FMS.Tests;

public class AssetsTests
{
    [Fact]
    public async Task RecordAssetWithImageOpenEditAndExport()
    {
        // The first eight hex digits of a new GUID, upper-cased. A tag of 3F9A0C1B gives the asset
        // code A3F9A0C1B.
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        var (group, vendor) = await Masters(tag);
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/AssetsManagement.aspx");
        // The Add postback opens the input form before any field can be filled.
        await browser.Post(target: "btnAdd");
        byte[] image = [0x89, 0x50, 0x4E, 0x47, 1, 2, 3];
        await browser.Post(new()
        {
            ["txtBranchName"] = "DELHI BRANCH [DEL]", ["txtAssetsGroup"] = group, ["txtAssetsCode"] = "A" + tag, ["txtAssetsName"] = "chair",
            ["txtQty"] = "2", ["txtSupplierName"] = vendor, ["txtVendorName"] = vendor, ["txtBillDate"] = "01/04/2024",
            ["ddlUnderWarranty"] = "YES", ["txtWarrantyEndDate"] = "31/12/2030",
        }, button: "btnSave", files: new() { ["imgUpload"] = ("p" + tag + ".png", image) });
        Assert.Equal("Record added successfully !", browser.Message);

        await browser.Post(button: "btnCancel");
        await browser.Post(new() { ["txtSearch"] = "A" + tag }, button: "btnSearch");
        await browser.Post(target: "lbtnOpenfile", row: "A" + tag);
        // The URL is the text between the first OpenNewPopUpWindow(' and the next quote.
        string url = browser.Html.Split("OpenNewPopUpWindow('")[1].Split('\'')[0];
        // The stored name is the branch name without its code, a 36-character GUID and the
        // uploaded file name. The doubled braces keep {36} literal inside the interpolated string.
        Assert.Matches($"/AssetDocument/DELHI BRANCH_[0-9a-f-]{{36}}_p{tag}\\.png$", url);
        Assert.Equal(image, await new HttpClient().GetByteArrayAsync(url));

        await browser.Post(target: "lnkUpdate", row: "A" + tag);
        await browser.Post(new() { ["txtAssetsName"] = "desk" }, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        // Exporting with the branch as search text must include the edited asset, which comes back
        // upper-cased as DESK. The image path column must be left out.
        await browser.Post(new() { ["txtSearch"] = "DELHI BRANCH" }, target: "lnkExport");
        Assert.Contains("AssetsMaster.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("DESK", browser.Html);
        Assert.Contains("31/12/2030", browser.Html);
        Assert.DoesNotContain("AssetsImagePath", browser.Html);
    }

    [Fact]
    public async Task SameImageNameWithAQuoteKeepsEachAssetsImage()
    {
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        var (group, vendor) = await Masters(tag);
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/AssetsManagement.aspx");
        await browser.Post(target: "btnAdd");
        foreach (var code in new[] { "A" + tag, "B" + tag })
        {
            await browser.Post(new()
            {
                ["txtBranchName"] = "DELHI BRANCH [DEL]", ["txtAssetsGroup"] = group, ["txtAssetsCode"] = code, ["txtAssetsName"] = "lamp",
                ["txtSupplierName"] = vendor, ["txtVendorName"] = vendor,
            }, button: "btnSave", files: new() { ["imgUpload"] = ($"o'{tag}.png", System.Text.Encoding.UTF8.GetBytes(code)) });
            Assert.Equal("Record added successfully !", browser.Message);
        }

        await browser.Post(button: "btnCancel");
        await browser.Post(new() { ["txtSearch"] = "A" + tag }, button: "btnSearch");
        await browser.Post(target: "lbtnOpenfile", row: "A" + tag);
        // The split uses the whole tail of the call, because the file name itself holds a quote
        // and a split at the first quote would cut it short.
        string literal = browser.Html.Split("OpenNewPopUpWindow('")[1].Split("',520,300,'');")[0];
        // Every quote inside the script literal must be escaped with a backslash. Unescape then
        // turns \' back into a plain quote.
        Assert.DoesNotMatch(@"(?<!\\)'", literal);
        string url = System.Text.RegularExpressions.Regex.Unescape(literal);
        Assert.EndsWith($"_o'{tag}.png", url);
        // The file stored for the first asset still holds its own bytes, so the second upload of
        // the same name did not overwrite it.
        Assert.Equal("A" + tag, await new HttpClient().GetStringAsync(url));
    }

    /// <summary>An item group and a vendor made through their pages; returns their texts as the asset form takes them.</summary>
    private static async Task<(string Group, string Vendor)> Masters(string tag)
    {
        var browser = await Browser.SignIn();
        // Each master page needs the Add postback before Save, and every add must report success
        // before the next master depends on it.
        async Task Add(string page, Dictionary<string, string> fields)
        {
            await browser.Get("/FMS/" + page + ".aspx");
            await browser.Post(target: "btnAdd");
            await browser.Post(fields, button: "btnSave");
            Assert.Equal("Record added successfully !", browser.Message);
        }
        await Add("ItemGroupMaster", new() { ["txtItemGroup"] = "G" + tag });
        await Add("VendorTypeMaster", new() { ["txtVendorType"] = "T" + tag });
        await Add("VendorMaster", new() { ["txtVendorType"] = "T" + tag, ["txtVendorCode"] = "V" + tag, ["txtVendorName"] = "vendor " + tag,
            ["txtState"] = "DELHI", ["txtCity"] = "NDL", ["txtPhone"] = "9876543210" });
        // The vendor text is the upper-cased name followed by the code in brackets. For tag
        // 3F9A0C1B this gives "VENDOR 3F9A0C1B [V3F9A0C1B]".
        return ("G" + tag, "VENDOR " + tag + " [V" + tag + "]");
    }
}
