/*
 * Exercises ParallelWork<int> over a ConcurrentBag of items. Each test builds the work with an
 * action and a thread count, then waits on it. It then checks which items ran, how many ran at
 * once, how the Complete event fired and what Wait throws.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using JalteVan;
using Xunit;

namespace Jobs.Tests
{
    public class ParallelWorkTests
    {
        [Fact]
        public void ProcessesEachItemOnceWithinThreadLimit()
        {
            var processed = new ConcurrentBag<int>();
            // running counts the actions in progress, and mostRunning keeps its peak, which
            // InterlockedMax updates from several threads.
            int running = 0, mostRunning = 0;
            using var complete = new ManualResetEventSlim();

            var work = new ParallelWork<int>(new ConcurrentBag<int>(Enumerable.Range(1, 12)), item =>
            {
                int now = Interlocked.Increment(ref running);
                InterlockedMax(ref mostRunning, now);
                // The pause keeps actions overlapping, so a peak above the limit of 3 would show
                // up.
                Thread.Sleep(30);
                processed.Add(item);
                Interlocked.Decrement(ref running);
            }, 3);
            work.Complete += (s, e) => complete.Set();
            work.Wait();

            Assert.True(work.Completed);
            // The event is awaited with a timeout rather than assumed to be set when Wait returns.
            Assert.True(complete.Wait(5000));
            Assert.Equal(Enumerable.Range(1, 12), processed.OrderBy(x => x));
            Assert.InRange(mostRunning, 1, 3);
        }

        [Fact]
        public void CancellingStopsTakingNewItems()
        {
            using var cancellation = new CancellationTokenSource();
            var processed = new ConcurrentBag<int>();
            int completes = 0;
            // Holds the items until the handler is attached, so no raise of Complete is missed.
            using var attached = new ManualResetEventSlim();

            var work = new ParallelWork<int>(new ConcurrentBag<int>(Enumerable.Range(1, 100)), item =>
            {
                attached.Wait();
                processed.Add(item);
                // The first item cancels the token, and with two threads at most two items can
                // already have started, hence the range of 1 to 2.
                cancellation.Cancel();
            }, 2, cancellation.Token);
            work.Complete += (s, e) => Interlocked.Increment(ref completes);
            attached.Set();
            work.Wait();
            // The pause gives any late raise of Complete time to be counted before the test checks
            // it came exactly once.
            Thread.Sleep(500);

            Assert.True(work.Completed);
            Assert.Empty(work.Sources);
            Assert.InRange(processed.Count, 1, 2);
            Assert.Equal(1, completes);
        }

        [Fact]
        public void WaitThrowsWhatTheActionThrew()
        {
            var work = new ParallelWork<int>(new ConcurrentBag<int>(new[] { 1, 2 }), item =>
            {
                if (item == 2) throw new InvalidOperationException("item 2");
            }, 2);

            var error = Assert.Throws<AggregateException>(work.Wait);

            Assert.Equal("item 2", Assert.Single(error.InnerExceptions).Message);
        }

        private static void InterlockedMax(ref int target, int value)
        {
            int seen;
            // Retries the compare-exchange until target is at least value. For example, with
            // target 2 and value 3 from two threads, one swaps 2 for 3, and the other rereads 3
            // and stops.
            while ((seen = target) < value && Interlocked.CompareExchange(ref target, value, seen) != seen)
            {
            }
        }
    }
}
