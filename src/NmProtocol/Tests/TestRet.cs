/*
 * Holds one string result and an array of strings named pay_result.
 */
using UnityEngine;

namespace NmProtocol.Tests
{
    public class TestRet
    {
        public string result { get; set; }
        public string[] pay_result { get; set; }
    }
}
