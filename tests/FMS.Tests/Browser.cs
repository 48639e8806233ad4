using System.Net;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using AngleSharp.Html.Parser;

namespace FMS.Tests;

/// <summary>Drives the running site as a browser would: GET a page, post its form back with the hidden fields,
/// the fields the user fills (found by the end of their name) and the button or postback target.</summary>
public class Browser
{
    public static readonly string BaseUrl = Environment.GetEnvironmentVariable("FMS_URL") ?? "http://127.0.0.1:8081";
    private readonly HttpClient http = new(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(BaseUrl) };
    private Uri address;
    public HttpResponseMessage Response { get; private set; }
    public string Html { get; private set; }
    public IHtmlDocument Document { get; private set; }

    /// <summary>The text of the page's message box, or "" when none is shown.</summary>
    public string Message => Document.QuerySelector("div.message")?.TextContent.Trim() ?? "";

    public static async Task<Browser> SignIn(string code = "ADMIN", string password = "admin123")
    {
        var browser = new Browser();
        await browser.Get("/LogIn.aspx");
        await browser.Post(new() { ["txtEmployeeCode"] = code, ["txtPassword"] = password }, button: "btnLogIn");
        return browser;
    }

    public async Task Get(string path) => await Load(await http.GetAsync(path));

    /// <summary>The full name of the one form field whose name ends with the given text.</summary>
    public string Name(string suffix) =>
        Document.QuerySelectorAll("[name]").Select(e => e.GetAttribute("name")).Distinct().Single(n => n.EndsWith(suffix));

    /// <summary>Posts the form back. A field set to null is left out (an unchecked box); files go as an upload.</summary>
    public async Task Post(Dictionary<string, string> fields = null, string button = null, string target = null, string argument = "",
        string row = null, Dictionary<string, (string FileName, byte[] Data)> files = null)
    {
        var form = Document.QuerySelector("form") as IHtmlFormElement;
        var values = new List<KeyValuePair<string, string>>();
        foreach (var e in form.Elements.Where(e => e.HasAttribute("name")))
        {
            string name = e.GetAttribute("name");
            if (e is IHtmlInputElement input)
            {
                string type = input.Type.ToLower();
                if (type is "submit" or "button" or "file" or "image" || ((type is "checkbox" or "radio") && !input.IsChecked)) continue;
                values.Add(new(name, type is "checkbox" or "radio" ? input.GetAttribute("value") ?? "on" : input.Value));
            }
            else if (e is IHtmlSelectElement select)
            {
                var option = select.Options.FirstOrDefault(o => o.IsSelected) ?? select.Options.FirstOrDefault();
                if (option != null) values.Add(new(name, option.Value));
            }
            else if (e is IHtmlTextAreaElement area) values.Add(new(name, area.Value));
        }
        foreach (var (suffix, value) in fields ?? new())
        {
            string name = Name(suffix);
            values.RemoveAll(v => v.Key == name);
            if (value != null) values.Add(new(name, value));
        }
        if (button != null) values.Add(new(Name(button), "x"));
        if (target != null)
        {
            values.RemoveAll(v => v.Key is "__EVENTTARGET" or "__EVENTARGUMENT");
            values.Add(new("__EVENTTARGET", PostBackTarget(target, row)));
            values.Add(new("__EVENTARGUMENT", argument));
        }
        HttpContent content;
        if (files == null) content = new FormUrlEncodedContent(values);
        else
        {
            var multipart = new MultipartFormDataContent();
            foreach (var v in values) multipart.Add(new StringContent(v.Value), v.Key);
            foreach (var (suffix, file) in files) multipart.Add(new ByteArrayContent(file.Data), Name(suffix), file.FileName);
            content = multipart;
        }
        await Load(await http.PostAsync(new Uri(address, form.GetAttribute("action") ?? ""), content));
    }

    /// <summary>The postback target ending with the given text; in the table row holding the given text when one is named.</summary>
    private string PostBackTarget(string suffix, string row)
    {
        foreach (var e in Document.QuerySelectorAll("a[href], [onclick], [name]"))
        {
            string script = (e.GetAttribute("href") ?? "") + (e.GetAttribute("onclick") ?? "");
            string id = script.Contains("__doPostBack('") ? script.Split("__doPostBack('")[1].Split('\'')[0] : e.GetAttribute("name");
            if (id == null || !id.EndsWith(suffix)) continue;
            if (row == null || (e.Closest("tr")?.TextContent.Contains(row) ?? false)) return id;
        }
        throw new InvalidOperationException($"no postback target {suffix} {row} in {address}");
    }

    private async Task Load(HttpResponseMessage response)
    {
        Response = response;
        address = response.RequestMessage.RequestUri;
        Html = await response.Content.ReadAsStringAsync();
        Document = new HtmlParser().ParseDocument(Html);
    }
}
