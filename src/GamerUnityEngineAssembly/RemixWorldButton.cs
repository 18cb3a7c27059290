/*
 * Selectable world tile for the remix screen. Start finds its world in Master.worlds by matching
 * worldNameVar against worldVar, copies that world's games and boss game, and restores the stored
 * selection. Clicked toggles and saves the selection, and Update redraws from selected.
 * RemixManager.Load later reads games, bossGame and selected from each tile.
 */
using UnityEngine;

[System.Serializable]
public class RemixWorldButton : MonoBehaviour {
	[HideInInspector]
	public World[] allWorlds;
	[HideInInspector]
	public World thisWorld;
	public string worldVar;
	[HideInInspector]
	public GameObject[] games;
	[HideInInspector]
	public GameObject bossGame;
	[HideInInspector]
	public bool selected;
	public Sprite upSprite;
	public Sprite downSprite;
	public GameObject icon;
	
	public virtual void  Start (){
		icon = transform.Find("Icon").gameObject;
		allWorlds = Camera.main.GetComponent<Master>().worlds;
		for (var i = 0; i < System.Linq.Enumerable.Count(allWorlds); i++){
			// If several worlds share the name, the last match wins.
			if (allWorlds[i].basic.worldNameVar == worldVar){
				games = allWorlds[i].basic.games;
				bossGame = allWorlds[i].basic.bossGame;
			}
		}
		
		// The tile is removed unless the key worldVar + BeatEndPlayed holds 1.
		if (PlayerPrefs.GetInt(worldVar + "BeatEndPlayed") != 1){
			Destroy(gameObject);
		}
		
		// A world with no games is moved far off screen (y 1000, z -100) rather than destroyed.
		if (games.Length <= 0){
			var position = transform.position;
			position.z = -100;
			transform.position = position;
			var position2 = transform.position;
			position2.y = 1000;
			transform.position = position2;
		}
		
		if (PlayerPrefs.HasKey(worldVar + "RemixIsSelected") && PlayerPrefs.GetInt(worldVar + "RemixIsSelected") == 1){
			selected = true;
		}
		else{
			PlayerPrefs.SetInt(worldVar + "RemixIsSelected", 0);
			selected = false;
		}
	}
	
	public virtual void  Update (){
		if (selected){
			GetComponent<SpriteRenderer>().sprite = downSprite;
			var position = icon.transform.localPosition;
			position.y = -0.01f;
			icon.transform.localPosition = position;
			var position2 = icon.transform.localPosition;
			position2.x = -0.01f;
			icon.transform.localPosition = position2;
			icon.GetComponent<SpriteRenderer>().color = Color.gray;
		}
		else{
			GetComponent<SpriteRenderer>().sprite = upSprite;
			var position = icon.transform.localPosition;
			position.y = 0;
			icon.transform.localPosition = position;
			var position2 = icon.transform.localPosition;
			position2.x = 0;
			icon.transform.localPosition = position2;
			icon.GetComponent<SpriteRenderer>().color = Color.white;
		}
	}
	
	public virtual void  Clicked (){
		// The tile toggles only on step 1 and only for worlds with games, and the choice is saved
		// per world under worldVar + RemixIsSelected.
		if (games.Length > 0 && RemixManager.step == 1){
			selected = !selected;
			if (selected){
				PlayerPrefs.SetInt(worldVar + "RemixIsSelected", 1);
			}
			else{
				PlayerPrefs.SetInt(worldVar + "RemixIsSelected", 0);
			}
		}
	}

}
