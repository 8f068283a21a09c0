/*
 * Abstract serializable base for commands: a RunnableObject whose result type is bool.
 */
using System;
using UnityEngine;

namespace Ublockly {
    [System.Serializable]
    public abstract class Command:RunnableObject<bool>{
        protected Command():base(){
            
        }
    }
}
