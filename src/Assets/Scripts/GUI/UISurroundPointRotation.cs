/*
 * Moves the object around its parent's origin on a circle of Radius, stepping Angle degrees every
 * 0.05 s.
 */
using UnityEngine;

public class UISurroundPointRotation : MonoBehaviour
{
    int i = 0;
    public float Radius = 10;
    public float Angle = 10;

    float delitytime = 0.05f;
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        delitytime -= Time.deltaTime;

        if (delitytime < 0.0f)
        {
            SetAroundPos();
            delitytime = 0.05f;
        }
    }
    private void SetAroundPos()
    {
        // With Angle 10, steps 0 to 36 are drawn, and at step 37 the angle 370 > 360 resets i to
        // 0.
        if (Angle * i > 360)
        {
            i = 0;
        }
        float x = Radius * Mathf.Cos(Angle * i * Mathf.Deg2Rad);
        float y = Radius * Mathf.Sin(Angle * i * Mathf.Deg2Rad);
        transform.localPosition = new Vector3(x, y, 0);
        i++;
    }
}
