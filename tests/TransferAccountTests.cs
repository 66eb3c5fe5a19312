/*
 * Runs the account transfer flow against a local GameServer on a free loopback port. The
 * constructor wires the TransferAccount menu, set and issue windows, their labels, a Login, a
 * Connecting indicator and the shared message dialog. Tests open the menu, tap buttons through
 * Host, wait on server replies with RunUntil, then check labels, the error dialog, and the account
 * stored in Status and PlayerPrefs. Dispose stops the server after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class TransferAccountTests : SceneTest, IDisposable
{
	readonly GameServer.Server server;
	readonly TransferAccount transfer;
	readonly DialogBase main, set, issue, error;
	readonly UILabel errorText;
	readonly GameObject indicator;

	public TransferAccountTests()
	{
		// Binding port 0 lets the operating system pick a free port, which is released and then
		// given to the server.
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		// The expected name and items in the set test come from this server, which is given
		// users.json beside the test binaries.
		server = new GameServer.Server(Path.Combine(AppContext.BaseDirectory, "users.json"));
		server.Start(port);
		ServerAccess.serverUrl = "http://127.0.0.1:" + port + "/";

		transfer = Make("Transfer").AddComponent<TransferAccount>();
		main = MenuWindow("m_TransferAccountWindow", "Back", "Set", "Issue");
		set = MenuWindow("m_SetTransferAccountWindow", "Back", "Set");
		issue = MenuWindow("m_IssueTransferAccountWindow", "Back", "Issue");
		foreach (var f in new[] { "m_EndDate", "m_UserIdInIssueWindow", "m_TransferIdInIssueWindow" }) Wire(transfer, f, Make(f, issue.gameObject).AddComponent<UILabel>());
		foreach (var f in new[] { "m_UserIdInSetWindow", "m_TransferIdInSetWindow" }) Wire(transfer, f, Make(f, set.gameObject).AddComponent<UILabel>());
		Wire(transfer, "m_Login", Make("Login").AddComponent<Login>());
		var connecting = Make("Connecting").AddComponent<Connecting>();
		indicator = Make("Indicator", connecting.gameObject);
		Wire(connecting, "indicator", indicator);

		var dialog = MessageDialog();
		error = (DialogBase)Field(dialog, "dialog");
		errorText = (UILabel)Field(dialog, "messageLabel");
	}

	public void Dispose()
	{
		server.Dispose();
	}

	DialogBase MenuWindow(string field, params string[] buttons)
	{
		// Button indexes used with ButtonOf follow this order, so 0 is always Back.
		var window = Window(field, null, buttons);
		Wire(transfer, field, window);
		return window;
	}

	string Label(string field)
	{
		return ((UILabel)Field(transfer, field)).text;
	}

	void Account(int id, string hash)
	{
		Status.instance.userId = id;
		Status.instance.loginHash = hash;
		// userUniqueId is 100000 + id, so user 1 shows as 100001.
		Status.instance.userUniqueId = 100000 + id;
		Status.instance.playerName = null;
	}

	void OpenFrom(int button, DialogBase window)
	{
		transfer.Open();
		// Two frames let the menu open and three let it hand over to the chosen window; button 1
		// leads to set, 2 to issue.
		Host.RunFrames(2);
		Assert.True(main.IsOpen());
		Host.Tap(ButtonOf(main, button));
		Host.RunFrames(3);
		Assert.False(main.IsOpen());
		Assert.True(window.IsOpen());
	}

	[Fact]
	public void OpenShowsTheMenuAndBackClosesIt()
	{
		transfer.Open();
		Host.RunFrames(2);
		Assert.True(main.gameObject.activeSelf);
		Host.Tap(ButtonOf(main, 0));
		Host.RunFrame();
		Assert.False(main.IsOpen());
		Assert.False(main.gameObject.activeSelf);
	}

	[Fact]
	public void IssueShowsTheServersCodeAndEndDate()
	{
		Account(1, "3f9a1c");
		OpenFrom(2, issue);
		Assert.Equal("100001", Label("m_UserIdInIssueWindow"));
		Host.Tap(ButtonOf(issue, 1));
		// After 50 frames the reply has not arrived yet, so the indicator shows and the code label
		// stays empty.
		Host.RunFrames(50);
		Assert.True(indicator.activeSelf);
		Assert.Equal("", Label("m_TransferIdInIssueWindow"));
		Assert.True(Host.RunUntil(() => Label("m_TransferIdInIssueWindow") != ""));
		Assert.Equal(8, Label("m_TransferIdInIssueWindow").Length);
		// The end date is the last second of the seventh day after today: today plus eight days
		// minus one second.
		var end = DateTime.Now.Date.AddDays(8).AddSeconds(-1);
		Assert.Equal(string.Format(Text.Get(Text.eType.Title_Transfer_End_Date), end.ToString("yyyy/MM/dd HH:mm:ss")), Label("m_EndDate"));
		Host.RunFrames(2);
		Assert.False(indicator.activeSelf);
	}

	[Fact]
	public void SetSwitchesToTheIssuingAccountOnlyWithItsCode()
	{
		Account(1, "3f9a1c");
		string code = null;
		// Issues a code for user 1 straight through ServerAccess, then switches Status to user 2,
		// so the set window must move back to user 1.
		ServerAccess.Request("user/issuanceCode", new System.Collections.Generic.Dictionary<string, object> { { "usr_user_id", 1 }, { "ulh", "3f9a1c" } },
			obj => code = new Data_transfer(new Data_base(obj).GetData("transfer_data")).transfer_code, null);
		Assert.True(Host.RunUntil(() => code != null));
		Account(2, "8b27e4");
		OpenFrom(1, set);
		((UILabel)Field(transfer, "m_UserIdInSetWindow")).text = "100001";
		((UILabel)Field(transfer, "m_TransferIdInSetWindow")).text = "WRONG";
		Host.Tap(ButtonOf(set, 1));
		Assert.True(Host.RunUntil(() => error.IsOpen()));
		Assert.Equal("引き継ぎコードかユーザーIDが正しくありません", errorText.text);
		// A wrong code opens the error dialog, keeps the set window open for 100 frames and leaves
		// the account unchanged.
		Assert.False(Host.RunUntil(() => !set.IsOpen(), 100));
		Assert.Equal(2, Status.instance.userId);
		Host.Tap(ButtonOf(error, 0));
		((UILabel)Field(transfer, "m_TransferIdInSetWindow")).text = code;
		Host.Tap(ButtonOf(set, 1));
		Assert.True(Host.RunUntil(() => !set.IsOpen()));
		// The right code replaces userId and loginHash in Status and PlayerPrefs and loads user
		// 1's name, unique id and items.
		Assert.Equal(1, Status.instance.userId);
		Assert.Equal("3f9a1c", Status.instance.loginHash);
		Assert.Equal(1, PlayerPrefs.GetInt("userId"));
		Assert.Equal("3f9a1c", PlayerPrefs.GetString("loginHash"));
		Assert.Equal("たろう", Status.instance.playerName);
		Assert.Equal(100001, Status.instance.userUniqueId);
		Assert.Equal(3, Status.instance.itemList.Single(i => i.mst_item_id == 24).item_num);
	}
}
