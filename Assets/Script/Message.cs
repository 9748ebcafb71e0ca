/*
 * Shows event text in one of two text-and-frame pairs picked by currentSet, wrapping it to that
 * set's lineWidth before display.
 */
using UnityEngine;

[System.Serializable]
public class Message : MonoBehaviour{
	public bool Fvisible=false;
	public bool Factive=false;
	public GameObject[] mesobj;
	GUIText[] gtext=new GUIText[2];
	public GameObject[] mesframeobj;
	public int[] lineWidth={21,30};
	string kinsoku="。、？！ー」";
	float frame_y;
	public int currentSet;
	public void Start(){
		gtext[1]=mesobj[1].GetComponent<GUIText>();
		gtext[0]=mesobj[0].GetComponent<GUIText>();
		gtext[0].enabled=false;
		mesframeobj[0].renderer.enabled=false;
		gtext[1].enabled=false;
		mesframeobj[1].renderer.enabled=false;
	}
	public void Visible(bool flag){
		gtext[currentSet].enabled=flag;
		mesframeobj[currentSet].renderer.enabled=flag;
	}
	public void Finish(){
		gtext[currentSet].text=string.Empty;
		gtext[currentSet].enabled=false;
		mesframeobj[currentSet].renderer.enabled=false;
	}
	public void Setup(string e){
		Fvisible=true;
		Factive=true;
		Visible(Fvisible);
		gtext[currentSet].text=MessageParse(e);
	}
	public string MessageParse(string t){
		int width=0;
		int p=0;
		char c;
		string _t=string.Empty;
		// Turns each literal backslash-n into a real newline, repeating until nothing changes.
		while (true){
			_t=t;
			t=t.Replace("\\n","\n");
			if (t==_t) break;
		}
		string o=string.Empty;
		// okidashi is set when the text starts with 「. Later lines then get a one-column indent: a
		// full-width space after an explicit newline, two spaces after a wrap.
		bool okidashi=t.IndexOf("「")==0 ;
		while (true){
			if (p>=t.Length) break;
			c=t[p];
			o+=c;
			if (c=='\n'){
				width=0;
				if (okidashi){
					width=1;
					o+="　";
					p++;
					continue;
				}
			}
			width++;
			p++;
			// With set 0, after 21 characters any following characters listed in kinsoku are
			// pulled onto this line before the break.
			if (width>=lineWidth[currentSet]){
				while (true){
					if (p>=t.Length) break;
					c=t[p];
					if (kinsoku.Contains(string.Empty+c)){
						width++;
						p++;
						o+=c;
					}else{
						break;
					}
				}
				o+="\n";
				width=0;
				if (okidashi){
					width=1;
					o+="  ";
				}
			}
		}
		return o;
	}
}
