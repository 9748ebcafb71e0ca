/*
 * Drives a portrait sprite from Status flags. It sets visibility, swaps the sprite when
 * Status.standName changes, shakes on Status.Fdamaged and slides across on
 * Status.standSideChanged. Both event flags are cleared here, so each event fires once. Each frame
 * the x position is set to orgX + dx: the slide coroutines move orgX and Shake moves dx. While
 * Status.FclearStage is set, all coroutines stop and the position is no longer updated.
 */
using UnityEngine;
using System.Collections;

public class StandController : MonoBehaviour {
	Color dark;
	bool Ffadein;
	/// <summary>
	/// orgX2 is the resting x on the right side. Its negation is the mirrored resting x on the
	/// left, and orgX is the current base x.
	/// </summary>
	float orgX,orgX2,cX;
	float dx;
	
	exSprite exSP;

	bool FsideL = true;
	bool FcurrentsideR = true;
	string standName;

	public void Start () {
		standName = Status.standName;
		exSP = GetComponent<exSprite>();
		exSP.SetSprite(exSP.atlas,exSP.atlas.GetIndexByName(standName),false);
		// The dimmed colour is white at 60% alpha.
		dark = new Color(1,1,1,0.6f);
		
		orgX = transform.localPosition.x;
		orgX2 = transform.localPosition.x;
		cX = transform.localPosition.x;
	}
	
	public IEnumerator Fadeout()
	{
		float t = 0;
		for(;;)
		{
			t += 1 * Time.deltaTime;
			// Dims from white to dark over 1 s, then snaps the x back to orgX.
			exSP.color = Color.Lerp(Color.white,dark,t);
			if(t >= 1)break;
			yield return 0;
		}
		transform.localPosition = new Vector3(orgX, transform.localPosition.y, transform.localPosition.z);
		
	}
	
	public IEnumerator Fadein()
	{
		StopCoroutine("Fadeout");
		float t = 0;
		for(;;)
		{
			// Brightens in 0.25 s, holds 3 s, then hands off to Fadeout.
			t += 4 * Time.deltaTime;
			exSP.color = Color.Lerp(dark,Color.white,t);
			if(t >= 1)break;
			yield return 0;
		}
		yield return new WaitForSeconds(3);
		StartCoroutine("Fadeout");
		Ffadein = false;
	}

	public IEnumerator RightToLeft()
	{
		// For example, with orgX2 = 200: slide 200→500 at 1000/s, flip, jump to -500, then slide
		// to -200. The portrait exits one side and enters mirrored.
		orgX = orgX2;
		for(;;)
		{
			orgX += 1000 * Time.deltaTime;
			if(orgX >= orgX2 + 300)
			{
				break;
			}
			yield return 0;
		}
		// A negative x scale mirrors the sprite to face the other way on the left side.
		exSP.scale = new Vector2(-1, exSP.scale.y);
		orgX = -orgX2-300;
		for(;;)
		{
			orgX += 1000 * Time.deltaTime;
			if(orgX >= -orgX2)
			{
				break;
			}
			yield return 0;
		}
		orgX = -orgX2;
		FcurrentsideR = false;
		
	}

	public IEnumerator LeftToRight()
	{
		// The reverse of RightToLeft: it leaves the left slot outward, flips back to scale 1 and
		// slides in from orgX2+300 to orgX2.
		orgX = -orgX2;
		for(;;)
		{
			orgX -= 1000 * Time.deltaTime;
			if(orgX <=  -orgX2 - 300)
			{
				break;
			}
			yield return 0;
		}
		exSP.scale = new Vector2(1, exSP.scale.y);
		orgX = orgX2 + 300;

		for(;;)
		{
			orgX -= 1000 * Time.deltaTime;
			if(orgX <=  orgX2)
			{
				break;
			}
			yield return 0;
		}
		orgX = orgX2;
		FcurrentsideR = true;

	}

	public IEnumerator Shake()
	{
		transform.localPosition = new Vector3(orgX, transform.localPosition.y, transform.localPosition.z);

		// dx swings 0→20→-15→15→0, at 500 and then 400 units per second, and ends at exactly 0.
		dx = 0;
		while(dx < 20)
		{
			dx += 500 * Time.deltaTime;
			yield return 0;
		}
		while(dx > -15)
		{
			dx-= 500 *Time.deltaTime;
			yield return 0;
		}
		while(dx < 15)
		{
			dx += 400 * Time.deltaTime;
			yield return 0;
		}
		while(dx > 0)
		{
			dx-= 400*Time.deltaTime;
			yield return 0;
		}
		dx = 0;
	}

	public void Update () {
		// Visibility is set before the clear check, so it keeps following Status.FstandVisible
		// even after coroutines stop.
		renderer.enabled = Status.FstandVisible;
		if(Status.FclearStage)
		{
			StopAllCoroutines();
		}else{
			if(standName != Status.standName)
			{
				standName = Status.standName;
				exSP.SetSprite(exSP.atlas,exSP.atlas.GetIndexByName(standName),false);
			}

			if(Status.Fdamaged)
			{
				Status.Fdamaged = false;
				// Restarting Shake on each hit starts it from dx 0 rather than running two at
				// once.
				StopCoroutine("Shake");
				StartCoroutine("Shake");
			}

			if(Status.standSideChanged)
			{
				Status.standSideChanged = false;

				// Status.standCurrentsideR being true picks LeftToRight, which ends with the
				// portrait back at orgX2 on the right.
				if(Status.standCurrentsideR)
					StartCoroutine("LeftToRight");
				else
					StartCoroutine("RightToLeft");
			}

			transform.localPosition = new Vector3(orgX+dx, transform.localPosition.y, transform.localPosition.z);
		}

	}
}
