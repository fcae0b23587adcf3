using UnityEngine;

/// <summary>
/// Tween the object's rotation.
/// </summary>

[AddComponentMenu("NGUI/Tween/360Rotation")]
public class UITweenRotation : TweenRotation
{
    /// <summary>
    /// Interpolates the Euler angles rather than the rotations, so a tween can turn past 180 degrees, for
    /// example 0 to 360 does a full spin.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished)
    {
        cachedTransform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}
