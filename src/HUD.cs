using UnityEngine;

[System.Serializable]
public class HUD : MonoBehaviour {
	public GameObject gamelogicobject;
	public GUITexture pausegradient;
	public bool ispaused = false;
	public bool isinmenu = false;
	public virtual void Start () {
	}
	
	public virtual void Update () {
		// Looks up the game logic component every frame, so gamelogicobject must carry a
		// gamelogicscript or the reads below throw.
		var gamelogic = (gamelogicscript)gamelogicobject.GetComponent(typeof(gamelogicscript));
		// Copying the flags back each frame lets changes made elsewhere, such as the menu button
		// below, reach this HUD.
		ispaused = gamelogic.paused;
		isinmenu = gamelogic.inmenu;
		
		// Pausing is ignored while the menu is open.
		if (Input.GetButtonDown("Pause") && !isinmenu) switchpause();
		
		// An x inset of zero covers the screen, and an x of minus one screen width slides the
		// texture a full screen to the left.
		if (!gamelogic.inmenu) guiTexture.pixelInset = new Rect(0, -Screen.height, Screen.width, Screen.height); else guiTexture.pixelInset = new Rect(-Screen.width, -Screen.height, Screen.width, Screen.height);
		
		if (gamelogic.paused) pausegradient.pixelInset = new Rect(0, -Screen.height, Screen.width, Screen.height); else pausegradient.pixelInset = new Rect(-Screen.width, -Screen.height, Screen.width, Screen.height);
	}

	public virtual void OnGUI () {
		var gamelogic = (gamelogicscript)gamelogicobject.GetComponent(typeof(gamelogicscript));

		// Update sets ispaused before OnGUI runs, so the buttons show in the frame of the pause.
		if (ispaused) {
			// With width 150, x = width/2 - 75 centres each button; on an 800-pixel-tall screen
			// this one starts at y = 225.
			if (GUI.Button(new Rect(Screen.width/2-75, Screen.height * 3 / 8 - 75, 150, 100), "Return to game")) {
				switchpause();
			}
			if (GUI.Button(new Rect(Screen.width/2-75, Screen.height * 5 / 8 - 75, 150, 100), "Return to menu")) {
				gamelogic.inmenu = true;
				gamelogic.paused = false;
				// The block objects are destroyed before resetmap runs.
				if (gamelogic.currentcontrollingblock) Destroy(gamelogic.currentcontrollingblock);
				if (gamelogic.currentpreviewblock) Destroy(gamelogic.currentpreviewblock);
				if (gamelogic.swapblockpreviewobject) Destroy(gamelogic.swapblockpreviewobject);
				if (gamelogic.nextblockpreviewobject) Destroy(gamelogic.nextblockpreviewobject);
				gamelogic.resetmap();
			}
		}
	}
	
	
	public virtual void switchpause () {
		var gamelogic = (gamelogicscript)gamelogicobject.GetComponent(typeof(gamelogicscript));
		// Flips the local flag first, then pushes it to gamelogic, so the next Update reads the
		// same value back.
		ispaused = !ispaused;
		gamelogic.paused = ispaused;
	}
	
	public virtual void openmenu () {
		var gamelogic = (gamelogicscript)gamelogicobject.GetComponent(typeof(gamelogicscript));
		isinmenu = !isinmenu;
		gamelogic.inmenu = isinmenu;
	}
	public virtual void Main () {
	}
}
