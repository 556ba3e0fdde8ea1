/*
 * Runs the game's menu screen. Each frame Update reads the inmenu flag from the gamelogicscript on
 * gamelogicobject and moves the HUD text, the planes and the camera between their gameplay and
 * menu placements. OnGUI draws the mode, Controls and Quit buttons on the main menu, the music
 * toggle in every state, and a return button in the controls submenu. Choosing a mode clears
 * inmenu, resets and unpauses the game and sets currentmode, and Update follows the new state on
 * the next frame. The incontrolsmenu flag switches between the two menu views and moves
 * controlstext between two x positions.
 */
using System;
using UnityEngine;

[Serializable]
public class menulogicscript : MonoBehaviour
{
	public GameObject gamelogicobject;

	public Transform hudtext;

	public Transform planes;

	public GUIText explaintext;

	public Transform maincamera;

	public Texture2D volumeontexture;

	public Texture2D volumeofftexture;

	/// <summary>
	/// Flipped by the volume button, and audiomanager.mute is then set to its opposite.
	/// </summary>
	public bool musicon = true;

	public AudioSource audiomanager;

	/// <summary>
	/// While true, the main-menu buttons are hidden and only the music toggle and the return button
	/// are drawn.
	/// </summary>
	public bool incontrolsmenu;

	public GameObject controlstext;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		gamelogicscript gamelogic = (gamelogicscript)gamelogicobject.GetComponent(typeof(gamelogicscript));
		Vector3 position;
		// In gameplay the HUD text and the planes go to fixed positions, and the camera is left
		// free.
		if (!gamelogic.inmenu)
		{
			// Transform.position returns a Vector3 struct copy, so each axis is read, changed and
			// written back.
			position = hudtext.position;
			position.x = 0.76f;
			hudtext.position = position;
			position = hudtext.position;
			position.y = 0.31f;
			hudtext.position = position;
			position = hudtext.position;
			position.z = 0.5f;
			hudtext.position = position;

			position = planes.position;
			position.x = 5.46f;
			planes.position = position;
			position = planes.position;
			position.y = 18.49f;
			planes.position = position;
			position = planes.position;
			position.z = 5.57f;
			planes.position = position;
		}
		else
		{
			position = hudtext.position;
			position.x = -1f;
			hudtext.position = position;
			position = hudtext.position;
			position.y = -1f;
			hudtext.position = position;
			position = hudtext.position;
			position.z = -1f;
			hudtext.position = position;

			// In the menu the planes keep x and y but move to z 500, and the camera gets a fixed
			// position and rotation.
			position = planes.position;
			position.x = 5.46f;
			planes.position = position;
			position = planes.position;
			position.y = 18.49f;
			planes.position = position;
			position = planes.position;
			position.z = 500f;
			planes.position = position;

			position = maincamera.position;
			position.x = -82.1883f;
			maincamera.position = position;
			position = maincamera.position;
			position.y = 64.4127f;
			maincamera.position = position;
			position = maincamera.position;
			position.z = -39.2697f;
			maincamera.position = position;

			position = maincamera.eulerAngles;
			position.x = 17.98f;
			maincamera.eulerAngles = position;
			position = maincamera.eulerAngles;
			position.y = 85.40958f;
			maincamera.eulerAngles = position;
			position = maincamera.eulerAngles;
			position.z = 0f;
			maincamera.eulerAngles = position;
		}
	}

	public virtual void OnGUI()
	{
		Transform controlstransform = (Transform)controlstext.GetComponent(typeof(Transform));
		gamelogicscript gamelogic = (gamelogicscript)gamelogicobject.GetComponent(typeof(gamelogicscript));
		float screenwidth = Screen.width;
		// A width under 100 falls back to 768, which makes the scale factor 1 and the buttons 150
		// wide.
		if (screenwidth < 100)
		{
			screenwidth = 768;
		}
		if (gamelogic.inmenu && !incontrolsmenu)
		{
			// Width scales as 150 * screenwidth / 768, so 1536 gives 300 and 768 gives 150. Height
			// stays 100. The x position centres the button on 3/8 of the screen.
			Rect easybutton = new Rect(Screen.width * 3 / 8 - 150 / (768 / screenwidth) / 2, Screen.height / 2 - 150 / (768 / screenwidth) / 2, 150 / (768 / screenwidth), 100);
			// Same size as the easy button, centred on 5/8 of the screen width.
			Rect hardbutton = new Rect(Screen.width * 5 / 8 - 150 / (768 / screenwidth) / 2, Screen.height / 2 - 150 / (768 / screenwidth) / 2, 150 / (768 / screenwidth), 100);
			Vector3 mousePosition = Input.mousePosition;
			if (GUI.Button(easybutton, "Easy Mode"))
			{
				gamelogic.inmenu = false;
				gamelogic.resetgame();
				gamelogic.paused = false;
				gamelogic.currentmode = "easy";
			}
			if (GUI.Button(hardbutton, "Hard Mode"))
			{
				gamelogic.inmenu = false;
				gamelogic.resetgame();
				gamelogic.paused = false;
				gamelogic.currentmode = "hard";
			}
			// Controls and Quit use the same scaled size, placed around 9/10 of the screen height.
			if (GUI.Button(new Rect(Screen.width * 3 / 8 - 150 / (768 / screenwidth) / 2, Screen.height * 9 / 10 - 150 / (768 / screenwidth) / 2, 150 / (768 / screenwidth), 100), "Controls"))
			{
				incontrolsmenu = true;
			}
			if (GUI.Button(new Rect(Screen.width * 5 / 8 - 150 / (768 / screenwidth) / 2, Screen.height * 9 / 10 - 150 / (768 / screenwidth) / 2, 150 / (768 / screenwidth), 100), "Quit"))
			{
				Application.Quit();
			}
			// Input.mousePosition counts y from the bottom, while GUI rects count from the top;
			// the mouse y is lowered by 50 before the hit tests.
			mousePosition.y -= 50f;
			string hovermode = "none";
			if (easybutton.Contains(mousePosition))
			{
				hovermode = "easy";
			}
			if (hardbutton.Contains(mousePosition))
			{
				hovermode = "hard";
			}
			if (hovermode == "easy")
			{
				explaintext.text = "Clear lines like 2D Tetris!";
			}
			else if (hovermode == "hard")
			{
				explaintext.text = "Clear whole squares for extra difficulty";
			}
			else
			{
				explaintext.text = string.Empty;
			}
			// After a mode button is clicked, inmenu is already false in this same pass, so the
			// hover text is cleared at once.
			if (!gamelogic.inmenu)
			{
				explaintext.text = string.Empty;
			}
			// controlstext is parked at x -6 on the main menu and moved to x 0.5 in the controls
			// submenu.
			Vector3 position = controlstransform.position;
			position.x = -6f;
			controlstransform.position = position;
			position = controlstransform.position;
			position.y = 0.7f;
			controlstransform.position = position;
		}
		Texture2D volumetexture = (!musicon) ? volumeofftexture : volumeontexture;
		// The music button shows the chosen texture, drawn in the bottom-left 30x30 corner in every
		// state.
		if (GUI.Button(new Rect(0, Screen.height - 30, 30, 30), volumetexture))
		{
			musicon = !musicon;
			audiomanager.mute = !musicon;
		}
		if (incontrolsmenu)
		{
			explaintext.text = string.Empty;
			Vector3 position = controlstransform.position;
			position.x = 0.5f;
			controlstransform.position = position;
			position = controlstransform.position;
			position.y = 0.7f;
			controlstransform.position = position;
			// This button is not scaled: it is always 150 by 100, centred on 6/7 of the width,
			// with its top at a third of the height.
			if (GUI.Button(new Rect(Screen.width * 6 / 7 - 75, Screen.height * 1 / 3, 150, 100), "Return to menu"))
			{
				incontrolsmenu = false;
			}
		}
	}
}
