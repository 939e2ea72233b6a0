/*
 * Builds a bracketed text of an int list and also logs it unless dump is false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public class DumpUtil
    {
        
        public static string DumpList(List<int> list, bool dump = true)
        {
            var msg = "[";
            foreach (var x in list)
            {
                // Every element gets a trailing ", ", so a list of 1 and 2 becomes "[1, 2, ]" and
                // an empty list "[]".
                msg += x + ", ";
            }
        
            msg += "]";
        
            if (dump)
            {
                Debug.Log($"{msg}");
            }
            return msg;
        }
    }
}
