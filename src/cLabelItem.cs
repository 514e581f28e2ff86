/*
 * Holds a serializable pair of left and right strings, both starting empty rather than null.
 */
using System;using UnityEngine;
[System.Serializable]
public class CLabelItem {
        public string LeftString;
        public string RightString;
        public CLabelItem(){
         LeftString = string.Empty;
         RightString = string.Empty;
        }
}
