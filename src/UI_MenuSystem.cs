/*
 * init takes the UI camera from the parent system, puts this object on the MGUI layer, runs
 * base.init and fits the camera to MGUIScreenBase's height. It then creates the button prompts and
 * a quarter-black vignette, which is sized to the screen and starts hidden. The player roster is
 * created on the first InitialiseRoster call and only refreshed on later ones.
 */
using System.Collections;
using UnityEngine;

public class UI_MenuSystem : MGCoreSystem
{
	public static UI_MenuSystem instance;
	public static UIO_ButtonPrompts ButtonPrompts;

	private MGUIObject _vignette;

	public override void init()
	{
		instance = this;
		gameObject.layer = LayerMask.NameToLayer("MGUI");
		_uiCamera = _parentSystem.uiCam;
		_uiCameraTramsform = _uiCamera.transform;
		base.init();
		RecalculateScreenViewport();

		ButtonPrompts = createObj<UIO_ButtonPrompts>("ButtonPrompts");

		_vignette = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		_vignette.name = "Vignette";
		_vignette.setColor(new Color(0f, 0f, 0f, 0.25f));
		_vignette.z = 400f;
		sizeVignette();
		hideVignette();
	}

	// the menus run with the UI room; in game the room is the engine's
	public bool UIRoomExists
	{
		get { return AppMain.instance.currentState == MAINSTATE.menu; }
	}

	public void showVignette()
	{
		_vignette.gameObject.SetActive(true);
	}

	public void hideVignette()
	{
		_vignette.gameObject.SetActive(false);
	}

	private void sizeVignette()
	{
		_vignette.sx = MGUIScreenBase.width;
		_vignette.sy = MGUIScreenBase.height;
	}

	public IEnumerator RefreshVignetteRoutine()
	{
		// Resizes one frame later, so the vignette takes MGUIScreenBase's width and height as they
		// are after that frame's changes.
		yield return null;
		sizeVignette();
	}

	public void InitialiseRoster()
	{
		if (UIO_PlayerRoster.Instance == null)
		{
			createObj<UIO_PlayerRoster>("PlayerRoster");
		}
		else
		{
			UIO_PlayerRoster.Instance.RefreshRoster();
		}
	}

	public void ToggleUIPlayersVisible(bool visible)
	{
		if (UIO_PlayerRoster.Instance != null)
		{
			UIO_PlayerRoster.Instance.ToggleRosterVisible(visible);
		}
	}

	public void RecalculateScreenViewport()
	{
		MGUIScreenBase.calculateViewPortScale();
		// An orthographic size is half the visible height, so a height of 1080 shows exactly 1080
		// units from top to bottom.
		_uiCamera.orthographicSize = MGUIScreenBase.height * 0.5f;
	}

	public void ReloadCurrentUIScreen()
	{
		// Needs a current screen; after closeAllUIScreens the current screen is null and this call
		// throws.
		_currentScreen.openScreen();
	}

	public void closeAllUIScreens()
	{
		foreach (MGUIScreenBase screen in _uiScreens.Values)
		{
			if (screen.isOpen)
			{
				screen.closeScreen();
			}
		}
		_currentScreen = null;
	}
}
