/*
 * Plays a line-based script from a text asset, one line per frame. Star lines drive Picture, bang
 * lines spawn eventObj prefabs, and other lines show in Message until Jump or Fire1 advances them.
 * Status.Feventwait stays true from Setup until the last line.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventMan : MonoBehaviour{
	public bool autostart=false;
	public bool restart=true;
	public TextAsset eventsrc;
	public GameObject[] eventObj;
	string[] ev;
	int line;
	int maxline;
	Hashtable labelIndex=new Hashtable();
	Message message;
	Picture picture;
	bool waitMessage=false;
	bool Fstart=false;
	bool FhideMessage=false;
	bool Fkeyup=false;
	bool Fkeyskip=false;
	float skipwait=0.1f;
	public void Touched(){
		if (!Fstart) Setup();
	}
	public void Exit(){
		// Clearing Fstart lets the next Touched replay the script.
		if (restart) Fstart = false;
	}
	public void Start(){
		message=GameObject.FindWithTag("message").GetComponent<Message>();
		picture=GameObject.FindWithTag("picture").GetComponent<Picture>();
		ev=eventsrc.text.Split('\n');
		maxline=ev.Length;
		for (int i=0;i<ev.Length;i++){
			string d=ev[i];
			labelIndex[d]=i;
		}
		if (autostart) Setup();
	}
	/// <summary>
	/// Stopping the running parse first makes a restart begin at the top. A first line like %1
	/// selects message set 1 and is skipped.
	/// </summary>
	public void Setup(){
		StopCoroutine("EventParse");
		Status.Feventwait=true;
		FhideMessage=false;
		line=0;
		if (ev[0].Contains("%")){
			message.currentSet=int.Parse(ev[0].Substring(1));
			line=1;
		}
		StartCoroutine("EventParse");
		Fstart=true;
		Fkeyskip=Input.GetButton("Jump");
	}
	public IEnumerator EventParse(){
		bool w=true;
		string t;
		string[] v;
		while (line<maxline){
			yield return null;
			t=ev[line++];
			if (t.Length==0) continue;
			if (t.Contains("#")){
				continue;
			}
			if (t.Contains("@")){
				continue;
			}
			// This is checked before the *clear test, which would also match *clearall.
			if (t.Contains("*clearall")){
				picture.ClearAll();
				continue;
			}
			if (t.Contains("*clear")){ // *clear,0
				v=t.Substring(1).Split(',');
				picture.Clear(int.Parse(v[1]));
				continue;
			}
			if (t.Contains("*hide")){ // *hide,0,1
				v=t.Substring(1).Split(',');
				picture.Hide(int.Parse(v[1]),float.Parse(v[2]));
				continue;
			}
			if (t.Contains("*show")){ // *show,0,1
				v=t.Substring(1).Split(',');
				picture.Show(int.Parse(v[1]),float.Parse(v[2]));
				continue;
			}
			// Other star lines are name,layer[,time]: *kuppa,2,0.5 loads kuppa on layer 2 and
			// fades it in over 0.5 s, and a missing time passes 0.
			if (t.IndexOf("*")==0){ // *kuppa
				v=t.Substring(1).Split(',');
				float time=0;
				if (v.Length>2) time=float.Parse(v[2]);
				picture.Load(v[0],int.Parse(v[1]),time);
				continue;
			}
			if (t.IndexOf("!")==0){
				Instantiate(eventObj[int.Parse(t.Substring(1))],transform.position,Quaternion.identity);
				continue;
			}
			FhideMessage=false;
			message.Setup(t);
			Fkeyup=false;
			while (true){//wait loop
				if (Fkeyup){
					Fkeyup=false;
					break;
				}
				if (Input.GetButtonUp("Fire2")){
					// w is always true, so each Fire2 release toggles hiding.
					FhideMessage^=w;
					message.Visible(!FhideMessage);
				}
				yield return null;
			}
		}//while
		message.Finish();
		Status.Feventwait=false;
	}
	public void Update(){
		skipwait-=Time.deltaTime;
		if (!FhideMessage){
			if (Input.GetButtonUp("Jump")){
				// If Jump was held at Setup, its first release is swallowed, so that press does
				// not skip the first message.
				if (Fkeyskip) Fkeyskip=false;
				else Fkeyup=true;
			}
			if (skipwait<0){
				if (Input.GetButton("Fire1")){
					Fkeyup=true;
					skipwait=0.1f;
				}
			}
		}
	}
}
