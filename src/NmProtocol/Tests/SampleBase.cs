/*
 * Holds a string, an int and a Unity Vector3 as sample properties.
 */
using UnityEngine;

namespace NmProtocol.Tests
{
    public class SampleBase
    {
        public string TextValue { get; set; }
        public int NumberValue { get; set; }
        public Vector3 VectorValue { get; set; }
    }
}
