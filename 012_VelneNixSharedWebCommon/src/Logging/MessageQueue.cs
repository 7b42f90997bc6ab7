/*
 * Wraps a Queue<T> and raises Enqueued after each Enqueue and Dequeued after each Dequeue,
 * synchronously on the calling thread, so handlers finish before those calls return.
 */
using System;
using System.Collections.Generic;

namespace VelneNix.Shared.WebCommon.Logging
{
    public class MessageQueue<T>
    {
        // User code registers to handle the Enqueued event.
        public event EventHandler Enqueued;
        public event EventHandler Dequeued;

        public int Count
        {
            get { return queue.Count; }
        }

        protected virtual void OnEnqueued()
        {
            if (Enqueued != null)
            {
                Enqueued(this, new EventArgs());
            }
        }

        protected virtual void OnDequeued()
        {
            if (Dequeued != null)
            {
                Dequeued(this, new EventArgs());
            }
        }

        private readonly Queue<T> queue = new Queue<T>();

        public virtual void Enqueue(T item)
        {
            queue.Enqueue(item);
            OnEnqueued();
        }

        /// <summary>
        /// On an empty queue the inner Dequeue throws InvalidOperationException before Dequeued can
        /// be raised, and Peek throws the same way.
        /// </summary>
        public virtual T Dequeue()
        {
            T item = queue.Dequeue();
            OnDequeued();
            return item;
        }

        public virtual T Peek()
        {
            return queue.Peek();
        }

        /// <summary>
        /// Lets an owner subscribe only when no Enqueued handler exists yet.
        /// </summary>
        public bool IsEnqueueEventHandlerRegistered()
        {
            return Enqueued != null;
        }
    }
}
