/*
 * Funnels file work through one process-wide queue. A caller wraps a request in a storageItem,
 * holding an action, the data, the type to serialize it as, and a file name and directory, and
 * passes it to addToLogQueue. That method creates the singleton on first use and enqueues the item
 * on a ConcurrentQueue, so threads can add items without taking a lock. It then starts a reader
 * thread running readQueue whenever the static running flag is false.
 */
using System;
using System.Threading;
using System.Collections.Concurrent;
using System.Runtime.Serialization.Json;




namespace Wellavio
{
    /// <summary>
    /// All fields are private and set only by this constructor.
    /// </summary>
    class storageItem : IOItem
    {
        private storageItemActions action;
 
        private Object theData;
        private Type typeToSerializeFrom;
        private String fileName;
        private String directory;

        public storageItem(storageItemActions action, Object theData, Type typeToSerializeFrom, String fileName, String directory)
        {
            this.action = action;

            this.theData = theData;
            this.typeToSerializeFrom = typeToSerializeFrom;
            this.fileName = fileName;
            this.directory = directory;
        }        
    }

    internal partial class IOSingleThreadCreator
    {
        ConcurrentQueue<IOItem> processing;

        private static IOSingleThreadCreator singleton = null;
        private static readonly object singletonLock = new object();
        /// <summary>
        /// Static and shared across threads; the constructor sets it to false, and addToLogQueue
        /// starts a new reader thread on every call that finds it false.
        /// </summary>
        private static bool running;

        private static Thread QueueReaderThread = null;

        private IOSingleThreadCreator()
        {
            processing = new ConcurrentQueue<IOItem>();
            running = false;
        }

        /// <summary>
        /// Creates the singleton lazily, under a lock, so that calls racing from several threads
        /// build one instance.
        /// </summary>
        public static void init()
        {
            lock (singletonLock)
            {
                if (singleton == null)
                {
                    singleton = new IOSingleThreadCreator();
                }
            }
        }
        public static void addToLogQueue(IOItem toWrite)
        {
            init();

            singleton.processing.Enqueue(toWrite);
            if (running == false)
            {
                QueueReaderThread = new Thread(new ThreadStart(readQueue));
                QueueReaderThread.Start();
            }
        }
    }
}
