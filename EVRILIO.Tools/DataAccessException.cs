/*
 * Exception for data access errors; a given message goes to the base Exception.
 */
using System;

namespace EVRILIO.Tools
{
	public class DataAccessException : Exception
	{
		public DataAccessException()
		{
		}

		public DataAccessException(string message) : base(message)
		{
		}
	}
}
