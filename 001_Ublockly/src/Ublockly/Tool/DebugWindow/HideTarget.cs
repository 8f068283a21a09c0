/*
 * Switches the assigned target GameObject off with Hide and on with Show; target must be assigned
 * first.
 */
using UnityEngine;

namespace Ublockly.Tool.DebugWindow
{
	public class HideTarget : MonoBehaviour
	{
		public GameObject target;

		// Use this for initialization
		void Start ()
		{
		
		}

        public void Hide()
        {
            target.SetActive(false);
        }

        public void Show()
        {
            target.SetActive(true);
        }
	}
}
