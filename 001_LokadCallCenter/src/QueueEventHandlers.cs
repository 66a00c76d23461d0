/*
 * A handler taking a queue identifier and a callback over the queue item type.
 */
namespace Lokad.CallCenter
{
	public delegate void QueueEditingHandler<TQueueItem>(string identifier, System.Action<TQueueItem> callback);
}
