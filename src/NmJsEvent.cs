using UnityEngine;
using System;
using System.Collections.Generic;


public struct NmJsEvent 
{

    public NmJsEvent(string msg) : this()
    {
        this.message = msg;
        string[] s = msg.Split(new string[] { "://" }, StringSplitOptions.None);        
        if(s.Length >= 2) {
            string t = string.Empty;
            this.scheme = s[0];
            for(int i = 1; i < s.Length; i++) {
                t += s[i];
            }

            string[] m = t.Split("?"[0]);
            this.path = m[0];

            this.args = new Dictionary<string, string>();
            if(m.Length > 1) {
                foreach(string pa in m[1].Split("&"[0])) {
                    // A pair with no '=' is skipped, "k=a=b" keeps only "a", and a repeated key
                    // keeps its last value.
                    string[] kv = pa.Split("="[0]);
                    if(kv.Length > 1) {
                        this.args[kv[0]] = WWW.UnEscapeURL(kv[1]);
                    }
                }
            }
        }else {
            // In this case only message is set; args, path and scheme stay null.
            Debug.LogError("error : " + msg);
        }
        
    }

    public Dictionary<string, string> args 
    {
        get; private set;
    }
    public string path{private set;get;}
    public string message{private set;get;}
    public string scheme{private set;get;}
}
