/*
 * A user profile whose fields are all strings, gameBalance and status among them, wrapped in
 * oppoUser, whose one property has the same name as its type, BriefUser.
 */
using UnityEngine;

namespace NmProtocol.Plugin
{
    public class BriefUser
    {
        public string id {get; set;}
        public string sex {get; set;}
        public string profilePictureUrl {get; set;}
        public string name  {get; set;}
        public string gameBalance {get; set;}
        public string userName  {get; set;}
        public string emailStatus {get; set;}
        public string mobileStatus {get; set;}
        public string status {get; set;}
        public string mobile  {get; set;}
        public string email {get; set;}
    }


    public class oppoUser
    {
        public BriefUser BriefUser {get; set;}
    }
}
