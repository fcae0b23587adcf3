/*
 * Draws an arc from this object to the point under a stored screen position while the view flag is
 * on. Each frame, the screen point is cast onto a horizontal plane at the object's height to find
 * the target. The object is turned toward a centre below the midpoint, and 25 line points are set
 * by slerping around that centre. Callers set the screen point, the view flag and renderer
 * visibility separately.
 */
using UnityEngine;

public class Trajectory : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public Vector3 _target_Pos;
    public bool _view_Line;
    
    Vector3 hardpos;
    
    /// <summary>
    /// Used as the Slerp fraction scaled by deltaTime, so each frame covers part of the remaining
    /// turn rather than a fixed angle.
    /// </summary>
    public float rotationSpeed = 4.04f;
    public float centerY = 70;
    public Vector3 center = Vector3.zero;
    public Vector3 theArc =	Vector3.zero;
    
    void Awake()
    {
        // 25개 기본
        lineRenderer.SetWidth (1.0f, 1.0f);
        lineRenderer.SetVertexCount (25);
        lineRenderer.renderer.enabled = false;
        _view_Line = false;
    }
    
    // Use this for initialization
    void Start ()
    {
        
    }
    
    public void SetTarget(Vector3 wPos) {
        _target_Pos = wPos;
    }
    
    /// <summary>
    /// Only scpos takes effect. It becomes the screen point that Update casts from, as in
    /// SetDefensePos.
    /// </summary>
    public void TargetPosUse(bool use, Vector3 scpos)
    {
        if (use)
        {
        } 
        else if (!use)
        {
        }

        hardpos = scpos;

    }
    
    public void SetViewLine(bool view)
    {
        _view_Line = view;
    }

    public void SetLineRenerEnable(bool ena) {
        lineRenderer.renderer.enabled = ena;
        // sharedMaterial is changed for every renderer that uses that material, not just this
        // line.
        lineRenderer.renderer.sharedMaterial.renderQueue = 4000;
    }
    
    public void SetDefensePos(Vector3 scPos)
    {
        hardpos = scPos;
    }

    public bool GetViewLine()
    {
        return _view_Line;

    }

    // Update is called once per frame
    void Update ()
    {
        if (_view_Line)
        {
            // The plane faces up and passes through the object, so the target always lies at the
            // object's height.
            Plane p = new Plane (Vector3.up, transform.position);
            Ray theRay;
            
            theRay = Camera.main.ScreenPointToRay( hardpos );
            
            float hitdist = 0.0f;
            
            if (p.Raycast(theRay, out hitdist)) {
                _target_Pos = theRay.GetPoint (hitdist);
                
                center = (transform.position + _target_Pos) *0.5f;
                // Lowering the centre by centerY makes the slerped points bow away from it,
                // lifting the arc above the straight segment.
                center.y -= this.centerY;
                
                Quaternion rot = Quaternion.LookRotation (center - transform.position);
                
                transform.rotation = Quaternion.Slerp (transform.rotation, rot, rotationSpeed * Time.deltaTime);
            } else {
                // With no hit, the arc ends at the object itself, and center keeps its value from
                // the last frame.
                _target_Pos = transform.position;
            }
            
            Vector3 riseRelCenter = transform.position - center;
            Vector3 setRelCenter = _target_Pos - center;
            
            float lineindex = 0.0f;
            
            // i is raised before each use, so the points use 0, 0.0417, and so on up to about
            // 0.9591. A last point uses about 1.0008, which Slerp clamps to 1. That fills indices
            // 0 to 24, the 25 vertices set in Awake.
            for (float i = -0.0417f; i < 1.0f;)
            {
                theArc = Vector3.Slerp (riseRelCenter, setRelCenter, i+= 0.0417f);
                lineRenderer.SetPosition ((int)lineindex++, theArc + center);
            }
        }
        
    }
}
