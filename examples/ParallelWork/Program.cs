using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using JalteVan;

// <items> <threads>: processes the numbers 1..items, at most <threads> at a time.
if (args.Length != 2)
{
    Console.WriteLine("usage: ParallelWork <items> <threads>");
    return;
}

int running = 0;
var work = new ParallelWork<int>(new ConcurrentBag<int>(Enumerable.Range(1, int.Parse(args[0]))), item =>
{
    Console.WriteLine($"Item {item} started, {Interlocked.Increment(ref running)} running");
    Thread.Sleep(200);
    Interlocked.Decrement(ref running);
}, int.Parse(args[1]));
work.Wait();
Console.WriteLine($"Completed: {work.Completed}");
