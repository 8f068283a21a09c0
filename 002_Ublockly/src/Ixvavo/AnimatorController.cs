/*
 * Forwards animation parameter changes to every Animator in the array. Each setter takes one
 * string holding the parameter name and value, separated by a comma or semicolon, converts the
 * value and applies it to all animators. SwapVisibility flips an object's own active flag.
 */
using System;
using UnityEngine;

namespace Ixvavo
{
    public class AnimatorController : MonoBehaviour
    {
        public Animator[] animators;

        public void SwapVisibility(GameObject obj)
        {
            obj.SetActive(!obj.activeSelf);
        }

        public void SetFloat(string parameter = "key,value")
        {
            char[] delimiters = { ',', ';' };
            // Text after a second separator is ignored, and a string with no separator yields only
            // one element, so reading element 1 throws.
            string[] splitString = parameter.Split(delimiters);
            string key = splitString[0];
            // E.g. "Speed,1.5" sets the float Speed to 1.5 on each animator.
            float value = (float)Convert.ToDouble(splitString[1]);

            Debug.Log(key + " " + value);

            foreach (Animator anim in animators)
            {
                anim.SetFloat(key, value);
            }
        }
        public void SetInt(string parameter = "key,value")
        {
            char[] delimiters = { ',', ';' };
            string[] splitString = parameter.Split(delimiters);
            string key = splitString[0];
            int value = Convert.ToInt32(splitString[1]);

            Debug.Log(key + " " + value);

            foreach (Animator anim in animators)
            {
                anim.SetInteger(key, value);
            }
        }
        public void SetBool(string parameter = "key,value")
        {
            char[] delimiters = { ',', ';' };
            string[] splitString = parameter.Split(delimiters);
            string key = splitString[0];
            // Convert.ToBoolean accepts "true" or "false" in any letter case; any other text
            // throws a FormatException.
            bool value = Convert.ToBoolean(splitString[1]);

            Debug.Log(key + " " + value);

            foreach (Animator anim in animators)
            {
                anim.SetBool(key, value);
            }
        }
        public void SetTrigger(string parameter = "key,value")
        {
            char[] delimiters = { ',', ';' };
            string[] splitString = parameter.Split(delimiters);
            // Only the name is used, so "Jump" with no value is enough.
            string key = splitString[0];

            Debug.Log(key);

            foreach (Animator anim in animators)
            {
                anim.SetTrigger(key);
            }
        }
    }
}
