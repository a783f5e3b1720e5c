/*
 * Exception raised for invalid JSON input, derived from ApplicationException. The internal
 * constructors build fixed messages from either a parser token or a character code, and each has a
 * variant that keeps the underlying exception as InnerException. The public constructors take a
 * message from the caller.
 */
using System;

namespace LitJson
{
	/// <summary>
	/// Thrown when parsing invalid token in input string.
	/// </summary>
	public class JsonException : ApplicationException
	{
		public JsonException ()
			: base()
		{
		}

		internal JsonException (ParserToken token)
			: base (String.Format (
						"Invalid token '{0}' in input string", token))
		{
		}

		internal JsonException (ParserToken token,
								Exception inner_exception)
			: base (String.Format (
						"Invalid token '{0}' in input string", token),
					inner_exception)
		{
		}

		/// <summary>
		/// The code is cast to char for the message, so 65 is reported as 'A'.
		/// </summary>
		internal JsonException (int c)
			: base (String.Format (
						"Invalid character '{0}' in input string", (char)c))
		{
		}

		internal JsonException (int c, Exception inner_exception)
			: base (String.Format (
						"Invalid character '{0}' in input string", (char)c),
					inner_exception)
		{
		}

		public JsonException (string message)
			: base(message)
		{
		}

		public JsonException (string message, Exception inner_exception)
			: base(message,inner_exception)
		{
		}
	}
}
