/*
 * Animates a door label and two arrows each frame: the label's alpha pulses, while the left arrow
 * fades, slides left and shrinks until its alpha drops to 0.5, then snaps back, and the right
 * arrow mirrors it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoorText : MonoBehaviour
{
    [SerializeField] private Image DoorTextImage;
    [SerializeField] private Image ArrowLeftImage;
    [SerializeField] private Image ArrowRightImage;

    private float time = 0;

    private Vector3 ArrowLeft_DefPos;

    void Start()
    {
        // Start runs before the first Update, so the saved position exists before the reset branch
        // uses it.
        ArrowLeft_DefPos = ArrowLeftImage.gameObject.transform.localPosition;
    }

    void Update()
    {
        UpdateObj();
    }

    private void UpdateObj()
    {
        // Each frame's step is capped at Data.Min_deltaTime, so a long frame cannot jump the
        // animation. Alpha is 0.2 + PingPong(time, 0.8), which runs from 0.2 to 1.0; for example,
        // time 1.0 gives 0.2 + 0.6 = 0.8.
        time += Mathf.Min(Time.deltaTime, Data.Min_deltaTime);
        DoorTextImage.color = new Color(1, 1, 1, 0.2f + Mathf.PingPong(time, 0.8f));

        float alpha = ArrowLeftImage.color.a - Mathf.Min(Time.deltaTime, Data.Min_deltaTime) * 0.7f;
        // From alpha 1, at 0.7 per second, the arrow runs about 0.71 s before it resets. In that
        // time it moves about 107 units left and shrinks to a scale of about 0.79.
        if (alpha > 0.5f)
        {
            ArrowLeftImage.color = new Color(1, 1, 1, alpha);
            ArrowLeftImage.gameObject.transform.localPosition += Vector3.left * Mathf.Min(Time.deltaTime, Data.Min_deltaTime) * 150;
            ArrowLeftImage.gameObject.transform.localScale -= new Vector3(1, 1, 0) * Mathf.Min(Time.deltaTime, Data.Min_deltaTime) * 0.3f;

            ArrowRightImage.color = ArrowLeftImage.color;
            // Negating the local position mirrors the right arrow through its parent's origin.
            ArrowRightImage.gameObject.transform.localPosition = -ArrowLeftImage.gameObject.transform.localPosition;
            ArrowRightImage.gameObject.transform.localScale = ArrowLeftImage.gameObject.transform.localScale;
        }
        else
        {
            ArrowLeftImage.color = new Color(1, 1, 1, 1);
            ArrowLeftImage.gameObject.transform.localPosition = ArrowLeft_DefPos;
            ArrowLeftImage.gameObject.transform.localScale = new Vector3(1, 1, 1);

            ArrowRightImage.color = ArrowLeftImage.color;
            ArrowRightImage.gameObject.transform.localPosition = -ArrowLeftImage.gameObject.transform.localPosition;
            ArrowRightImage.gameObject.transform.localScale = ArrowLeftImage.gameObject.transform.localScale;
        }
    }
}
