/*
 * Runs the shootout mode. Start collects the court's hotspot positions sorted by name, and NewGame
 * resets the clock and dunk power and starts NewGameHelper, which waits for the game to begin
 * before starting the rack loop. Each rack cycle picks a spot in the local player's range, fills
 * that rack and gives it to the main player, and tells the other side over the network in
 * multiplayer. One hotspot is kept at the spot until the rack is empty and no ball is held.
 * ShowOpponentSpot mirrors the opponent's rack, and Reset or EndGame stop the loop and clear the
 * court.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootoutGameManager : SingletonScript<ShootoutGameManager> {

    public Hotspot[] hotspotPrefabs;
    
    private int ballsPerRack = 3;

    int opponentSpot = 0;

    /// <summary>
    /// Filled in Start in name order; the same spotNum indexes both this list and
    /// BallRacks.i.aroundTheWorldRacks.
    /// </summary>
    List<Vector3> hotspotsList = new List<Vector3>();

    void OnEnable() {
        Player.dunkPowerFullEvent += dunkPowerFullEvent;
        CourtManager.gameClockExpiredEvent += gameClockExpiredEvent;
        TitleManager.titleLaunchedEvent += titleLaunchedEvent;
    }

    void OnDisable() {
        Player.dunkPowerFullEvent -= dunkPowerFullEvent;
        CourtManager.gameClockExpiredEvent -= gameClockExpiredEvent;
        TitleManager.titleLaunchedEvent -= titleLaunchedEvent;
    }

    void Start() {

        Transform aroundTheWorldHotspotsParent = Court.current != null ? Court.current.Location ("Around The World Hotspots") : null;

        List<Transform> aroundTheWorldHotspots = new List<Transform>();

        if (aroundTheWorldHotspotsParent) {

            foreach (Transform point in aroundTheWorldHotspotsParent) {
                aroundTheWorldHotspots.Add(point);
            }

            // Sorting by name makes the index order follow the child names rather than their order
            // under the parent.
            aroundTheWorldHotspots.Sort((Transform a, Transform b) => a.gameObject.name.CompareTo(b.gameObject.name));

            foreach (Transform point in aroundTheWorldHotspots) {
                hotspotsList.Add(point.position);
            }

        }


    }

    List<Hotspot> hotspots = new List<Hotspot>();

    public void NewGame(GameType gameType) {

        CourtManager.i.ResetGameClock();

        // -1 means no opponent rack is shown yet, so ShowOpponentSpot skips clearing a previous
        // one.
        opponentSpot = -1;

        if (GameManager.i.ShootoutGame) {
            StartCoroutine("NewGameHelper");
        }

        foreach (Player player in PlayerManager.i.Players) {
            player.DunkPower = 0f;
        }

        if (GameManager.i.GameType == GameType.ShootoutMP) {
            // Indexes players 0 and 1, so ShootoutMP needs at least two players in the list.
            Physics.IgnoreCollision(PlayerManager.i.Players[0].characterController, PlayerManager.i.Players[1].characterController);
        }

    }

    IEnumerator NewGameHelper() {

        // Polls once per frame until the game is on, then resets the clock again so it counts from
        // that moment.
        while (!CourtManager.i.GameOn) {
            yield return null;
        }

        ClearCourt();

        CourtManager.i.ResetGameClock();

        StartCoroutine("SpawnRacksHelper");

    }

    IEnumerator SpawnRacksHelper() {

        int lowRange = 0;
        int highRange = 3;

        // Random.Range with ints excludes the upper bound, so the server draws spots 0 to 2 and
        // the client 3 to 5, keeping the two players on separate racks.
        if (!MultiplayerManager.i.isServer) {
            lowRange = 3;
            highRange = 6;
        }

        while (true) {

            Player activePlayer = PlayerManager.i.MainPlayer;

            // Random spot within this player's range
            int spotNum = UnityEngine.Random.Range (lowRange, highRange);
            BallRacks.i.aroundTheWorldRacks[spotNum].gameObject.SetActive(true);
            BallRacks.i.aroundTheWorldRacks[spotNum].Fill(ballsPerRack);
            BallRacks.i.aroundTheWorldRacks[spotNum].SetOwner(PlayerManager.i.MainPlayer);
            if (MultiplayerGameManager.i.multiplayerGame) {
                ByteStream spotPacket = new ByteStream();
                spotPacket.Serialize ((int)PacketType.SHOOTING_SPOT);
                spotPacket.Serialize (spotNum);
                MultiplayerManager.SendPacket (spotPacket.Bytes, true);
            }

            BallRack currentRack = BallRacks.i.aroundTheWorldRacks[spotNum];
            // The rack stays active while balls remain or the main player still holds one, and a
            // hotspot is spawned again whenever the list is empty.
            while(currentRack.VisibleBalls > 0 || activePlayer.HoldingBall != null) {

                if (hotspots.Count == 0) {
                    SpawnHotspot (spotNum);
                }

                // Wait 0.2 seconds between checks
                yield return new WaitForSeconds(0.2f);

            }

            // Short delay between racks
            yield return new WaitForSeconds(0.8f);
            BallRacks.i.aroundTheWorldRacks[spotNum].gameObject.SetActive(false);

            ClearHotspots();

        }

    }

    public void ShowOpponentSpot(int spotNum) {

        // Clears and hides the opponent's previous rack first, so at most one opponent rack is
        // active.
        if (opponentSpot != -1) {
            BallRacks.i.aroundTheWorldRacks[opponentSpot].Clear();
            BallRacks.i.aroundTheWorldRacks[opponentSpot].gameObject.SetActive(false);
        }

        BallRacks.i.aroundTheWorldRacks[spotNum].gameObject.SetActive(true);
        BallRacks.i.aroundTheWorldRacks[spotNum].FillWithBall(ballsPerRack, MultiplayerGameManager.i.opponentSelectedBall);
        BallRacks.i.aroundTheWorldRacks[spotNum].SetOwner (MultiplayerManager.i.opponentPlayer);

        opponentSpot = spotNum;

    }

    void ClearHotspots() {
        foreach (Hotspot hotspot in hotspots) {
            Destroy(hotspot.gameObject);
        }
        hotspots.Clear();
    }

    void SpawnHotspot(int spotNum) {
        // Takes x and z from the sorted hotspot position and y from the prefab, so the prefab sets
        // the height.
        Hotspot hotspot = Instantiate(hotspotPrefabs[0], new Vector3 (hotspotsList[spotNum].x, hotspotPrefabs[0].transform.position.y, hotspotsList[spotNum].z), Quaternion.identity);
        hotspot.hotspotNum = 0;

        hotspot.Show(false);
        hotspots.Add(hotspot);

    }

    void playerAtPointCallback2(Player player) {

        if (player.PlayerNum == 1 || player.PlayerNum == 3) {
            player.playerAnimator.SetIdle(2);
        }
        else {
            player.playerAnimator.SetIdle(0);
        }

        player.SetMovementSpeed(1f);
        player.SetControlState(PlayerAgent.MovementType.Free);
        player.FacePosition(CourtManager.i.RightBasket.transform.position);

    }

    public void Reset() {
        // Stops only the rack loop; a NewGameHelper still waiting for the game to start is stopped
        // by titleLaunchedEvent.
        StopCoroutine("SpawnRacksHelper");
        ClearCourt();
    }

    void ClearCourt() {

        // Clear hotspots
        foreach (Hotspot hotspot in hotspots) {
            Destroy(hotspot.gameObject);
        }
        hotspots.Clear();

        CourtManager.i.ClearSpotsUsed();

    }

    public void RemoveHotspot(Hotspot spot) {

        if (!GameManager.i.ShootoutGame) {
            return;
        }

        // Once the list is empty, the rack loop spawns a new hotspot on its next 0.2 second check.
        hotspots.Remove(spot);

    }

    public void EndGame(EndGameType endType) {

        Reset();

    }

    void gameClockExpiredEvent() {

        if (GameManager.i.ShootoutGame) {
            GameManager.i.EndGame(EndGameType.FinishedShootout, null);
        }

    }

    void titleLaunchedEvent() {

        StopCoroutine("NewGameHelper");

    }

    void dunkPowerFullEvent(Player player) {

        if (!GameManager.i.ShootoutGame) {
            return;
        }

        // Only the local main player reaching full dunk power opens the dunk runway.
        if (player != PlayerManager.i.MainPlayer) {
            return;
        }

        DunkRunway.i.Show();

    }

    // Used by dunks from multiplayer packets
    public Hotspot HotspotForID(int id) {

        foreach (Hotspot hotspot in hotspots) {
            // SpawnHotspot sets hotspotNum to 0 on every hotspot it creates, so id 0 returns the
            // first one in the list.
            if (hotspot.hotspotNum == id) {
                return hotspot;
            }
        }

        Debug.Log("Didn't find hotspot with id: " + id);
        return null;

    }

}
