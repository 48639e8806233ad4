/*
 * Drives the Item Master request page through a signed-in Browser. A filled form must be both
 * mailed and stored, and an empty subject must be refused. The mail is read back from files under
 * the FMS_MAIL folder, and the stored row is read straight from PostgreSQL through psql.
 */
using System.Diagnostics;

namespace FMS.Tests;

public class RequestTests
{
    private static async Task<Browser> Open()
    {
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/Request.aspx?ModuleName=Item Master");
        return browser;
    }

    [Fact]
    public async Task RequestIsMailedAndSaved()
    {
        // The first eight hex digits of a new GUID, upper-cased, make the subject unique to this
        // run, so the mail lookup and the row lookup each find exactly one match.
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await Open();
        await browser.Post(new() { ["txtSubject"] = "Item missing " + tag, ["txtRemarks"] = "Please add item PAPER " + tag }, button: "btnSend");
        Assert.Equal("Mail has been sent successfully !", browser.Message);

        // Path.Combine throws when FMS_MAIL is unset, so this test needs that variable.
        string folder = Path.Combine(Environment.GetEnvironmentVariable("FMS_MAIL"), "new");
        string mail = Directory.GetFiles(folder).Select(File.ReadAllText).Single(m => m.Contains("Item missing " + tag));
        Assert.Contains("Subject: Item missing " + tag, mail);
        Assert.Contains("Please add item PAPER " + tag, mail);
        Assert.Contains("FACILITY DESK", mail);
        Assert.Contains("NEW DELHI, DELHI", mail);
        Assert.Contains("fms.helpdesk@localhost", mail);

        var psql = Process.Start(new ProcessStartInfo("psql", ["-h", "127.0.0.1", "-U", "fms", "-d", "fms", "-tAc",
            $"select module || '|' || remarks || '|' || isupdated from fms_fmsrequest where subject = 'Item missing {tag}'"]) { RedirectStandardOutput = true });
        Assert.Equal("Item Master|Please add item PAPER " + tag + "|false", psql.StandardOutput.ReadToEnd().Trim());
    }

    [Fact]
    public async Task EmptySubjectIsRefused()
    {
        var browser = await Open();
        await browser.Post(new() { ["txtSubject"] = "", ["txtRemarks"] = "anything" }, button: "btnSend");
        Assert.Equal("Please Enter Subject !", browser.Message);
    }
}
