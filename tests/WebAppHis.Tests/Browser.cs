using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;

namespace WebAppHis.Tests;

/// <summary>
/// Drives the program over HTTP as a browser would: keeps the cookies, sends the antiforgery
/// token of the last page that held one with each form (a script's answer that replaces a part
/// of the page leaves the page's token), and doesn't follow redirects.
/// </summary>
public class Browser(WebAppFactory factory)
{
    public HttpClient Client { get; } = factory.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

    public string LastPage
    {
        get => lastPage;
        private set
        {
            lastPage = value;
            var pageToken = Regex.Match(value, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"");
            if (pageToken.Success)
                token = pageToken.Groups[1].Value;
        }
    }

    private string lastPage = "", token = "";

    public async Task<HttpResponseMessage> Get(string url, bool ajax = false)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, url);
        if (ajax)
            request.Headers.Add("X-Requested-With", "XMLHttpRequest");
        var response = await Client.SendAsync(request);
        LastPage = await response.Content.ReadAsStringAsync();
        return response;
    }

    public async Task<HttpResponseMessage> Post(string url, Dictionary<string, string> form)
    {
        form["__RequestVerificationToken"] = token;
        var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form) };
        request.Headers.Add("X-Requested-With", "XMLHttpRequest");
        var response = await Client.SendAsync(request);
        LastPage = await response.Content.ReadAsStringAsync();
        return response;
    }

    public async Task<HttpResponseMessage> SignIn(string userName = "admin", string password = "Admin@12345", string code = null)
    {
        await Get("/Admin/User/SignIn");
        code ??= Regex.Match(LastPage, "id=\"captcha-code\"[^>]*>\\s*(\\d{5})").Groups[1].Value;
        return await Post("/Admin/User/SignIn", new() { ["UserName"] = userName, ["Password"] = password, ["CaptchaCode"] = code });
    }

    /// <summary>
    /// Signs in as the seeded admin and works in the first centre, which it returns.
    /// </summary>
    public async Task<Entities.LocationsEntities.Locations> SignInAtFirstCentre()
    {
        await SignIn();
        var centre = factory.Query(db => db.Locations.Single(l => l.LocationName == DatabaseStartup.FirstCentreName));
        await ChooseWorkPlace(centre.Id, centre.LocationName);
        return centre;
    }

    /// <summary>
    /// Makes a location of the type under the parent on the centres screen and answers its id.
    /// </summary>
    public async Task<int> AddLocation(string name, Entities.LocationsEntities.LocationReceptionType type, int parentId)
    {
        var parent = factory.Query(db => db.Locations.Single(l => l.Id == parentId).LocationName);
        await Get("/Admin/Locations/RenderLocations?locationID=0", ajax: true);
        await Post("/Admin/Locations/CreateOrUpdate", new() { ["LocationName"] = name, ["ParentLocationName"] = $"{parent}`{parentId}", ["LocationReceptionType"] = type.ToString() });
        return factory.Query(db => db.Locations.Single(l => l.LocationName == name).Id);
    }

    public async Task ChooseWorkPlace(int locationId, string locationName)
    {
        await Get("/VELTEVEX/BaseVELTEVEX/ChangeWorkPlace", ajax: true);
        var response = await Post("/VELTEVEX/BaseVELTEVEX/ChangeWorkPlace", new() { ["LocationID"] = locationId.ToString(), ["LocationName"] = locationName });
        if (response.StatusCode != HttpStatusCode.Redirect)
            throw new InvalidOperationException("The work place was not taken: " + LastPage);
    }
}
