/*
 * Integration tests that start the real application in memory on a fresh SQLite database and
 * upload folder, then call its /api/app endpoints over HTTP. NorvetixFactory supplies both
 * settings. Because it is a class fixture, every test in the class runs against one server and one
 * database, so tests use their own AsyncId and DevSn values and check list results with Single or
 * Contains rather than exact counts. Send wraps most calls and fails the test on an error status,
 * while raw client calls cover the expected failures. Recognize prepares a device, a person and a
 * record for the forwarding tests, which inspect the form posted to the device callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Volo.Abp.Application.Dtos;
using Xunit;
using Zalvotia.Ics.Face.Norvetix.Custs.Dtos;
using Zalvotia.Ics.Face.Norvetix.Devs.Dtos;
using Zalvotia.Ics.Face.Norvetix.Files.Dtos;
using Zalvotia.Ics.Face.Norvetix.Records.Dtos;

namespace Zalvotia.Ics.Face.Norvetix.Tests;

// The real Program on a fresh SQLite file and upload folder.
public class NorvetixFactory : WebApplicationFactory<Program>
{
    /// <summary>
    /// Created once per factory, so it holds both test.db and every uploaded file; the Files test
    /// reads saved bytes back from here.
    /// </summary>
    public readonly string Folder = Directory.CreateTempSubdirectory("norvetix").FullName;

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("ConnectionStrings:Default", $"Data Source={Folder}/test.db");
        // This is the key UploadFileAppService reads, so FileData uploads land in Folder instead
        // of the default "uploads" directory.
        builder.UseSetting("Upload:Folder", Folder);
    }
}

public class NorvetixApiTests(NorvetixFactory factory) : IClassFixture<NorvetixFactory>
{
    /// <summary>
    /// xUnit builds a new test class instance per test, so each test gets its own client against
    /// the same shared server.
    /// </summary>
    private readonly HttpClient _client = factory.CreateClient();

    private async Task<T> Send<T>(HttpMethod method, string url, object body = null)
    {
        // A null body sends no content, so GET requests carry no JSON; every url is relative to
        // /api/app/.
        var response = await _client.SendAsync(new(method, "/api/app/" + url) { Content = body == null ? null : JsonContent.Create(body) });
        // Throws on any non-2xx status, so tests that expect a refusal or a missing item use
        // _client or GetStatus instead of Send.
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<T>();
    }

    private Task<T> Get<T>(string url) => Send<T>(HttpMethod.Get, url);
    private Task<T> Post<T>(string url, object body) => Send<T>(HttpMethod.Post, url, body);
    /// <summary>
    /// Returns the status without throwing, which lets the delete checks assert NotFound.
    /// </summary>
    private async Task<HttpStatusCode> GetStatus(string url) => (await _client.GetAsync("/api/app/" + url)).StatusCode;

    [Fact]
    public async Task People_UpsertByAsyncIdKeepsFace_GetListUpdateDelete()
    {
        // FaceImageUrl creates a file record whose Id comes back as FaceId; the next line checks
        // that the record holds this url.
        var ann = await Post<NorvetixCustDto>("norvetix-cust", new { CustName = "Ann", AsyncId = "P1", FaceImageUrl = "http://img/p1.jpg" });
        Assert.Equal("http://img/p1.jpg", (await Get<NorvetixFileDto>($"norvetix-file/{ann.FaceId}")).ImageUrl);
        // Posting the same AsyncId without a face updates the existing person: the Id and FaceId
        // stay the same and only the name changes.
        var again = await Post<NorvetixCustDto>("norvetix-cust", new { CustName = "Ann B", AsyncId = "P1" });
        Assert.Equal((ann.Id, ann.FaceId, "Ann B"), (again.Id, again.FaceId, again.CustName));
        // Ann is looked up by AsyncId in a large page because other tests add people to the same
        // database; Single proves the upsert added no second row.
        Assert.Single((await Get<PagedResultDto<NorvetixCustDto>>("norvetix-cust?MaxResultCount=1000")).Items, c => c.AsyncId == "P1");

        var updated = await Send<NorvetixCustDto>(HttpMethod.Put, $"norvetix-cust/{ann.Id}", new { CustName = "Ann C", FaceId = 7 });
        // AsyncId was not in the update body and stays "P1".
        Assert.Equal(("Ann C", 7L, "P1"), (updated.CustName, updated.FaceId, updated.AsyncId));
        // The delete response is not checked here; the NotFound that follows confirms it.
        await _client.DeleteAsync($"/api/app/norvetix-cust/{ann.Id}");
        Assert.Equal(HttpStatusCode.NotFound, await GetStatus($"norvetix-cust/{ann.Id}"));
    }

    [Fact]
    public async Task Devices_RegisterUpsertByDevSn_GetListUpdateDelete()
    {
        await Post<NorvetixDevDto>("norvetix-dev", new { DevSn = "D1" });
        var again = await Post<NorvetixDevDto>("norvetix-dev", new { DevSn = "D1", AsyncUrl = "http://127.0.0.1:1/a" });
        // The device Id equals its DevSn, and the repeated post replaces AsyncUrl on the existing
        // device.
        Assert.Equal(("D1", "http://127.0.0.1:1/a"), (again.Id, again.AsyncUrl));
        Assert.Single((await Get<PagedResultDto<NorvetixDevDto>>("norvetix-dev?MaxResultCount=1000")).Items, d => d.DevSn == "D1");

        // Update and get address the device by DevSn in the path.
        await Send<NorvetixDevDto>(HttpMethod.Put, "norvetix-dev/D1", new { AsyncUrl = "http://127.0.0.1:1/b" });
        Assert.Equal("http://127.0.0.1:1/b", (await Get<NorvetixDevDto>("norvetix-dev/D1")).AsyncUrl);
        await _client.DeleteAsync("/api/app/norvetix-dev/D1");
        Assert.Equal(HttpStatusCode.NotFound, await GetStatus("norvetix-dev/D1"));
    }

    [Fact]
    public async Task Sync_LinksPerson_RaisesVerAndCustVer_FiltersAndOrders()
    {
        await Post<NorvetixDevDto>("norvetix-dev", new { DevSn = "S1" });
        await Post<NorvetixDevDto>("norvetix-dev", new { DevSn = "S2" });
        var ann = await Post<NorvetixCustDto>("norvetix-cust", new { CustName = "Ann", CardNo = "K1", CustSex = 2, FaceId = 5, AsyncId = "S-A" });
        var bob = await Post<NorvetixCustDto>("norvetix-cust", new { CustName = "Bob", AsyncId = "S-B" });

        var link = await Post<NorvetixDevCustDto>("norvetix-dev-cust", new { DevSn = "S1", CustId = ann.Id });
        // A link made by CustId copies the person's name, card, sex and face, and starts at Ver 0.
        Assert.Equal(("Ann", "K1", 2, 5L, 0), (link.CustName, link.CardNo, link.CustSex, link.FaceId, link.Ver));
        // A link can name the person by AsyncId instead of CustId.
        await Post<NorvetixDevCustDto>("norvetix-dev-cust", new { DevSn = "S1", AsyncId = "S-B" });
        await Post<NorvetixDevCustDto>("norvetix-dev-cust", new { DevSn = "S2", CustId = ann.Id });
        var repeat = await Post<NorvetixDevCustDto>("norvetix-dev-cust", new { DevSn = "S1", AsyncId = "S-A" });
        // Relinking the same device and person returns the existing link with Ver raised from 0 to
        // 1.
        Assert.Equal((link.Id, 1), (repeat.Id, repeat.Ver));
        Assert.Equal(1, (await Get<NorvetixDevCustDto>($"norvetix-dev-cust/{link.Id}")).Ver);
        // Three link posts on S1 (Ann, Bob, Ann again) give CustVer 3; the link on S2 does not
        // count toward it.
        Assert.Equal(3, (await Get<NorvetixDevDto>("norvetix-dev/S1")).CustVer);
        var unknown = await _client.PostAsJsonAsync("/api/app/norvetix-dev-cust", new { DevSn = "NONE", CustId = ann.Id });
        // An unknown device is not an error status; the body is the JSON literal null.
        Assert.Equal("null", await unknown.Content.ReadAsStringAsync());

        // Only two links exist for S1, because the repeat reused Ann's link.
        Assert.Equal(2, (await Get<PagedResultDto<NorvetixDevCustDto>>("norvetix-dev-cust?DevSn=S1")).TotalCount);
        var all = await Get<List<NorvetixDevCustDto>>("norvetix-dev-cust/all-list?devSn=S1");
        // Bob comes before Ann, even though Ann's link was created first.
        Assert.Equal([bob.Id, ann.Id], all.Select(x => x.CustId));
    }

    [Fact]
    public async Task Files_ReuseUrl_SaveData_RefuseEmptyNameOrContent()
    {
        var first = await Post<NorvetixFileDto>("norvetix-file", new { FileName = "a", ImageUrl = "http://img/f.jpg" });
        var second = await Post<NorvetixFileDto>("norvetix-file", new { FileName = "b", ImageUrl = "http://img/f.jpg" });
        // A second file with the same ImageUrl returns the first record, keeping name "a".
        Assert.Equal((first.Id, "a"), (second.Id, second.FileName));
        await Post<NorvetixFileDto>("norvetix-file", new { FileName = "face.jpg", FileData = new byte[] { 1, 2, 3 } });
        Assert.Equal([1, 2, 3], File.ReadAllBytes(Path.Combine(factory.Folder, "face.jpg")));

        // Pairs a body without a file name and a body without any content with the text the error
        // response must contain.
        foreach (var (body, message) in new (object, string)[] { (new { ImageUrl = "http://img/g.jpg" }, "文件名不能为空"), (new { FileName = "c" }, "文件内容不能为空") })
        {
            var refused = await _client.PostAsJsonAsync("/api/app/norvetix-file", body);
            // The service reports these refusals as 500, not as a client error.
            Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
            Assert.Contains(message, await refused.Content.ReadAsStringAsync());
        }
    }

    [Fact]
    public async Task Records_CreateGetList()
    {
        var record = await Post<NorvetixRecordDto>("norvetix-record", new { DevSn = "R0", CustCode = "100999", FaceImageUrl = "http://img/r.jpg" });
        Assert.Equal("http://img/r.jpg", (await Get<NorvetixRecordDto>($"norvetix-record/{record.Id}")).FaceImageUrl);
        Assert.Contains((await Get<PagedResultDto<NorvetixRecordDto>>("norvetix-record?MaxResultCount=1000")).Items, r => r.Id == record.Id);
    }

    // A device and a person with a face; the person is recognized on the device.
    private async Task<NorvetixRecordDto> Recognize(string devSn, string asyncUrl, DateTime time)
    {
        // Using devSn as AsyncId gives each Recognize call its own person.
        await Post<NorvetixDevDto>("norvetix-dev", new { DevSn = devSn, AsyncUrl = asyncUrl });
        var cust = await Post<NorvetixCustDto>("norvetix-cust", new { CustName = "Eve", CustCode = "E1", AsyncId = devSn, FaceImageUrl = "http://img/eve.jpg" });
        var record = await Post<NorvetixRecordDto>("norvetix-record",
            new { DevSn = devSn, CustCode = (100000 + cust.Id).ToString(), RecordTime = time, FaceImageUrl = "http://img/snap.jpg" });
        // The record is read again so the test sees the stored Back1.
        return await Get<NorvetixRecordDto>($"norvetix-record/{record.Id}");
    }

    [Fact]
    public async Task Forwarding_PostsRecognitionFormToDeviceCallback()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        // Port 0 lets the OS pick a free port. The probe is stopped so that HttpListener can bind
        // the same port.
        probe.Stop();
        using var listener = new HttpListener { Prefixes = { url } };
        listener.Start();
        // The wait for the first request starts before the app is triggered.
        var received = listener.GetContextAsync();

        var time = new DateTime(2026, 3, 4, 5, 6, 7);
        // Not awaited yet, because the callback request arrives while Recognize is still running.
        var recognized = Recognize("FW1", url, time);
        // The timeout makes a missing callback fail the test instead of hanging it.
        var context = await received.WaitAsync(TimeSpan.FromSeconds(30));
        var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
        // Closing the response answers the app's POST so its call can complete.
        context.Response.Close();

        // Each multipart part gives a name from its header and the value between the blank line
        // and the next CRLF.
        var form = Regex.Matches(body, "name=\"(\\w+)\"\r\n\r\n(.*?)\r\n").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        Assert.Equal(new Dictionary<string, string>
        {
            ["Similarity"] = "1", ["Name"] = "Eve", ["RecognizedType"] = "1", ["PersonNumber"] = "E1", ["DeviceNumber"] = "FW1",
            ["RecognizeTime"] = new DateTimeOffset(time).ToUnixTimeMilliseconds().ToString(), ["FaceImageUrl"] = "http://img/snap.jpg",
            ["SrcFaceImageUrl"] = "http://img/eve.jpg", ["AsyncId"] = "FW1",
        }, form);
        Assert.Equal("http://img/eve.jpg", (await recognized).Back1);
    }

    [Fact]
    public async Task Forwarding_WithoutAsyncUrl_StillSetsBack1()
    {
        // Back1 is still filled with the person's face when the device has no callback url.
        Assert.Equal("http://img/eve.jpg", (await Recognize("FW2", null, DateTime.Now)).Back1);
    }
}
