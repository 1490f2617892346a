/*
 * Groups the scene's ball racks, shows the ones for the current mode or the title screen, and
 * fills visible racks one at a time. Awake records every rack in a fixed order and hides them all;
 * that order defines the numbers used by RackNum and RackForNum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallRacks : SingletonScript<BallRacks> {

    public BallRack titleRack;
    public BallRack hotspotRack;
    public BallRack tutorialRack;
    public List<BallRack> practiceRacks;
    public List<BallRack> aroundTheWorldRacks;

    private List<BallRack> allRacks = new List<BallRack>();

    void Awake() {
        // Organize
        allRacks.Add(titleRack);
        allRacks.Add(hotspotRack);
        allRacks.Add(tutorialRack);

        foreach (BallRack br in practiceRacks) {
            allRacks.Add(br);
        }

        foreach (BallRack br in aroundTheWorldRacks) {
            allRacks.Add(br);
        }
        
        // Turn then off
        HideAll();
    }

    public void ShowTitle() {
        ClearAll();
        HideAll();
        titleRack.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides everything first; around-the-world multiplayer and any type not listed leave all racks
    /// hidden.
    /// </summary>
    public void Show(GameType gt) {
        HideAll();
        if (gt == GameType.Hotspots || gt == GameType.HotspotsMP) {
            hotspotRack.gameObject.SetActive(true);
        } else if (gt == GameType.AroundTheWorldMP) {
            return;
        } else if (gt == GameType.Practice) {
            foreach (BallRack br in practiceRacks) {
                br.gameObject.SetActive(true);
            }
        } else if (gt == GameType.Tutorial) {
            tutorialRack.gameObject.SetActive(true);
        }
    }

    public void HideAll() {
        titleRack.gameObject.SetActive(false);
        hotspotRack.gameObject.SetActive(false);
        tutorialRack.gameObject.SetActive(false);

        foreach (BallRack br in practiceRacks) {
            br.gameObject.SetActive(false);
        }
        foreach (BallRack br in aroundTheWorldRacks) {
            br.gameObject.SetActive(false);
        }
    }

    public void ClearAll() {
        Debug.Log("Clearing all racks");
        foreach (BallRack br in allRacks) {
            br.Clear();
        }
    }

    public void FillRacks(int ballCount = -1) {
        StartCoroutine(FillRacksHelper(ballCount));
    }

    IEnumerator FillRacksHelper(int ballCount) {
        foreach (BallRack br in allRacks) {
            // Only racks active when the coroutine reaches them are filled, with a quarter-second
            // pause after each.
            if (!br.gameObject.activeSelf)
                continue;

            br.Fill(ballCount);

            yield return new WaitForSeconds(0.25f);
        }
    }

    public int RackNum(BallRack br) {
        int i = 0;
        foreach (BallRack r in allRacks) {
            if (r == br) {
                return i;
            }
            i++;
        }
        Debug.Log("didn't find ball rack");
        // -1 means the rack was not registered in Awake.
        return -1;
    }


    public BallRack RackForNum(int num) {
        // No bounds check: a number outside 0 to allRacks.Count - 1 throws.
        return allRacks[num];
    }
}
