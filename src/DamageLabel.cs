/*
 * Shows a floating damage number on a child object named "DamageLabel". The object is found by
 * walking this object's transforms, and the lookup is repeated if it has not been made yet. Each
 * hit sets the label text, then fades, grows and raises it over one second. The same three tweens
 * are restarted on every hit.
 */
using UnityEngine;

public class DamageLabel : MonoBehaviour {

    private GameObject _damage_Label;

    // Use this for initialization
    void Start () {
        SettingChild ();
    }
    
    // Update is called once per frame
    void Update () {
    }

    public void SettingChild()
    {
        // GetComponentsInChildren also returns this object's own transform. If several objects
        // share the name, the last one in the walk is kept.
        Transform[] ts = GetComponentsInChildren<Transform> ();
      
        foreach(Transform t in ts)
        {
            if(t.gameObject.name == "DamageLabel")
            {
                _damage_Label = t.gameObject;
            }       
        }
    }

    public void ProcessDamage(int damage)
    {
        // ProcessDamage may run before Start, so the label is looked up on first use.
        if(_damage_Label == null)
        {
            SettingChild ();
        }

        // For example, a damage of 25 shows "-25".
        _damage_Label.GetComponent<UILabel> ().text = "-" + damage.ToString ();

        TweenAlpha to_a;
        TweenScale to_s;
        TweenPosition to_p;

        // If any one of the three tweens already exists, all three are reused. Only a label with
        // none of them gets a new set added.
        if(_damage_Label.GetComponent<TweenScale>() != null || _damage_Label.GetComponent<TweenAlpha>() != null || _damage_Label.GetComponent<TweenPosition>() != null)
        {
            to_a = _damage_Label.GetComponent<TweenAlpha>();
            to_s = _damage_Label.GetComponent<TweenScale>();
            to_p = _damage_Label.GetComponent<TweenPosition>();
        }
        else
        {
            to_a = _damage_Label.AddComponent<TweenAlpha>();
            to_s = _damage_Label.AddComponent<TweenScale>();
            to_p = _damage_Label.AddComponent<TweenPosition>();
        }

        to_a.from = 1.0f;
        to_a.to = 0.0f;
        to_a.duration = 1.0f;

        to_s.from = new Vector3( 0.08f, 0.08f, 1.0f );
        to_s.to = new Vector3( 0.1f, 0.1f, 1.0f );
        to_s.duration = 1.0f;

        to_p.from = new Vector3( 0.0f, 0.0f, 0.0f );
        to_p.to = new Vector3( 0.0f, 5.0f, 0.0f );
        to_p.duration = 1.0f;

        // Resetting before playing restarts an animation that is still running, so rapid hits
        // replay from full alpha.
        to_a.ResetToBeginning ();
        to_s.ResetToBeginning ();
        to_p.ResetToBeginning ();

        to_a.PlayForward ();
        to_s.PlayForward ();
        to_p.PlayForward ();
    }


}
