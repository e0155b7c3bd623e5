// Stands in for Android.OS (Bundle, Looper): the device's UI thread is one loop that runs posted work and timers
// in order. The launcher runs it on its main thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public class Bundle
    {
    }

    public sealed class Looper
    {
        public static Looper MainLooper { get; } = new Looper();

        class Work
        {
            public long Due;
            public long Seq;
            public Action Action;
            public bool Timer;
        }

        readonly object gate = new object();
        readonly List<Work> queue = new List<Work>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        long seq;
        long lastWork;
        bool busy;
        bool quit;
        Thread thread;

        /// <summary>Raised on the UI thread each time the loop has run work and nothing more is due.</summary>
        public event Action Idle;

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        public void Post(Action action) => Add(action, TimeSpan.Zero, false);

        /// <summary>Timer and animation ticks: they do not count as work when waiting for the app to settle.</summary>
        public void PostTimer(Action action, TimeSpan delay) => Add(action, delay, true);

        void Add(Action action, TimeSpan delay, bool timer)
        {
            lock (gate)
            {
                var work = new Work { Due = clock.ElapsedMilliseconds + (long)Math.Max(0, delay.TotalMilliseconds), Seq = seq++, Action = action, Timer = timer };
                int i = queue.Count;
                while (i > 0 && queue[i - 1].Due > work.Due)
                    i--;
                queue.Insert(i, work);
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>
        /// True when no work (other than timers) is waiting and none has run for the given quiet time;
        /// how the launcher knows a command's effects have played out.
        /// </summary>
        public bool IsSettled(TimeSpan quiet)
        {
            lock (gate)
            {
                long now = clock.ElapsedMilliseconds;
                if (busy)
                    return false;
                foreach (var w in queue)
                    if (!w.Timer && w.Due <= now)
                        return false;
                return now - lastWork >= quiet.TotalMilliseconds;
            }
        }

        public void Quit()
        {
            lock (gate)
            {
                quit = true;
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs the loop on the calling thread, which becomes the UI thread, until Quit.</summary>
        public void Loop()
        {
            thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            bool ranWork = false;
            while (true)
            {
                Work next = null;
                lock (gate)
                {
                    while (next == null)
                    {
                        if (quit)
                            return;
                        long now = clock.ElapsedMilliseconds;
                        if (queue.Count > 0 && queue[0].Due <= now)
                        {
                            next = queue[0];
                            queue.RemoveAt(0);
                            busy = !next.Timer;
                        }
                        else if (ranWork)
                        {
                            break;
                        }
                        else
                        {
                            Monitor.Wait(gate, queue.Count > 0 ? (int)Math.Max(1, queue[0].Due - now) : 100);
                        }
                    }
                }
                if (next == null)
                {
                    ranWork = false;
                    Idle?.Invoke();
                    continue;
                }
                next.Action();
                ranWork = true;
                if (!next.Timer)
                {
                    lock (gate)
                    {
                        busy = false;
                        lastWork = clock.ElapsedMilliseconds;
                    }
                }
            }
        }
    }

    /// <summary>Continuations of awaits made on the UI thread come back to the UI thread, as on the device.</summary>
    sealed class LooperSynchronizationContext : SynchronizationContext
    {
        readonly Looper looper;

        public LooperSynchronizationContext(Looper looper)
        {
            this.looper = looper;
        }

        public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (looper.IsCurrentThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                looper.Post(() =>
                {
                    try { d(state); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
