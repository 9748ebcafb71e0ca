/*
 * Gallery thumbnail spawned and driven by message: Setup greys the sprite and, for a cleared
 * event, swaps in the image named for its slot, while StartActive and EndActive move the shared
 * cursor onto it and switch its tint between white and grey.
 */
using UnityEngine;

[System.Serializable]
public class ThumbObj : MonoBehaviour
{
	private exSprite exSP;
	
	public bool
		Favailable = true,	// イベント発火可能かどうか
		Factive =false;	// 選択中かどうか
	public string spriteName = "V00";
	
	public GameObject cursor;
	
	private string[] nameList = {
		"V01","V02","V03","V04","V05","V06","V07",
		"V08","V09","V10","V11","V12","V13","standGA"
	};

	public void Setup(int index)
	{
		// 白い矢印カーソルブロック
		cursor = GameObject.FindGameObjectWithTag("Player");
		exSP = GetComponent<exSprite>();
		exSP.color = Color.gray;

		// 該当のイベントが取得済みなら拡大画像に切り替え
		if(Status.eventCleared[index]){
			spriteName = nameList[index];
			exSP.SetSprite(exSP.atlas,exSP.atlas.GetIndexByName(spriteName),false);
			Favailable = true;
		}
	}
	
	public void StartActive()
	{
		cursor.transform.position = transform.position;
		if(Favailable){
			Factive = true;
			exSP.color=Color.white;
		}
	}
	
	public void EndActive()
	{
		Factive = false;
		exSP.color=Color.gray;
	}
}
