// The rosters a scene gives CharacterManager: six teams of two characters, shoes, balls and dunks. The first
// of each costs nothing, so it is unlocked from the start.
using UnityEngine;

static class Roster
{
	static readonly string[] cities = { "Brooklyn", "Toronto", "Oslo", "Madrid", "Miami", "Sydney" };

	/// <summary>
	/// Builds one team per city, in the order of cities, so a team's index t fixes its numbers:
	/// Oslo at t = 2 gets 1002 as its first argument and players 2004 and 2005.
	/// </summary>
	public static Team[] Teams() {
		Team[] teams = new Team[cities.Length];
		for (int t = 0; t < cities.Length; t++) {
			Team team = new Team(1000 + t, t + 1, cities[t], t == 0 ? 0 : 1000, t, false);
			team.players = new[] { 2000 + t * 2, 2001 + t * 2 };
			team.locationName = cities[t];
			// A material with no shader and a 1×1 texture give every team a flag and a logo that
			// are never null.
			team.flagMat = new Material((Shader)null);
			team.logoTex = new Texture2D(1, 1);
			teams[t] = team;
		}
		return teams;
	}

	public static void Fill(CharacterManager cm) {
		// Characters sit two per team in team order at slot t * 2 + p, so Oslo's second player (t
		// = 2, p = 1) lands at index 5.
		cm.characters = new Character[cities.Length * 2];
		// Teams must be built before the characters, because each character's id is read from its
		// team's players array.
		cm.teams = Teams();
		for (int t = 0; t < cities.Length; t++) {
			Team team = cm.teams[t];
			for (int p = 0; p < 2; p++) {
				Character c = ScriptableObject.CreateInstance<Character>();
				c.id = team.players[p];
				c.playerName = cities[t] + " " + (p + 1);
				c.teamName = cities[t];
				c.bodyTexture = new Texture2D(1, 1);
				// Speed and accuracy trade off across the pair: the first player gets 40 speed and
				// 60 accuracy, the second 50 and 50.
				c.speed = 40 + 10 * p;
				c.accuracy = 60 - 10 * p;
				c.agression = 50;
				cm.characters[t * 2 + p] = c;
			}
		}
		cm.shoes = new[] { new Shoes(1000, 1, "Court Classics", 0, 0, false, 0, 0, 0), new Shoes(1001, 2, "Jumpers", 300, 2, false, 0.1f, 0, 0.05f), new Shoes(1002, 3, "Gold", 900, 5, true, 0.2f, 0.1f, 0.1f) };
		cm.balls = new[] { new BallItem(1000, 1, "Classic", 0, 0, false, 0, 0), new BallItem(1001, 2, "Fire", 400, 1, false, 0.05f, 0.05f), new BallItem(1002, 3, "Gold", 1200, 1, false, 0.1f, 0.1f) };
		cm.dunks = new[] { new Dunk(1000, 1, "Slam", 0, 0, false, new Material((Shader)null)), new Dunk(1001, 2, "Windmill", 0, 0, false, new Material((Shader)null)),
			new Dunk(1002, 3, "Tomahawk", 500, 3, false, new Material((Shader)null)) };
	}
}
