/*
 * Builds what a skill rating needs through the master pages: a SKILL category, one TECHNICAL skill
 * in it and a branch mapping. It then processes the rating page for employee E1001. The tests
 * check the saved rating in the database, or the refusal of a NO without remarks.
 */
using System.Diagnostics;

namespace FMS.Tests;

public class JobSkillRatingTests
{
    /// <summary>A skill category to rate, ADMIN mapped to DEL, and the rating page processed for E1001.</summary>
    private static async Task<(Browser Browser, string Category)> Process()
    {
        string category = "GROOMING " + Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await Browser.SignIn();
        await Add(browser, "CategoryMaster", new() { ["ddlCategoryType"] = "SKILL", ["txtCategory"] = category });
        await Add(browser, "SkillMaster", new() { ["ddlSkillType"] = "TECHNICAL", ["txtCategory"] = category,
            ["txtSkillDescription"] = "neat uniform", ["ddlImpact"] = "HIGH" });
        await Add(browser, "AuditorMappingWithBranches", new() { ["txtOfficeName"] = "DELHI BRANCH [DEL]", ["txtEmployeeName"] = "ADMINISTRATOR [ADMIN]" });

        await browser.Get("/FMS/JobSkillRating.aspx");
        await browser.Post(new() { ["ddlEmployeeType"] = "3PL EMPLOYEE" }, target: "ddlEmployeeType");
        // The page is switched to the third-party type, a contractor name is typed, and the type
        // is switched back. The database check later expects that name left out, as an empty
        // field.
        await browser.Post(new() { ["txt3PLEmployeeName"] = "CONTRACT STAFF", ["ddlEmployeeType"] = "SELF EMPLOYEE" }, target: "ddlEmployeeType");
        // The branch option's value is looked up by its [DEL] text, because the dropdown posts
        // values rather than display text.
        string branch = browser.Document.QuerySelectorAll("option").First(o => o.TextContent.Contains("[DEL]")).GetAttribute("value");
        await browser.Post(new() { ["ddlBranchName"] = branch, ["txtEmployeeName"] = "RAVI KUMAR [E1001]", ["ddlSkillType"] = "TECHNICAL" }, button: "btnProcess");
        Assert.Contains(category, browser.Html);
        return (browser, category);
    }

    /// <summary>
    /// Opens a master page in add mode, saves the fields and requires the add message; Process uses
    /// it to create its prerequisites.
    /// </summary>
    private static async Task Add(Browser browser, string page, Dictionary<string, string> fields)
    {
        await browser.Get($"/FMS/{page}.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(fields, button: "btnSave");
        Assert.Equal("Record added successfully !", browser.Message);
    }

    /// <summary>The same value for the field of every grid row.</summary>
    private static Dictionary<string, string> EveryRow(Browser browser, string suffix, string value) =>
        browser.Document.QuerySelectorAll("[name]").Select(e => e.GetAttribute("name")).Where(n => n.EndsWith(suffix)).Distinct()
            .ToDictionary(n => n, n => value);

    [Fact]
    public async Task RatingIsSaved()
    {
        var (browser, category) = await Process();
        await browser.Post(EveryRow(browser, "rtRating", "4"), button: "btnSave");
        Assert.Equal("Record updated successfully !", browser.Message);

        // psql with -tAc prints bare unaligned rows. The query joins summary and detail rows for
        // the new category, and coalesce turns a missing contractor name into an empty string.
        var psql = System.Diagnostics.Process.Start(new ProcessStartInfo("psql", ["-h", "127.0.0.1", "-U", "fms", "-d", "fms", "-tAc",
            $@"select s.employeetype || '|' || coalesce(s.tpemployeename, '') || '|' || d.rating from fms_jobskillratingsummary s
            join fms_jobskillratingdetail d using (jobskillratingsummaryid) join fms_categorymaster c using (categoryid) where c.category = '{category}'"])
            { RedirectStandardOutput = true });
        // One row is expected because the category has a single skill: SELF EMPLOYEE, an empty
        // contractor name and rating 4.
        Assert.Equal("SELF EMPLOYEE||4", psql.StandardOutput.ReadToEnd().Trim());
    }

    [Fact]
    public async Task NoWithoutRemarksIsRefused()
    {
        var (browser, _) = await Process();
        await browser.Post(EveryRow(browser, "ddlyes", "NO"), button: "btnSave");
        Assert.Equal("Please Enter Remarks !", browser.Message);
    }
}
