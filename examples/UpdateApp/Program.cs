/*
 * Runs the updater libraries from the command line: two arguments unpack an archive directly with
 * SelfUpdater, and four compare versions through AppUpdater and print download progress as it
 * arrives.
 */
using System;
using AppUpdaterLibrary.Impl;
using SelfUpdaterLibrary;
using SelfUpdaterLibrary.Impl;

// <packageUrl> <targetDir> <installedVersion> <availableVersion>: AppUpdater with the HTTP
// downloader and the zip installer. <archiveUrl> <targetDir>: SelfUpdater.Update.
if (args.Length == 2)
{
    SelfUpdater.Update(new UpdateContext(args[0], "", args[1], false));
    Console.WriteLine($"Unpacked into {args[1]}");
    return;
}
// Any other argument count prints the usage and exits.
if (args.Length != 4)
{
    Console.WriteLine("usage: UpdateApp <packageUrl> <targetDir> <installedVersion> <availableVersion>");
    Console.WriteLine("       UpdateApp <archiveUrl> <targetDir>");
    return;
}

var downloader = new HttpUpdateDownloader();
downloader.ProgressChanged += (s, e) =>
    Console.WriteLine($"Downloaded {downloader.ProgessPercentage:0}% at {downloader.Speed:0} B/s");
// Version.Parse throws on a malformed version argument.
var updater = new AppUpdater(new UpdateInfo(Version.Parse(args[3]), args[0]),
    new LocalInfo(Version.Parse(args[2]), args[1]), downloader, new ZipUpdateInstaller());

Console.WriteLine($"HasUpdate: {updater.HasUpdate()}");
Console.WriteLine($"TryUpdate: {updater.TryUpdate()}");

/// <summary>
/// Only Version and PackageLink come from the arguments; the exe name and change log link are
/// empty.
/// </summary>
record UpdateInfo(Version Version, string PackageLink) : IUpdateInfoProvider
{
    public string ExeFileName => "";
    public string ChangeLogLink => "";
}

record LocalInfo(Version InstalledVersion, string Directory) : ILocalInfoProvider;
