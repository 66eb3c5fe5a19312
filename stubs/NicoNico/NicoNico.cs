// Plain stand-in for the NicoNico video/live SDK: each call is answered with the events the SDK
// sends, at once or over frames; the device camera, recorder, upload, broadcast and sign-in are
// not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NicoNico : MonoBehaviour
{
	public enum VideoCategory { Entertainment, Music, Game, Sports, Other }

	public class User
	{
		public string UserId;
		public string NickName;
	}

	static NicoNico instance;

	// One for the program, on a GameObject of its own; a destroyed one is replaced.
	public static NicoNico SharedInstance
	{
		get
		{
			if (instance == null)
			{
				var go = new GameObject("NicoNico");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<NicoNico>();
			}
			return instance;
		}
	}

	public int FramesPerSecond = 30;
	public User CurrentUser { get; private set; }
	public NicoNicoCamera Camera { get; private set; }
	public NicoNicoPublisher Publisher { get; private set; }

	public event Action<string, int, string, string> FailedError;
	public event Action WillOpenView, OpenedView, WillCloseView, ClosedView;
	public event Action StartedRecording, StoppedRecording, StartedUploading;
	public event Action<float> ProgressUploading;
	public event Action<string, string> FinishedUploading;
	public event Action CameraStartedSession, CameraStoppedSession;
	public event Action<NicoNicoPublisher> ReadyForPublishing;
	public event Action StartedPublishing, PausedPublishing, StoppedPublishing;
	public event Action<NicoNicoPublisher.Program.Statistics> UpdateProgramStatistics;
	public event Action<float, float> UpdatePublishTimes;
	public event Action<NicoNicoPublisher.Comment> ReceivedCommentInPublishing, ReceivedCommentWhileDisconnectedInPublishing;
	public event Action<User> FinishedAuthentication;

	int sessions, uploads;
	bool recording, recorded;

	void Awake()
	{
		Camera = new NicoNicoCamera(this);
		Publisher = new NicoNicoPublisher(this);
	}

	void Update()
	{
		Publisher.Tick();
	}

	public void Authenticate()
	{
		View(true);
		if (CurrentUser == null)
		{
			string id = (++sessions).ToString();
			string name = Environment.UserName;
			CurrentUser = new User { UserId = id, NickName = string.IsNullOrEmpty(name) ? "user" + id : name };
		}
		Raise(FinishedAuthentication, CurrentUser);
		View(false);
	}

	public void DestroySession()
	{
		CurrentUser = null;
	}

	public void StartRecording()
	{
		if (Publisher.Active)
		{
			Fail("NicoNico.Recorder", 409, "Recording cannot start while publishing.", "The live program holds the camera.");
			return;
		}
		if (recording) return;
		recording = true;
		Raise(StartedRecording);
	}

	public void StopRecording()
	{
		if (!recording) return;
		recording = false;
		recorded = true;
		Raise(StoppedRecording);
	}

	// No event answers these, and no frames are kept here.
	public void PauseRecording() { }
	public void ResumeRecording() { }

	public void ShowUploadView(VideoCategory category, string title, string description, List<string> editableTags, List<string> uneditableTags)
	{
		if (!recorded) return;
		recorded = false;
		View(true);
		View(false);
		Raise(StartedUploading);
		StartCoroutine(Upload());
	}

	// About a second of frames, then the video gets the next id.
	IEnumerator Upload()
	{
		for (float progress = 0f; progress < 1f; )
		{
			yield return null;
			progress = Math.Min(1f, progress + Time.deltaTime);
			Raise(ProgressUploading, progress);
		}
		string videoId = "sm" + (++uploads);
		Raise(FinishedUploading, videoId, "https://niconico.example/watch/" + videoId);
	}

	public void ShowPublishView(string title, string description, List<string> tags)
	{
		if (CurrentUser == null)
		{
			Fail("NicoNico.Live", 401, "Cannot publish \"" + title + "\" without a signed-in user.", "Nobody is signed in: call Authenticate first.");
			return;
		}
		View(true);
		View(false);
		Publisher.NewProgram();
		Raise(ReadyForPublishing, Publisher);
	}

	public void ShowPublishMenu()
	{
		View(true);
		View(false);
	}

	public void ShowPortalView(List<string> pickupContents, string title, string description, List<string> tags)
	{
		View(true);
		View(false);
	}

	internal void CameraSession(bool running)
	{
		Raise(running ? CameraStartedSession : CameraStoppedSession);
	}

	internal void PublishingChanged(bool onAir, bool paused)
	{
		Raise(!onAir ? StoppedPublishing : paused ? PausedPublishing : StartedPublishing);
	}

	internal void PublishingTick(float elapsed, float remaining, NicoNicoPublisher.Program.Statistics statistics)
	{
		Raise(UpdatePublishTimes, elapsed, remaining);
		Raise(UpdateProgramStatistics, statistics);
	}

	internal void CommentArrived(NicoNicoPublisher.Comment comment, bool connected)
	{
		Raise(connected ? ReceivedCommentInPublishing : ReceivedCommentWhileDisconnectedInPublishing, comment);
	}

	void View(bool open)
	{
		Raise(open ? WillOpenView : WillCloseView);
		Raise(open ? OpenedView : ClosedView);
	}

	void Fail(string domain, int code, string description, string reason)
	{
		if (FailedError != null) FailedError(domain, code, description, reason);
	}

	static void Raise(Action handler) { if (handler != null) handler(); }
	static void Raise<T>(Action<T> handler, T value) { if (handler != null) handler(value); }
	static void Raise<T1, T2>(Action<T1, T2> handler, T1 a, T2 b) { if (handler != null) handler(a, b); }
}

public class NicoNicoCamera
{
	public enum PreviewGravity { TopLeft, TopRight, BottomLeft, BottomRight }

	public float PreviewWidth, PreviewHeight, PreviewBorderWidth;
	public Color PreviewBorderColor;
	// Both at float.MinValue: the preview is placed by CameraPreviewGravity.
	public float PreviewPositionX = float.MinValue, PreviewPositionY = float.MinValue;
	public PreviewGravity CameraPreviewGravity;

	readonly NicoNico owner;
	bool running;

	internal NicoNicoCamera(NicoNico owner) { this.owner = owner; }

	public void StartSession() { if (!running) owner.CameraSession(running = true); }
	public void StopSession() { if (running) owner.CameraSession(running = false); }
}

public class NicoNicoPublisher
{
	public class Program
	{
		public class Statistics { public int WatchCount, CommentCount, TimeshiftReservationCount; }
	}

	public class Comment
	{
		public int Number;
		public string Text;
	}

	public class VideoCompositionLayout
	{
		public enum Pattern { PortraitCenter }

		// Nothing is composited here: a layout only marks that composition is on.
		public VideoCompositionLayout(Pattern pattern, Texture2D backgroundTexture, bool showsGameScreen, bool showsCamera) { }
	}

	const float ConnectSeconds = 1f, ProgramSeconds = 30 * 60f;

	public Rect CommentStageRect;
	public VideoCompositionLayout PublishVideoCompositionLayout;
	public float LiveAudioVolume = 1f;

	readonly NicoNico owner;
	bool onAir, paused;
	float connectAt = -1f, startedAt = -1f, nextTick;
	int comments;

	internal NicoNicoPublisher(NicoNico owner) { this.owner = owner; }

	internal bool Active { get { return onAir || connectAt >= 0f; } }

	internal void NewProgram()
	{
		comments = 0;
		startedAt = -1f;
	}

	// Starting and resuming both connect first; a call while connecting changes nothing.
	public void StartPublishing()
	{
		if (connectAt < 0f && (!onAir || paused)) connectAt = Time.time + ConnectSeconds;
	}

	public void PausePublishing()
	{
		if (!onAir || paused) return;
		paused = true;
		owner.PublishingChanged(onAir, paused);
	}

	public void StopPublishing()
	{
		if (!Active) return;
		onAir = paused = false;
		connectAt = -1f;
		owner.PublishingChanged(onAir, paused);
	}

	public void RestartPublishing()
	{
		if (!Active) return;
		StopPublishing();
		StartPublishing();
	}

	public void PostBroadcasterComment(string text)
	{
		owner.CommentArrived(new Comment { Number = ++comments, Text = text }, onAir && !paused);
	}

	// Each frame: a pending connection comes up; once a second the times and counts go out.
	internal void Tick()
	{
		if (connectAt >= 0f && Time.time >= connectAt)
		{
			connectAt = -1f;
			onAir = true;
			paused = false;
			if (startedAt < 0f) startedAt = Time.time;
			nextTick = Time.time + 1f;
			owner.PublishingChanged(onAir, paused);
		}
		if (onAir && Time.time >= nextTick)
		{
			nextTick += 1f;
			float elapsed = Time.time - startedAt;
			owner.PublishingTick(elapsed, Math.Max(0f, ProgramSeconds - elapsed), new Program.Statistics { CommentCount = comments });
			if (elapsed >= ProgramSeconds) StopPublishing();
		}
	}
}

public class NicoNicoFeatures : ScriptableObject
{
	[Flags] public enum Services { Nicovideo = 1, Nicolive = 2 }

	public Services AvaiableServices = Services.Nicovideo | Services.Nicolive;
}
