/*
 * Exercises the document library page. A record is saved with an uploaded file, and later edits
 * either replace that file or keep it. The test then exports the grid and fetches the stored file
 * by its link. A theory checks each validation message for the document type, name, details and
 * file. The small File helper builds the upload part that every post in these tests uses.
 */
using System.Text;

namespace FMS.Tests;

public class FMSLibraryTests
{
    /// <summary>
    /// Builds the files argument for the imgUpload field from a file name and UTF-8 text, so
    /// downloaded content can be compared as plain text.
    /// </summary>
    private static Dictionary<string, (string, byte[])> File(string name, string text) => new() { ["imgUpload"] = (name, Encoding.UTF8.GetBytes(text)) };

    [Fact]
    public async Task UploadEditOpenSearchAndExport()
    {
        string tag = Guid.NewGuid().ToString("N")[..8].ToUpper();
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/FMSLibrary.aspx");
        await browser.Post(new() { ["ddlDocumentType"] = "TEXT", ["txtDocumentName"] = "manual " + tag, ["txtDocumentDetails"] = "first" },
            button: "btnSave", files: File("manual" + tag + ".txt", "first edition"));
        Assert.Equal("Record added successfully !", browser.Message);

        await browser.Post(button: "btnCancel");
        await browser.Post(new() { ["txtSearch"] = "MANUAL " + tag }, button: "btnSearch");
        await browser.Post(target: "lnkUpdate", row: "MANUAL " + tag);
        // This update carries a new file, so the link captured below must serve its content and
        // not the first upload's.
        await browser.Post(new() { ["txtDocumentDetails"] = "second" }, button: "btnUpdate", files: File("manual2" + tag + ".txt", "second edition"));
        Assert.Equal("Record added successfully !", browser.Message);
        var row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("MANUAL " + tag));
        Assert.Contains("TEXT", row.TextContent);
        Assert.Contains("SECOND", row.TextContent);
        string link = row.QuerySelector("a[href*='FMSLibrary/']").GetAttribute("href");

        await browser.Post(target: "lnkUpdate", row: "MANUAL " + tag);
        // An update without a file keeps the stored link unchanged, which the equality check below
        // relies on.
        await browser.Post(new() { ["txtDocumentDetails"] = "third" }, button: "btnUpdate");
        Assert.Equal("Record added successfully !", browser.Message);
        row = browser.Document.QuerySelectorAll("tr").Single(r => r.TextContent.Contains("MANUAL " + tag));
        Assert.Contains("THIRD", row.TextContent);
        Assert.Equal(link, row.QuerySelector("a[href*='FMSLibrary/']").GetAttribute("href"));

        await browser.Post(target: "lnkExport");
        Assert.Contains("FMSLibrary.xls", browser.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("MANUAL " + tag, browser.Html);
        await browser.Get(link);
        Assert.Equal("second edition", browser.Html);

        // A second record uploads the same file name with other content. The earlier link must
        // still return the second edition, so stored files with equal upload names do not replace
        // each other.
        await browser.Get("/FMS/FMSLibrary.aspx");
        await browser.Post(new() { ["ddlDocumentType"] = "TEXT", ["txtDocumentName"] = "other " + tag, ["txtDocumentDetails"] = "same file name" },
            button: "btnSave", files: File("manual2" + tag + ".txt", "other edition"));
        Assert.Equal("Record added successfully !", browser.Message);
        await browser.Get(link);
        Assert.Equal("second edition", browser.Html);
    }

    [Theory]
    [InlineData("0", "x", "y", "a.txt", "Please Select Document Type !")]
    [InlineData("TEXT", "", "y", "a.txt", "Please Check Document Name !")]
    [InlineData("TEXT", "201", "y", "a.txt", "Only 200 character allowed !")]
    [InlineData("TEXT", "x", "", "a.txt", "Please Check Document Details !")]
    [InlineData("TEXT", "x", "501", "a.txt", "Only 500 character allowed !")]
    [InlineData("TEXT", "x", "y", "a.mp3", "Please select only txt/doc/docx/odt/pdf/rtf/tex/wks/wps/wpd file !")]
    [InlineData("AUDIO", "x", "y", "a.txt", "Please select only wav/mp3/wma/ogg file !")]
    [InlineData("VIDEO", "x", "y", "a.txt", "Please select only avi/mp4/mov/mkv/flv/swf/avchd file !")]
    [InlineData("TEXT", "x", "y", null, "Please upload file !")]
    public async Task InvalidDocumentIsRefused(string type, string name, string details, string file, string message)
    {
        var browser = await Browser.SignIn();
        await browser.Get("/FMS/FMSLibrary.aspx");
        // The markers 201 and 501 expand to strings one character over the 200 and 500 limits. A
        // null file leaves the upload out of the post.
        await browser.Post(new() { ["ddlDocumentType"] = type, ["txtDocumentName"] = name == "201" ? new string('n', 201) : name,
            ["txtDocumentDetails"] = details == "501" ? new string('d', 501) : details }, button: "btnSave", files: file == null ? null : File(file, "data"));
        Assert.Equal(message, browser.Message);
    }
}
