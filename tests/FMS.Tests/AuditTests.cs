/*
 * Covers the audit pages through Browser. Helpers plan a visit for the administrator at the Delhi
 * branch, add a checklist point under a new category, and fill the answer fields of every
 * checklist row. Tests plan, edit, view and delete visits, refuse a visit ending before it starts,
 * and map an auditor to a branch and export the mapping. They also complete an FMS audit and a
 * supervisor audit, checking that the finished plan or request leaves its list.
 */
namespace FMS.Tests;

/// <summary>Audit Planner, Auditor-Branch Mapping, FMS Audit and Supervisor Audit.</summary>
public class AuditTests
{
    /// <summary>
    /// Eight upper-case hex digits from a new GUID, used to make every row of a run unique.
    /// </summary>
    private static string Tag() => Guid.NewGuid().ToString("N")[..8].ToUpper();
    /// <summary>
    /// Today plus an offset, in the day/month/year form the pages take; Day(-1) is yesterday.
    /// </summary>
    private static string Day(int days) => DateTime.Today.AddDays(days).ToString("dd/MM/yyyy");

    private static async Task<Browser> PlanVisit(string remarks, string start, string end)
    {
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/AuditPlanner.aspx");
        // Save is posted straight after the page loads, with no Add postback, so the planner's
        // input fields must be there on first load.
        await browser.Post(new() { ["txtEmployeeName"] = "ADMINISTRATOR [ADMIN]", ["txtBranchName"] = "DELHI BRANCH [DEL]",
            ["txtVisitStartDate"] = start, ["txtVisitEndDate"] = end, ["txtRemarks"] = remarks }, button: "btnSave");
        return browser;
    }

    /// <summary>A checklist point of the audit type, under a new category, through the category and checklist pages.</summary>
    private static async Task AddChecklistPoint(string auditType, string description, bool files)
    {
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/CategoryMaster.aspx");
        await browser.Post(target: "btnAdd");
        // The description serves as both the category name and the activity text, so the checklist
        // form can find the category by it.
        await browser.Post(new() { ["ddlCategoryType"] = "AUDIT", ["txtCategory"] = description }, button: "btnSave");
        await browser.Get("/FMS/AuditChecklistMaster.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["ddlAuditType"] = auditType, ["txtCategory"] = description, ["txtAuditActivityDescription"] = description,
            ["txtActivityRecurrence"] = "DAILY", ["chkIsImageRequired"] = files ? "on" : null, ["chkIsVideoRequired"] = files ? "on" : null }, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
    }

    /// <summary>The checklist answers: YES (rated 5 when rated) for every point, with a remark.</summary>
    private static Dictionary<string, string> Answers(Browser browser, bool rated)
    {
        var fields = new Dictionary<string, string>();
        // There is one ddlyes select per checklist row. Its name's prefix identifies the row: for
        // a name like X$ctl02$ddlyes the prefix is X$ctl02$, and the remark and rating fields
        // share it.
        foreach (var select in browser.Document.QuerySelectorAll("select[name$='ddlyes']"))
        {
            string row = select.GetAttribute("name")[..^"ddlyes".Length];
            fields[row + "ddlyes"] = "YES";
            fields[row + "txtRemarks"] = "fine";
            // The rating goes in as the number the Rating control reads back from its radio name.
            if (rated) fields[row + "rtRating"] = "5";
        }
        return fields;
    }

    [Fact]
    public async Task PlanEditViewAndDeleteAVisit()
    {
        string tag = Tag();
        var browser = await PlanVisit("visit " + tag, Day(0), Day(2));
        Assert.Equal("Record added successfully !", browser.Message);
        Assert.Contains("VISIT " + tag, browser.Html);

        // Edit loads the row back into the form, so the employee box must show the planned
        // auditor's full text.
        await browser.Post(target: "lnkEdit", row: "VISIT " + tag);
        Assert.Equal("ADMINISTRATOR [ADMIN]", browser.Document.QuerySelector("[name$='txtEmployeeName']").GetAttribute("value"));
        await browser.Post(new() { ["txtRemarks"] = "revisit " + tag, ["txtVisitEndDate"] = Day(3) }, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        var row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("REVISIT " + tag));
        Assert.Contains(Day(3), row.TextContent);

        await browser.Post(target: "lnkView", row: "REVISIT " + tag);
        // View mode disables the fields and drops the Update button, so only Cancel leads on.
        Assert.True(browser.Document.QuerySelector("textarea[name$='txtRemarks']").HasAttribute("disabled"));
        Assert.Equal("REVISIT " + tag, browser.Document.QuerySelector("textarea[name$='txtRemarks']").TextContent.Trim());
        Assert.Null(browser.Document.QuerySelector("input[value='Update']"));
        await browser.Post(button: "btnCancel");

        await browser.Post(target: "lnkDelete", row: "REVISIT " + tag);
        Assert.Equal("Record deleted successfully !", browser.Message);
        Assert.DoesNotContain("REVISIT " + tag, browser.Html);
    }

    [Fact]
    public async Task VisitEndingBeforeItStartsIsRefused()
    {
        var browser = await PlanVisit("early " + Tag(), Day(2), Day(1));
        Assert.Equal("Visit End Date can not be less than Visit Start Date !", browser.Message);
    }

    [Fact]
    public async Task MapAnAuditorToABranchAndEditIt()
    {
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/AuditorMappingWithBranches.aspx");
        await browser.Post(button: "btnAdd");
        // The employee is chosen by code under OTHER. The list then shows the name the site looked
        // up for that code.
        await browser.Post(new() { ["txtOfficeName"] = "HEAD OFFICE [HO]", ["ddlEmployee"] = "OTHER", ["txtEmployeeName"] = "E1001" }, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
        await browser.Post(button: "btnCancel");
        Assert.Contains("RAVI KUMAR [E1001]", browser.Html);

        await browser.Post(target: "lnkUpdate", row: "RAVI KUMAR [E1001]");
        // Typing just the office code DEL is enough; the row must show the full branch text.
        await browser.Post(new() { ["txtOfficeName"] = "DEL", ["txtEmployeeName"] = "ANITA SHARMA [E1002]", ["chkIsActive"] = "on" }, button: "btnUpdate");
        Assert.Equal("Record updated successfully !", browser.Message);
        Assert.Contains(browser.Document.QuerySelectorAll("tr"), r => r.TextContent.Contains("DELHI BRANCH [DEL]") && r.TextContent.Contains("ANITA SHARMA [E1002]"));
        await browser.Post(new() { ["txtSearch"] = "ANITA" }, target: "lnkExport");
        Assert.Contains("AuditorMappingWithBranches.xls", browser.Response.Content.Headers.ContentDisposition?.ToString());
        Assert.Contains("ANITA SHARMA [E1002]", browser.Html);

        await browser.Get("/FMS/AuditorMappingWithBranches.aspx");
        // A search matching nothing still exports a sheet, with only its header row.
        await browser.Post(new() { ["txtSearch"] = "NOWHERE" }, target: "lnkExport");
        Assert.Contains("AuditorMappingWithBranches.xls", browser.Response.Content.Headers.ContentDisposition?.ToString());
        Assert.Contains("<th>SL#</th>", browser.Html);
        Assert.DoesNotContain("ANITA SHARMA [E1002]", browser.Html);
    }

    [Fact]
    public async Task AuditAPlanAndSeeItLeaveTheList()
    {
        string tag = Tag();
        await AddChecklistPoint("FMS AUDIT", "lights " + tag, false);
        Assert.Equal("Record added successfully !", (await PlanVisit("plan " + tag, Day(0), Day(1))).Message);

        var browser = await Browser.SignIn();
        await browser.Get("/FMS/FMSAudit.aspx");
        await browser.Post(target: "lnkUpdate", row: "PLAN " + tag);
        Assert.Contains("LIGHTS " + tag, browser.Html);
        var answers = Answers(browser, true);
        // The name prefix of this test's own row, so only that answer is changed while every other
        // row stays YES.
        string mine = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("LIGHTS " + tag))
            .QuerySelector("select").GetAttribute("name")[..^"ddlyes".Length];

        // new(answers) copies the shared answers and then overrides this row. A NO with empty
        // remarks must be refused.
        await browser.Post(new(answers) { [mine + "ddlyes"] = "NO", [mine + "txtRemarks"] = "" }, button: "btnSave");
        Assert.Equal("Please Enter Remarks !", browser.Message);

        await browser.Post(new(answers) { [mine + "ddlyes"] = "NO", [mine + "txtRemarks"] = "two lights out" }, button: "btnSave");
        Assert.Equal("Record updated successfully !", browser.Message);
        // Once saved, the plan is gone both from the returned page and from a fresh load.
        Assert.DoesNotContain("PLAN " + tag, browser.Html);
        await browser.Get("/FMS/FMSAudit.aspx");
        Assert.DoesNotContain("PLAN " + tag, browser.Html);
    }

    [Fact]
    public async Task SupervisorAuditsTheRequestWithFilesAndItCloses()
    {
        string tag = Tag();
        await AddChecklistPoint("SUPERVISOR AUDIT", "pantry " + tag, true);

        var browser = await Browser.SignIn();
        await browser.Get("/FMS/SupervisorAudit.aspx");
        // The pending request is picked by its branch text.
        await browser.Post(target: "lnkUpdate", row: "DELHI BRANCH [DEL]");
        Assert.Contains("PANTRY " + tag, browser.Html);
        var files = new Dictionary<string, (string, byte[])>();
        foreach (var upload in browser.Document.QuerySelectorAll("input[type=file]"))
        {
            string name = upload.GetAttribute("name");
            // Each image box gets a .png and every other file box an .mp4, both accepted types.
            files[name] = name.EndsWith("fuImage") ? ("pantry.png", new byte[] { 137, 80, 78, 71 }) : ("pantry.mp4", new byte[] { 0, 0, 0, 24 });
        }
        // A .jpg photo passes its check, so the first refusal is the .wmv video's.
        var jpgPhotos = files.ToDictionary(f => f.Key, f => f.Key.EndsWith("fuImage") ? ("pantry.jpg", new byte[] { 255, 216, 255, 224 }) : ("pantry.wmv", new byte[] { 48, 38, 178, 117 }));
        await browser.Post(Answers(browser, false), button: "btnSave", files: jpgPhotos);
        // The refusal names the allowed video types; wmv is not among them.
        Assert.Equal("Please select only avi/mp4/mov/mkv/flv/swf/avchd file !", browser.Message);

        await browser.Post(Answers(browser, false), button: "btnSave", files: files);
        Assert.Equal("Record updated successfully !", browser.Message);
        // After a successful save the input card is gone and the list card is shown.
        Assert.Null(browser.Document.QuerySelector("[id$=cardInput]"));
        Assert.NotNull(browser.Document.QuerySelector("[id$=cardList]"));

        await browser.Get("/FMS/SupervisorAudit.aspx");
        // On a fresh load the closed request no longer appears for the branch.
        Assert.DoesNotContain("DELHI BRANCH [DEL]", browser.Html);
    }
}
