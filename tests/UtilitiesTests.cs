using UnityEngine;
using Xunit;

public class UtilitiesTests
{
	[Fact]
	public void PagesAndRosterScreensWrapAround() {
		Assert.Equal(3, Mathfx.RepeatRange(0, 1, 3));
		Assert.Equal(1, Mathfx.RepeatRange(4, 1, 3));
		Assert.Equal(2, Mathfx.RepeatRange(2, 1, 3));
		Assert.Equal(1, Mathfx.RepeatRange(2, 1, 0));
		Assert.Equal(5, Mathfx.Repeat(-1, 6));
		Assert.Equal(0, Mathfx.Repeat(6, 6));
	}

	[Fact]
	public void CurvesStartAndEndWhereAsked() {
		Assert.Equal(2f, Mathfx.Hermite(2f, 5f, 0f), 4);
		Assert.Equal(5f, Mathfx.Hermite(2f, 5f, 1f), 4);
		Assert.Equal(5f, Mathfx.Berp(2f, 5f, 1f), 4);
		Assert.Equal(0f, Mathfx.Bounce(0.12f, 0f, 1f), 4);
		Assert.Equal(0.12f, Mathfx.Bounce(0.12f, 0f, 0f), 4);
		Assert.True(Mathfx.Berp(0f, 1f, 0.5f) > 1f);
		Assert.Equal(new Color(1f, 197f / 255f, 0f, 0f), Colorx.Hex("FFC500", 0f));
	}

	[Fact]
	public void RangeClampsEitherWayRound() {
		Assert.Equal(5f, new Rangef(5, 15).Clamp(-3f));
		Assert.Equal(15f, new Rangef(5, 15).Clamp(40f));
		Assert.Equal(0.5f, new Rangef(0.5f, -0.42f).Clamp(3f));
		Assert.Equal(-0.42f, new Rangef(0.5f, -0.42f).Lerp(1f), 4);
	}

	[Fact]
	public void PacketReadsBackInWrittenOrder() {
		ByteStream sent = new ByteStream();
		sent.Serialize(1);
		sent.Serialize(12.5f);
		sent.Serialize("Ace");
		sent.Serialize(new Vector3(1, 2, 3));
		ByteStream got = new ByteStream(sent.Bytes);
		int type = 0; float seed = 0; string name = null; Vector3 pos = Vector3.zero;
		got.Deserialize(ref type);
		got.Deserialize(ref seed);
		got.Deserialize(ref name);
		got.Deserialize(ref pos);
		Assert.Equal(1, type);
		Assert.Equal(12.5f, seed);
		Assert.Equal("Ace", name);
		Assert.Equal(new Vector3(1, 2, 3), pos);
	}

	// A crumb plays through the scene's AudioManager; the singleton is found again after a scene change.
	[Fact]
	public void CrumbPlaysThroughTheSceneAudioManager() {
		EngineHost.Reset();
		EngineHost.RegisterScene("A", () => new GameObject("Audio").AddComponent<AudioManager>());
		EngineHost.RegisterScene("B", () => new GameObject("Empty"));
		EngineHost.LoadScene("A");
		AudioCrumb crumb = new GameObject("Crumb").AddComponent<AudioCrumb>();
		crumb.clip = new AudioClip { length = 1f };
		crumb.Play();
		AudioSource source = AudioManager.i.GetComponentInChildren<AudioSource>();
		Assert.Equal(crumb.clip, source.clip);
		Assert.True(source.isPlaying);
		EngineHost.Seconds(1.2f);
		Assert.False(source.isPlaying);
		Assert.True(AudioManager.Exists());

		EngineHost.LoadScene("B");
		Assert.False(AudioManager.Exists());
	}
}
