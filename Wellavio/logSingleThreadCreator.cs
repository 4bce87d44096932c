/*
 * Queues log messages from any thread into one ConcurrentQueue owned by a lazily created
 * singleton, and starts a thread running readQueue whenever the static running flag is false.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Wellavio
{
    partial class logSingleThreadCreator
    {

        private ConcurrentQueue<String> processing;

        private static bool running;

        private logSingleThreadCreator()
        {
            processing = new ConcurrentQueue<string>();
            running = false;
        }

        static logSingleThreadCreator singleton = null;
        private static readonly object singletonLock = new object();
        private static Thread QueueReaderThread;

        /// <summary>
        /// Locked, so that two threads calling at once create one singleton.
        /// </summary>
        public static void init()
        {
            lock (singletonLock)
            {
                if (singleton == null)
                {
                    singleton = new logSingleThreadCreator();
                }
            }
        }


        public static void addToLogQueue(String message)
        {
            // The singleton must exist before Enqueue, or its queue is null.
            init();
            singleton.processing.Enqueue(message);
            if (!running)
            {
                // Every call that finds running false creates and starts a new thread.
                QueueReaderThread = new Thread(logSingleThreadCreator.readQueue);
                QueueReaderThread.Start();
            }
        }
    }
}
