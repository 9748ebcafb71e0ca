/*
 * Keeps ten stacked sprite layers under this object and loads named sprites from the atlases into
 * them, fading their alpha in or out with coroutines.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Picture : MonoBehaviour{
	public bool Fvisible=true;
	public bool Factive=true;
	public GameObject layerSrc;
	GameObject[] layer=new GameObject[10];
	exSprite[] exSp=new exSprite[10];
	public exAtlas[] atlas;
	public void Awake(){
		for (int i=0;i<10;i++){//設定
			layer[i]=(GameObject)Instantiate(layerSrc,Vector3.zero,Quaternion.identity);
			layer[i].transform.parent=transform;
			// Each higher index sits 10 units further along negative z.
			layer[i].transform.localPosition=new Vector3(0,0,i*-10);
		}
	}
	public void Update(){
	}
	public void Load(string name,int layerIndex,float t){
		exAtlas atlas=null;
		int aid=0;
		// Uses the first atlas that contains the name.
		foreach (var a in this.atlas) if (a.GetIndexByName(name)!=-1){
			atlas=a;
			aid=a.GetIndexByName(name);
			break;
		}
		exSprite esp=layer[layerIndex].GetComponent<exSprite>();
		Color col=esp.color;
		col.a=0;
		esp.color=col;
		esp.SetSprite(atlas,aid,false);
		// The sprite starts transparent. A negative t leaves it that way; otherwise Show fades it
		// in.
		if (t>=0) Show(layerIndex,t);
	}
	public void Show(int layerIndex,float t){
		// StartCoroutine by name takes one argument, so index and duration travel in a list and
		// are unboxed back, which needs exactly an int and a float.
		StartCoroutine("ShowC",new System.Collections.Generic.List<object>(){layerIndex,t});
	}
	public IEnumerator ShowC(System.Collections.Generic.List<object> val){
		var layerIndex=(int)val[0];
		var t=(float)val[1];
		exSprite exSP=layer[layerIndex].GetComponent<exSprite>();
		Color col=exSP.color;
		col.a=0.0f;
		exSP.color=col;
		// Alpha climbs by deltaTime/t each frame: a t of 2 gives 0.5 per second, about two seconds
		// to full.
		float dt=1.0f/t;
		float a=0;
		while (a<1.0f){
			a+=dt*Time.deltaTime;
			col=exSP.color;
			col.a=a;
			exSP.color=col;
			yield return null;
		}
	}
	public void Hide(int layerIndex,float t){
		StartCoroutine("HideC",new System.Collections.Generic.List<object>(){layerIndex,t});
	}
	public IEnumerator HideC(System.Collections.Generic.List<object> val){
		var layerIndex=(int)val[0];
		var t=(float)val[1];
		exSprite exSP=layer[layerIndex].GetComponent<exSprite>();
		Color col=exSP.color;
		col.a=1.0f;
		exSP.color=col;
		float dt=1.0f/t;
		float a=1.0f;
		while (a>0){
			a-=dt*Time.deltaTime;
			col=exSP.color;
			col.a=a;
			exSP.color=col;
			yield return null;
		}
	}
	public void Clear(int layerIndex){
		Load("clear",layerIndex,0);
	}
	public void ClearAll(){
		for (int i=0;i<10;i++) Load("clear",i,0);
	}
	public void FadeIn(int layerIndex,float duration){
		
	}
	public void FadeOut(int layerIndex,float duration){
		
	}
}
