/*
 * Builds a customisable theater from seven part categories (stage wall, stage floor, ceiling,
 * theater wall, theater floor, curtain, chairs). Each category is a prefab array set in the
 * Inspector, and its selected index and per-prefab unlock flags are stored in PlayerPrefs. Start
 * builds the static availability tables, instantiates the stored choice for every category under
 * theaterHolder and starts the DisplayNumber coroutine. ChangePart and ChangePartSpecific write a
 * new index and call Refresh, which wraps the index, swaps the instance and steps past locked
 * prefabs. Refresh also sets the shared counter and timer that DisplayNumber uses to slide two
 * labels into view.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TheaterManager:MonoBehaviour
{
 /// <summary>
 /// Parent of every instantiated part; the localPosition values in Start and Refresh are relative
 /// to this object.
 /// </summary>
 public GameObject theaterHolder;
 /// <summary>
 /// The live instances now in the scene, one per category; Refresh destroys and replaces only the
 /// one for the part it is given.
 /// </summary>
 [HideInInspector]
 public GameObject currentStageWall;
 [HideInInspector]
 public GameObject currentStageFloor;
 [HideInInspector]
 public GameObject currentCeiling;
 [HideInInspector]
 public GameObject currentTheaterWall;
 [HideInInspector]
 public GameObject currentTheaterFloor;
 [HideInInspector]
 public GameObject currentCurtain;
 [HideInInspector]
 public GameObject currentChairs;
 /// <summary>
 /// Prefab lists whose indices are the stored selections; UpdateAvailability and LockAllOptions
 /// index entries up to 2, so each needs at least three entries, and each prefab needs a
 /// VariablePrefix component.
 /// </summary>
 public GameObject[] stageWall;
 public GameObject[] stageFloor;
 public GameObject[] ceiling;
 public GameObject[] theaterWall;
 public GameObject[] theaterFloor;
 public GameObject[] curtain;
 public GameObject[] chairs;
 /// <summary>
 /// Unlock flags per prefab index, rebuilt by UpdateAvailability; being static, they are shared by
 /// every TheaterManager and are not saved with the component.
 /// </summary>
 [System.NonSerialized]
 public static bool[] stageWallAvailability;
 [System.NonSerialized]
 public static bool[] stageFloorAvailability;
 [System.NonSerialized]
 public static bool[] ceilingAvailability;
 [System.NonSerialized]
 public static bool[] theaterWallAvailability;
 [System.NonSerialized]
 public static bool[] theaterFloorAvailability;
 [System.NonSerialized]
 public static bool[] curtainAvailability;
 [System.NonSerialized]
 public static bool[] chairsAvailability;
 /// <summary>
 /// Count of unlocked prefabs per category; Refresh shows it as the total in the "n/total" label.
 /// </summary>
 [System.NonSerialized]
 public static int stageWallAvailabilityNumber;
 [System.NonSerialized]
 public static int stageFloorAvailabilityNumber;
 [System.NonSerialized]
 public static int ceilingAvailabilityNumber;
 [System.NonSerialized]
 public static int theaterWallAvailabilityNumber;
 [System.NonSerialized]
 public static int theaterFloorAvailabilityNumber;
 [System.NonSerialized]
 public static int curtainAvailabilityNumber;
 [System.NonSerialized]
 public static int chairsAvailabilityNumber;
 /// <summary>
 /// Values shown as "thisObject/totalObject" by DisplayNumber; Refresh sets them to the chosen
 /// prefab's position among the unlocked ones and the unlocked count.
 /// </summary>
 [System.NonSerialized]
 public static int thisObject;
 [System.NonSerialized]
 public static int totalObject;
 /// <summary>
 /// Seconds left for the labels to stay lowered; Refresh sets it to 1.5 and DisplayNumber counts it
 /// down each frame.
 /// </summary>
 [System.NonSerialized]
 public static float displayCounter;
 /// <summary>
 /// Both labels show the same text; display2 is used without a null check whenever display1 is set,
 /// so both must be assigned together.
 /// </summary>
 public TextMesh display1;
 public TextMesh display2;
 /// <summary>
 /// Y targets for the labels: they slide toward the bottom height while the counter is positive and
 /// toward the top height otherwise; only the aspect-ratio branches in Start set them.
 /// </summary>
 [System.NonSerialized]
 public static float displayTopHeight1;
 [System.NonSerialized]
 public static float displayBottomHeight1;
 [System.NonSerialized]
 public static float displayTopHeight2;
 [System.NonSerialized]
 public static float displayBottomHeight2;
 public virtual void  Start ()
 {
// Builds the availability tables first, because the list numbers and counts they write are what
// Refresh later displays.
UpdateAvailability();
// When everything is unlocked, the PlayerPrefs flags change, so the tables must be rebuilt a
// second time to match.
if (Master.unlockAll)
{
UnlockAllOptions();
UpdateAvailability();
}
// Resets the shared counters so the label starts at "0/0" and is not lowered until the first
// Refresh.
thisObject=0;
totalObject=0;
displayCounter=0;
// Places the labels for the device's aspect ratio; an unmatched ratio or a missing display1 leaves
// the positions unchanged and the static heights at their previous values, 0 at first.
if (Master.device=="16:9" && display1!=null)
{
Vector3 position1=display1.transform.position;
position1.x=14.7f;
display1.transform.position=position1;
displayTopHeight1=11;
displayBottomHeight1=7;
Vector3 position2=display2.transform.position;
position2.x=8.8f;
display2.transform.position=position2;
displayTopHeight2=19;
displayBottomHeight2=14.4f;
}
else if (Master.device=="4:3" && display1!=null)
{
Vector3 position1=display1.transform.position;
position1.x=14.5f;
display1.transform.position=position1;
displayTopHeight1=14;
displayBottomHeight1=10;
Vector3 position2=display2.transform.position;
position2.x=10.5f;
display2.transform.position=position2;
displayTopHeight2=18;
displayBottomHeight2=13.6f;
}
else if (Master.device=="3:2" && display1!=null)
{
Vector3 position1=display1.transform.position;
position1.x=13.5f;
display1.transform.position=position1;
displayTopHeight1=13;
displayBottomHeight1=9;
Vector3 position2=display2.transform.position;
position2.x=9.5f;
display2.transform.position=position2;
displayTopHeight2=18;
displayBottomHeight2=12.6f;
}
else if (Master.device=="8:5" && display1!=null)
{
Vector3 position1=display1.transform.position;
position1.x=12.5f;
display1.transform.position=position1;
displayTopHeight1=12;
displayBottomHeight1=8;
Vector3 position2=display2.transform.position;
position2.x=8.5f;
display2.transform.position=position2;
displayTopHeight2=18;
displayBottomHeight2=12.6f;
}
else if (Master.device=="5:3" && display1!=null)
{
Vector3 position1=display1.transform.position;
position1.x=12.5f;
display1.transform.position=position1;
displayTopHeight1=12;
displayBottomHeight1=8;
Vector3 position2=display2.transform.position;
position2.x=8.5f;
display2.transform.position=position2;
displayTopHeight2=18;
displayBottomHeight2=12.6f;
}
// Unlike Refresh, this neither wraps the index nor skips locked prefabs, so the stored selections
// must already be in range; a missing key reads as 0.
currentStageWall=(GameObject)Instantiate(stageWall[PlayerPrefs.GetInt("StageWallSelection")]);
currentStageFloor=(GameObject)Instantiate(stageFloor[PlayerPrefs.GetInt("StageFloorSelection")]);
currentCeiling=(GameObject)Instantiate(ceiling[PlayerPrefs.GetInt("CeilingSelection")]);
currentTheaterWall=(GameObject)Instantiate(theaterWall[PlayerPrefs.GetInt("TheaterWallSelection")]);
currentTheaterFloor=(GameObject)Instantiate(theaterFloor[PlayerPrefs.GetInt("TheaterFloorSelection")]);
currentCurtain=(GameObject)Instantiate(curtain[PlayerPrefs.GetInt("CurtainSelection")]);
currentChairs=(GameObject)Instantiate(chairs[PlayerPrefs.GetInt("ChairsSelection")]);
// Parenting must come before setting localPosition, since the offsets are meant to be relative to
// theaterHolder.
currentStageWall.transform.parent=theaterHolder.transform;
currentStageFloor.transform.parent=theaterHolder.transform;
currentCeiling.transform.parent=theaterHolder.transform;
currentTheaterWall.transform.parent=theaterHolder.transform;
currentTheaterFloor.transform.parent=theaterHolder.transform;
currentCurtain.transform.parent=theaterHolder.transform;
currentChairs.transform.parent=theaterHolder.transform;
// Instances are renamed to the category name, dropping Unity's "(Clone)" suffix.
currentStageWall.transform.name="StageWall";
currentStageFloor.transform.name="StageFloor";
currentCeiling.transform.name="Ceiling";
currentTheaterWall.transform.name="TheaterWall";
currentTheaterFloor.transform.name="TheaterFloor";
currentCurtain.transform.name="Curtain";
currentChairs.transform.name="Chairs";
// The wall, ceiling and curtain layers share height 3.3 and the floors and chairs share -15.9,
// while z separates the depth layers 13, 8 and 7.
currentStageWall.transform.localPosition=new Vector3(-3.3f,3.3f,13);
currentStageFloor.transform.localPosition=new Vector3(-3.3f,-15.9f,13);
currentCeiling.transform.localPosition=new Vector3(-1.8f,3.3f,8);
currentTheaterWall.transform.localPosition=new Vector3(-1.8f,3.3f,8);
currentTheaterFloor.transform.localPosition=new Vector3(-1.8f,-15.9f,8);
currentCurtain.transform.localPosition=new Vector3(-3.3f,3.3f,7);
currentChairs.transform.localPosition=new Vector3(-3.3f,-15.9f,7);
// Runs once per Start and continues until display1 is destroyed.
StartCoroutine(DisplayNumber());
}

 public virtual IEnumerator DisplayNumber ()
 {
// Ends the loop once display1 is destroyed, because a destroyed Unity object compares equal to
// null.
while (display1!=null)
{
// The counter keeps decreasing below zero; only its sign matters. For example, after Refresh sets
// 1.5, the labels head down for about 1.5 seconds and then return to the top.
displayCounter-=Time.deltaTime;
// The text is rewritten every frame, so any change Refresh makes to thisObject or totalObject
// shows on the next frame.
display1.text=thisObject+"/"+totalObject;
display2.text=thisObject+"/"+totalObject;
if (displayCounter>0)
{
Vector3 position1=display1.transform.position;
// Moves at 10 units per second and stops exactly on the target; for example, from 11 to 7 takes
// 0.4 seconds.
position1.y=Mathf.MoveTowards(display1.transform.position.y,displayBottomHeight1,Time.deltaTime*10);
display1.transform.position=position1;
Vector3 position2=display2.transform.position;
position2.y=Mathf.MoveTowards(display2.transform.position.y,displayBottomHeight2,Time.deltaTime*10);
display2.transform.position=position2;
}
else
{
// With the counter at zero or below, both labels slide back to their top heights at the same
// speed.
Vector3 position1=display1.transform.position;
position1.y=Mathf.MoveTowards(display1.transform.position.y,displayTopHeight1,Time.deltaTime*10);
display1.transform.position=position1;
Vector3 position2=display2.transform.position;
position2.y=Mathf.MoveTowards(display2.transform.position.y,displayTopHeight2,Time.deltaTime*10);
display2.transform.position=position2;
}
// Yields for one frame, so each pass of the loop uses that frame's deltaTime.
yield return null;
}
 }

 /// <summary>
 /// Jumps straight to index change, then refreshes with a step of +1, so a locked or out-of-range
 /// choice moves forward to the next usable prefab.
 /// </summary>
 public virtual void  ChangePartSpecific (string part, int change)
 {
switch (part)
{
case "StageWall":
PlayerPrefs.SetInt("StageWallSelection",change);
Debug.Log(PlayerPrefs.GetInt("StageWallSelection"));
break;
case "StageFloor":
PlayerPrefs.SetInt("StageFloorSelection",change);
break;
case "Ceiling":
PlayerPrefs.SetInt("CeilingSelection",change);
break;
case "TheaterWall":
PlayerPrefs.SetInt("TheaterWallSelection",change);
break;
case "TheaterFloor":
PlayerPrefs.SetInt("TheaterFloorSelection",change);
break;
case "Curtain":
PlayerPrefs.SetInt("CurtainSelection",change);
break;
case "Chairs":
PlayerPrefs.SetInt("ChairsSelection",change);
break;
default:
break;
}
// Runs even for an unknown part name; Refresh then changes no instance but still restarts the
// label timer.
Refresh(part);
 }

 /// <summary>
 /// Moves the stored selection by change (for example -1 or +1) relative to its current value, then
 /// refreshes using the same step so locked prefabs are skipped in that direction.
 /// </summary>
 public virtual void  ChangePart (string part, int change)
 {
switch (part)
{
case "StageWall":
PlayerPrefs.SetInt("StageWallSelection",PlayerPrefs.GetInt("StageWallSelection") + change);
break;
case "StageFloor":
PlayerPrefs.SetInt("StageFloorSelection",PlayerPrefs.GetInt("StageFloorSelection") + change);
break;
case "Ceiling":
PlayerPrefs.SetInt("CeilingSelection",PlayerPrefs.GetInt("CeilingSelection") + change);
break;
case "TheaterWall":
PlayerPrefs.SetInt("TheaterWallSelection",PlayerPrefs.GetInt("TheaterWallSelection") + change);
break;
case "TheaterFloor":
PlayerPrefs.SetInt("TheaterFloorSelection",PlayerPrefs.GetInt("TheaterFloorSelection") + change);
break;
case "Curtain":
PlayerPrefs.SetInt("CurtainSelection",PlayerPrefs.GetInt("CurtainSelection") + change);
break;
case "Chairs":
PlayerPrefs.SetInt("ChairsSelection",PlayerPrefs.GetInt("ChairsSelection") + change);
break;
default:
break;
}
// Refresh may call back into ChangePart, so the two methods recurse until an unlocked prefab is
// reached.
Refresh(part,change);
 }

 /// <summary>
 /// Refresh with a default forward step, used when no direction is known.
 /// </summary>
 public virtual void  Refresh (string part)
 {
Refresh(part,1);
 }

 /// <summary>
 /// Replaces one part's instance with the prefab at its stored index, wrapping the index and
 /// stepping past locked prefabs; every case follows the same steps.
 /// </summary>
 public virtual void  Refresh (string part, int change)
 {
switch (part)
{
case "StageWall":
// The old instance is removed before the replacement is created, so a category never holds two
// live instances under theaterHolder.
Destroy(currentStageWall);
// Wraps without a modulo. An index past the end becomes 0 and a negative one becomes the last
// index; for example, with 5 prefabs, 5 becomes 0 and -1 becomes 4.
if (PlayerPrefs.GetInt("StageWallSelection")>=stageWall.Length)
{
PlayerPrefs.SetInt("StageWallSelection",0);
}
else if (PlayerPrefs.GetInt("StageWallSelection")<0)
{
PlayerPrefs.SetInt("StageWallSelection",stageWall.Length-1);
}
// The prefab is instantiated before the lock check. If it is locked, the ChangePart call below
// destroys this copy and creates the next one.
currentStageWall=(GameObject)Instantiate(stageWall[PlayerPrefs.GetInt("StageWallSelection")]);
currentStageWall.transform.parent=theaterHolder.transform;
currentStageWall.transform.localPosition=new Vector3(-3.3f,3.3f,13);
currentStageWall.transform.name="StageWall";
// Stepping continues in the same direction until an unlocked index is found; UpdateAvailability
// always unlocks index 0, so a wrap reaches one.
if (stageWallAvailability[PlayerPrefs.GetInt("StageWallSelection")]==false)
{
ChangePart("StageWall",change);
}
// Read after any recursive stepping, so it uses the final stored index. With flags
// [true,false,true,true] the list numbers are 1,-,2,3, and index 2 shows "2/3".
thisObject=((VariablePrefix)stageWall[PlayerPrefs.GetInt("StageWallSelection")].GetComponent(typeof(VariablePrefix))).thisObjectListNumber;
// Each case sets the shared counter from its own category, so the label shows the part that was
// changed most recently.
totalObject=stageWallAvailabilityNumber;
break;
// Same steps as the stage wall case, using the stage floor list, key and position.
case "StageFloor":
Destroy(currentStageFloor);
if (PlayerPrefs.GetInt("StageFloorSelection")>=stageFloor.Length)
{
PlayerPrefs.SetInt("StageFloorSelection",0);
}
else if (PlayerPrefs.GetInt("StageFloorSelection")<0)
{
PlayerPrefs.SetInt("StageFloorSelection",stageFloor.Length-1);
}
currentStageFloor=(GameObject)Instantiate(stageFloor[PlayerPrefs.GetInt("StageFloorSelection")]);
currentStageFloor.transform.parent=theaterHolder.transform;
currentStageFloor.transform.localPosition=new Vector3(-3.3f,-15.9f,13);
currentStageFloor.transform.name="StageFloor";
if (stageFloorAvailability[PlayerPrefs.GetInt("StageFloorSelection")]==false)
{
ChangePart("StageFloor",change);
}
thisObject=((VariablePrefix)stageFloor[PlayerPrefs.GetInt("StageFloorSelection")].GetComponent(typeof(VariablePrefix))).thisObjectListNumber;
totalObject=stageFloorAvailabilityNumber;
break;
// Same steps for the ceiling; it uses the same local position as the theater wall.
case "Ceiling":
Destroy(currentCeiling);
if (PlayerPrefs.GetInt("CeilingSelection")>=ceiling.Length)
{
PlayerPrefs.SetInt("CeilingSelection",0);
}
else if (PlayerPrefs.GetInt("CeilingSelection")<0)
{
PlayerPrefs.SetInt("CeilingSelection",ceiling.Length-1);
}
currentCeiling=(GameObject)Instantiate(ceiling[PlayerPrefs.GetInt("CeilingSelection")]);
currentCeiling.transform.parent=theaterHolder.transform;
currentCeiling.transform.localPosition=new Vector3(-1.8f,3.3f,8);
currentCeiling.transform.name="Ceiling";
if (ceilingAvailability[PlayerPrefs.GetInt("CeilingSelection")]==false)
{
ChangePart("Ceiling",change);
}
thisObject=((VariablePrefix)ceiling[PlayerPrefs.GetInt("CeilingSelection")].GetComponent(typeof(VariablePrefix))).thisObjectListNumber;
totalObject=ceilingAvailabilityNumber;
break;
// Same steps for the theater wall.
case "TheaterWall":
Destroy(currentTheaterWall);
if (PlayerPrefs.GetInt("TheaterWallSelection")>=theaterWall.Length)
{
PlayerPrefs.SetInt("TheaterWallSelection",0);
}
else if (PlayerPrefs.GetInt("TheaterWallSelection")<0)
{
PlayerPrefs.SetInt("TheaterWallSelection",theaterWall.Length-1);
}
currentTheaterWall=(GameObject)Instantiate(theaterWall[PlayerPrefs.GetInt("TheaterWallSelection")]);
currentTheaterWall.transform.parent=theaterHolder.transform;
currentTheaterWall.transform.localPosition=new Vector3(-1.8f,3.3f,8);
currentTheaterWall.transform.name="TheaterWall";
if (theaterWallAvailability[PlayerPrefs.GetInt("TheaterWallSelection")]==false)
{
ChangePart("TheaterWall",change);
}
thisObject=((VariablePrefix)theaterWall[PlayerPrefs.GetInt("TheaterWallSelection")].GetComponent(typeof(VariablePrefix))).thisObjectListNumber;
totalObject=theaterWallAvailabilityNumber;
break;
// Same steps for the theater floor.
case "TheaterFloor":
Destroy(currentTheaterFloor);
if (PlayerPrefs.GetInt("TheaterFloorSelection")>=theaterFloor.Length)
{
PlayerPrefs.SetInt("TheaterFloorSelection",0);
}
else if (PlayerPrefs.GetInt("TheaterFloorSelection")<0)
{
PlayerPrefs.SetInt("TheaterFloorSelection",theaterFloor.Length-1);
}
currentTheaterFloor=(GameObject)Instantiate(theaterFloor[PlayerPrefs.GetInt("TheaterFloorSelection")]);
currentTheaterFloor.transform.parent=theaterHolder.transform;
currentTheaterFloor.transform.localPosition=new Vector3(-1.8f,-15.9f,8);
currentTheaterFloor.transform.name="TheaterFloor";
if (theaterFloorAvailability[PlayerPrefs.GetInt("TheaterFloorSelection")]==false)
{
ChangePart("TheaterFloor",change);
}
thisObject=((VariablePrefix)theaterFloor[PlayerPrefs.GetInt("TheaterFloorSelection")].GetComponent(typeof(VariablePrefix))).thisObjectListNumber;
totalObject=theaterFloorAvailabilityNumber;
break;
// Same steps for the curtain.
case "Curtain":
Destroy(currentCurtain);
if (PlayerPrefs.GetInt("CurtainSelection")>=curtain.Length)
{
PlayerPrefs.SetInt("CurtainSelection",0);
}
else if (PlayerPrefs.GetInt("CurtainSelection")<0)
{
PlayerPrefs.SetInt("CurtainSelection",curtain.Length-1);
}
currentCurtain=(GameObject)Instantiate(curtain[PlayerPrefs.GetInt("CurtainSelection")]);
currentCurtain.transform.parent=theaterHolder.transform;
currentCurtain.transform.localPosition=new Vector3(-3.3f,3.3f,7);
currentCurtain.transform.name="Curtain";
if (curtainAvailability[PlayerPrefs.GetInt("CurtainSelection")]==false)
{
ChangePart("Curtain",change);
}
thisObject=((VariablePrefix)curtain[PlayerPrefs.GetInt("CurtainSelection")].GetComponent(typeof(VariablePrefix))).thisObjectListNumber;
totalObject=curtainAvailabilityNumber;
break;
// Same steps for the chairs.
case "Chairs":
Destroy(currentChairs);
if (PlayerPrefs.GetInt("ChairsSelection")>=chairs.Length)
{
PlayerPrefs.SetInt("ChairsSelection",0);
}
else if (PlayerPrefs.GetInt("ChairsSelection")<0)
{
PlayerPrefs.SetInt("ChairsSelection",chairs.Length-1);
}
currentChairs=(GameObject)Instantiate(chairs[PlayerPrefs.GetInt("ChairsSelection")]);
currentChairs.transform.parent=theaterHolder.transform;
currentChairs.transform.localPosition=new Vector3(-3.3f,-15.9f,7);
currentChairs.transform.name="Chairs";
if (chairsAvailability[PlayerPrefs.GetInt("ChairsSelection")]==false)
{
ChangePart("Chairs",change);
}
thisObject=((VariablePrefix)chairs[PlayerPrefs.GetInt("ChairsSelection")].GetComponent(typeof(VariablePrefix))).thisObjectListNumber;
totalObject=chairsAvailabilityNumber;
break;
default:
break;
}
// Raising the timer makes DisplayNumber lower the labels for 1.5 seconds after any refresh, even
// when no case matched.
displayCounter=1.5f;
 }

 /// <summary>
 /// Rebuilds every category's unlock flags and counts from PlayerPrefs and numbers the unlocked
 /// prefabs 1, 2, 3 and so on in list order; it writes into the prefab components themselves.
 /// </summary>
 public virtual void  UpdateAvailability ()
 {
stageWallAvailabilityNumber=0;
stageFloorAvailabilityNumber=0;
ceilingAvailabilityNumber=0;
theaterWallAvailabilityNumber=0;
theaterFloorAvailabilityNumber=0;
curtainAvailabilityNumber=0;
chairsAvailabilityNumber=0;
// Arrays are one slot longer than the prefab lists; the loops below fill only indices below each
// list's Length.
stageWallAvailability=new bool[stageWall.Length + 1];
stageFloorAvailability=new bool[stageFloor.Length + 1];
ceilingAvailability=new bool[ceiling.Length + 1];
theaterWallAvailability=new bool[theaterWall.Length + 1];
theaterFloorAvailability=new bool[theaterFloor.Length + 1];
curtainAvailability=new bool[curtain.Length + 1];
chairsAvailability=new bool[chairs.Length + 1];
// Always marks entries 0 and 2 of each category unlocked before reading, so every category keeps
// at least those two; key format is "Category:prefabName".
PlayerPrefs.SetInt("StageWall:"+stageWall[0].name,1);
PlayerPrefs.SetInt("StageFloor:"+stageFloor[0].name,1);
PlayerPrefs.SetInt("Ceiling:"+ceiling[0].name,1);
PlayerPrefs.SetInt("TheaterWall:"+theaterWall[0].name,1);
PlayerPrefs.SetInt("TheaterFloor:"+theaterFloor[0].name,1);
PlayerPrefs.SetInt("Curtain:"+curtain[0].name,1);
PlayerPrefs.SetInt("Chairs:"+chairs[0].name,1);
PlayerPrefs.SetInt("StageWall:"+stageWall[2].name,1);
PlayerPrefs.SetInt("StageFloor:"+stageFloor[2].name,1);
PlayerPrefs.SetInt("Ceiling:"+ceiling[2].name,1);
PlayerPrefs.SetInt("TheaterWall:"+theaterWall[2].name,1);
PlayerPrefs.SetInt("TheaterFloor:"+theaterFloor[2].name,1);
PlayerPrefs.SetInt("Curtain:"+curtain[2].name,1);
PlayerPrefs.SetInt("Chairs:"+chairs[2].name,1);
// A missing key reads as 0 and counts as locked, so each prefab stays locked until its key is set
// to a nonzero value.
for(int i=0 ; i<stageWall.Length; i++){
if (PlayerPrefs.GetInt("StageWall:"+stageWall[i].transform.name)==0)
{
stageWallAvailability[i]=false;
}
else
{
// Skipping locked prefabs keeps the list numbers contiguous, so the highest number equals the
// unlocked count.
stageWallAvailability[i]=true;
stageWallAvailabilityNumber+=1;
((VariablePrefix)stageWall[i].GetComponent(typeof(VariablePrefix))).thisObjectListNumber=stageWallAvailabilityNumber;
}
}

for(int i=0 ; i<stageFloor.Length; i++){
if (PlayerPrefs.GetInt("StageFloor:"+stageFloor[i].transform.name)==0)
{
stageFloorAvailability[i]=false;
}
else
{
stageFloorAvailability[i]=true;
stageFloorAvailabilityNumber+=1;
((VariablePrefix)stageFloor[i].GetComponent(typeof(VariablePrefix))).thisObjectListNumber=stageFloorAvailabilityNumber;
}
}

for(int i=0 ; i<ceiling.Length; i++){
if (PlayerPrefs.GetInt("Ceiling:"+ceiling[i].transform.name)==0)
{
ceilingAvailability[i]=false;
}
else
{
ceilingAvailability[i]=true;
ceilingAvailabilityNumber+=1;
((VariablePrefix)ceiling[i].GetComponent(typeof(VariablePrefix))).thisObjectListNumber=ceilingAvailabilityNumber;
}
}

for(int i=0 ; i<theaterWall.Length; i++){
if (PlayerPrefs.GetInt("TheaterWall:"+theaterWall[i].transform.name)==0)
{
theaterWallAvailability[i]=false;
}
else
{
theaterWallAvailability[i]=true;
theaterWallAvailabilityNumber+=1;
((VariablePrefix)theaterWall[i].GetComponent(typeof(VariablePrefix))).thisObjectListNumber=theaterWallAvailabilityNumber;
}
}

for(int i=0 ; i<theaterFloor.Length; i++){
if (PlayerPrefs.GetInt("TheaterFloor:"+theaterFloor[i].transform.name)==0)
{
theaterFloorAvailability[i]=false;
}
else
{
theaterFloorAvailability[i]=true;
theaterFloorAvailabilityNumber+=1;
((VariablePrefix)theaterFloor[i].GetComponent(typeof(VariablePrefix))).thisObjectListNumber=theaterFloorAvailabilityNumber;
}
}

for(int i=0 ; i<curtain.Length; i++){
if (PlayerPrefs.GetInt("Curtain:"+curtain[i].transform.name)==0)
{
curtainAvailability[i]=false;
}
else
{
curtainAvailability[i]=true;
curtainAvailabilityNumber+=1;
((VariablePrefix)curtain[i].GetComponent(typeof(VariablePrefix))).thisObjectListNumber=curtainAvailabilityNumber;
}
}

for(int i=0 ; i<chairs.Length; i++){
if (PlayerPrefs.GetInt("Chairs:"+chairs[i].transform.name)==0)
{
chairsAvailability[i]=false;
}
else
{
chairsAvailability[i]=true;
chairsAvailabilityNumber+=1;
((VariablePrefix)chairs[i].GetComponent(typeof(VariablePrefix))).thisObjectListNumber=chairsAvailabilityNumber;
}
}
 }

 /// <summary>
 /// Only writes PlayerPrefs flags; UpdateAvailability must run afterwards for the tables and counts
 /// to change, as Start does.
 /// </summary>
 public virtual void  UnlockAllOptions ()
 {
foreach (GameObject option in stageWall)
{
PlayerPrefs.SetInt("StageWall:"+option.transform.name,1);
}
foreach (GameObject option in stageFloor)
{
PlayerPrefs.SetInt("StageFloor:"+option.transform.name,1);
}
foreach (GameObject option in ceiling)
{
PlayerPrefs.SetInt("Ceiling:"+option.transform.name,1);
}
foreach (GameObject option in theaterWall)
{
PlayerPrefs.SetInt("TheaterWall:"+option.transform.name,1);
}
foreach (GameObject option in theaterFloor)
{
PlayerPrefs.SetInt("TheaterFloor:"+option.transform.name,1);
}
foreach (GameObject option in curtain)
{
PlayerPrefs.SetInt("Curtain:"+option.transform.name,1);
}
foreach (GameObject option in chairs)
{
PlayerPrefs.SetInt("Chairs:"+option.transform.name,1);
}
 }

 /// <summary>
 /// Locks every prefab, then reunlocks entries 0, 1 and 2 of each category; like UnlockAllOptions,
 /// it leaves the static tables unchanged until UpdateAvailability runs again.
 /// </summary>
 public virtual void  LockAllOptions ()
 {
foreach (GameObject option in stageWall)
{
PlayerPrefs.SetInt("StageWall:"+option.transform.name,0);
}
foreach (GameObject option in stageFloor)
{
PlayerPrefs.SetInt("StageFloor:"+option.transform.name,0);
}
foreach (GameObject option in ceiling)
{
PlayerPrefs.SetInt("Ceiling:"+option.transform.name,0);
}
foreach (GameObject option in theaterWall)
{
PlayerPrefs.SetInt("TheaterWall:"+option.transform.name,0);
}
foreach (GameObject option in theaterFloor)
{
PlayerPrefs.SetInt("TheaterFloor:"+option.transform.name,0);
}
foreach (GameObject option in curtain)
{
PlayerPrefs.SetInt("Curtain:"+option.transform.name,0);
}
foreach (GameObject option in chairs)
{
PlayerPrefs.SetInt("Chairs:"+option.transform.name,0);
}
// These keys are rewritten after the loops above have set them to 0, so the final value for
// entries 0 to 2 is 1.
PlayerPrefs.SetInt("StageWall:"+stageWall[0].name,1);
PlayerPrefs.SetInt("StageFloor:"+stageFloor[0].name,1);
PlayerPrefs.SetInt("Ceiling:"+ceiling[0].name,1);
PlayerPrefs.SetInt("TheaterWall:"+theaterWall[0].name,1);
PlayerPrefs.SetInt("TheaterFloor:"+theaterFloor[0].name,1);
PlayerPrefs.SetInt("Curtain:"+curtain[0].name,1);
PlayerPrefs.SetInt("Chairs:"+chairs[0].name,1);
PlayerPrefs.SetInt("StageWall:"+stageWall[1].name,1);
PlayerPrefs.SetInt("StageFloor:"+stageFloor[1].name,1);
PlayerPrefs.SetInt("Ceiling:"+ceiling[1].name,1);
PlayerPrefs.SetInt("TheaterWall:"+theaterWall[1].name,1);
PlayerPrefs.SetInt("TheaterFloor:"+theaterFloor[1].name,1);
PlayerPrefs.SetInt("Curtain:"+curtain[1].name,1);
PlayerPrefs.SetInt("Chairs:"+chairs[1].name,1);
PlayerPrefs.SetInt("StageWall:"+stageWall[2].name,1);
PlayerPrefs.SetInt("StageFloor:"+stageFloor[2].name,1);
PlayerPrefs.SetInt("Ceiling:"+ceiling[2].name,1);
PlayerPrefs.SetInt("TheaterWall:"+theaterWall[2].name,1);
PlayerPrefs.SetInt("TheaterFloor:"+theaterFloor[2].name,1);
PlayerPrefs.SetInt("Curtain:"+curtain[2].name,1);
PlayerPrefs.SetInt("Chairs:"+chairs[2].name,1);
 }
}
