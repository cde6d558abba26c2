using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Queues callbacks to be run on the main thread.
/// Run IO operations or heavy tasks in background threads and use callbacks for the results.
/// </summary>
public class HandlerQueue
{
    public static HandlerQueue main{ get; private set;}

    static HandlerQueue()
    {
        main = new HandlerQueue();
    }

    private Queue<Action> queue = new Queue<Action>();
    private object queueLock = new object();

    public HandlerQueue()
    {
    }

    /// <summary>
    /// Add the handler to the handler queue which will be handled in the main thread.
    /// </summary>
    /// <param name="handler">Handler.</param>
    public void Add(Action handler)
    {
        lock (queueLock)
        {
            queue.Enqueue (handler);
        }
    }

    /// <summary>
    /// Handle callbacks, you should call this function in the Update() function by adding the following code:
    ///     void Update(){
    ///         HandlerQueue.main.Handle ();
    ///     }
    /// </summary>
    public void Handle()
    {
        List<Action> workingHandles = new List<Action> ();

        // Drain under the lock but run handlers after releasing it, so a handler that calls Add
        // does not deadlock and background threads are not blocked while handlers run.
        lock (queueLock) {
            while (queue.Count > 0) {
                workingHandles.Add (queue.Dequeue ());
            }
        }

        for (int i = 0; i < workingHandles.Count; i++) {
            // Handlers added during this loop wait until the next Handle call, because only the
            // drained snapshot is run.
            workingHandles [i] ();
        }
    }

}

public class ThreadPool{
	public ThreadPool(){}

	/// <summary>
	/// Start the thread with the specified handler and callback.
	/// </summary>
	/// <param name="handler">Handler.</param>
	/// <param name="callback">Callback.</param>
	public static void Start(Action handler, Action callback){
		// Each Start creates a new dedicated thread rather than reusing pooled threads.
		Thread thread = new Thread (() =>{
			try {
				handler();
				// The callback is queued only if the handler returns without throwing; on an
				// exception no callback reaches the main thread.
				HandlerQueue.main.Add (callback);
			} catch(Exception ex) {
				Global.LogException (ex);
			}
			});
		thread.Start ();
	}

}
