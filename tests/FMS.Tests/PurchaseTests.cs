/*
 * Walks the purchase chain: indent lines with alternative suppliers, approval by E1001, purchase
 * entry with a bill scan, then issue from stock. Helpers create fresh items and vendors through
 * their master pages and raise indents of one line per item. Other helpers read values through
 * psql and find a grid checkbox's field name by its row text. Each test signs in anew and tags its
 * data with a random eight-character code, so runs do not collide with earlier data.
 */
using System.Diagnostics;

namespace FMS.Tests;

/// <summary>The purchase chain: indent, approval, purchase entry, consumption. E1001 is the PI approver (web.config).</summary>
public class PurchaseTests
{
    /// <summary>
    /// Computed once when the type is first used, in the dd/MM/yyyy form the date boxes take; it
    /// gives a delivery date one day ahead.
    /// </summary>
    private static readonly string Tomorrow = DateTime.Now.AddDays(1).ToString("dd/MM/yyyy");

    private static string NewTag() => Guid.NewGuid().ToString("N")[..8].ToUpper();

    /// <summary>
    /// Signs in as E1001, the account that handles pending indents in these tests.
    /// </summary>
    private static Task<Browser> Approver() => Browser.SignIn("E1001", "e1001pass");

    /// <summary>A new item (and its group) through the item master page; its text as "NAME [CODE]".</summary>
    private static async Task<string> NewItem(Browser browser, string name, string tag)
    {
        // Adds the group inline before saving the item, because the item form names its group by
        // text.
        await browser.Get("/FMS/ItemMaster.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtItemGroup"] = $"stores {name} {tag}" }, button: "btnAddItemGroup");
        await browser.Post(new() { ["txtItemCode"] = name + tag, ["txtItemName"] = $"{name} {tag}", ["txtItemGroup"] = $"stores {name} {tag}",
            ["ddlItemType"] = "CONSUMABLE", ["txtItemMaxPurchaseRate"] = "100", ["txtMinimumQty"] = "1" }, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
        // For name pen and tag 1A2B3C4D this returns PEN 1A2B3C4D [PEN1A2B3C4D], the form the item
        // box and grids use.
        return $"{name} {tag} [{name}{tag}]".ToUpper();
    }

    /// <summary>A new vendor (and its type) through the vendor pages; its code.</summary>
    private static async Task<string> NewVendor(Browser browser, string tag)
    {
        await browser.Get("/FMS/VendorTypeMaster.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtVendorType"] = "stationer " + tag }, button: "btnSave");
        await browser.Get("/FMS/VendorMaster.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtVendorType"] = "stationer " + tag, ["txtVendorCode"] = "v" + tag, ["txtVendorName"] = "paper mart " + tag,
            ["txtAddress"] = "1 mall road", ["txtState"] = "delhi", ["txtCity"] = "ndl", ["txtPhone"] = "9876543210", ["txtGSTNo"] = "07AAACC1234D1Z5" },
            button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
        // The vendor code stays lower case, as typed. It is posted as the supplier and appears in
        // the bill path.
        return "v" + tag;
    }

    private static async Task AddLine(Browser browser, Dictionary<string, string> fields)
    {
        await browser.Post(fields, button: "btnAdd");
        Assert.Equal("Record added successfully !", browser.Message);
    }

    /// <summary>Raises and generates an indent of one line a given item; the PI number.</summary>
    private static async Task<string> RaisePI(Browser browser, string tag, params string[] items)
    {
        await browser.Get("/FMS/PurchaseIndent.aspx");
        foreach (string item in items)
        {
            await AddLine(browser, new() { ["txtItem"] = item, ["txtQuantity"] = "4", ["txtExpectedDeliveryDate"] = Tomorrow,
                ["txtSupplierName"] = "alpha " + tag, ["txtBrandName"] = "any", ["txtRate"] = "10" });
            // Each item's line is saved before the next starts. Every line uses quantity 4, rate
            // 10 and supplier alpha with the tag.
            await browser.Post(button: "btnSaveContinue");
        }
        await browser.Post(button: "btnGeneratePI");
        Assert.EndsWith("is generated successfully !", browser.Message);
        // The PI number is read back from the form after generation rather than parsed from the
        // message.
        return browser.Document.QuerySelector("[name$='txtPINumber']").GetAttribute("value");
    }

    /// <summary>One line of values from the test database.</summary>
    private static string Sql(string query)
    {
        var psql = Process.Start(new ProcessStartInfo("psql", ["-h", "127.0.0.1", "-U", "fms", "-d", "fms", "-tAc", query]) { RedirectStandardOutput = true });
        // All output is read and trimmed. A query returning several rows gives them separated by
        // newlines, which the bill-scan test splits on.
        return psql.StandardOutput.ReadToEnd().Trim();
    }

    /// <summary>
    /// Finds the single row containing every given text and returns the full name of its input
    /// ending in the given name, so that name can key a post. Single throws if no row or several
    /// rows match.
    /// </summary>
    private static string CheckBox(Browser browser, string name, params string[] rowTexts) =>
        browser.Document.QuerySelectorAll("tr").Single(r => rowTexts.All(r.TextContent.Contains))
            .QuerySelector($"input[name$='{name}']").GetAttribute("name");

    [Fact]
    public async Task IndentApprovePurchaseAndConsume()
    {
        string tag = NewTag();
        var browser = await Approver();
        string pen = await NewItem(browser, "pen", tag), ink = await NewItem(browser, "ink", tag), vendor = await NewVendor(browser, tag);
        string penName = pen.Split(" [")[0], inkName = ink.Split(" [")[0];

        await browser.Get("/FMS/PurchaseIndent.aspx");
        await AddLine(browser, new() { ["txtItem"] = pen, ["txtQuantity"] = "5", ["txtExpectedDeliveryDate"] = Tomorrow,
            ["txtSupplierName"] = "alpha " + tag, ["txtBrandName"] = "blue", ["txtRate"] = "10", ["txtRemarks"] = "urgent" });
        // Without an item, this line adds a second supplier quote, beta, for the pen entered
        // above. Only the approved alpha quotes reach purchase entry.
        await AddLine(browser, new() { ["txtSupplierName"] = "beta " + tag, ["txtBrandName"] = "red", ["txtRate"] = "12" });
        await browser.Post(button: "btnSaveContinue");
        await AddLine(browser, new() { ["txtItem"] = ink, ["txtQuantity"] = "3", ["txtExpectedDeliveryDate"] = Tomorrow,
            ["txtSupplierName"] = "alpha " + tag, ["txtBrandName"] = "black", ["txtRate"] = "50" });
        // Gamma is a second quote for ink that is added and then deleted, leaving only alpha for
        // it.
        await AddLine(browser, new() { ["txtSupplierName"] = "gamma " + tag, ["txtBrandName"] = "black", ["txtRate"] = "55" });
        await browser.Post(target: "lnkDelete", row: "GAMMA " + tag);
        Assert.Equal("Record deleted successfully !", browser.Message);
        Assert.DoesNotContain("GAMMA " + tag, browser.Html);
        await browser.Post(button: "btnGeneratePI");
        string pi = browser.Document.QuerySelector("[name$='txtPINumber']").GetAttribute("value");
        Assert.Equal($"PI Number: {pi} is generated successfully !", browser.Message);

        await browser.Get("/FMS/PendingPI.aspx");
        await browser.Post(target: "lnkUpdate", row: penName);
        // Opening a pending indent shows no message, and the form carries the generated PI number.
        Assert.Equal("", browser.Message);
        Assert.Equal(pi, browser.Document.QuerySelector("[name$='txtPINumber']").GetAttribute("value"));
        // Only the alpha quotes are approved; the beta quote for the pen is left unticked.
        await browser.Post(new()
        {
            [CheckBox(browser, "chkIsApproved", penName, "ALPHA " + tag)] = "on",
            [CheckBox(browser, "chkIsApproved", inkName, "ALPHA " + tag)] = "on",
        }, button: "btnUpdatePI");
        Assert.Equal("Record updated successfully !", browser.Message);
        // Once approved, the indent leaves the pending list.
        Assert.DoesNotContain(penName, browser.Html);

        await browser.Get("/FMS/PurchaseEntry.aspx");
        Assert.DoesNotContain("BETA " + tag, browser.Html);
        await browser.Post(target: "lnkUpdate", row: "ALPHA " + tag);
        UploadTests.AssertUploadPostsInFull(browser);
        // The bill file goes in the fuBill field. The stored path is then read from fms_posummary
        // by bill number.
        await browser.Post(new() { ["txtPurchaseSupplierName"] = vendor, ["txtBillNo"] = "b-" + tag }, button: "btnSave",
            files: new() { ["fuBill"] = ("bill.png", [1, 2, 3]) });
        Assert.Equal("Record updated successfully !", browser.Message);
        string bill = Sql($"select billpath from fms_posummary where billno = 'b-{tag}'");
        // The path is app-relative, as in ~/Bills/v1A2B3C4D_b-1A2B3C4D_<36 characters>_bill.png.
        // Dropping the tilde gives the URL fetched below.
        Assert.Matches($"^~/Bills/{vendor}_b-{tag}_[0-9a-f-]{{36}}_bill\\.png$", bill);
        Assert.Equal([1, 2, 3], await new HttpClient().GetByteArrayAsync(Browser.BaseUrl + bill[1..]));
        // The saved purchase no longer appears among the entries still to make.
        Assert.DoesNotContain("ALPHA " + tag, browser.Html);

        await browser.Get("/FMS/ItemConsumption.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtItem"] = pen }, target: "txtItem");
        // The pen's stock equals the purchased quantity of 5, and issuing 2 below leaves 3.
        Assert.Equal("5", browser.Document.QuerySelector("[name$='txtStockQty']").GetAttribute("value"));
        await browser.Post(new() { ["txtEmployeeName"] = "ANITA SHARMA [E1002]", ["txtIssueQty"] = "2", ["txtRemarks"] = "desk" }, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
        await browser.Post(new() { ["txtItem"] = pen }, target: "txtItem");
        Assert.Equal("3", browser.Document.QuerySelector("[name$='txtStockQty']").GetAttribute("value"));
        // Closing the form returns to the grid, where the issue row names the employee.
        await browser.Post(button: "btnClose");
        var row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains(penName));
        Assert.Contains("ANITA SHARMA", row.TextContent);
    }

    [Fact]
    public async Task ItemRequiredOpensTheRequestPage()
    {
        var browser = await Approver();
        await browser.Get("/FMS/PurchaseIndent.aspx");
        await browser.Post(target: "btnItemRequired");
        // The button leads to the request page for the item master module, checked on the request
        // URI of the final response.
        Assert.Equal("/FMS/Request.aspx?ModuleName=Item%20Master", browser.Response.RequestMessage.RequestUri.PathAndQuery);
    }

    [Fact]
    public async Task OnlyTheApproverSeesPendingPI()
    {
        string tag = NewTag();
        var browser = await Browser.SignIn();
        string clip = await NewItem(browser, "clip", tag);
        await RaisePI(browser, tag, clip);
        await browser.Get("/FMS/PendingPI.aspx");
        // The default sign-in raised this indent but must not see it pending; only the approver's
        // list shows it.
        Assert.DoesNotContain(clip.Split(" [")[0], browser.Html);
    }

    [Fact]
    public async Task ItemNeitherApprovedNorRejectedIsNamed()
    {
        string tag = NewTag();
        var browser = await Approver();
        string clip = await NewItem(browser, "clip", tag);
        await RaisePI(browser, tag, clip);
        await browser.Get("/FMS/PendingPI.aspx");
        await browser.Post(target: "lnkUpdate", row: clip.Split(" [")[0]);
        // Updating with neither box ticked is refused, and the message names the item.
        await browser.Post(button: "btnUpdatePI");
        Assert.Equal($"Please Approved/Reject Item:{clip.Split(" [")[0]} !", browser.Message);
    }

    [Fact]
    public async Task RejectedAndMixedIndentsAreStoredSo()
    {
        string tag = NewTag();
        var browser = await Approver();
        string clip = await NewItem(browser, "clip", tag), pin = await NewItem(browser, "pin", tag), tack = await NewItem(browser, "tack", tag);
        string clipName = clip.Split(" [")[0], pinName = pin.Split(" [")[0], tackName = tack.Split(" [")[0];
        string rejected = await RaisePI(browser, tag, clip), mixed = await RaisePI(browser, tag, pin, tack);

        await browser.Get("/FMS/PendingPI.aspx");
        await browser.Post(target: "lnkUpdate", row: clipName);
        await browser.Post(new() { [CheckBox(browser, "chkIsReject", clipName)] = "on" }, button: "btnUpdatePI");
        Assert.Equal("Record updated successfully !", browser.Message);
        Assert.DoesNotContain(clipName, browser.Html);
        // An indent whose only line is rejected is stored with both flags false.
        Assert.Equal("false|false", Sql($"select isapproved || '|' || ispartialapproved from fms_pisummary where pinumber = '{rejected}'"));

        // The page stays on the pending list after the first update, so the mixed indent is opened
        // directly.
        await browser.Post(target: "lnkUpdate", row: pinName);
        await browser.Post(new() { [CheckBox(browser, "chkIsApproved", pinName)] = "on", [CheckBox(browser, "chkIsReject", tackName)] = "on" },
            button: "btnUpdatePI");
        Assert.Equal("Record updated successfully !", browser.Message);
        // One approved and one rejected line mark the indent as partially approved but not
        // approved.
        Assert.Equal("false|true", Sql($"select isapproved || '|' || ispartialapproved from fms_pisummary where pinumber = '{mixed}'"));
    }

    [Fact]
    public async Task PurchasesOfOneSupplierKeepTheirOwnBillScans()
    {
        string tag = NewTag();
        var browser = await Approver();
        string clip = await NewItem(browser, "clip", tag), vendor = await NewVendor(browser, tag);
        string clipName = clip.Split(" [")[0];
        // Two indents for the same item and supplier are bought with the same bill number and file
        // name but different scan text.
        for (int i = 0; i < 2; i++)
        {
            string pi = await RaisePI(browser, tag, clip);
            await browser.Get("/FMS/PendingPI.aspx");
            await browser.Post(target: "lnkUpdate", row: clipName);
            await browser.Post(new() { [CheckBox(browser, "chkIsApproved", clipName)] = "on" }, button: "btnUpdatePI");
            await browser.Get("/FMS/PurchaseEntry.aspx");
            await browser.Post(target: "lnkUpdate", row: "ALPHA " + tag);
            await browser.Post(new() { ["txtPurchaseSupplierName"] = vendor, ["txtBillNo"] = "b-" + tag }, button: "btnSave",
                files: new() { ["fuBill"] = ("bill.png", System.Text.Encoding.ASCII.GetBytes("scan of " + pi)) });
            Assert.Equal("Record updated successfully !", browser.Message);
        }
        // Both purchase rows are read with their PI numbers. Each bill path, with its tilde
        // dropped, must return the scan of its own PI.
        var rows = Sql($"select s.pinumber || '|' || o.billpath from fms_posummary o join fms_pisummary s using (pisummaryid) where o.billno = 'b-{tag}'").Split('\n');
        Assert.Equal(2, rows.Length);
        foreach (string row in rows)
            Assert.Equal("scan of " + row.Split('|')[0], await new HttpClient().GetStringAsync(Browser.BaseUrl + row.Split('|')[1][1..]));
    }

    [Fact]
    public async Task IssueOfMoreThanStockIsRefused()
    {
        string tag = NewTag();
        var browser = await Approver();
        string clip = await NewItem(browser, "clip", tag);
        await browser.Get("/FMS/ItemConsumption.aspx");
        await browser.Post(target: "btnAdd");
        // The new item has had no purchase, so even one unit is more than its stock.
        await browser.Post(new() { ["txtEmployeeName"] = "E1002", ["txtItem"] = clip, ["txtIssueQty"] = "1" }, button: "btnSave");
        Assert.Equal("Issue quantity can not be greater than stock quantity !", browser.Message);
    }
}
