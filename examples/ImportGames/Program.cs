using System;
using AppFinderLibrary;
using NLog;
using PriveFen;

// Shows what AppFinder finds for each name given, then imports the installed games into
// Games/ under the current directory.
var finder = new AppFinder();
foreach (var name in args)
{
    var app = finder.FindApp(name);
    Console.WriteLine(app == null ? $"{name}: not found" : $"{name}: {app.DisplayName} at {app.Location}");
}

var importer = new AldezoGamesImporter(finder, LogManager.CreateNullLogger());
importer.PropertyChanged += (s, e) =>
{
    var process = importer.CurrentGameProcessing;
    Console.WriteLine($"{process.TargetGame.UnicName}: {process.State}");
    process.PropertyChanged += (ps, pe) => Console.WriteLine($"{process.TargetGame.UnicName}: {process.State}");
};
importer.Completed += (s, e) => Console.WriteLine("Import completed.");
importer.ImportExistGames();
