using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShowLightManager : MonoBehaviour {
	public SpriteRenderer[] lights;
	public float[] times;	//When to go to the next light. For example if they go on at 0s, 5s, 9s, it will go 0 -> 1 -> 2 -> 3
	[HideInInspector] public int active;	//Which one is currently active
	[HideInInspector] public float speed;	//Speed at which lights move down and up

	public void Start () {
		active = 0;
		speed = 0.4f;
		StartCoroutine(Timer());
	}

	public void Update () {
		//Take the final active selected and put it at full alpha, all others to blank.
		//Transition
		for(var i=0; i<lights.Length; i++) {
			if(active == i && Master.allowShow) {
				var alpha = Mathf.MoveTowards(lights[i].color.a, 1, Time.deltaTime * speed);
				var color = lights[i].color;
				color.a = alpha;
				lights[i].color = color;
			}
			else {
				var alpha2 = Mathf.MoveTowards(lights[i].color.a, 0, Time.deltaTime * speed);
				var color2 = lights[i].color;
				color2.a = alpha2;
				lights[i].color = color2;
			}
		}
	}

	public IEnumerator Timer() {
		for(var i=0; i<times.Length; i++) {
			while(ShowManager.currentMusicLocation < times[i])
				yield return null;
			active++;
		}
	}
}
