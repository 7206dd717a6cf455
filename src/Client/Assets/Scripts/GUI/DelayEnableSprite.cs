using UnityEngine;

public class DelayEnableSprite : MonoBehaviour {

    private UISprite ThisSprite;

	// Use this for initialization
	void Start () 
    {
        ThisSprite = this.GetComponent<UISprite>();
        ThisSprite.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void DelayEnable(float Delay)
    {
        // Invoke finds the method by its name string, so renaming EnableSprite silently stops the
        // delayed enable.
        Invoke("EnableSprite",Delay);
    }

    private void EnableSprite()
    {
        ThisSprite.enabled = true;
    }
}
