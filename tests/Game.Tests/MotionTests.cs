// Moving pictures: the small animators, the score counter and the effect pool.
using UnityEngine;
using Xunit;

/// <summary>
/// Builds small animator components by hand, runs Engine for a set amount of simulated time, and
/// checks positions, colours, angles and labels against expected values. The stage tests load stage
/// 1 through Play.LoadStage, then read the score label and the ReleaseEffect pool that the stage
/// creates.
/// </summary>
public class MotionTests
{
	[Fact]
	public void AnimatorsMoveTheirObjects()
	{
		Play.Fresh();
		BreathMove breath = null;
		BreathMoveColor pulse = null;
		tk2dSprite tk2d = null;
		ProgressBar bar = null;
		TweenManager tweens = null;
		InputName input = null;
		Engine.Build(() =>
		{
			breath = new GameObject("Breath").AddComponent<BreathMove>();
			breath.posMoveRadius = new Vector3(10, 10, 0);
			// The x axis sways at half speed and the y axis at full speed, each with a radius of
			// 10.
			breath.posMoveSpeed = new Vector3(0.5f, 1, 0);
			pulse = new GameObject("Pulse").AddComponent<BreathMoveColor>();
			pulse.uiSpriteTarget = pulse.gameObject.AddComponent<UISprite>();
			pulse.aimColor = Color.black;
			pulse.speed = 1;
			tk2d = pulse.tk2dSpriteTarget = new GameObject("Tk2d").AddComponent<tk2dSprite>();
			bar = new GameObject("Bar").AddComponent<ProgressBar>();
			tweens = new GameObject("Tweens").AddComponent<TweenManager>();
			var scale = tweens.gameObject.AddComponent<TweenScale>();
			scale.enabled = false;
			scale.to = new Vector3(2, 2, 2);
			new GameObject("Spark").AddComponent<ParticleSystem>().transform.parent = tweens.transform;
			input = new GameObject("Input").AddComponent<InputName>();
			input.uiLabel = input.gameObject.AddComponent<UILabel>();
			input.textMesh = new GameObject("Shown").AddComponent<UILabel>();
		});
		input.uiLabel.text = "Ann";

		Engine.Run(0.5f);
		// After 0.5 s, OnActiveAll enables the disabled TweenScale and starts the child particle
		// system.
		tweens.OnActiveAll();
		Engine.Run(1.1f);

		// After 0.5 + 1.1 = 1.6 s the full-speed y axis is at 10·sin(1.6), checked to whole units.
		Assert.Equal(10 * Mathf.Sin(1.6f), breath.transform.localPosition.y, 0);
		// Half a breath from white reaches the aim colour on the tk2d sprite, which wins over the UI sprite.
		Assert.True(tk2d.color.r < 0.2f);
		// The UI sprite stays white because the tk2d target took the colour.
		Assert.Equal(1f, pulse.uiSpriteTarget.color.r);
		Assert.NotEqual(0f, bar.transform.eulerAngles.z);
		bar.Stop();
		float z = bar.transform.eulerAngles.z;
		Engine.Run(0.2f);
		// Stop freezes the bar, so its angle does not change over 0.2 more seconds.
		Assert.Equal(z, bar.transform.eulerAngles.z);
		Assert.Equal(new Vector3(2, 2, 2), tweens.transform.localScale);
		Assert.True(tweens.transform.GetChild(0).particleSystem.isPlaying);
		// InputName copies the label's text into textMesh.
		Assert.Equal("Ann", input.textMesh.text);
		// Past PI seconds a half-speed axis keeps swaying smoothly.
		Engine.Run(1.8f);
		// At 1.6 + 1.8 = 3.4 s the half-speed x axis is at 10·sin(0.5·3.4) = 10·sin(1.7).
		Assert.Equal(10 * Mathf.Sin(1.7f), breath.transform.localPosition.x, 0);
	}

	[Fact]
	public void ScoreCounterEasesToItsValue()
	{
		Play.Fresh();
		Play.LoadStage(1);
		Score score = Play.Stage.score;
		score.currentValue = 100;

		Engine.Step(1f / 60f);
		// Each 1/60 s frame closes half the gap between the shown value and the current value, 0 →
		// 50 → 75, and half a second more reaches 100.
		Assert.Equal("50", score.numberLabel.text);
		Engine.Step(1f / 60f);
		Assert.Equal("75", score.numberLabel.text);
		Engine.Run(0.5f);
		Assert.Equal("100", score.numberLabel.text);
	}

	[Fact]
	public void EffectPoolReusesFinishedEffects()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		// Loading the stage fills the pool with 30 effects.
		Assert.Equal(30, ReleaseEffect.effectList.Count);

		// The 31st request, made while all 30 effects are busy, adds one new effect.
		for (int i = 0; i < 31; i++) ReleaseEffect.Create(board.blocks[0, 0]);
		Assert.Equal(31, ReleaseEffect.effectList.Count);
		// The new effect takes its sprite name from the block it was created for.
		Assert.Equal(board.blocks[0, 0].sprite.spriteName, ReleaseEffect.effectList[30].sprite.spriteName);
		Engine.Run(3f);
		// After three seconds every effect has ended, so all are inactive.
		Assert.DoesNotContain(ReleaseEffect.effectList, e => e.gameObject.activeSelf);

		ReleaseEffect.Create(board.blocks[0, 0]);
		// A finished effect is reused, so the pool does not grow.
		Assert.Equal(31, ReleaseEffect.effectList.Count);
	}
}
