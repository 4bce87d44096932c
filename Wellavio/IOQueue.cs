/*
 * Keeps one process-wide queue of IOItem work items: Enqueue creates the instance under a lock on
 * first use, adds the item, and starts a new worker thread running eval_b whenever the static
 * running flag is false.
 */
using System.Collections.Concurrent;
using System.Net.Security;
using System.Security.Cryptography;
using System.Threading;

internal partial class IOQueue
{
	private ConcurrentQueue<Wellavio.IOItem> queue;
	private static bool running;
	private static IOQueue instance;
	private static readonly object instanceLock = new object();
	private static Thread worker;
	
	private IOQueue()
	{
		queue = new ConcurrentQueue<Wellavio.IOItem>();
		running = false;
	}

	public static void EnsureInstance()
	{
		lock (instanceLock)
		{
			if (instance == null)
			{
				instance = new IOQueue();
			}
		}
	}
	
	public static void Enqueue(Wellavio.IOItem item)
	{
		IOQueue.EnsureInstance();

		instance.queue.Enqueue(item);
		if (!running)
		{
			worker = new Thread(eval_b);
			worker.Start();
		}
	}

	static IOQueue()
	{
	}
}
