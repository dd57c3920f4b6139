/*
 * Error event data pairing an exception, held by the base ErrorEventArgs, with a read-only
 * ErrorCodes value.
 */
using System;
using System.IO;

namespace WildlifeCamera.Models
{
	public class CustomErrorEventArgs : ErrorEventArgs
	{
		public ErrorCodes ErrorCode { get; private set; }


		public CustomErrorEventArgs(Exception exception, ErrorCodes errorCode) : base(exception)
		{
			ErrorCode = errorCode;
		}
	}
}
