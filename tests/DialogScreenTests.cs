/*
 * Builds each dialog screen by hand from named objects, fills its private fields with Wire, then
 * drives it with Host taps and frames, checking which objects are active, which sprites show and
 * which callbacks ran. HowTo fills the fields below, so State and Slide work only after it.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class DialogScreenTests : SceneTest
{
	GameObject[] win = new GameObject[6];
	Animation[] anim = new Animation[6];
	UISprite[] pages = new UISprite[6];
	GameObject next, prev;
	BoxCollider guard;

	/// <summary>
	/// Gives the window a DialogBase with the Popup_In and Popup_Out clips and its buttons, and
	/// hides it so only Open shows it.
	/// </summary>
	static DialogBase Dialog(GameObject w, params GameObject[] b)
	{
		var d = w.AddComponent<DialogBase>();
		Wire(d, "anim", Anim(w, 1, "Popup_In", "Popup_Out"));
		Wire(d, "buttons", b);
		w.SetActive(false);
		return d;
	}

	static GameObject Btn(GameObject p, GameObject w) { return Button("b", p, w, "OnClickButton"); }

	HowToPlay HowTo()
	{
		var go = Make("h");
		var h = go.AddComponent<HowToPlay>();
		for (int i = 0; i < 6; i++)
		{
			win[i] = Make("p", go);
			Make("b", win[i]);
			anim[i] = Anim(win[i], 1, "Popup_In", "Popup_Out");
			pages[i] = Make("d", go).AddComponent<UISprite>();
		}
		// Three anchors sit 600 apart: i = 0 makes Anchor_L at -600, i = 1 Anchor_C at 0 and i = 2
		// Anchor_R at 600.
		for (int i = 0; i < 3; i++)
		{
			var a = Make("a", go).transform;
			a.localPosition = new Vector3(600 * i - 600, 0, 0);
			Wire(h, "Anchor_" + "LCR"[i], a);
		}
		Wire(h, "win", win);
		Wire(h, "anim", anim);
		Wire(h, "pageSprites", pages);
		Wire(h, "arrow_R", next = Button("R", go, go, "ButtonNext"));
		Wire(h, "arrow_L", prev = Button("L", go, go, "ButtonPrev"));
		Wire(h, "touchGardCollider", guard = go.AddComponent<BoxCollider>());
		return h;
	}

	/// <summary>
	/// Page dot alphas in order, then "&lt;" if the back arrow shows and "&gt;" if the next arrow
	/// shows; "010000&lt;&gt;" means the second page with both arrows.
	/// </summary>
	string State() { return string.Concat(pages.Select(p => p.alpha)) + (prev.activeSelf ? "<" : "") + (next.activeSelf ? ">" : ""); }
	/// <summary>
	/// A slide counts as finished once the touch guard collider is switched off again.
	/// </summary>
	bool Slide(GameObject a) { return Host.Tap(a) && Host.RunUntil(() => !guard.enabled); }

	[Fact]
	public void AnimalSelectSleepsTheChosenAnimal()
	{
		var w = Make("w");
		var sel = w.AddComponent<AnimalSelectWindow>();
		var g = Make("g", w);
		var grid = g.AddComponent<UIGrid>();
		var atlas = w.AddComponent<UIAtlas>();
		// b[0] is the window's own button; b[1] to b[3] sit in the grid and carry the three animal
		// icons.
		var b = new[] { Btn(w, w), Btn(g, w), Btn(g, w), Btn(g, w) };
		var icons = b.Skip(1).Select(x => x.AddComponent<UISprite>()).ToArray();
		for (int n = 1; n < 4; n++)
		{
			icons[n - 1].atlas = atlas;
			// Each animal n gets a panel and an icon sprite whose outer rect is n wide and as tall
			// as the name pattern is long: 15 for the panel, 14 for the icon.
			foreach (var f in new[] { "panel10{0}_0001", "icon10{0}_0008" })
				atlas.spriteList.Add(new UIAtlas.Sprite { name = string.Format(f, n), outer = new Rect(0, 0, n, f.Length) });
		}
		Wire(sel, "animalButtons", b.Skip(1).Select(x => x.AddComponent<UIButton>()).ToArray());
		Wire(sel, "animalIcons", icons);
		Wire(sel, "animalIconsGrid", grid);
		Wire(sel, "dialog", Dialog(w, b));
		Global.AnimalType chosen = 0;
		int done = 0;
		sel.Open(new[] { Global.AnimalType.Dog, Global.AnimalType.Rabbit }, t => chosen = t, () => done++);
		Assert.Equal(new[] { true, false, true }, b.Skip(1).Select(x => x.activeSelf));
		Assert.Equal(-100, grid.transform.localPosition.x);
		Assert.Equal("icon101_0008", icons[0].spriteName);
		Assert.True(Host.RunUntil(() => done == 1));
		// After the third button is chosen, the first icon shows its panel sprite and the chosen
		// one its icon; each scale follows the sprite's outer size, so panel101 gets (1, 15, 1)
		// and icon103 gets (3, 14, 1).
		Host.Tap(b[3]);
		Assert.Equal("panel101_0001(1, 15, 1)(1, 1, 1)icon103_0008(3, 14, 1)", string.Concat(icons.Select(i => i.spriteName + i.transform.localScale)));
		// The window's own button confirms; Rabbit sits on the third button.
		Host.Tap(b[0]);
		Assert.Equal(Global.AnimalType.Rabbit, chosen);
		sel.Open(new[] { Global.AnimalType.Dog, Global.AnimalType.Rabbit }, t => chosen = t, null);
		Assert.Equal("icon101_0008 panel103_0001", icons[0].spriteName + " " + icons[2].spriteName);
		sel.Close(() => done++);
		Assert.True(Host.RunUntil(() => done == 2));
		Assert.False(w.activeSelf);
	}

	[Fact]
	public void FacebookLoginFailsAndLogoutAsks()
	{
		var fb = Make("fb").AddComponent<FacebookAccess>();
		GameObject w = Make("w"), t = Make("t"), msg = Make("m");
		Wire(fb, "notLoginWindow", Dialog(w, Btn(w, w), Btn(w, w)));
		Wire(fb, "twoSelectionDialog", Dialog(t, Btn(t, t), Btn(t, t)));
		Wire(fb, "logoutMessageObj", msg);
		msg.SetActive(false);
		Assert.False(fb.IsLoggedIn());
		FacebookAccess.Result? result = null;
		fb.Login(r => result = r);
		// Pressing the not-logged-in window's second button gives Failed, but only after more than
		// five frames.
		Host.Tap(w.transform.GetChild(1).gameObject);
		Host.RunFrames(5);
		Assert.Null(result);
		Assert.True(Host.RunUntil(() => result == FacebookAccess.Result.Failed));
		var said = new System.Collections.Generic.List<bool>();
		// The first logout is answered with button 0 and gives true, the second with button 1 and
		// gives false; the message and dialog show while asking and hide after.
		for (int i = 0; i < 2; i++)
		{
			fb.Logout(said.Add);
			Assert.True(msg.activeSelf && t.activeSelf);
			Host.Tap(t.transform.GetChild(i).gameObject);
			Assert.True(Host.RunUntil(() => said.Count > i));
			Assert.False(msg.activeSelf || t.activeSelf);
		}
		Assert.Equal(new[] { true, false }, said);
	}

	[Fact]
	public void HowToPlaySlidesPageByPage()
	{
		var h = HowTo();
		int last = 0, other = 0, back = 0, done = 0;
		h.Init(() => last++, () => other++, () => back++);
		Assert.Equal("100000>", State());
		h.Open(() => done++);
		Assert.True(anim[0].IsPlaying("Popup_In"));
		Assert.True(Host.RunUntil(() => done == 1));
		// This tap and the slide after it together move on by only one page.
		Host.Tap(next);
		Host.RunFrames(10);
		Assert.True(Slide(next));
		Assert.Equal("010000<>", State());
		Assert.Equal(0, win[1].transform.localPosition.x);
		// Four more slides reach the sixth page, where the next arrow hides; two back slides then
		// land on the fourth.
		for (int i = 2; i < 6; i++) Assert.True(Slide(next));
		Assert.Equal("000001<", State());
		Assert.True(Slide(prev) && Slide(prev));
		Assert.Equal("000100<>", State());
		h.SendMessage("ButtonClose");
		// The close animation plays on the fourth page's window, the one on show, and by the end
		// each Init callback has run once.
		h.Close(() => done++);
		Assert.True(anim[3].IsPlaying("Popup_Out"));
		Assert.True(Host.RunUntil(() => done == 2));
		Assert.True(last == 1 && other == 1 && back == 1);
	}
}
