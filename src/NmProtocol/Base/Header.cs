/*
 * Plain property holders for shared message parts: an id and time header, a Status with code, key,
 * message and time, and a Result whose payload type Empty has no members.
 */
using UnityEngine;

namespace NmProtocol.Base
{
    public class Header
    {
        public string id { get; set; }
        public string time { get; set; }
    }
    
    public class Status
    {
        public int code { get; set; }
        public string key { get; set; }
        public string message { get; set; }
        public float time { get; set; }
    }
    
    public class Empty
    {
    }
    public class Result
    {
        public Status status { get; set; }
        public Empty result { get; set; }
    }
}
