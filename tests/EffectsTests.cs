/*
 * Checks the scene's decorative effects by building each component on a bare object, running
 * engine time and reading positions, sprite frames, material values, particles and played sounds.
 * Uv and Frames supply sprite frames whose only job is to be told apart by reference. Shown turns
 * a bordered sprite's position into the horizontal span of the frame it covers. Each test owns its
 * objects and leans on the engine clock, so every check after RunSeconds depends on the times set
 * just before it.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The scene effects.</summary>
public class EffectsTests : GameTest {
	static SpriteUV Uv(float u) {
		// Each frame is half the texture wide, starting at u, and reports a 100 by 50 size; Shown
		// relies on that 100 width.
		SpriteUV uv = Var<SpriteUV>();
		uv.uvs = new Rect(u, 0f, 0.5f, 1f);
		uv.size = new Vector2(100f, 50f);
		return uv;
	}

	static SpriteSequence Frames(int count) {
		SpriteSequence seq = Var<SpriteSequence>();
		seq.sprites = new SpriteUV[count];
		// Frame i starts at u = i, so every frame is a distinct object that Assert.Same can tell
		// apart.
		for (int i = 0; i < count; ++i) seq.sprites[i] = Uv(i);
		return seq;
	}

	[Fact]
	public void ButterfliesEnterAtTheBoundaryAndFlapInStep() {
		SpriteSequence frames = Frames(4);
		Butterfly[] flies = new Butterfly[2];
		for (int i = 0; i < flies.Length; ++i) {
			flies[i] = Make("Butterfly", typeof(Sprite), typeof(Butterfly)).GetComponent<Butterfly>();
			flies[i].m_animation = frames;
			// With no random start delay, both butterflies begin together and stay on the same
			// frame.
			flies[i].m_initialDelayRandomTime = 0f;
		}
		Engine.Frames(2);
		Vector3 start = flies[0].transform.position;
		Rect boundary = flies[0].m_boundary;
		// After two frames the first butterfly has been placed on some edge of its own boundary
		// rectangle.
		Assert.True(start.x == boundary.xMin || start.x == boundary.xMax || start.y == boundary.yMin || start.y == boundary.yMax);
		Engine.RunSeconds(2f);
		// The expected frame comes from the clock at 24 frames a second over four frames; for
		// instance at Time.time 2.1 that is floor(50.4) = 50, and 50 % 4 = 2.
		SpriteUV shown = frames.sprites[Mathf.FloorToInt(Time.time * 24f) % 4];
		foreach (Butterfly fly in flies) {
			Assert.Same(shown, fly.GetComponent<Sprite>().GetSpriteUV());
			// Position and scale both change over the run, the scale staying between 0.16 and 0.5.
			Assert.InRange(fly.transform.localScale.x, 0.16f, 0.5f);
		}
		Assert.NotEqual(start, flies[0].transform.position);
		AssertNoErrors();
	}

	[Fact]
	public void FishSwimsAwayAnimatedUnlessItsAppearanceIsHidden() {
		SpriteSequence frames = Frames(3);
		SwimmingFish fish = Make("Fish", typeof(Sprite), typeof(SwimmingFish)).GetComponent<SwimmingFish>();
		fish.m_animationFrames = frames;
		SwimmingFish hidden = Make("Hidden fish", typeof(Sprite), typeof(SwimmingFish), typeof(Appearance)).GetComponent<SwimmingFish>();
		hidden.m_animationFrames = frames;
		AppearanceState gone = new AppearanceState();
		gone.visible = false;
		// The only appearance state is invisible, so this fish must neither move nor get a frame.
		hidden.GetComponent<Appearance>().m_states = new AppearanceState[] { gone };
		Engine.RunSeconds(1f);
		// Facing left (positive x scale), it heads left and speeds up: about 40 units in a second.
		Assert.InRange(fish.transform.position.x, -60f, -20f);
		Assert.Contains(fish.GetComponent<Sprite>().GetSpriteUV(), frames.sprites);
		// The hidden fish stays at the origin, and its sprite never receives a frame.
		Assert.Equal(Vector3.zero, hidden.transform.position);
		Assert.Null(hidden.GetComponent<Sprite>().GetSpriteUV());
		AssertNoErrors();
	}

	[Fact]
	public void LightningFlashesWithThunderAndFadesOut() {
		GameObject go = Make("Lightning", typeof(Sprite), typeof(Lightning));
		go.GetComponent<Lightning>().m_thunderSFX = new AudioClip[] { Clip("thunder", 2f) };
		Assert.False(go.renderer.enabled);
		// The flash comes between 2 and 8.1 seconds in; RunUntil returns false if it never does.
		Assert.True(Engine.RunUntil(() => go.renderer.enabled, 8.1f));
		Assert.InRange(Time.time, 2f, 8.1f);
		Assert.Equal(new[] { "thunder" }, Played);
		// The flash starts at half opacity with exactly one thunder clip played.
		Assert.Equal(0.5f, go.renderer.material.color.a);
		Engine.RunSeconds(0.6f);
		// Within 0.6 seconds of the flash the renderer is off and alpha is near 0.
		Assert.False(go.renderer.enabled);
		Assert.InRange(go.renderer.material.color.a, 0f, 0.05f);
		AssertNoErrors();
	}

	[Fact]
	public void SpinTurnsAtItsRateAndStartColourTintsOnlyItsOwnObject() {
		SpinZ spin = Make("Spinner", typeof(SpinZ)).GetComponent<SpinZ>();
		spin.m_spinRate = 45f;
		Material shared = new Material();
		GameObject tinted = Make("Tinted", typeof(MeshRenderer), typeof(OnStartColor));
		GameObject plain = Make("Plain", typeof(MeshRenderer));
		tinted.renderer.sharedMaterial = shared;
		plain.renderer.sharedMaterial = shared;
		tinted.GetComponent<OnStartColor>().m_color = Color.red;
		Engine.RunSeconds(1f);
		// At 45 degrees a second, one second gives 45 degrees about z, checked to two decimals.
		Assert.Equal(45f, spin.transform.localEulerAngles.z, 2);
		// The tint goes into the tinted renderer's own material, while the material shared with
		// the plain object keeps white.
		Assert.Equal(Color.red, tinted.renderer.material.color);
		Assert.Equal(Color.white, plain.renderer.sharedMaterial.color);
		AssertNoErrors();
	}

	[Fact]
	public void StaggeredAnimationsStartOneAfterAnother() {
		StaggeredAnimationPlay stagger = Make("Stagger", typeof(StaggeredAnimationPlay)).GetComponent<StaggeredAnimationPlay>();
		stagger.m_interLaunchDelay = 0.5f;
		stagger.m_animations = new Animation[3];
		for (int i = 0; i < 3; ++i) {
			stagger.m_animations[i] = Make("Anim " + i, typeof(Animation)).GetComponent<Animation>();
			stagger.m_animations[i].clip = new AnimationClip("idle", 10f);
		}
		// StaggeredPlay starts the first clip at once and each next one 0.5 seconds later: two are
		// playing at 0.6 s, all three at 1.1 s.
		stagger.StaggeredPlay();
		Func<bool[]> playing = () => Array.ConvertAll(stagger.m_animations, a => a.isPlaying);
		Assert.Equal(new[] { true, false, false }, playing());
		Engine.RunSeconds(0.6f);
		Assert.Equal(new[] { true, true, false }, playing());
		Engine.RunSeconds(0.5f);
		Assert.Equal(new[] { true, true, true }, playing());
	}

	/// <summary>The part of the frame (-50..50) a 100 wide sprite shows, by its position and borders.</summary>
	static float[] Shown(Sprite s) {
		float x = s.transform.position.x;
		// A sprite 100 wide centred at x covers x - 50 to x + 50, trimmed by each border's
		// fraction of the width: at x = 10 with left border 0.25 it shows -15 to 60.
		return new float[] { x - 50f + 100f * s.m_leftBorder, x + 50f - 100f * s.m_rightBorder };
	}

	[Fact]
	public void BorderedSpritesSlideThroughTheFrameAndBack() {
		Sprite a = Spr("A");
		Sprite b = Spr("B");
		a.SetSpriteUV(Uv(0f));
		b.SetSpriteUV(Uv(0.5f));
		SpriteBorderTest test = Make("Test", typeof(SpriteBorderTest)).GetComponent<SpriteBorderTest>();
		test.m_mainSprite = a;
		test.m_altSprite = b;
		// Sliding left: A leaves on the left while B comes in behind it; together they fill the frame.
		Engine.RunSeconds(1f);
		// These three equalities say B starts at the frame's left edge, meets A with no gap, and A
		// ends at the right edge.
		Assert.Equal(-50f, Shown(b)[0], 3);
		Assert.Equal(Shown(b)[1], Shown(a)[0], 3);
		Assert.Equal(50f, Shown(a)[1], 3);
		// Each frame is 0.5 of the texture wide, so the two visible parts' scales add to 0.5; B's
		// offset is its start u of 0.5 plus its trimmed share, so a left border of 0.4 gives 0.7.
		Assert.Equal(0.5f, a.renderer.material.mainTextureScale.x + b.renderer.material.mainTextureScale.x, 3);
		Assert.Equal(0.5f + 0.5f * b.m_leftBorder, b.renderer.material.mainTextureOffset.x, 3);
		// Then B, now the main sprite, slides right and A comes back in on the right.
		Engine.RunSeconds(2.5f);
		// After 3.5 seconds B has become the main sprite, and the same three equalities hold again
		// with a border strictly inside the frame.
		Assert.Same(b, test.m_mainSprite);
		Assert.InRange(b.m_leftBorder, 0.1f, 0.9f);
		Assert.Equal(-50f, Shown(b)[0], 3);
		Assert.Equal(Shown(b)[1], Shown(a)[0], 3);
		Assert.Equal(50f, Shown(a)[1], 3);
		AssertNoErrors();
	}

	[Fact]
	public void DetailFoundEffectStopsEmittingThenRemovesItself() {
		GameObject go = Make("Detail found", typeof(ParticleEmitter), typeof(DetailFoundEffect));
		DetailFoundEffect effect = go.GetComponent<DetailFoundEffect>();
		effect.m_emitTime = 0.5f;
		effect.m_lifeTime = 2f;
		Engine.RunSeconds(1f);
		// Emission stops after 0.5 seconds, but particles already out remain.
		Assert.False(go.GetComponent<ParticleEmitter>().emit);
		Assert.NotEmpty(go.GetComponent<ParticleEmitter>().particles);
		Engine.RunSeconds(1.1f);
		// By 2.1 seconds the 2-second lifetime has passed and the object is destroyed, which
		// Unity's overloaded equality reports as null.
		Assert.True(go == null);
	}

	[Fact]
	public void WeldHoldsParticlesBrightThenStepsThroughTheFadeColours() {
		ScrollWeld weld = Make("Weld", typeof(ParticleEmitter), typeof(ScrollWeld)).GetComponent<ScrollWeld>();
		weld.m_emitter = weld.GetComponent<ParticleEmitter>();
		weld.m_emitter.emit = false;
		// Emitting is off and one burst is emitted by hand, so the particle set is fixed and only
		// WeldEffect changes colours.
		weld.m_emitter.Emit();
		weld.m_bright = Color.white;
		weld.m_fadeOut = new Color[] { Color.red, Color.blue };
		weld.m_brightTime = 0.5f;
		weld.m_fadeTime = 1f;
		weld.WeldEffect();
		Engine.RunSeconds(0.4f);
		// Inside the 0.5-second bright time every particle is white.
		Assert.All(weld.m_emitter.particles, p => Assert.Equal(Color.white, p.color));
		Engine.RunSeconds(0.4f);
		Color mid = weld.m_emitter.particles[0].color;
		// At 0.8 seconds, 0.3 into the fade, the colour lies between red and blue with no green.
		Assert.True(mid.r > 0f && mid.b > 0f && mid.g == 0f);
		Engine.RunSeconds(0.5f);
		// At 1.3 seconds every particle has reached the last fade colour, blue.
		Assert.All(weld.m_emitter.particles, p => Assert.Equal(Color.blue, p.color));
	}
}
