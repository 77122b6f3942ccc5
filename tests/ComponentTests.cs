/*
 * Each test builds a component on an inactive object, sets its fields, and only then activates it,
 * so activation finds the fields already in place. It then advances the scene through SceneRunner
 * with a fixed frame time and checks what the component changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Components that a scene attaches, run through the engine's life cycle on objects made as a scene would hold them.
public class ComponentTests : GameTest
{
	static T Make<T>(Action<T> setup = null) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		var c = go.AddComponent<T>();
		setup?.Invoke(c);
		go.SetActive(true);
		return c;
	}

	static void Frames(int count, float deltaTime)
	{
		for (int i = 0; i < count; i++)
			SceneRunner.RunFrame(deltaTime);
	}

	/// <summary>
	/// These tests drive SceneRunner directly, so it is quit before the base class quits the host.
	/// </summary>
	public override void Dispose()
	{
		SceneRunner.Quit();
		base.Dispose();
	}

	[Fact]
	public void LoginShowsTheMenuAfterTheTapToStart()
	{
		var tap = new GameObject("tap");
		var menu = new GameObject("menu");
		var login = Make<UI_Login>(l => { l._ckickToStart = tap.transform; l._menu = menu; });
		Assert.False(menu.activeSelf);
		login.ClickStart();
		Assert.True(menu.activeSelf);
		Assert.False(tap.activeSelf);
	}

	[Fact]
	public void DebugLogMirrorsLogLinesInTheirColoursTogglesAndClears()
	{
		var log = Make<DebugLog>(d => { d.DebugActive = true; d.logText = Make<UILabel>(); d.scrollBar = Make<UIScrollBar>(); d.scrollView = Make<UIScrollView>(); });
		// One frame lets the log start before messages arrive. A warning is appended in yellow,
		// FFFF00, and the scroll bar is moved to the end, 1.
		Frames(1, 0.1f);
		Debug.LogWarning("careful");
		Assert.EndsWith("\n[FFFF00]careful", log.logText.text);
		Assert.Equal(1f, log.scrollBar.value);
		log.ToggleLog();
		Debug.Log("hidden");
		Assert.DoesNotContain("hidden", log.logText.text);
		log.LogClear();
		Assert.Equal("", log.logText.text);
	}

	[Fact]
	public void FpsDisplayAndSimpleFpsCalDrawFrameTimeAndRate()
	{
		Make<FPSDisplay>();
		Make<SimpleFPSCal>();
		// 160 frames of 0.05 s make 8 s. 0.05 s is 50 ms, and 1 / 0.05 gives 20 fps.
		Frames(160, 0.05f);
		Assert.Contains(GUI.drawn, d => d.text == "50.0 ms (20 fps)");
		Assert.Contains(GUI.drawn, d => float.TryParse(d.text, out float rate) && Math.Abs(rate - 20) < 0.5f);
	}

	[Fact]
	public void TweenCountCountsUpToEachQueuedScore()
	{
		var label = Make<UILabel>();
		var count = Make<TweenCount>(t => { t.uiText = label; t.duration = 0.1f; });
		int completed = 0;
		count.OnCompleteEvent += () => completed++;
		count.Init();
		count.AddCount(5);
		// 5 frames of 0.05 s make 0.25 s, more than the 0.1 s duration, so the count has finished.
		Frames(5, 0.05f);
		Assert.Equal("5", label.text);
		count.AddCount(9);
		Frames(3, 0.05f);
		Assert.Equal("9", label.text);
		Assert.True(completed >= 3);
	}

	[Fact]
	public void TweenSliderMovesTheSliderToItsValue()
	{
		var slider = Make<UISlider>();
		slider.value = 0.2f;
		TweenSlider.Begin(slider.gameObject, 0.1f, 0.8f);
		Frames(1, 0.05f);
		// 0.05 s of 0.1 s is halfway: 0.2 + (0.8 − 0.2) × 0.5 = 0.5. After 0.15 s it stays at 0.8.
		Assert.Equal(0.5f, slider.value, 3);
		Frames(2, 0.05f);
		Assert.Equal(0.8f, slider.value, 3);
	}

	[Fact]
	public void SpriteAnimatedTurnsItsSheetsEverySecond()
	{
		var sprite = Make<UISprite>();
		Make<SpriteAnimated>(a => { a.Sprite = sprite; a.Sheets = new[] { "a", "b", "c" }; });
		var seen = new List<string> { sprite.spriteName };
		for (int i = 0; i < 3; i++)
		{
			// Two frames of 0.6 s make 1.2 s, one sheet turn each time; after c it wraps back to
			// a.
			Frames(2, 0.6f);
			seen.Add(sprite.spriteName);
		}
		Assert.Equal(new[] { "a", "b", "c", "a" }, seen);
	}

	[Fact]
	public void DestroySelfHidesOrDestroysItsObjectAfterTheTimeout()
	{
		var hide = Make<DestroySelf>();
		var kill = Make<DestroySelf>(d => d.UseRelease = true);
		// Both remain after 0.3 s and act by 0.6 s. The destroyed one compares equal to null in
		// the engine's manner.
		Frames(1, 0.3f);
		Assert.True(hide.gameObject.activeSelf);
		Frames(1, 0.3f);
		Assert.False(hide.gameObject.activeSelf);
		Assert.True(kill == null);
	}

	[Fact]
	public void ShadeFadeAlphaFadesTheTintColour()
	{
		var fade = Make<ShadeFadeAlpha>(s => s.gameObject.AddComponent<Renderer>().material.SetColor("_TintColor", new Color(1, 0, 0, 1)));
		// Two frames of 0.25 s take the tint alpha from 1 to 0.5.
		Frames(2, 0.25f);
		Assert.Equal(0.5f, fade.GetComponent<Renderer>().material.GetColor("_TintColor").a, 3);
	}

	[Fact]
	public void GraphItemsDrawsItsLineDotsEvenlyToTheTarget()
	{
		var line = new GameObject("line");
		for (int i = 0; i < 4; i++)
			new GameObject("dot").transform.parent = line.transform;
		var graph = Make<GraphItems>(g => { g._cost = Make<UILabel>(); g._line = line.transform; });
		// The object sits at the origin, so four dots spread evenly to x = 4 land at x = 1, 2, 3
		// and 4, the last on the target.
		graph.DrawTo(new Vector3(4, 0, 0));
		for (int i = 0; i < 4; i++)
			Assert.Equal(i + 1f, line.transform.GetChild(i).position.x, 4);
	}
}
