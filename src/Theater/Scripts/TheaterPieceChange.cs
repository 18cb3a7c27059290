/*
 * Makes a theater piece clickable for customization. At Start it reduces the object's name to a
 * part index and caches three components from the object tagged Theater. In automatic mode a click
 * selects the part and changes it at once. Otherwise the first click selects the part and a second
 * click on the same part changes it. The automatic flag is static and shared by every instance.
 */
using UnityEngine;

[System.Serializable]
public class TheaterPieceChange : MonoBehaviour
{
    [HideInInspector]
    public TheaterCustomizeManager theaterCustomizeManager;
    [HideInInspector]
    public TheaterController theaterController;
    [HideInInspector]
    public TheaterManager theaterManager;
    [HideInInspector]
    public int thisPartNumber;
    [HideInInspector]
    public string theaterPart;
    /// <summary>
    /// Every instance's Start sets this to true, so the manual branch of Clicked runs only if some
    /// other code clears it.
    /// </summary>
    [System.NonSerialized]
    public static bool automatic;

    public virtual void Start() {
		// The original name is read first, because GetPartNumber renames the object; ChangePart
		// later receives this unrenamed name.
		theaterPart = transform.name;
		automatic = true;
		thisPartNumber = GetPartNumber(theaterPart);
        theaterCustomizeManager = (TheaterCustomizeManager)GameObject.FindGameObjectWithTag("Theater").GetComponent(typeof(TheaterCustomizeManager));
        theaterController = (TheaterController)GameObject.FindGameObjectWithTag("Theater").GetComponent(typeof(TheaterController));
        theaterManager = (TheaterManager)GameObject.FindGameObjectWithTag("Theater").GetComponent(typeof(TheaterManager));
    }

    public virtual void Clicked() {
		if(automatic) {
		    // A click is accepted only at Home or Front, and only while buttonCooldown is below
		    // zero.
		    if((TheaterController.currentState == TheaterStatus.Home || TheaterController.currentState == TheaterStatus.Front) && !(TheaterController.buttonCooldown >= 0)) {
		        theaterCustomizeManager.currentSelected = thisPartNumber;
		        TheaterController.customizing = true;
		        HighlightGlow.flash = true;
		    	theaterCustomizeManager.currentSelected = thisPartNumber;
				theaterManager.ChangePart(theaterPart, 1);
		    }
		}
		else {
			if(TheaterController.customizing) {
				// A second click on the selected part changes it again; a click on any other part
				// ends customizing without selecting that part.
				if(theaterCustomizeManager.currentSelected == thisPartNumber) {
					theaterManager.ChangePart(theaterPart, 1);
				}
				else {
					TheaterController.customizing = false;
				}
		    }
		    else {
		    	if((TheaterController.currentState == TheaterStatus.Home || TheaterController.currentState == TheaterStatus.Front) && !(TheaterController.buttonCooldown >= 0)) {
		            theaterCustomizeManager.currentSelected = thisPartNumber;
		            TheaterController.customizing = true;
		        }
		    }
		}
    }

    public virtual void Flash() {

	}

	/// <summary>
	/// The first substring match wins. Stage parts map to 0–6 and front-of-house parts map to 0–4,
	/// so an index is only meaningful within its group. For example, "Chairs_Left" is renamed
	/// "Chairs" and returns 6. An unmatched name keeps its name and returns 0.
	/// </summary>
	public virtual int GetPartNumber(string name) {
	    int checkPart;
        if(name.IndexOf("StageWall") >= 0) {
            this.name = "StageWall";
            checkPart = 0;
        }
        else if(name.IndexOf("StageFloor") >= 0) {
            this.name = "StageFloor";
            checkPart = 1;
        }
        else if(name.IndexOf("Ceiling") >= 0) {
            this.name = "Ceiling";
            checkPart = 2;
        }
        else if(name.IndexOf("TheaterWall") >= 0) {
            this.name = "TheaterWall";
            checkPart = 3;
        }
        else if(name.IndexOf("TheaterFloor") >= 0) {
            this.name = "TheaterFloor";
            checkPart = 4;
        }
        else if(name.IndexOf("Curtain") >= 0) {
            this.name = "Curtain";
            checkPart = 5;
        }
        else if(name.IndexOf("Chairs") >= 0) {
            this.name = "Chairs";
            checkPart = 6;
        }
        else if(name.IndexOf("FOHWall") >= 0) {
            this.name = "FOHWall";
            checkPart = 0;
        }
        else if(name.IndexOf("FOHFloor") >= 0) {
            this.name = "FOHFloor";
            checkPart = 1;
        }
        else if(name.IndexOf("FOHBooze") >= 0) {
            this.name = "FOHBooze";
            checkPart = 2;
        }
        else if(name.IndexOf("FOHTicketBooth") >= 0) {
            this.name = "FOHTicketBooth";
            checkPart = 3;
        }
        else if(name.IndexOf("FOHDesk") >= 0) {
            this.name = "FOHDesk";
            checkPart = 4;
        }
        else
            checkPart = 0;

        return checkPart;
    }
}
