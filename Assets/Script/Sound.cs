/*
 * Creates one AudioSource per sound-effect and music clip and looks them up by clip name. Effects
 * play from Update, and music starts after a delay through coroutines. currentBGM is static, so
 * every Sound instance shares it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Sound : MonoBehaviour{
	public GameObject soundObject;
	public AudioClip[] seTable;
	public AudioClip[] bgmTable;
	Hashtable seIndex=new Hashtable();
	AudioSource[] seAudioSourceTable;
	bool[] Fse;
	float[] seWait;
	Hashtable bgmIndex=new Hashtable();
	AudioSource[] bgmAudioSourceTable;
	static int currentBGM=-1;
	int seSize;
	public void Awake(){
		int size=seTable.Length;
		seAudioSourceTable=new AudioSource[size];
		Fse=new bool[size];
		seWait=new float[size];
		for (int i=0;i<size;i++){//設定
			GameObject go=(GameObject)Instantiate(soundObject,transform.position,Quaternion.identity);
			AudioSource au=go.GetComponent<AudioSource>();
			au.clip=seTable[i];
			seAudioSourceTable[i]=au;
			seIndex[seTable[i].name]=i;
			seWait[i]=0;
			Fse[i]=false;
		}
		// seTable is cleared below, so its length is kept here for Update.
		seSize=seTable.Length;
		seTable=null;
		int max=bgmTable.Length;
		bgmAudioSourceTable=new AudioSource[max];
		for (int i=0;i<max;i++){//設定
			GameObject go=(GameObject)Instantiate(soundObject,transform.position,Quaternion.identity);
			AudioSource au=go.GetComponent<AudioSource>();
			au.clip=bgmTable[i];
			au.loop=true;
			bgmAudioSourceTable[i]=au;
			bgmIndex[bgmTable[i].name]=i;
		}
		bgmTable=null;
	}
	public void PlaySE(string name){
		// Only flags the effect; an unknown name makes the unboxing of null throw.
		Fse[(int)seIndex[name]]=true;
	}
	public IEnumerator _PlayBGM(string name,float d){
		yield return new WaitForSeconds(d);
		int idx=(int)bgmIndex[name];
		// Asking for the track already playing leaves it running.
		if (currentBGM!=idx){
			if (currentBGM>=0) bgmAudioSourceTable[currentBGM].Stop();
			currentBGM=idx;
			bgmAudioSourceTable[idx].Play();
		}
	}
	public void PlayBGM(string name,float d){
		StartCoroutine(_PlayBGM(name,d));
	}
	public IEnumerator _PlayBGMwithIntro(string intro,string name,float d){
		yield return new WaitForSeconds(d);
		if (currentBGM>=0) bgmAudioSourceTable[currentBGM].Stop();
		int idx=(int)bgmIndex[intro];
		bgmAudioSourceTable[idx].loop=false;
		bgmAudioSourceTable[idx].Play();
		AudioClip introClip=bgmAudioSourceTable[idx].clip;
		idx=(int)bgmIndex[name];
		currentBGM=idx;
		AudioSource aus=bgmAudioSourceTable[idx];
		// The loop is scheduled to begin after the intro's sample count: 44100 Hz times 2 s gives
		// 88200.
		aus.Play((ulong)(introClip.frequency*introClip.length));
	}
	public void PlayBGMwithIntro(string intro,string name,float d){
		StartCoroutine(_PlayBGMwithIntro(intro,name,d));
	}
		
	public IEnumerator _StopBGM(float d){
		yield return new WaitForSeconds(d);
		if (currentBGM>=0) bgmAudioSourceTable[currentBGM].Stop();
		currentBGM=-1;
	}
	public void StopBGM(float d){
		StartCoroutine(_StopBGM(d));
	}
	public void Update(){
		float dt=Time.deltaTime;
		for (int d=0,max=seSize;d<max;d++){
			seWait[d]+=dt;
			if (Fse[d]){
				// Requests within 0.0625 s of the last play stay flagged and merge into one play
				// once the gap passes.
				if (seWait[d]>0.0625f){
					seAudioSourceTable[d].Play();
					seWait[d]=0;
					Fse[d]=false;
				}
				
			}
		}
	}
}
