/*
 * Singleton marker: the private constructor leaves the static instance as the only one.
 */
using UnityEngine;
namespace Ublockly{
    public class AsyncVoid
    {
        private AsyncVoid(){}
        public static readonly AsyncVoid instance=new AsyncVoid();
    }
}
