/*
 * Pulses the object's x and y scale from minScale to maxScale and back, one way every 1/speed
 * seconds, keeping z at 1.
 */
using UnityEngine;

public class ObjectScaleChange : MonoBehaviour
{
    [SerializeField]
    private float speed, minScale, maxScale;

    private void Update()
    {
        float scale = minScale + Mathf.PingPong(Time.time * speed, 1) * (maxScale - minScale);
        this.gameObject.transform.localScale = new Vector3(scale, scale, 1f);
    }
}
