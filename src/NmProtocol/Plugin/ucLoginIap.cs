/*
 * Response shape with a number s, a shared Status and a result holding a double ucid.
 */
using UnityEngine;
using NmProtocol.Base;

namespace NmProtocol.Plugin
{
    public class ucLoginIap
    {
        public int s { get; set; }

        public Status status { get; set; }

        public ResultUcid result { get; set; }
    }
}
