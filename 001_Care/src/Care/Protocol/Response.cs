/*
 * Represents one pending request. Call SetSend first, then OnFinished, which stores the callback,
 * starts the timeout timer and invokes the send action. The wait ends either when CommandResponse
 * sets Status, Success and data and calls Callback, or when the timer fires, setting Timeout and
 * clearing Success. Callback disposes the timer and runs the stored callback only once, clearing
 * it afterwards.
 */
using System;
using System.Timers;

namespace Care.Protocol
{
	public class Response<T>
	{
		public ushort CallerId;
		public ushort CommandId;
		public uint Status;
		public bool Success;
		public bool Timeout;
		public T Data {
			get { return _data; }
		}



		public int ResponseTimeout = CommandResponse.TIMEOUT;
		
		private T _data;
		private Action _callback;
		private Action _send;
		private System.Timers.Timer _timeout;
		
		public Response ()
		{
		}

		public void OnFinished(Action callback)
		{
			_callback = callback;
			
			_timeout = new System.Timers.Timer();
			_timeout.Enabled = true;
			_timeout.Interval = ResponseTimeout;
			_timeout.Elapsed += delegate(object sender, ElapsedEventArgs e) {
				Timeout = true;
				Success = false;
				
				_timeout.Enabled = false;
				_timeout.Dispose();
				_timeout = null;
				Callback();
			};
			
			// The send runs after the timer starts, so a reply can never arrive before a timeout
			// is armed. If SetSend was not called, _send is null and this call throws.
			_send ();
		}

		public void SetSend(Action send)
		{
			_send = send;
        }
		
		public void Callback()
		{
			if (_timeout != null) {
				_timeout.Enabled = false;
				_timeout.Dispose();
				_timeout = null;
			}
			if (_callback != null) {
				_callback();
				_callback = null;
			}
		}

        public void SetData(T data)
        {
            _data = data;
        }
    }
}
