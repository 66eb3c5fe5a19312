/*
 * Tests popups by building the whole scene by hand. The constructor assembles a Popup frame with
 * three background pieces, seven buttons, an anchor and an in/out animation. It wires the frame as
 * pfPopup of a PopupManager under a MenuManager root, and prepares a text content and a NameEdit
 * content with their labels and sprites. Tests open popups through PopupManager, tap through Host,
 * advance frames, and read private fields back through G, Edit, Name and Shown. Popup.count is
 * compared with its value at each test's start, so only the test's own popups are counted.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class PopupTests : SceneTest
{
	/// <summary>
	/// Order matters: index i pairs with sends[i] in the constructor, and the layout test reads
	/// positions in this order, with Substring(7) stripping the shared button_ prefix.
	/// </summary>
	static string[] names = "button_ok button_cancel button_play button_close button_ok_wide button_regist button_reset".Split();
	GameObject root, text, nameEdit;

	public PopupTests()
	{
		var assets = Assets();
		var frame = Make("Popup", assets);
		var p = frame.AddComponent<Popup>();
		foreach (var n in "bg bgTop bgBottom".Split()) Wire(p, n, Make(n, frame));
		// Each button sends the message at its index, so play, ok_wide and regist all report as
		// ButtonOk, while reset has its own ButtonReset.
		var sends = "ButtonOk ButtonCancel ButtonOk ButtonClose ButtonOk ButtonOk ButtonReset".Split();
		for (int i = 0; i < 7; i++) Wire(p, names[i], Button(names[i], frame, frame, sends[i]));
		p.anchor = Make("anchor", frame).transform;
		p.anim = Anim(frame, 0.5f, "Popup_In", "Popup_Out");
		root = Make("Menu");
		root.AddComponent<MenuManager>();
		// The frame built above is wired as pfPopup, and the popups opened in the tests carry its
		// buttons, backgrounds, anchor and animation.
		Wire(Make("Popups", root).AddComponent<PopupManager>(), "pfPopup", frame);
		text = Make("Text", assets);
		text.AddComponent<PopupContents>().height = 400;
		nameEdit = Make("NameEdit", assets);
		var edit = nameEdit.AddComponent<NameEdit>();
		foreach (var f in "uilName uilMessage uilMessageReg".Split()) Wire(edit, f, Make(f, nameEdit).AddComponent<UILabel>());
		foreach (var f in "uisHeader uisHeaderReg".Split()) Wire(edit, f, Make(f, nameEdit).AddComponent<UISprite>());
		// Void and NG are the contents the name check shows in a Close popup: Void for a blank
		// name, NG for a rejected one.
		edit.pfMessageVoidName = Make("Void", assets);
		edit.pfMessageNGWord = Make("NG", assets);
	}

	static GameObject G(Popup p, string f) { return (GameObject)Field(p, f); }
	/// <summary>
	/// Takes the last Popup in hierarchy order, which the tests treat as the most recently opened
	/// one.
	/// </summary>
	Popup Top() { return root.GetComponentsInChildren<Popup>().Last(); }
	static Component Edit(Popup p, string f) { return (Component)Field(p.anchor.GetComponentInChildren<NameEdit>(), f); }
	static UILabel Name(Popup p) { return (UILabel)Edit(p, "uilName"); }
	/// <summary>
	/// Lists the active message and header parts in a fixed order, so the visible state compares as
	/// one string.
	/// </summary>
	static string Shown(Popup p) { return string.Join(" ", "uilMessage uisHeader uilMessageReg uisHeaderReg".Split().Where(f => Edit(p, f).gameObject.activeSelf)); }

	[Fact]
	public void KindsShowTheirButtonsAndHeightLaysOut()
	{
		// Kind is reassigned on a single popup, so the setter itself must toggle the buttons;
		// expected sets follow Kind values 0 to 4.
		var p = PopupManager.OpenPopup(Popup.Kind.Game, text);
		var shown = new[] { "regist reset", "ok_wide", "cancel play", "close", "ok cancel" };
		for (int k = 0; k < 5; k++)
		{
			p.kind = (Popup.Kind)k;
			Assert.Equal(shown[k], string.Join(" ", names.Where(n => G(p, n).activeSelf).Select(n => n.Substring(7))));
		}
		Assert.Equal(480, G(p, "bg").transform.localScale.x);
		// Expected y values run bgTop, bgBottom, then the seven buttons in names order, for the
		// 400-high text content.
		var y = new float[] { 180, -180, -140, -140, -330, 283, -330, -140, -140 };
		Assert.Equal(y, new[] { "bgTop", "bgBottom" }.Concat(names).Select(n => G(p, n).transform.localPosition.y));
	}

	[Fact]
	public void ButtonsRunCallbacksAndCloseAfterPopupOut()
	{
		// start captures Popup.count so the count checks below measure only these three popups.
		int ok = 0, cancel = 0, start = Popup.count;
		var p = PopupManager.OpenPopup(Popup.Kind.First, text, () => ok++, () => cancel++);
		var a = PopupManager.OpenPopup(Popup.Kind.Simple, text, null, () => cancel++);
		var b = PopupManager.OpenPopup(Popup.Kind.Close, text, null, () => cancel++);
		Host.RunFrame();
		// With loop set, a tap runs its callback but keeps the popup open, so regist then reset
		// give ok 1 and cancel 1.
		p.loop = true;
		Host.Tap(G(p, "button_regist"));
		Host.Tap(G(p, "button_reset"));
		Host.RunFrames(20);
		Assert.True(p != null && ok == 1 && cancel == 1);
		// Once loop is cleared, the tap starts Popup_Out, and a further tap during it is refused,
		// which Host.Tap reports by returning false.
		p.loop = false;
		Host.Tap(G(p, "button_regist"));
		Assert.True(p.anim.IsPlaying("Popup_Out"));
		Assert.False(Host.Tap(G(p, "button_reset")));
		Host.Tap(G(a, "button_cancel"));
		Host.Tap(G(b, "button_close"));
		// Five frames are too few for the out animations, so all three popups still exist and the
		// count is start + 3.
		Host.RunFrames(5);
		Assert.True(p != null && a != null && b != null);
		Assert.Equal(start + 3, Popup.count);
		Assert.True(Host.RunUntil(() => p == null && a == null && b == null));
		// ok counts two regist taps; cancel counts reset plus the Simple and Close popups'
		// buttons.
		Assert.True(ok == 2 && cancel == 3);
		Assert.Equal(start, Popup.count);
	}

	[Fact]
	public void CheckPopupAndFriendRequestOpenTheirPopups()
	{
		var check = Make("Check", root).AddComponent<CheckPopup>();
		check.pfCheckText = text;
		check.OpenPopup();
		Assert.Equal(Popup.Kind.Simple, Top().kind);
		Assert.Equal("Text(Clone)", Top().anchor.GetChild(0).name);
		// Tapping ok in the name edit opens a Dialog holding the pfCheckPopup content, after which
		// the edit popup goes away.
		var r = check.gameObject.AddComponent<RequestApplyFrend>();
		r.pfNameEdit = nameEdit;
		r.pfCheckPopup = text;
		r.OpenNameEdit();
		var edit = Top();
		Host.RunFrame();
		Name(edit).text = "Taro";
		Host.Tap(G(edit, "button_ok"));
		Assert.Equal(Popup.Kind.Dialog, Top().kind);
		Assert.Equal("Text(Clone)", Top().anchor.GetChild(0).name);
		Assert.True(Host.RunUntil(() => edit == null));
	}

	[Fact]
	public void NameEditRejectsBadNamesThenStoresAGoodOne()
	{
		Status.instance.userId = 0;
		Status.instance.playerName = null;
		int ok = 0, start = Popup.count;
		var p = PopupManager.OpenPopup(Popup.Kind.Simple, nameEdit, () => ok++);
		Host.RunFrame();
		// With userId 0 and no name, only the registration message and header show.
		Assert.Equal("uilMessageReg uisHeaderReg", Shown(p));
		// A blank name, a whitespace-only one including an ideographic space, markup and a blocked
		// word must each open a Close popup instead of being accepted.
		foreach (var name in new[] { "", " \u3000", "<b>", "fuck" })
		{
			Name(p).text = name;
			Host.Tap(G(p, "button_ok"));
			Assert.Equal(Popup.Kind.Close, Top().kind);
			// Trim removes the ideographic space too, so the second entry expects Void like the
			// empty one.
			Assert.Equal(name.Trim() == "" ? "Void(Clone)" : "NG(Clone)", Top().anchor.GetChild(0).name);
		}
		Host.RunFrames(30);
		Assert.True(p != null && ok == 0);
		// start + 5 is the edit popup plus four error popups, still open after 30 frames, and ok
		// never ran.
		Assert.Equal(start + 5, Popup.count);
		Name(p).text = "Taro";
		Host.Tap(G(p, "button_ok"));
		// An accepted name is written to Status, runs the ok callback once, then closes the popup.
		Assert.Equal("Taro", Status.instance.playerName);
		Assert.Equal(1, ok);
		Assert.True(Host.RunUntil(() => p == null));
	}

	[Fact]
	public void NameEditShowsTheStoredNameAndResetClearsIt()
	{
		// A non-zero userId with a stored name shows the plain message and header and fills in the
		// label.
		Status.instance.userId = 7;
		Status.instance.playerName = "Hana";
		var p = PopupManager.OpenPopup(Popup.Kind.Simple, nameEdit);
		Host.RunFrame();
		Assert.Equal("Hana", Name(p).text);
		Assert.Equal("uilMessage uisHeader", Shown(p));
		// Reset is static yet clears the label of the popup already open.
		NameEdit.Reset();
		Assert.Equal("", Name(p).text);
	}
}
