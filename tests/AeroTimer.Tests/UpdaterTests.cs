/*
 * YUpdater's Updater as the programs use it: checking against a server on 127.0.0.1, and
 * installing. Updater reads Assembly.GetEntryAssembly(), which is null under the test runner, so
 * each scenario runs in an application domain whose entry assembly is the EntryHost helper.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using YUpdater;

public class UpdaterTests
{
    /// <summary>
    /// One domain is created on first use and shared by every scenario. ApplicationBase is the test
    /// folder, so the domain can load the test assembly and YUpdater for DoCallBack.
    /// ExecuteAssembly runs EntryHost with no arguments, so it writes nothing, but it becomes the
    /// domain's entry assembly.
    /// </summary>
    private static readonly Lazy<AppDomain> entryDomain = new Lazy<AppDomain>(() =>
    {
        AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory };
        AppDomain domain = AppDomain.CreateDomain("EntryHost", null, setup);
        domain.ExecuteAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EntryHost.exe"));
        return domain;
    });

    private static string hostPath
    {
        get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EntryHost.exe"); }
    }

    /// <summary>
    /// Port 0 lets the system pick a free port. Stopping at once leaves nothing listening there,
    /// which the refused URLs rely on.
    /// </summary>
    private static int freePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Serves body at every path of http://127.0.0.1:port/ until disposed.</summary>
    private static HttpListener serve(int port, string body)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // The background thread does not keep the test run alive. When the listener is disposed,
        // GetContext throws, and the empty catch ends the loop.
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        return listener;
    }

    /// <summary>
    /// GetURL, DownloadURL and ZipInnerPath are fixed, so only the version differs between
    /// scenarios. The assert at 601 expects the "##" in WhatsNew to come back as a line break.
    /// </summary>
    private static string infoXml(string version)
    {
        return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
            "<UpdateInfo GetURL=\"http://127.0.0.1/get\" DownloadURL=\"http://127.0.0.1/update.zip\" ZipInnerPath=\"AeroTimer\">" +
            "<Version>" + version + "</Version><WhatsNew>first##second</WhatsNew></UpdateInfo>";
    }

    /// <summary>Runs in the entry domain: checks for an update and records what was raised.</summary>
    private static void check()
    {
        // The domain is shared, so the results of the previous scenario are cleared first; a key
        // still null afterwards means that event was not raised.
        AppDomain domain = AppDomain.CurrentDomain;
        foreach (string key in new[] { "completed", "error" })
            domain.SetData(key, null);
        // DoCallBack takes a delegate with no arguments, so the URLs cross into the domain as
        // domain data.
        Updater updater = new Updater((string[])domain.GetData("urls"));
        ManualResetEvent done = new ManualResetEvent(false);
        // Completed and OnError both set done, so whichever is raised first ends the wait. With
        // neither raised, both keys stay null after 20 seconds.
        updater.Completed += (sender, e) =>
        {
            UpdateInformation info = updater.UpdateInfo;
            domain.SetData("completed", string.Join("|", info.NeedUpdate, info.Version, info.GetURL,
                info.WhatsNew, info.DownloadURL, info.ZipInnerPath));
            done.Set();
        };
        updater.OnError += (sender, e) =>
        {
            domain.SetData("error", e.GetException().Message);
            done.Set();
        };
        updater.CheckUpdate();
        done.WaitOne(20000);
    }

    private static AppDomain runCheck(params string[] urls)
    {
        AppDomain domain = entryDomain.Value;
        domain.SetData("urls", urls);
        domain.DoCallBack(check);
        return domain;
    }

    [Fact]
    public void CheckUpdateTriesTheNextUrlAndReadsTheInfo()
    {
        // Nothing listens on refused, so the first URL fails. A completed record with no error
        // shows that Updater moved on to the second URL without raising OnError.
        int refused = freePort(), port = freePort();
        using (serve(port, infoXml("99.1.2.3")))
        {
            AppDomain domain = runCheck("http://127.0.0.1:" + refused + "/info.xml", "http://127.0.0.1:" + port + "/info.xml");

            Assert.Null(domain.GetData("error"));
            // string.Join writes the bool NeedUpdate as "True".
            Assert.Equal("True|99.1.2.3|http://127.0.0.1/get|first\nsecond|http://127.0.0.1/update.zip|AeroTimer",
                domain.GetData("completed"));
        }
    }

    [Theory]
    [InlineData("1.0.0.1", true)]
    [InlineData("1.0.0.0", false)]
    [InlineData("2.0 beta", true)]
    public void NeedUpdateOnlyForANewerVersion(string remote, bool needUpdate)
    {
        // EntryHost's version is 1.0.0.0; a version that does not parse is compared as text.
        int port = freePort();
        using (serve(port, infoXml(remote)))
        {
            // The URL is the bare root, which still works because serve answers at every path.
            string completed = (string)runCheck("http://127.0.0.1:" + port + "/").GetData("completed");
            Assert.StartsWith(needUpdate + "|", completed);
        }
    }

    [Fact]
    public void EveryUrlFailingOrMalformedInfoRaisesOnErrorOnly()
    {
        // Both ports have nothing listening, so every download fails and OnError must carry this
        // fixed message.
        AppDomain domain = runCheck("http://127.0.0.1:" + freePort() + "/", "http://127.0.0.1:" + freePort() + "/");
        Assert.Equal("Download UpdateInfo Error", domain.GetData("error"));
        Assert.Null(domain.GetData("completed"));

        int port = freePort();
        // The XML is cut off, so only the presence of an error is checked, not its message.
        using (serve(port, "<UpdateInfo><Version>2.0"))
        {
            domain = runCheck("http://127.0.0.1:" + port + "/");
            Assert.NotNull(domain.GetData("error"));
            Assert.Null(domain.GetData("completed"));
        }
    }

    [Fact]
    public void InstallUpdateRefusesWhenNoUpdateIsNeeded()
    {
        // CheckUpdate never runs, so UpdateInfo.NeedUpdate keeps its initial value, and the
        // expected message shows that this value means no update.
        Updater updater = new Updater(new string[0]);
        Exception refused = Assert.Throws<Exception>(() => updater.InstallUpdate(hostPath, hostPath));
        Assert.Equal("Do Not Need To Update", refused.Message);
    }

    /// <summary>Runs in the entry domain: installs with EntryHost as the downloader.</summary>
    private static void install()
    {
        AppDomain domain = AppDomain.CurrentDomain;
        Updater updater = new Updater(new string[0]);
        updater.UpdateInfo.NeedUpdate = true;
        // The values hold spaces, quotes and a trailing backslash. The assert at 676 requires each
        // value to reach the downloader as exactly one unchanged argument.
        updater.UpdateInfo.DownloadURL = "http://127.0.0.1/my update.zip?a=\"b\"";
        updater.UpdateInfo.ZipInnerPath = @"Aero Timer\";
        updater.UpdateInfo.GetURL = "http://127.0.0.1/get";
        updater.InstallUpdate((string)domain.GetData("downloader"), (string)domain.GetData("unzip"), "AeroTimerOne, \"Plus\\\"");
    }

    [Fact]
    public void InstallUpdateCopiesItsToolsAndStartsTheDownloaderWithItsArguments()
    {
        // Updater copies the downloader in as Updater.exe, and EntryHost records its arguments in
        // its own path plus ".args". Deleting the record first makes the wait below see only this
        // run's file.
        string record = Updater.UpdaterWorkingPath + "Updater.exe.args";
        File.Delete(record);
        // With the old copy deleted, reading "unzip" back at 672 shows that InstallUpdate copied
        // the given file.
        File.Delete(Updater.UpdaterWorkingPath + "unzip.exe");
        string unzip = Path.GetTempFileName();
        File.WriteAllText(unzip, "unzip");
        AppDomain domain = entryDomain.Value;
        domain.SetData("downloader", hostPath);
        domain.SetData("unzip", unzip);
        Directory.CreateDirectory(Updater.UpdaterWorkingPath);

        domain.DoCallBack(install);

        Assert.Equal("unzip", File.ReadAllText(Updater.UpdaterWorkingPath + "unzip.exe"));
        // The downloader runs as a separate process, so this polls up to 200 × 100 ms = 20 s for
        // the record. The extra 200 ms gives the write time to finish before the file is read.
        for (int i = 0; i < 200 && !File.Exists(record); i++)
            Thread.Sleep(100);
        Thread.Sleep(200);
        // The second argument is the program's folder, which is the entry assembly's folder, so
        // here it is EntryHost's folder.
        Assert.Equal(new[]
        {
            "http://127.0.0.1/my update.zip?a=\"b\"",
            Path.GetDirectoryName(hostPath),
            @"Aero Timer\",
            "http://127.0.0.1/get",
            "AeroTimerOne, \"Plus\\\""
        }, File.ReadAllLines(record));
    }
}
