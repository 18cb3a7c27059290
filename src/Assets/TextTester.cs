using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class TextTester : MonoBehaviour {

	public float waitTime;
	public AudioClip song;
	public AudioSource speaker;
	public GameObject text;


	// Use this for initialization
	public virtual void Start () {
		StartCoroutine(Stuff());
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public IEnumerator Stuff(){
		yield return new WaitForSeconds(waitTime);
		Instantiate(text);
		yield return null;
	}
}
