/*
 * Covers voice-of-customer cases from start to finish with two signed-in users. The admin maps a
 * handler employee to a department and raises cases against it. The handler passes one case on to
 * another employee with a remark, and the admin then closes it. The grid, the handler's list and
 * the exports are read back at each step, and a theory checks the refusals on the add form.
 */
using System.Text.RegularExpressions;

namespace FMS.Tests;

public class VoiceOfCustomerTests
{
    /// <summary>
    /// Returns the value of the first option whose text is exactly the given text; First throws if
    /// there is none.
    /// </summary>
    private static string Option(Browser browser, string text) =>
        browser.Document.QuerySelectorAll("option").First(o => o.TextContent == text).GetAttribute("value");

    /// <summary>
    /// Text of the single row holding the given text, or empty when no row does; more than one
    /// match throws.
    /// </summary>
    private static string Row(Browser browser, string text) =>
        browser.Document.QuerySelectorAll("tr").SingleOrDefault(r => r.TextContent.Contains(text))?.TextContent ?? "";

    [Fact]
    public async Task CaseReachesHandlerWhoPassesItOnAndOpenerClosesIt()
    {
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        var admin = await Browser.SignIn();
        await admin.Get("/FMS/ComplaintHandelers.aspx");
        await admin.Post(target: "btnAdd");
        await admin.Post(new() { ["txtDepartment"] = "Information Technology", ["txtEmployeeName"] = "E1001",
            ["txtEmailID"] = "it." + tag + "@example.com", ["txtMobile"] = "9800000002" }, button: "btnSave");
        Assert.Equal("Record added successfully !", admin.Message);

        await admin.Get("/FMS/VoiceOfCustomer.aspx");
        await admin.Post(target: "btnAdd");
        // The department is typed in a different case from the handler's mapping and still finds
        // it.
        await admin.Post(new() { ["txtDepartment"] = "information technology", ["ddlType"] = "ISSUE", ["ddlPriority"] = "HIGH",
            ["txtRemarks"] = "printer down " + tag }, button: "btnSave");
        // An ISSUE gets a number shaped as VOC/ADMIN/ followed by eight digits and a running
        // number; a FEEDBACK gets no number.
        string caseNo = Regex.Match(admin.Message, @"VOC/ADMIN/\d{8}/\d+").Value;
        Assert.Equal("VOC No.: " + caseNo + " is generated successfully !", admin.Message);
        await admin.Post(new() { ["txtDepartment"] = "INFORMATION TECHNOLOGY", ["ddlType"] = "FEEDBACK", ["txtRemarks"] = "thanks " + tag }, button: "btnSave");
        Assert.Equal("VOC registered successfully !", admin.Message);
        await admin.Post(new() { ["txtDepartment"] = "INFORMATION TECHNOLOGY", ["ddlType"] = "ISSUE", ["txtRemarks"] = "scanner down " + tag }, button: "btnSave");
        string secondCase = Regex.Match(admin.Message, @"VOC/ADMIN/\d{8}/\d+").Value;
        await admin.Post(button: "btnCancel");
        await admin.Post(new() { ["txtSearch"] = "INFORMATION" }, button: "btnSearch");
        // The case is assigned to E1001, the employee mapped as handler.
        Assert.Contains("RAVI KUMAR [E1001]", Row(admin, caseNo));
        Assert.Contains("thanks " + tag, admin.Html);
        await admin.Post(target: "lnkExport");
        Assert.Contains("FMS_VoiceOfCustomer.xls", admin.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains(caseNo, admin.Html);

        // Signs in as the handler employee with its own password.
        var handler = await Browser.SignIn("E1001", "e1001pass");
        await handler.Get("/FMS/VOCUpdate.aspx");
        await handler.Post(target: "lnkUpdate", row: caseNo);
        // When the handler opens the case, the status choices hold no CLOSED option.
        Assert.DoesNotContain(">CLOSED<", handler.Html);
        await handler.Post(new() { ["txtRemarks"] = "" }, button: "btnSave");
        Assert.Equal("Please Enter Remarks !", handler.Message);
        // A NUL character in the remarks is refused with a message naming 0x00.
        await handler.Post(new() { ["ddlStatus"] = Option(handler, "IN PROGRESS"), ["txtRemarks"] = "bad\0" }, button: "btnSave");
        Assert.Contains("0x00", handler.Message);
        await handler.Post(new() { ["ddlStatus"] = Option(handler, "IN PROGRESS"), ["ddlAssignTo"] = "ANITA SHARMA [E1002]",
            ["txtRemarks"] = "needs a new printer" }, button: "btnSave");
        Assert.Equal("SUCCESS", handler.Message);
        // Once passed on, the case leaves the handler's list.
        Assert.DoesNotContain(caseNo, handler.Html);

        await admin.Get("/FMS/VOCUpdate.aspx");
        Assert.Contains("IN PROGRESS", Row(admin, caseNo));
        Assert.Contains("ANITA SHARMA [E1002]", Row(admin, caseNo));
        // Opens and cancels the second case first, so the closing below runs after a cancelled
        // edit.
        await admin.Post(target: "lnkUpdate", row: secondCase);
        await admin.Post(button: "btnCancel");
        await admin.Post(target: "lnkUpdate", row: caseNo);
        await admin.Post(new() { ["ddlStatus"] = Option(admin, "CLOSED"), ["txtRemarks"] = "replaced" }, button: "btnSave");
        Assert.Equal("SUCCESS", admin.Message);
        await admin.Post(new() { ["txtSearch"] = "INFORMATION" }, button: "btnSearch");
        Assert.Contains("CLOSED", Row(admin, caseNo));
        Assert.Contains("ANITA SHARMA [E1002]", Row(admin, caseNo));
        await admin.Post(target: "lnkExport");
        // The export carries the closing remark.
        Assert.Contains("replaced", Row(admin, caseNo));
    }

    [Theory]
    [InlineData("NO SUCH DEPARTMENT", "x", "Please Enter Department Name !")]
    [InlineData("ACCOUNTS", "", "Please Enter Remarks !")]
    [InlineData("ADMINISTRATION", "x", "Handler not mapped to any employee !")]
    [InlineData("ACCOUNTS\0", "x", "0x00")]
    public async Task InvalidCaseIsRefused(string department, string remarks, string message)
    {
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/VoiceOfCustomer.aspx");
        await browser.Post(target: "btnAdd");
        await browser.Post(new() { ["txtDepartment"] = department, ["txtRemarks"] = remarks }, button: "btnSave");
        // EndsWith lets the NUL case pass whatever text comes before 0x00.
        Assert.EndsWith(message, browser.Message);
    }
}
