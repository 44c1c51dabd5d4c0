/*
 * Request stages, whose values run from 0 to 2 in declared order.
 */
namespace HTTP
{
	public enum RequestState
	{
		Waiting,
		Reading,
		Done
	}
}
