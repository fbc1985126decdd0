/*
 * Base for converters that produce a byte array: a subclass overrides entry to fill byteData_,
 * conv runs it and copies the bytes out, and errors are recorded as text in ExceptionHandler.
 */
using System.Collections.Generic;

namespace Kite
{
    public class BCConverter
    {
        /****************************************************************/
        /* public											  	Public Area */
        /****************************************************************/

	    public class ExceptionHandler
	    {
			public void setText(string functionName, string message)
			{
				// Any call, even with empty arguments, leaves non-empty text, so isError becomes
				// true and stays true; a later call overwrites the earlier message.
				error_ = functionName + ".error: " + message;
			}

			public string getError()
			{
				return error_;
			}

			public bool isError()
			{
				return error_.Length > 0;
			}

			private string error_ = string.Empty;
		}

		public BCConverter()
        {
        }

		public ExceptionHandler Exception
		{
			get
			{
				return exception_;
			}
		}

			public int Version
		{
			get
			{
				return scriptSpecVersion_;
			}
		}

		public byte[] conv()
        {
            entry();
            // Nothing here clears byteData_, so bytes written by earlier calls stay at the front.
            return byteData_.ToArray();
		}

		protected virtual void entry()
		{
		}

		public virtual string dump()
        {
            return string.Empty;
        }

		/****************************************************************/
		/* protected												Protected Area */
		/****************************************************************/

		protected bool bError_;
		protected List<byte> byteData_ = new List<byte>();
		protected int scriptSpecVersion_ = 100;
		private ExceptionHandler exception_ = new ExceptionHandler();
	}
}
