/*
 * Queues actions, possibly from several threads, and runs them in order when Dispatch is called.
 * Schedule and Dispatch both lock the queue. Dispatch runs nothing until Start sets the running
 * flag. Start and Stop both discard any actions still queued.
 */
using System;
using System.Collections.Generic;

namespace Care.Library {
    public class EventManager {
        private bool _running = false;
        private string _name = string.Empty;
        private Queue<Action> _queue = new Queue<Action>();
        public EventManager(string name = "") {
            _name = name;
        }
        public void Schedule(Action action) {
            lock (_queue) {
                _queue.Enqueue(action);
            }
        }
        public void Start() {
            _running = true;
            _queue.Clear();
        }
        public void Stop() {
            _running = false;
            _queue.Clear();
        }
        /// <summary>
        /// Drains the queue in one pass and returns once it is empty, so an action scheduled by a
        /// running action still runs in this pass. Each action runs outside the lock, which lets it
        /// call Schedule.
        /// </summary>
        public void Dispatch() {
            while (_running) {
                Action a = null;
                lock(_queue) {
                    if (_queue.Count > 0) {
                        a = _queue.Dequeue();
                    }
                }
                if (a == null) {
                    break;
                }
                a();
            }
        }
    }
}
