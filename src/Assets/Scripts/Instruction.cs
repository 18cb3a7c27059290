/*
 * Displays the current instruction text on a set of TextMesh children, then grows and removes
 * itself. Start positions the object, reads the text from either the MicroTester's game or
 * GameManager, copies it to every child and starts MoveTo. Update rewrites the text each frame so
 * it is blanked while Master.paused is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Instruction: MonoBehaviour {
	public string text;
	public float origin;
	public float target;
	public TextMesh[] children;
	public AudioClip drum;
	public void  Start (){
		var i = 0;
		var position = transform.position;
		position.y = 0f;
		transform.position = position;
		position = transform.position;
		position.x = 0.2f;
		transform.position = position;
		// In the MicroTester scene the text comes from the MicroGameManager on the tester's game
		// object; elsewhere from GameManager.instructionText.
		if (Application.loadedLevelName == "MicroTester")		text = ((GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester)) as MicroTester).game.GetComponent(typeof(MicroGameManager)) as MicroGameManager).instruction;
		else 		text = GameManager.instructionText;
		for (i = 0; i < children.Length; i++) {
																												(children[i].GetComponent(typeof(TextMesh)) as TextMesh).text = text;
		}
		// Outside MicroTester, children needs at least seven entries: elements 5 and 6 take world
		// palette colors 0 and 1, with alpha forced to 1.
		if (Application.loadedLevelName != "MicroTester") {
			(children[5].transform.GetComponent(typeof(Renderer)) as Renderer).material.SetColor("_Color", new Color(Master.currentWorld.basic.colors[0].r, Master.currentWorld.basic.colors[0].g, Master.currentWorld.basic.colors[0].b, 1f));
			(children[6].transform.GetComponent(typeof(Renderer)) as Renderer).material.SetColor("_Color", new Color(Master.currentWorld.basic.colors[1].r, Master.currentWorld.basic.colors[1].g, Master.currentWorld.basic.colors[1].b, 1f));
		}
																												StartCoroutine(MoveTo());
	}
	
	public void  Update (){
		for (var i = 0; i < children.Length; i++) {
			if (Master.paused)			(children[i].GetComponent(typeof(TextMesh)) as TextMesh).text = string.Empty;
			else 			(children[i].GetComponent(typeof(TextMesh)) as TextMesh).text = text;
		}
	}
	
	public IEnumerator  MoveTo (){
		var length = 1.1f;
		var numberOfIncreases = 2;
		var lengthOfIncrease = length / 2;
		var amountOfIncrease = 1.3f;
																												StartCoroutine((GetComponent(typeof(ObjectShake)) as ObjectShake).InstructionShake(length));
		// The shake lasts the full 1.1 s. After 0.55 s the scale is multiplied by 1.3 twice, 0.275
		// s apart, ending at 1.69 times the start scale, and the object is destroyed at 1.1 s.
		yield return new WaitForSeconds(length - lengthOfIncrease);
		for (var i = 0; i < numberOfIncreases; i += 1) {
			transform.localScale = transform.localScale * amountOfIncrease;
			yield return new WaitForSeconds(lengthOfIncrease / numberOfIncreases);
		}
		Destroy(gameObject);
		yield return null;
	}
	
	public void  MoveBack (){
	}
}
