/*
 * Drives the NicoNico test menu, whose controls Host records as kind, text and rect, by pressing
 * buttons by their text and running a frame after each press, then checks the drawn controls and
 * the shared NicoNico SDK object. The tests cover the main menu and log, sign-in, camera preview
 * settings, recording and upload, publishing, the animated background and unsubscribing once the
 * menu is destroyed.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class NicoNicoTestMenuTests : SceneTest
{
	static NicoNicoTestMenu Menu()
	{
		var menu = Make("Scene").AddComponent<NicoNicoTestMenu>();
		Host.RunFrames(2);
		return menu;
	}

	/// <summary>
	/// Fails with the button text as message when no such control could be pressed, and runs a
	/// frame so the new state is drawn.
	/// </summary>
	static void P(string text)
	{
		Assert.True(Host.Press(text), text);
		Host.RunFrame();
	}

	static bool Has(string kind, string text)
	{
		return Host.Controls.Any(c => c.kind == kind && c.text == text);
	}

	/// <summary>
	/// The last Label drawn, which the tests read as the newest log line.
	/// </summary>
	static string Last()
	{
		return Host.Controls.Last(c => c.kind == "Label").text;
	}

	static void SignIn()
	{
		P("Auth Menu >");
		P("Authenticate");
		P("< Back");
	}

	static NicoNicoPublisher Pub { get { return NicoNico.SharedInstance.Publisher; } }

	[Fact]
	public void MainMenuFollowsFeaturesAndLogCanBeHidden()
	{
		var menu = Menu();
		foreach (var b in new[] { "Auth Menu >", "Camera Menu >", "Record Menu >", "Publish Menu >", "Show PortalView", "Display Log:on" })
			Assert.True(Has("Button", b), b);
		P("Show PortalView");
		Assert.Equal("closed niconico dialog", Last());
		// The log toggle's own text flips between on and off while its labels hide and come back.
		P("Display Log:on");
		Assert.False(Has("Label", "closed niconico dialog"));
		P("Display Log:off");
		Assert.True(Has("Label", "closed niconico dialog"));
		// Limiting the features to Nicolive hides the record menu but keeps the publish menu.
		var features = ScriptableObject.CreateInstance<NicoNicoFeatures>();
		features.AvaiableServices = NicoNicoFeatures.Services.Nicolive;
		Wire(menu, "currentFeatures", features);
		Host.RunFrame();
		Assert.False(Has("Button", "Record Menu >"));
		Assert.True(Has("Button", "Publish Menu >"));
	}

	[Fact]
	public void AuthSignsInAndOut()
	{
		Menu();
		P("Auth Menu >");
		Assert.True(Has("Label", "no login"));
		P("Authenticate");
		var user = NicoNico.SharedInstance.CurrentUser;
		Assert.True(Has("Label", "id: " + user.UserId + ", name:" + user.NickName));
		P("DestroySession");
		Assert.True(Has("Label", "no login"));
		P("< Back");
		Assert.True(Has("Button", "Camera Menu >"));
	}

	[Fact]
	public void CameraSessionGravityPositionAndSize()
	{
		Menu();
		var cam = NicoNico.SharedInstance.Camera;
		P("Camera Menu >");
		P("Start Session");
		P("Stop Session");
		Assert.True(Has("Button", "Start Session"));
		// Gravity starts at 0 and each press steps it to 1, 2, 3 and back to 0.
		foreach (var g in new[] { 1, 2, 3, 0 })
		{
			P("Change Gravity");
			Assert.Equal(g, (int)cam.CameraPreviewGravity);
		}
		P("Pos : Gravity");
		Assert.Equal(432f, cam.PreviewPositionX);
		Assert.Equal(852f, cam.PreviewPositionY);
		P("Pos : Absolute");
		// The absolute position marks X with float.MinValue; after a second Change Size press the
		// width is 216 again.
		Assert.Equal(float.MinValue, cam.PreviewPositionX);
		Assert.Equal(216f, cam.PreviewWidth);
		P("Change Size");
		Assert.Equal(972f, cam.PreviewHeight);
		P("Change Size");
		Assert.Equal(216f, cam.PreviewWidth);
	}

	[Fact]
	public void RecordPauseStopAndUpload()
	{
		Menu();
		P("Record Menu >");
		P("Start Recording");
		P("Pause Recording");
		P("Resume Recording");
		P("< Back");
		// While recording, the main menu leaves out Show PortalView.
		Assert.False(Has("Button", "Show PortalView"));
		P("Record Menu >");
		P("Stop Recording");
		P("Show UploadView");
		Assert.Contains(Host.Controls, c => c.text.StartsWith("Now Uploading... "));
		// The upload finishes within 100 frames and leaves the menu ready to record again.
		Assert.True(Host.RunUntil(() => Last().StartsWith("upload finish"), 100));
		Assert.Equal("upload finish: videoId=sm1, url=https://niconico.example/watch/sm1", Last());
		Assert.False(Has("Button", "Show UploadView"));
		Assert.True(Has("Button", "Start Recording"));
	}

	[Fact]
	public void PublishWithoutUserShowsTheError()
	{
		Menu();
		P("Publish Menu >");
		P("Show PublishView");
		// Without a signed-in user the publish view shows an Error box whose text gives the
		// domain, code 401, a description and a reason on separate lines.
		Assert.True(Has("Box", "Error"));
		var error = Host.Controls.First(c => c.text.StartsWith("Domain:")).text;
		Assert.Matches("^Domain:NicoNico.Live\nCode:401\nDescription:.+\nreason:.+$", error);
		P("< Back");
		Assert.True(Has("Button", "Auth Menu >"));
	}

	[Fact]
	public void PublishStartsOnItsOwnAndPausesAndStops()
	{
		Menu();
		SignIn();
		P("Publish Menu >");
		P("Show PublishView");
		Assert.True(Has("Label", "Prepare publishing .."));
		// Publishing starts by itself within 60 frames; no start button is pressed.
		Assert.True(Host.RunUntil(() => Has("Button", "Stop Publishing"), 60));
		P("Pause Publishing");
		P("Resume Publishing");
		Assert.True(Has("Button", "Pause Publishing"));
		Host.RunFrames(40);
		Assert.StartsWith("statistics:", Last());
		P("Show PublishMenu");
		Assert.Equal("closed niconico dialog", Last());
		P("Stop Publishing");
		Assert.True(Has("Button", "Show PublishView"));
	}

	[Fact]
	public void PublishMoreCommentCompositAndVolume()
	{
		Menu();
		SignIn();
		P("Publish Menu >");
		P("Show PublishView");
		Assert.True(Host.RunUntil(() => Has("Button", "More >"), 60));
		P("More >");
		var field = Host.Controls.First(c => c.kind == "TextField").rect;
		Host.Type(field.center.x, field.center.y, "hi");
		Host.RunFrame();
		P("Post");
		Assert.Equal("comment: num=1, text=hi", Last());
		Assert.True(Has("TextField", "") && !Has("Button", "Post"));
		P("BG Composit: OFF");
		Assert.NotNull(Pub.PublishVideoCompositionLayout);
		P("BG Composit: ON");
		Assert.Null(Pub.PublishVideoCompositionLayout);
		// The button shows the current volume and each press adds 0.1, wrapping after 1.0: this
		// press gives 0.0, ten presses climb back to 1.0, and one more gives 0 again.
		P("LiveAudioVolme: 1.0");
		for (int n = 1; n <= 10; n++)
		{
			P(string.Format("LiveAudioVolme: {0:f1}", (n - 1) / 10f));
			Assert.Equal(n / 10f, Pub.LiveAudioVolume, 3);
		}
		P("LiveAudioVolme: 1.0");
		Assert.Equal(0f, Pub.LiveAudioVolume);
	}

	[Fact]
	public void BackgroundColoursRotateEachSecond()
	{
		var menu = Menu();
		var tex = (Texture2D)Field(menu, "backgroundTexture");
		Host.RunFrames(20);
		Assert.Equal(Color.red, tex.GetPixel(0, 0));
		// After 20 frames pixel (0, 0) is red; 20 more make it blue while (1, 1) is red.
		Host.RunFrames(20);
		Assert.Equal(Color.blue, tex.GetPixel(0, 0));
		Assert.Equal(Color.red, tex.GetPixel(1, 1));
	}

	[Fact]
	public void DestroyedMenuNoLongerListens()
	{
		var menu = Menu();
		Object.Destroy(menu.gameObject);
		var sdk = NicoNico.SharedInstance;
		sdk.Authenticate();
		sdk.Camera.StartSession();
		Assert.Null(Field(menu, "currentUser"));
		// Reading each public event's backing field by its name gives null only when no handler is
		// attached, so the destroyed menu left none on the SDK.
		foreach (var e in typeof(NicoNico).GetEvents()) Assert.Null(Field(sdk, e.Name));
	}
}
