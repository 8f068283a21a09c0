/*
 * Builds two static lookup tables once, in the static constructor, and KeyBoardInput returns them
 * as its dropdown menus. One table maps every KeyCode name to itself; the other lists the three
 * key states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    class InputUtil
    {
        public static readonly Dictionary<string, string> KeyBoardMap;
        public static readonly Dictionary<string, string> KeyStateMap;

        static InputUtil()
        {
            KeyBoardMap = MakeKeyBoardMap();
            KeyStateMap = MakeKeyStateMap();
        }

        private static Dictionary<string, string> MakeKeyStateMap()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // Keys and values are the exact strings KeyBoardInput's switch matches on.
            dictionary.Add("Held", "Held");
            dictionary.Add("Down", "Down");
            dictionary.Add("Up", "Up");
            Dictionary<string, string> result = dictionary;
            return result;
        }

        private static Dictionary<string, string> MakeKeyBoardMap()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (KeyCode value2 in Enum.GetValues(typeof(KeyCode)))
            {
                // Enum.GetValues can yield one number twice when several names share it, and
                // ToString then gives the same text. The indexer overwrites instead of throwing as
                // Add would on a repeated key.
                dictionary[value2.ToString()] = value2.ToString();
            }
            return dictionary;
        }
    }
}
