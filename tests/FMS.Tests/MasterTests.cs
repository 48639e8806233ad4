/*
 * Tests the simple master pages through one shared routine. It adds two records, finds the first
 * by search, edits it, checks the inactive flag in the grid and exports only the filtered rows.
 * Each page supplies its own field builder, and Skills first adds a SKILL category and searches by
 * skill type. Separate tests check that an edited category reopens with its type and that each
 * page refuses an empty name.
 */
namespace FMS.Tests;

/// <summary>Bill Types, Item Groups, Areas, Skills and Categories: add, search, edit, export; an empty name refused.</summary>
public class MasterTests
{
    /// <summary>
    /// Signs in, opens the page and switches it to add mode; callers then post one or more saves.
    /// </summary>
    private static async Task<Browser> OpenAdd(string page)
    {
        var browser = await Browser.SignIn();
        await browser.Get($"/FMS/{page}.aspx");
        await browser.Post(target: "btnAdd");
        return browser;
    }

    private static async Task Add(Browser browser, Dictionary<string, string> fields)
    {
        await browser.Post(fields, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
    }

    /// <summary>Adds "first" and "second", finds the first by search, renames it "firsts" and makes it inactive,
    /// then exports the search. The form gives the page's fields for a name; search gives the text that finds it.</summary>
    private static async Task AddSearchEditExport(string page, string file, Func<string, Dictionary<string, string>> form,
        Func<string, string> search = null, string tag = null)
    {
        // By default the search text is the upper-cased name. A shared tag keeps this run's rows
        // apart from earlier data.
        search ??= name => name.ToUpper();
        tag ??= Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await OpenAdd(page);
        await Add(browser, form("first " + tag));
        await Add(browser, form("second " + tag));
        await browser.Post(button: "btnCancel");

        await browser.Post(new() { ["txtSearch"] = search("first " + tag) }, button: "btnSearch");
        Assert.Contains("FIRST " + tag, browser.Html);
        Assert.DoesNotContain("SECOND " + tag, browser.Html);

        await browser.Post(target: "lnkUpdate", row: "FIRST " + tag);
        var edit = form("firsts " + tag);
        // A null chkIsActive clears the box, so the grid row must show NO after the update.
        edit["chkIsActive"] = null;
        await browser.Post(edit, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        await browser.Post(new() { ["txtSearch"] = search("firsts " + tag) }, button: "btnSearch");
        var row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("FIRSTS " + tag));
        Assert.Contains("NO", row.TextContent);

        await browser.Post(target: "lnkExport");
        Assert.Equal("application/vnd.ms-excel", browser.Response.Content.Headers.ContentType.MediaType);
        Assert.Contains(file + ".xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("FIRSTS " + tag, browser.Html);
        // The export holds only the searched rows, so the second record must be missing from it as
        // well.
        Assert.DoesNotContain("SECOND " + tag, browser.Html);
    }

    [Fact]
    public Task BillTypes() => AddSearchEditExport("BillTypeMaster", "FMS_BillTypeMaster", name => new() { ["txtBillType"] = name });

    [Fact]
    public Task ItemGroups() => AddSearchEditExport("ItemGroupMaster", "FMS_ItemGroupMaster", name => new() { ["txtItemGroup"] = name });

    /// <summary>
    /// For a tag such as 1A2B3C4D the area codes are fi3C4D and se3C4D. The edit gives fi3C4D
    /// again, so the rename keeps the first record's code.
    /// </summary>
    [Fact]
    public Task Areas() => AddSearchEditExport("AreaMaster", "FMS_AreaMaster",
        name => new() { ["txtAreaCode"] = name[..2] + name[^4..], ["txtAreaName"] = name });

    [Fact]
    public Task Categories() => AddSearchEditExport("CategoryMaster", "FMS_CategoryMaster",
        name => new() { ["ddlCategoryType"] = "AUDIT", ["txtCategory"] = name });

    [Fact]
    public async Task CategoryOpensWithItsType()
    {
        string name = "AUDIT " + Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await OpenAdd("CategoryMaster");
        await Add(browser, new() { ["ddlCategoryType"] = "AUDIT", ["txtCategory"] = name });
        await browser.Get("/FMS/CategoryMaster.aspx");
        await browser.Post(new() { ["txtSearch"] = name }, button: "btnSearch");
        await browser.Post(target: "lnkUpdate", row: name);
        Assert.Equal("AUDIT", browser.Document.QuerySelector("select[name$=ddlCategoryType] option[selected]")?.GetAttribute("value"));
    }

    [Fact]
    public async Task Skills()
    {
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        await Add(await OpenAdd("CategoryMaster"), new() { ["ddlCategoryType"] = "SKILL", ["txtCategory"] = "wiring " + tag });
        // The category is added in lower case and referenced capitalised, and the tag is passed so
        // names and category share it. Search uses the skill type: TECH for first and firsts,
        // BEHAV for second, which keeps the second skill out of the results. The edit also
        // switches impact to LOW.
        await AddSearchEditExport("SkillMaster", "SkillMaster", name => new()
        {
            ["ddlSkillType"] = name.StartsWith("second") ? "BEHAVIOURAL" : "TECHNICAL", ["txtCategory"] = "Wiring " + tag,
            ["txtSkillDescription"] = name, ["ddlImpact"] = name.StartsWith("firsts") ? "LOW" : "HIGH"
        }, name => name.StartsWith("second") ? "BEHAV" : "TECH", tag);
    }

    [Theory]
    [InlineData("BillTypeMaster", "txtBillType", "Please Enter Bill Type !")]
    [InlineData("ItemGroupMaster", "txtItemGroup", "Please Enter Item Group !")]
    [InlineData("AreaMaster", "txtAreaName", "Please Enter Area Name !")]
    [InlineData("SkillMaster", "txtCategory", "Please Enter Category !")]
    [InlineData("CategoryMaster", "txtCategory", "Please Enter Category !")]
    public async Task EmptyNameIsRefused(string page, string box, string message)
    {
        var browser = await OpenAdd(page);
        var fields = new Dictionary<string, string> { [box] = "" };
        // The area code is filled so that the empty name is what the save refuses.
        if (page == "AreaMaster") fields["txtAreaCode"] = "A1";
        await browser.Post(fields, button: "btnSave");
        Assert.Equal(message, browser.Message);
    }
}
