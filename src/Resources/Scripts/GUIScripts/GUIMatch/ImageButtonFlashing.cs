/*
 * Makes an NGUI image button blink by swapping its sprites on a repeating timer. Start caches the
 * button, its target sprite and its original sprite names. FlashOn starts Flash every FlashTime
 * seconds unless it is already running, and FlashOff stops it and restores the cached names.
 */
using UnityEngine;
public class ImageButtonFlashing:MonoBehaviour
{
	public UIImageButton theImageButton;
	public UISprite target;
	public string normalSprite;
	public string pressedSprite;
	public float FlashTime=0.5f;
	void Start()
	{
		theImageButton=transform.GetComponent<UIImageButton>();
		target=theImageButton.target;
		normalSprite=theImageButton.normalSprite;
		pressedSprite=theImageButton.pressedSprite;
	}
	public void FlashOn()
	{
		if(!IsInvoking("Flash"))
			InvokeRepeating("Flash",FlashTime,FlashTime);
	}
	public void FlashOff()
	{
		if(IsInvoking("Flash"))
		{
			CancelInvoke("Flash");
			theImageButton.normalSprite=normalSprite;
			theImageButton.hoverSprite=normalSprite;
			theImageButton.pressedSprite=pressedSprite;
			
			target.spriteName=normalSprite;
		}
	}
	void Flash()
	{
		// Toggles by comparing the displayed sprite with the cached normal name, so each call
		// flips the button between its normal and inverted state.
		if(target.spriteName==normalSprite)
		{
			theImageButton.normalSprite=pressedSprite;
			theImageButton.hoverSprite=pressedSprite;
			theImageButton.pressedSprite=normalSprite;
			target.spriteName=pressedSprite;
		}
		else
		{
			theImageButton.normalSprite=normalSprite;
			theImageButton.hoverSprite=normalSprite;
			theImageButton.pressedSprite=pressedSprite;
			target.spriteName=normalSprite;
		}
	}
}
