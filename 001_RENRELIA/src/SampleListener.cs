/*
 * A MonoBehaviour whose parameterless methods each log one line for a video or button event; Start
 * does nothing.
 */
using UnityEngine;

public class SampleListener:MonoBehaviour {
	void Start () {
	}

	void VideoPlayBackCompletedNormally() {
		Debug.Log("Video playback complete");
	}

	void VideoPlaybackEndedBySkipButton() {
		Debug.Log("Video playback ended by Skip Button");
	}

	void PlayButtonPushed() {
		Debug.Log("Play button pushed");
	}

	void PauseButtonPushed() {
		Debug.Log("Pause button pushed");
	}

	void StopButtonPushed() {
		Debug.Log("Stop button pushed");
	}
}
