/*
 * Payment acknowledgement shapes: order fields in Result, a ucid holder, and a wrapper that adds s
 * and Status.
 */
using UnityEngine;
using NmProtocol.Base;

namespace NmProtocol.Plugin
{
    public class Result 
    {
        public int PaymentID { get; set; }
        public string OrderID { get; set; }
        public int ItemID { get; set; }
        public int PayCash { get; set; }
    }

    public class ResultUcid
    {
        public double ucid { get; set; }
    }

    public class XiaomiAckIap
    {
        public int s { get; set; }

        public Status status { get; set; }

        /// <summary>
        /// Means Plugin.Result, because a type in the enclosing namespace wins over Base.Result
        /// imported by using.
        /// </summary>
        public Result result { get; set; }
    }
}
