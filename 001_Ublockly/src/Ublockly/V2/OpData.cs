/*
 * Declares OpData in Ublockly.V2 as an empty class with no members.
 */
namespace Ublockly.V2
{
	public class OpData
	{
	}
}
