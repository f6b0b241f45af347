/*
 * Ends play with either a game over or a win screen. Both clear PState.playing, which stops pause
 * input and health regeneration. Both also freeze time, hide the HUD and pause canvases, and free
 * the cursor. Game over also plays endClip once on the background source and stops the music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitGame : MonoBehaviour {
	public PlayerState PState; 
	public Canvas mainUI;
	public Canvas pauseMenu;
	public Canvas endMenu;
	public Canvas winMenu;
	public AudioSource backgroundSource;
	public AudioSource musicSource;

	public AudioClip endClip;

	public void GameOverMenu(){
		this.PState.playing = false;
		Time.timeScale = 0f;
		this.mainUI.gameObject.SetActive (false);
		this.pauseMenu.gameObject.SetActive (false);
		this.endMenu.gameObject.SetActive (true);
		
		Cursor.lockState = CursorLockMode.Confined;
		Cursor.visible = true;

		this.backgroundSource.clip = this.endClip;
		this.backgroundSource.Play ();
		this.backgroundSource.loop = false;
		this.musicSource.Stop ();
	}

	public void WinMenu(){
		this.PState.playing = false;
		Time.timeScale = 0f;		
		this.mainUI.gameObject.SetActive (false);
		this.pauseMenu.gameObject.SetActive (false);
		this.winMenu.gameObject.SetActive (true);
		
		Cursor.lockState = CursorLockMode.Confined;
		Cursor.visible = true;
	}
	
}
