/*
 * A serializable generic subclass of RunnableObject<T> that adds no members.
 */
using UnityEngine;

namespace Ublockly
{
	[System.Serializable]
	public class InputValue<T> : RunnableObject<T>
	{

    }
}
