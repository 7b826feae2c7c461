using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using LauncherCoreLibrary.Entities;
using Ninject;
using SelfUpdaterLibrary;

namespace LauncherCoreLibrary.Services.Impls
{
    /// <summary>
    /// Reads the launcher's configuration, a JSON file at {LauncherBaseUri}/{ConfigFolder}/{LauncherConfiguration},
    /// once on first use, and gives the games and the launcher's update information from it.
    /// </summary>
    public class AldezoApiService : IApiService, IUpdateInfoProvider
    {
        private readonly Lazy<LauncherConfiguration> _configuration;

        public AldezoApiService([Named("LauncherBaseUri")] string baseUri, [Named("ConfigFolder")] string configFolder,
            [Named("LauncherConfiguration")] string configuration)
        {
            _configuration = new Lazy<LauncherConfiguration>(() => Load($"{baseUri}/{configFolder}/{configuration}"));
        }

        /// <inheritdoc />
        public IReadOnlyList<GameInfo> Games => _configuration.Value.Games;

        /// <inheritdoc />
        public Version Version => _configuration.Value.Version;

        /// <inheritdoc />
        public string PackageLink => _configuration.Value.PackageLink;

        /// <inheritdoc />
        public string ExeFileName => _configuration.Value.ExeFileName;

        /// <inheritdoc />
        public string ChangeLogLink => _configuration.Value.ChangeLogLink;

        /// <summary>
        /// Downloads and reads the configuration.
        /// </summary>
        /// <exception cref="HttpRequestException">The server can't be reached or has no such file.</exception>
        private static LauncherConfiguration Load(string uri)
        {
            using var client = new HttpClient();
            string json = client.GetStringAsync(uri).GetAwaiter().GetResult();
            var options = new JsonSerializerOptions { Converters = { new PageContentConverter() } };
            return JsonSerializer.Deserialize<LauncherConfiguration>(json, options)!;
        }

        private class LauncherConfiguration
        {
            public Version Version { get; set; } = new();
            public string PackageLink { get; set; } = "";
            public string ExeFileName { get; set; } = "";
            public string ChangeLogLink { get; set; } = "";
            public List<GameInfo> Games { get; set; } = new();
        }

        /// <summary>
        /// Reads each <see cref="IPageContent"/> as a <see cref="PageContent"/>.
        /// </summary>
        private class PageContentConverter : JsonConverter<IPageContent>
        {
            public override IPageContent? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                return JsonSerializer.Deserialize<PageContent>(ref reader, options);
            }

            public override void Write(Utf8JsonWriter writer, IPageContent value, JsonSerializerOptions options)
            {
                throw new NotSupportedException("The configuration is only read.");
            }
        }
    }
}
