/*
 * Holds an account id and an account password as two string properties.
 */
using UnityEngine;

namespace NmProtocol.Tests
{
    public class Test
    {
        public string account_id { get; set; }
        public string account_pw { get; set; }
    }
}    
