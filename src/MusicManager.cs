/*
 * Plays background music that follows the enemy AI's state. Each frame it fades the volume up
 * toward 1. When the AI state changes, it switches to a random clip from that state's pool. After
 * a clip ends it waits a random 10 to 30 seconds, then plays another clip from the current pool,
 * preferring one different from the last.
 */
using StateStuff;
using UnityEngine;

public class MusicManager : MonoBehaviour {
	public AudioSource musicSource;
	public AudioClip[] calmMusic;
	public AudioClip[] alertedMusic;
	public AudioClip[] enragedMusic;
	public AudioClip[] furiousMusic;
	public AI enemyAI;
	/// <summary>
	/// The state seen last frame, compared with enemyAI.currentState so each change is acted on
	/// once.
	/// </summary>
	public int oldState;
	/// <summary>
	/// Seconds left before the next clip; 0 means no wait is running.
	/// </summary>
	public float timer;
	/// <summary>
	/// Volume added per second during fade-in, e.g. 0.4 takes a switch from 0.2 to full volume in 2
	/// seconds.
	/// </summary>
	public float musicGain;
	
	void Start () {
		this.oldState = (int)State.CALM;
		// Each pool needs at least one clip, since Random.Range with ints excludes the upper bound
		// and an empty pool has nothing to index.
		this.musicSource.clip = this.calmMusic[Random.Range(0, calmMusic.Length)];
		this.musicSource.Play ();
		// Music starts silent and Update fades it in.
		this.musicSource.volume = 0f;
	}
	
	void Update () {
		// update volume
		if(this.musicSource.volume < 1f){
			float newVolume = this.musicSource.volume + (this.musicGain * Time.deltaTime);
			this.musicSource.volume = (newVolume >= 1f) ? 1f : newVolume;
		}
		
		// change music
		if(this.enemyAI.currentState != this.oldState){
			switch(this.enemyAI.currentState){
			case (int)State.CALM:
				// A state change restarts at 0.2 volume and cancels any pending wait.
				this.musicSource.volume = 0.2f;
				this.musicSource.clip = this.calmMusic[Random.Range(0, calmMusic.Length)];
				this.musicSource.Play ();
				this.timer = 0f;
				break;
			case (int)State.ALERTED:
				this.musicSource.volume = 0.2f;
				this.musicSource.clip = this.alertedMusic[Random.Range(0, alertedMusic.Length)];
				this.musicSource.Play ();
				this.timer = 0f;
				break;
			case (int)State.ENRAGED:
				this.musicSource.volume = 0.2f;
				this.musicSource.clip = this.enragedMusic[Random.Range(0, enragedMusic.Length)];
				this.musicSource.Play ();
				this.timer = 0f;
				break;
			case (int)State.FURIOUS:
				this.musicSource.volume = 0.2f;
				this.musicSource.clip = this.furiousMusic[Random.Range(0, furiousMusic.Length)];
				this.musicSource.Play ();
				this.timer = 0f;
				break;
			}
		}
		this.oldState = this.enemyAI.currentState;
		
		// timing
		if(this.timer > 0){
			float newTime = this.timer - Time.deltaTime;
			if(newTime <= 0f){
				AudioClip newClip = this.musicSource.clip;
				
				switch(this.oldState){
				case (int)State.CALM:
					newClip = this.calmMusic[Random.Range(0, calmMusic.Length)];
					// Redraws until the clip differs from the one just played; with a single clip
					// the loop is skipped and that clip repeats.
					while(calmMusic.Length > 1 && newClip == this.musicSource.clip){
						newClip = this.calmMusic[Random.Range(0, calmMusic.Length)];
					}
					break;
				case (int)State.ALERTED:
					newClip = this.alertedMusic[Random.Range(0, alertedMusic.Length)];
					while(alertedMusic.Length > 1 && newClip == this.musicSource.clip){
						newClip = this.alertedMusic[Random.Range(0, alertedMusic.Length)];
					}
					break;
				case (int)State.ENRAGED:
					newClip = this.enragedMusic[Random.Range(0, enragedMusic.Length)];
					while(enragedMusic.Length > 1 && newClip == this.musicSource.clip){
						newClip = this.enragedMusic[Random.Range(0, enragedMusic.Length)];
					}
					break;
				case (int)State.FURIOUS:
					newClip = this.furiousMusic[Random.Range(0, furiousMusic.Length)];
					while(furiousMusic.Length > 1 && newClip == this.musicSource.clip){
						newClip = this.furiousMusic[Random.Range(0, furiousMusic.Length)];
					}
					break;
				}
				
				this.musicSource.clip = newClip;
				this.musicSource.volume = 0f;
				this.musicSource.Play ();
			}
			this.timer = (newTime <= 0f) ? 0f : newTime;
		}
		// Random.value lies between 0 and 1, so the pause lasts 10 to 30 seconds.
		if(!musicSource.isPlaying && timer == 0f){
			this.timer = Random.value * 20f + 10f;
		}
	}
}
