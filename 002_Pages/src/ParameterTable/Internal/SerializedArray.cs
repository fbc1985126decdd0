using System;

namespace ParameterTable.Internal
{
	/// <summary>
	/// Base of ScriptableTableBase's array columns: the elements are the serialised field, read
	/// through IArray.
	/// </summary>
	[Serializable]
	public class SerializedArray<T> : CSharpArray<T>
	{
		public T[] values
		{
			get { return this.array_; }
			set { this.array_ = value; }
		}

		public SerializedArray()
		{
			this.array_ = new T[0];
		}
	}
}
