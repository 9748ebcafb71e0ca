/*
 * Builds a two-page gallery of 14 thumbnails and lets the player move a cursor over them. Jump
 * opens the event scene of a cleared entry, and Fire2 or Escape returns to the title. Start reads
 * the cleared flags, spawns each thumbnail with Setup(slot) and highlights the slot saved in
 * Status.galleryIndex. Update moves the cursor with a 0.15 second repeat delay. It starts
 * PageChange whenever index/8 differs from the shown page, and FpageChanging blocks a second slide
 * while one runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Gallery : MonoBehaviour
{
	public GameObject	thumbRoot;
	public GameObject	thumbObj;

	private bool
		Fwaitload = false;

	private GameObject[] thumbAr = new GameObject[14];
	private int index;
	private float waitInput = 0.15f;
	private int page;
	private bool FpageChanging;
	private string[] eventList = {
		"bad01","bad02","bad03","clear1",
		"bad04","bad05","bad06","clear2",
		"bad07","bad08","bad09","clear3",
		"clear4","stand"
	};
	
	//////////////////////////////////////////////////
	public void Start()
	{
		Status.Fgallery = true;
		Load();
		GameObject  temp = null;
		
		int i=0;
		
		// 0-3列目
		for(i=0;i<4;i++){
			temp = Instantiate(thumbObj,Vector3.zero,Quaternion.identity) as GameObject;
			temp.SendMessage("Setup",i);
			temp.transform.parent = thumbRoot.transform;
			// Page one, top row: x = column*288 + 192, so the columns land at 192, 480, 768 and
			// 1056; the bottom row uses y -160.
			temp.transform.localPosition = new Vector3(i*288+64+128,48,0);
			thumbAr[i] = temp;
		}
		for(i=4;i<8;i++){
			temp = Instantiate(thumbObj,Vector3.zero,Quaternion.identity) as GameObject;
			temp.SendMessage("Setup",i);
			temp.transform.parent = thumbRoot.transform;
			temp.transform.localPosition = new Vector3((i-4)*288+64+128,-160,0);
			thumbAr[i] = temp;
		}
		for(i=8;i<12;i++){
			temp = Instantiate(thumbObj,Vector3.zero,Quaternion.identity) as GameObject;
			temp.SendMessage("Setup",i);
			temp.transform.parent = thumbRoot.transform;
			// Slots 8 to 13 sit 1280 units further right, matching index/8 being 1 for them.
			temp.transform.localPosition = new Vector3((i-8)*288+64+1280+128,48,0);
			thumbAr[i] = temp;
		}
		for(i=12;i<14;i++){
			temp = Instantiate(thumbObj,Vector3.zero,Quaternion.identity) as GameObject;
			temp.SendMessage("Setup",i);
			temp.transform.parent = thumbRoot.transform;
			temp.transform.localPosition = new Vector3((i-12)*288+64+1280+128,-160,0);
			thumbAr[i] = temp;
		}
		index = Status.galleryIndex;
		thumbAr[index].SendMessage("StartActive");
	}
	
	public void Update ()
	{
		waitInput -= Time.deltaTime;
		
		if(Input.GetButtonUp ("Jump")){
			if(Status.eventCleared[index]){
				Application.LoadLevel(eventList[index]);
			}
		}
		
		if(Input.GetButtonUp ("Fire2") || Input.GetKeyUp(KeyCode.Escape)){
			Status.Fgallery = false;
			Application.LoadLevel("title");
		}
		
		if(waitInput < 0){
			float vx = Input.GetAxisRaw("Horizontal");
			float vy = Input.GetAxisRaw("Vertical");
			// A squared stick length below 0.1 counts as no input; right and left take priority
			// over down and up.
			if(vx*vx+vy*vy>=0.1){
				if(vx>0)
					index += 1;
				else if(vx<0)
					index -= 1;
				else if(vy<0)
					index += 4;
				else if(vy>0)
					index -= 4;
				
				// Wrapping runs through the whole list, not per row: down from 12 gives 16, which
				// becomes 0, and up from 1 gives -3, which becomes 13.
				if(index<0) index=13;
				if(index>13) index = 0;
				
				waitInput = 0.15f;

				// カーソルを移動
				thumbRoot.BroadcastMessage("EndActive");
				thumbAr[index].SendMessage("StartActive");
				
				Status.galleryIndex = index;
			}else
				return;
		}
		
		
		if(!FpageChanging && index/8!=page)
		{
			FpageChanging = true;
			StartCoroutine("PageChange",index/8);
		}
	}
	
	public IEnumerator PageChange(int p)
	{
		float t = 0;
		// Root x for page n is -n*1280 - 640: page 0 sits at -640 and page 1 at -1920; page is set
		// before the loop so Update does not restart the same slide.
		float oldx = (0-page)*1280 -640;
		float newx = -p*1280 -640;
		page = p;
		while(t<1){
			t += Time.deltaTime*3;
			thumbRoot.transform.position = new Vector3(newx*t+oldx*(1-t),thumbRoot.transform.position.y,thumbRoot.transform.position.z);
			yield return null;
		}
		thumbRoot.transform.position = new Vector3(newx,thumbRoot.transform.position.y,thumbRoot.transform.position.z);
		FpageChanging = false;
	}
	
	
	
	
	//////////////////////////////////////////////////
	public void Load(){
		Status.eventCleared = PlayerPrefsX.GetBoolArray ("eventCleared", false, 14);
	}
}
