/*
 * Scrolls a RawImage's texture by shifting its uvRect offset with a clock shared by every
 * instance, so all scrolling backgrounds stay in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGScroll : MonoBehaviour
{
    [SerializeField] private RawImage thisRawImage;
    private Vector2 speed_vec = new Vector2(0.35f, 0.6f);

    private static float time = 0;
    private static int lastFrame = -1;

    // Update is called once per frame
    void Update()
    {
        if (this.gameObject.activeSelf)
        {
            // Advanced once a frame, however many instances are active.
            if (lastFrame != Time.frameCount) { lastFrame = Time.frameCount; time += Time.deltaTime; }
            // Offsets wrap into 0 to 1; at time 2 the offset is (0.7, 0.2).
            thisRawImage.uvRect = new Rect(Mathf.Repeat(time * speed_vec.x, 1), Mathf.Repeat(time * speed_vec.y, 1), thisRawImage.uvRect.width, thisRawImage.uvRect.height);
        }
    }
    void OnEnable()
    {
        if (this.gameObject.activeSelf)
        {
            // Applying the current offset on enable keeps a hidden background from jumping when it
            // is shown again.
            thisRawImage.uvRect = new Rect(Mathf.Repeat(time * speed_vec.x, 1), Mathf.Repeat(time * speed_vec.y, 1), thisRawImage.uvRect.width, thisRawImage.uvRect.height);
        }
    }
}
