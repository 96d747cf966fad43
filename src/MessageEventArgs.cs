/*
 * Event data carrying one read-only message string.
 */
using System;

internal sealed class MessageEventArgs : EventArgs
{
	public readonly string Message;

	public MessageEventArgs(string message)
	{
		this.Message = message;
	}
}
