/*
 * Handles player input shared by playable controllers: pause toggling, camera zoom and bird-view
 * switching, the ground cursor, and the pause menu with a return-to-title flow. Update drives
 * pause, camera and cursor; OnGUI draws either the menu or the current dialog while paused;
 * choosing yes in the dialog sets abortBattle, which hides the GUI, and starts a fade before
 * leaving the battle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayableController : GameControllerBase
{
	const float FADE_TIME = 0.2f;

	public GUISkin menuSkin;

	public Vector3 cursorPos
	{
		get;
		private set;
	}

	static readonly Plane GROUND_PLANE = new Plane(Vector3.up, Vector3.zero);

	/// <summary>
	/// The BirdView button always toggles; otherwise scrolling in leaves bird view, and scrolling
	/// out at maximum distance enters it.
	/// </summary>
	bool needToChangeCameraMode(float wheelDist, float cameraDistance)
	{
		if (Input.GetButtonDown("BirdView"))
		{
			return true;
		}

		if (gameManager.mainCamera.isBirdViewMode)
		{
			if (wheelDist > 0)
			{
				return true;
			}
		}
		else
		{
			if (wheelDist < 0)
			{
				if (cameraDistance >= gameManager.mainCamera.maxDistance)
				{
					return true;
				}
			}
		}
		return false;
	}

	bool abortBattle;
	protected bool pause
	{
		get;
		private set;
	}
	float lastTimeScale;

	/// <summary>
	/// Time scale is only frozen offline, and the previous scale is saved so unpausing restores it
	/// rather than forcing 1.
	/// </summary>
	void Pause()
	{
		this.pause = !this.pause;
		this.dialogFunc = null;
		if (Network.peerType == NetworkPeerType.Disconnected)
		{
			if (this.pause)
			{
				this.lastTimeScale = Time.timeScale;
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = this.lastTimeScale;
			}
		}
	}

	bool isFocused = true;
	void OnApplicationFocus(bool focus)
	{
		isFocused = focus;
	}

	protected virtual void Update()
	{
		if (!this.gameManager.isPlayingCutin)
		{
			if (Input.GetButtonDown("Menu"))
			{
				Pause();
			}
			else if (!isFocused)
			{
				// Losing focus auto-pauses only offline and when the saved setting asks for it.
				if (!pause)
				{
					if(Network.peerType == NetworkPeerType.Disconnected)
					{
						if(SaveData.PauseWhenLostFocus)
						{
							Pause();
						}
					}
				}
			}
		}
		if(pause)
		{
			return;
		}

		// Zoom buttons override the wheel with a rate of 2 per second; a positive value shrinks
		// camera distance.
		var wheelDist = Input.GetAxis("Mouse ScrollWheel") * 2;
		if (Input.GetButton("Zoom In"))
		{
			wheelDist = 2 * Time.deltaTime;
		}
		if (Input.GetButton("Zoom Out"))
		{
			wheelDist = -2 * Time.deltaTime;
		}

		var cameraDistance = gameManager.mainCamera.distance;
		if (needToChangeCameraMode(wheelDist, cameraDistance))
		{
			//カメラの操作モードを変更
			gameManager.mainCamera.isBirdViewMode = !gameManager.mainCamera.isBirdViewMode;
		}
		else
		{
			if (wheelDist != 0)
			{
				gameManager.mainCamera.distance -= wheelDist * gameManager.mainCamera.speed;
			}
		}

		float distance;
		var aray = gameManager.mainCamera.camera.ScreenPointToRay(Input.mousePosition);
		// The cursor is where the mouse ray meets the y = 0 plane, clamped to ±fieldSize.x on x
		// and ±fieldSize.y on z.
		if (GROUND_PLANE.Raycast(aray, out distance))
		{
			var pos = aray.GetPoint(distance);
			pos.x = Mathf.Clamp(pos.x, -gameManager.fieldSize.x, gameManager.fieldSize.x);
			pos.z = Mathf.Clamp(pos.z, -gameManager.fieldSize.y, gameManager.fieldSize.y);
			cursorPos = pos;
		}
	}

	void OnGUI()
	{
		if(pause && !abortBattle)
		{
			if(menuSkin)
			{
				GUI.skin = menuSkin;
			}

			if(dialogFunc != null)
			{
				// A zero width marks an unsized window, so it is centered once at 40% by 10% of
				// the screen.
				if(this.dialogWndRect.width == 0)
				{
					var width = Screen.width * 0.4f;
					var height = Screen.height * 0.1f;
					this.dialogWndRect = new Rect((Screen.width - width) / 2f, (Screen.height - height) / 2f, width, height);
				}
				this.dialogWndRect = GUILayout.Window(1, this.dialogWndRect, dialogFunc, "確認");
				// GUILayout.Window can change the height, so the window is re-centered vertically
				// each frame.
				dialogWndRect.y = (Screen.height - dialogWndRect.height) / 2f;
			}
			else
			{
				if(this.pauseMenuRect.width == 0)
				{
					var width = Screen.width * 0.2f;
					var height = Screen.height * 0.1f;
					this.pauseMenuRect = new Rect((Screen.width - width) / 2f, (Screen.height - height) / 2f, width, height);
				}
			    this.pauseMenuRect = GUILayout.Window(0, this.pauseMenuRect, this.PauseMenuWindow, "メニュー");
				pauseMenuRect.y = (Screen.height - pauseMenuRect.height) / 2f;
			}
		}
	}

	Rect pauseMenuRect;
	Rect dialogWndRect;
	GUI.WindowFunction dialogFunc;
	void PauseMenuWindow(int id)
	{
		if(GUILayout.Button("バトルを再開"))
		{
			Pause();
		}

		if(GUILayout.Button("タイトルへ戻る"))
		{
			this.dialogFunc = new GUI.WindowFunction(BackToTitleDialog);
		}
	}

	void BackToTitleDialog(int id)
	{
		GUILayout.BeginHorizontal("box");
		GUILayout.Label("ゲームを中断しタイトルに戻りますか？\n今プレイ中のゲームの内容は保存されません。");
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		if(GUILayout.Button("はい"))
		{
			abortBattle = true;
			ChapterSelectTask.ClearTransitMode();

			StartCoroutine(AbortBattle());
		}
		if(GUILayout.Button("いいえ"))
		{
		    this.dialogFunc = null;
		}
		GUILayout.EndHorizontal();
	}

	IEnumerator AbortBattle()
	{
		FadeManager.Fade(Color.black, FADE_TIME);
		// Real time is measured because the pause may have set the time scale to 0.
		var startTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup - startTime < FADE_TIME)
		{
			yield return null;
		}

		Time.timeScale = 1;

		var netman = UnityEngine.Object.FindObjectOfType(typeof(NetworkManager)) as NetworkManager;
		if(netman)
		{
			// Online, only disconnects; offline it loads TitleMenu directly.
			Network.Disconnect();
		}
		else
		{
			Application.LoadLevel("TitleMenu");
		}
	}
}
