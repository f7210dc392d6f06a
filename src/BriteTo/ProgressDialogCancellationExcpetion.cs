/*
 * An Exception subclass with no state of its own; every constructor passes its message, inner
 * exception or serialized data on to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace BriteTo
{
	[Serializable]
	class ProgressDialogCancellationExcpetion : Exception
	{
		public ProgressDialogCancellationExcpetion() : base() { }
		public ProgressDialogCancellationExcpetion(string message) : base(message) { }
		public ProgressDialogCancellationExcpetion(string message, Exception innerException) : base (message, innerException) { }
		/// <summary>
		/// The message is built with string.Format first, so a placeholder index with no matching
		/// argument throws FormatException.
		/// </summary>
		public ProgressDialogCancellationExcpetion(string format, params string[] arg) : base(string.Format(format, arg)) { }

		/// <summary>
		/// Works with [Serializable] so the exception can be rebuilt when it is deserialized.
		/// </summary>
		protected ProgressDialogCancellationExcpetion(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
