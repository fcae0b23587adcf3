/*
 * Holds a client id and a client secret as two string properties.
 */
using UnityEngine;

namespace NmProtocol.Plugin
{
    public class Info
    {
        public string BandClientId { get; set; }
        public string BandClientSecret { get; set; }
    }
}
