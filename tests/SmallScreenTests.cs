/*
 * Checks small scene components one at a time, each on a hand-built GameObject with private fields
 * set through Wire and read right after a setter, a toggle or one frame. Covered are the animation
 * control of the bottom animals, heart visibility against Status.instance.life, tips number
 * formatting, UIRoot scaling for the screen shape, and popup window sizing.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

public class SmallScreenTests : SceneTest
{
	[Fact]
	public void BottomAnimalsPlaysInOutAndStops()
	{
		var go = Make("BottomAnimals");
		var anim = Anim(go, 1f, "BottomAnimalsIn", "BottomAnimalsOut");
		var animals = Wire(go.AddComponent<BottomAnimals>(), "animalAnim", anim);
		animals.PlayIn();
		Assert.True(anim.IsPlaying("BottomAnimalsIn"));
		animals.PlayOut();
		Assert.True(anim.IsPlaying("BottomAnimalsOut"));
		animals.StopAnim();
		Assert.False(anim.isPlaying);
	}

	[Fact]
	public void HeartsUpToLifeShownAndEffectsPlay()
	{
		Status.instance.life = 2;
		var bar = Make("Hearts");
		// Toggling a heart's GameObject active is what makes it recheck life, as done again for
		// the third heart below.
		bar.SetActive(false);
		var hearts = new HeartHeal[3];
		for (int i = 0; i < 3; i++)
		{
			var go = Make("Heart" + (i + 1), bar);
			go.AddComponent<UISprite>();
			hearts[i] = go.AddComponent<HeartHeal>();
			hearts[i].num = i + 1;
			hearts[i].particlePlus = Make("Plus", go).AddComponent<ParticleSystem>();
			hearts[i].particleMinus = Make("Minus", go).AddComponent<ParticleSystem>();
		}
		bar.SetActive(true);
		// With life 2, hearts numbered 1 and 2 are opaque and heart 3 is hidden.
		Assert.Equal(1f, hearts[1].GetComponent<UISprite>().alpha);
		Assert.Equal(0f, hearts[2].GetComponent<UISprite>().alpha);
		Status.instance.life = 3;
		hearts[2].gameObject.SetActive(false);
		hearts[2].gameObject.SetActive(true);
		Assert.Equal(1f, hearts[2].GetComponent<UISprite>().alpha);
		hearts[0].PlayPlusEffect();
		Assert.True(hearts[0].IsPlayPlusEffect());
		Assert.False(hearts[0].IsPlayMinusEffect());
		hearts[0].PlayMinusEffect();
		Assert.True(hearts[0].IsPlayMinusEffect());
	}

	[Fact]
	public void TipsNumberPadsAndButtonTargets()
	{
		var go = Make("Tips");
		var label = go.AddComponent<UILabel>();
		var message = go.AddComponent<UIButtonMessage>();
		// Wire returns the component it was given, which lets calls chain.
		var tips = Wire(Wire(go.AddComponent<TipsListPanel>(), "label", label), "uibm", message);
		var target = Make("Target");
		tips.number = 7;
		tips.buttonTarget = target;
		// 7 shows zero-padded to three digits, while the property still returns 7.
		Assert.Equal("007", label.text);
		Assert.Equal(7, tips.number);
		Assert.Same(target, message.target);
	}

	[Fact]
	public void UIRootScaleFitsTallScreensOnly()
	{
		// The 4:3 screen gets manualHeight 960, which equals 1280 × 1440 / 1920; the wider
		// 2560x1080 screen keeps 720.
		Host.SetScreen(1920, 1440);
		var go = Make("UI Root");
		var root = go.AddComponent<UIRoot>();
		go.AddComponent<UIRootScale>();
		Host.RunFrame();
		Assert.Equal(960, root.manualHeight);
		Assert.Equal(UIRoot.Scaling.FixedSize, root.scalingStyle);
		Assert.Equal(1, root.minimumHeight);
		Assert.Equal(int.MaxValue, root.maximumHeight);
		Host.SetScreen(2560, 1080);
		Host.RunFrame();
		Assert.Equal(720, root.manualHeight);
	}

	[Fact]
	public void PopupWindowHeightScalesBgAndMovesButtons()
	{
		var go = Make("Window");
		GameObject bg = Make("bg", go), ok = Make("OK", go), cancel = Make("Cancel", go);
		ok.transform.localPosition = new Vector3(-100, 0, 0);
		var window = go.AddComponent<SetPopupWindow>();
		Wire(Wire(Wire(window, "bg", bg), "button_ok", ok), "button_cancel", cancel);
		// Height 400 scales bg to 400 and moves both buttons down to -200, half the height,
		// keeping their x.
		window.height = 400;
		Assert.Equal(400f, bg.transform.localScale.y);
		Assert.Equal(-200f, ok.transform.localPosition.y);
		Assert.Equal(-100f, ok.transform.localPosition.x);
		Assert.Equal(-200f, cancel.transform.localPosition.y);
		// A 60-high bg child on OK is added by height_win: 400 + 60 gives 460 for the window bg,
		// while height_win reads back 400.
		Make("bg", ok).transform.localScale = new Vector3(1, 60, 1);
		window.height_win = 400;
		Assert.Equal(460f, bg.transform.localScale.y);
		Assert.Equal(400f, window.height_win);
	}
}
