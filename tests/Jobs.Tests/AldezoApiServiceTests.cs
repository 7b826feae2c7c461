/*
 * Checks AldezoApiService against a LocalHttpServer that is given a map from request path to
 * bytes: one test reads every configuration field from a served JSON file, and the other gets
 * HttpRequestException when no file is served.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using LauncherCoreLibrary.Services.Impls;
using Xunit;

namespace Jobs.Tests
{
    public class AldezoApiServiceTests
    {
        private const string Configuration = """
            {
              "Version": "2.1.0.0",
              "PackageLink": "http://host/package.zip",
              "ExeFileName": "CysaRo.exe",
              "ChangeLogLink": "http://host/changelog.html",
              "Games": [
                { "Title": "Logic", "Contents": [ { "Uri": "http://host/logic.png", "Type": "Screenshot" } ] },
                { "Title": "Sport", "Contents": [ { "Uri": "http://host/sport.mp4", "Type": "Video" } ] }
              ]
            }
            """;

        [Fact]
        public void ReadsConfigurationFromServer()
        {
            // The key must match the path the service builds from its arguments below,
            // {BaseUri}/config/launcher.json.
            using var server = new LocalHttpServer(new Dictionary<string, byte[]> { ["/config/launcher.json"] = Encoding.UTF8.GetBytes(Configuration) });

            var api = new AldezoApiService(server.BaseUri, "config", "launcher.json");

            Assert.Equal(new Version(2, 1, 0, 0), api.Version);
            Assert.Equal("http://host/package.zip", api.PackageLink);
            Assert.Equal("CysaRo.exe", api.ExeFileName);
            Assert.Equal("http://host/changelog.html", api.ChangeLogLink);
            Assert.Equal(new[] { "Logic", "Sport" }, api.Games.Select(x => x.Title));
            // PageContentConverter reads each content as a PageContent, so Uri and Type come
            // through the IPageContent interface.
            var video = Assert.Single(api.Games[1].Contents);
            Assert.Equal(("http://host/sport.mp4", "Video"), (video.Uri, video.Type));
        }

        [Fact]
        public void MissingConfigurationThrows()
        {
            using var server = new LocalHttpServer(new Dictionary<string, byte[]>());

            // Construction makes no request, because the configuration is loaded lazily, so any
            // failure comes on first access.
            var api = new AldezoApiService(server.BaseUri, "config", "launcher.json");

            // GetStringAsync throws on the failed response, and the Lazy passes the exception out
            // of the Games getter.
            Assert.Throws<HttpRequestException>(() => api.Games);
        }
    }
}
