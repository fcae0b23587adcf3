/*
 * Response shape holding a number s, a shared Status and a result that carries one Url string.
 */
using UnityEngine;
using NmProtocol.Base;

namespace NmProtocol.Plugin
{
    public class ResultUrl
    {
        public string Url { get; set; }
    }

    public class EventUrl
    {
        public int s { get; set; }
        public Status status { get; set; }
        public ResultUrl result { get; set; }
    }
}
