/*
 * Tracks recording with flags and replays the end of the last play in slow motion. StartRecording
 * and StopRecording only toggle flags, while Playback puts every player's animator into playback
 * mode. The replay covers the last four seconds before the main player's recorder stop time,
 * clamped to its start time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReplayManager : SingletonScript<ReplayManager> {

    // Record the last play and then play back in a slow motion mode

    private bool isRecording = false;
    public bool IsRecording { get { return isRecording; } }
    
    private bool isRecordingAvailable = false;
    public bool IsRecordingAvailable { get { return isRecordingAvailable; } }

    private bool playingBack = false;
    public bool PlayingBack { get { return playingBack; } }

    public void StartRecording() {

        // Starting while already recording stops first, which marks a recording as available
        // before the new one begins.
        if (isRecording) {
            StopRecording();
        }

        isRecording = true;

    }

    public void StopRecording() {

        if (!isRecording) {
            return;
        }

        isRecording = false;
        isRecordingAvailable = true;

    }

    public Coroutine Playback() {
        return StartCoroutine(PlaybackHelper());
    }

    IEnumerator PlaybackHelper() {

        List<Player> players = PlayerManager.i.Players;

        playingBack = true;
        // With a recorder window of 10 to 16 seconds playback begins at 12; with 10 to 12 it is
        // clamped to 10.
        float time = PlayerManager.i.MainPlayer.playerAnimator.animator.recorderStopTime - 4f;
        if (time < PlayerManager.i.MainPlayer.playerAnimator.animator.recorderStartTime) {
            time = PlayerManager.i.MainPlayer.playerAnimator.animator.recorderStartTime;
        }

        foreach (Player player in players) {

            // First reset all the players
            player.playerAnimator.animator.StartPlayback();

        }

        while(time < PlayerManager.i.MainPlayer.playerAnimator.animator.recorderStopTime) {

            foreach (Player player in players) {
                player.playerAnimator.animator.playbackTime = time;
            }

            // Advancing at 0.3 of real time gives the slow motion: four seconds of recording take
            // about 13.3 seconds to play.
            time += Time.deltaTime * 0.3f;
            yield return null;

        }

        yield return new WaitForSeconds(0.05f);

        foreach (Player player in players) {
            player.playerAnimator.animator.StopPlayback();
        }

        playingBack = false;

    }

}
