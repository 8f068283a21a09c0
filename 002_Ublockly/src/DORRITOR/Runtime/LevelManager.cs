/*
 * Holds the started flag that block commands check before acting; only internal methods change it.
 */
using UnityEngine;

namespace DORRITOR.Runtime
{
    public class LevelManager
    {
        public bool Started { get;private set ; }

        internal void StartLevel()
        {
            Started = true;
        }

        internal void StopLevel()
        {
            Started = false;
        }

        internal void ResetLevel()
        {
            // Restarts only if it was running, so a stopped level stays stopped.
            bool b = this.Started;
            StopLevel();
            if (b) { StartLevel(); }
        }
    }
}
