/*
 * Drives a test menu for the NicoNico SDK through Unity's immediate-mode GUI. Start subscribes a
 * handler to each SharedInstance event it uses. Those handlers only set state flags, the current
 * user, the last error or a log line. Each OnGUI pass then reads that state to pick which menu and
 * which buttons to draw, and the buttons call back into the SDK. Layout is slot-based: each menu
 * opens a box sized for a slot count with BeginMenuBox, draws controls at slot indexes from 1
 * upward, then closes it with EndMenuBox.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NicoNicoTestMenu : MonoBehaviour 
{
    /// <summary>
    /// Corner of the screen that GroupRect anchors the menu box to.
    /// </summary>
    public enum Gravity
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
    
    /// <summary>
    /// Screen chosen in OnGUI; Back buttons and menu buttons switch it, and OnFailedError forces
    /// Error from any screen.
    /// </summary>
    private enum Menu
    {
        Main,
        Auth,
        Camera,
        Record,
        Publish,
        PublishMore,
        Error
    }

    public Gravity menuGravity = Gravity.TopLeft;
    /// <summary>
    /// Copied to the SDK only once in Start, so later edits have no effect there.
    /// </summary>
    public int FramesPerSecond = 24;

    [Header("Nicovideo DefaultParams")]
    public NicoNico.VideoCategory VideoCategory = NicoNico.VideoCategory.Game;
    public string VideoTitle = "デフォルト動画タイトル";
    public string VideoDescription = "デフォルト動画説明文";
    /// <summary>
    /// Both tag lists are passed to ShowUploadView from the Record menu.
    /// </summary>
    public List<string> EditableTags = new List<string>() {"変更", "可能"};
    public List<string> UneditableTags = new List<string>() {"ゲーム", "実況"};

    [Header("Nicolive DefaultParams")]
    public string ProgramTitle = "デフォルト番組タイトル";
    public string ProgramDescription = "デフォルト番組説明文";
    /// <summary>
    /// ProgramTitle, ProgramDescription and ProgramTags are shared by ShowPublishView and
    /// ShowPortalView.
    /// </summary>
    public List<string> ProgramTags = new List<string>() {"ゲーム", "実況"};

    [Header("PortalView DefaultParams")]
    public List<string> PickupContents = new List<string>() {"sm9"};

    /// <summary>
    /// Loaded from Resources in Start; MainMenu reads its service flags on every GUI pass.
    /// </summary>
    private NicoNicoFeatures currentFeatures;
    /// <summary>
    /// Buffer for the Publish More text field; it starts empty, returns to empty after Post, and
    /// its length decides whether Post is drawn.
    /// </summary>
    private string broadcasterComment = string.Empty;
    
    private Texture2D backgroundTexture;
    /// <summary>
    /// Four colors rotated through the four pixels of backgroundTexture.
    /// </summary>
    private Color[] backgroundColors = new Color[] {Color.red, Color.blue, Color.green, Color.yellow};
    /// <summary>
    /// Grows by one per recolor; UpdateBackgroundTexture reduces it modulo the color count, so only
    /// its value mod 4 matters.
    /// </summary>
    private int colorOffset = 0;

    private NicoNicoMessageDisplayer messageDisplayer = null;
    
    /// <summary>
    /// 20 percent of the shorter screen side, read fresh each time; on a 1080x1920 screen this is
    /// 216.
    /// </summary>
    private float smallCameraSize 
    {
        get { return Math.Min(Screen.width, Screen.height) * 0.2f;}
    }
    
    /// <summary>
    /// 90 percent of the shorter side, 972 on a 1080x1920 screen; CameraMenu toggles between this
    /// and smallCameraSize.
    /// </summary>
    private float bigCameraSize 
    {
        get { return Math.Min(Screen.width, Screen.height) * 0.9f;}
    }

    private Menu currentMenu;
    
    /// <summary>
    /// Seconds since the last recolor, accumulated in Update.
    /// </summary>
    private float updateTime = 0;

    /// <summary>
    /// Built by OnFailedError and shown by ErrorMenu until the next error replaces it.
    /// </summary>
    private string lastErrorMessage;
    
    /// <summary>
    /// Null means no logged-in user; AuthMenu switches its label and button on this.
    /// </summary>
    private NicoNico.User currentUser = null;

    /// <summary>
    /// These flags are set by SDK events, except isRecordingPaused, which RecordMenu also sets
    /// right after pause or resume because no pause event is subscribed.
    /// </summary>
    private bool isRecording = false;
    private bool isRecordingPaused = false;
    private bool isRecordingFinished = false;
    private bool isUploading = false;
    /// <summary>
    /// Last value from ProgressUploading, shown as a percentage while isUploading is true.
    /// </summary>
    private float uploadProgress = 0.0f;

    /// <summary>
    /// Set by the camera session events; decides whether CameraMenu offers Start or Stop.
    /// </summary>
    private bool isCameraRunning = false;

    /// <summary>
    /// True only between ReadyForPublishing and StartedPublishing, while PublishMenu shows a
    /// waiting label instead of the Show PublishView button.
    /// </summary>
    private bool readyForPublishing = false;
    private bool isPublishing = false;
    private bool isPublishingPaused = false;

    #region GUI
    /// <summary>
    /// Computed once when the component is created, so layout does not follow later screen size
    /// changes; with a shorter side of 1080 these give width 432, height 108 and margin 27.
    /// </summary>
    private float GUIBaseWidth = Math.Min(Screen.width, Screen.height) * 0.4f;
    private float GUIBaseHeight = Math.Min(Screen.width, Screen.height) * 0.1f;
    private float GUIBaseMargin = Math.Min(Screen.width, Screen.height) * 0.025f;

    /// <summary>
    /// The styles are built lazily on first use, because GUI.skin can only be read from inside
    /// OnGUI.
    /// </summary>
    private GUIStyle boxStyle;
    private GUIStyle buttonStyle;
    private GUIStyle textFieldStyle;
    private GUIStyle labelStyle;
    private GUIStyle messageStyle;
    #endregion

    /// <summary>
    /// OnDestroy removes the same set of handlers added here, so any handler added here needs a
    /// matching removal there.
    /// </summary>
    void Start() 
    {
        currentMenu = Menu.Main;
        currentFeatures = (NicoNicoFeatures)Resources.Load("NicoNicoFeatures");
        
        // One pixel per color; UpdateBackgroundTexture runs right after so the texture holds real
        // colors before use.
        backgroundTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        UpdateBackgroundTexture();

        // Seeds the user from any session the SDK already has, so AuthMenu can show it without a
        // new authentication.
        currentUser = NicoNico.SharedInstance.CurrentUser;

        NicoNico.SharedInstance.FramesPerSecond = this.FramesPerSecond;
        
        // Run as a coroutine because the SDK camera may not exist yet when Start runs.
        StartCoroutine("InitializeCameraPreview");
        NicoNico.SharedInstance.FailedError += OnFailedError;
        NicoNico.SharedInstance.WillOpenView += OnWillOpenView;
        NicoNico.SharedInstance.OpenedView += OnOpenedView;
        NicoNico.SharedInstance.WillCloseView += OnWillCloseView;
        NicoNico.SharedInstance.ClosedView += OnClosedView;
        NicoNico.SharedInstance.StartedRecording += OnStartedRecording;
        NicoNico.SharedInstance.StoppedRecording += OnStoppedRecording;
        NicoNico.SharedInstance.StartedUploading += OnStartedUploading;
        NicoNico.SharedInstance.ProgressUploading += OnProgressUploading;
        NicoNico.SharedInstance.FinishedUploading += OnFinishedUploading;
        NicoNico.SharedInstance.CameraStartedSession += OnCameraStartedSession;
        NicoNico.SharedInstance.CameraStoppedSession += OnCameraStoppedSession;
        NicoNico.SharedInstance.ReadyForPublishing += OnReadyForPublishing;
        NicoNico.SharedInstance.StartedPublishing += OnStartedPublishing;
        NicoNico.SharedInstance.PausedPublishing += OnPausedPublishing;
        NicoNico.SharedInstance.StoppedPublishing += OnStoppedPublishing;
        NicoNico.SharedInstance.UpdateProgramStatistics += OnUpdateProgramStatistics;
        NicoNico.SharedInstance.UpdatePublishTimes += OnUpdatePublishTimes;
        NicoNico.SharedInstance.ReceivedCommentInPublishing += OnReceiveComment;
        NicoNico.SharedInstance.ReceivedCommentWhileDisconnectedInPublishing += OnReceiveCommentWhileDisconnected;
        NicoNico.SharedInstance.FinishedAuthentication += OnFinishedAuthentication;

        // The second argument is 30 percent of GUIBaseHeight, the same scale as the label font.
        messageDisplayer = new NicoNicoMessageDisplayer(10, (int)(GUIBaseHeight * 0.3));
    }

    /// <summary>
    /// Unity calls OnDestroy when the menu is destroyed; every handler added in Start is removed here.
    /// </summary>
    void OnDestroy()
    {
        NicoNico.SharedInstance.FailedError -= OnFailedError;
        NicoNico.SharedInstance.WillOpenView -= OnWillOpenView;
        NicoNico.SharedInstance.OpenedView -= OnOpenedView;
        NicoNico.SharedInstance.WillCloseView -= OnWillCloseView;
        NicoNico.SharedInstance.ClosedView -= OnClosedView;
        NicoNico.SharedInstance.StartedRecording -= OnStartedRecording;
        NicoNico.SharedInstance.StoppedRecording -= OnStoppedRecording;
        NicoNico.SharedInstance.StartedUploading -= OnStartedUploading;
        NicoNico.SharedInstance.ProgressUploading -= OnProgressUploading;
        NicoNico.SharedInstance.FinishedUploading -= OnFinishedUploading;
        NicoNico.SharedInstance.CameraStartedSession -= OnCameraStartedSession;
        NicoNico.SharedInstance.CameraStoppedSession -= OnCameraStoppedSession;
        NicoNico.SharedInstance.ReadyForPublishing -= OnReadyForPublishing;
        NicoNico.SharedInstance.StartedPublishing -= OnStartedPublishing;
        NicoNico.SharedInstance.PausedPublishing -= OnPausedPublishing;
        NicoNico.SharedInstance.StoppedPublishing -= OnStoppedPublishing;
        NicoNico.SharedInstance.UpdateProgramStatistics -= OnUpdateProgramStatistics;
        NicoNico.SharedInstance.UpdatePublishTimes -= OnUpdatePublishTimes;
        NicoNico.SharedInstance.ReceivedCommentInPublishing -= OnReceiveComment;
        NicoNico.SharedInstance.ReceivedCommentWhileDisconnectedInPublishing -= OnReceiveCommentWhileDisconnected;
        NicoNico.SharedInstance.FinishedAuthentication -= OnFinishedAuthentication;
    }

    /// <summary>
    /// Recolors the background about once a second; resetting to zero instead of subtracting drops
    /// the overshoot, so each period runs slightly over one second.
    /// </summary>
    void Update()
    {
        updateTime += Time.deltaTime;

        if (updateTime > 1.0f) 
        {
            UpdateBackgroundTexture();
            updateTime = 0;
        }
    }

    /// <summary>
    /// Each pixel takes the color one step further along the array; with colorOffset 5 the pixels
    /// get blue, green, yellow and red, and Apply uploads the change to the GPU.
    /// </summary>
    private void UpdateBackgroundTexture()
    {
        int colorsCount = backgroundColors.Length;
        backgroundTexture.SetPixel(0, 0, backgroundColors[colorOffset % colorsCount]);
        backgroundTexture.SetPixel(1, 0, backgroundColors[(colorOffset + 1) % colorsCount]);
        backgroundTexture.SetPixel(0, 1, backgroundColors[(colorOffset + 2) % colorsCount]);
        backgroundTexture.SetPixel(1, 1, backgroundColors[(colorOffset + 3) % colorsCount]);
        backgroundTexture.Apply();
        colorOffset ++;
    }

    /// <summary>
    /// Polls every 0.05 seconds until SharedInstance.Camera exists, then sets a square small
    /// preview with a gray 2-pixel border once.
    /// </summary>
    private IEnumerator InitializeCameraPreview()
    {
        while (NicoNico.SharedInstance.Camera == null)
        {
            yield return new WaitForSeconds(0.05f);
        }
        
        NicoNico.SharedInstance.Camera.PreviewWidth = smallCameraSize;
        NicoNico.SharedInstance.Camera.PreviewHeight = smallCameraSize;
        NicoNico.SharedInstance.Camera.PreviewBorderColor = Color.gray;
        NicoNico.SharedInstance.Camera.PreviewBorderWidth = 2.0f;
    }

    /// <summary>
    /// Replaces any earlier message and jumps to the Error screen, whatever screen was open.
    /// </summary>
    private void OnFailedError(string domain, int code, string description, string reason)
    {
        lastErrorMessage = "Domain:"+ domain +"\nCode:"+ code +"\nDescription:"+ description +"\nreason:"+ reason;
        currentMenu = Menu.Error;
    }

    /// <summary>
    /// The four view handlers only log dialog transitions to the message displayer.
    /// </summary>
    private void OnWillOpenView()
    {
        messageDisplayer.Display("will open niconico dialog");
    }

    private void OnOpenedView()
    {
        messageDisplayer.Display("opened niconico dialog");
    }

    private void OnWillCloseView()
    {
        messageDisplayer.Display("will close niconico dialog");
    }

    private void OnClosedView()
    {
        messageDisplayer.Display("closed niconico dialog");
    }

    /// <summary>
    /// Clearing isRecordingFinished hides Show UploadView until this recording stops.
    /// </summary>
    private void OnStartedRecording()
    {
        isRecording = true;
        isRecordingPaused = false;
        isRecordingFinished = false;
    }

    /// <summary>
    /// isRecordingFinished is what lets RecordMenu offer Show UploadView.
    /// </summary>
    private void OnStoppedRecording()
    {
        isRecording = false;
        isRecordingFinished = true;
    }

    private void OnStartedUploading()
    {
        isUploading = true;
    }

    private void OnProgressUploading(float progress)
    {
        uploadProgress = progress;
    }

    /// <summary>
    /// Clearing isRecordingFinished removes the upload button, so it returns only after another
    /// recording stops.
    /// </summary>
    private void OnFinishedUploading(string videoId, string url)
    {
        messageDisplayer.Display("upload finish: videoId=" + videoId + ", url=" + url);
        
        isUploading = false;
        isRecordingFinished = false;
    }

    private void OnCameraStartedSession()
    {
        isCameraRunning = true;
    }

    private void OnCameraStoppedSession()
    {
        isCameraRunning = false;
    }

    /// <summary>
    /// Publishing starts as soon as the SDK is ready, with comments in the lower half of the
    /// screen; on a 1920-high screen the stage starts at y 960 and is 960 high. readyForPublishing
    /// stays true until OnStartedPublishing clears it.
    /// </summary>
    private void OnReadyForPublishing(NicoNicoPublisher publisher)
    {
        messageDisplayer.Display("Ready for Publishing !");
        
        readyForPublishing = true;
        NicoNico.SharedInstance.Publisher.CommentStageRect = new Rect(0, Screen.height / 2.0f, Screen.width, Screen.height / 2.0f);
        NicoNico.SharedInstance.Publisher.StartPublishing();
    }

    /// <summary>
    /// Also clears the paused flag, because resuming goes through StartPublishing.
    /// </summary>
    private void OnStartedPublishing()
    {
        readyForPublishing = false;
        isPublishing = true;
        isPublishingPaused = false;
    }

    private void OnPausedPublishing()
    {
        isPublishingPaused = true;
    }

    private void OnStoppedPublishing()
    {
        isPublishing = false;
    }

    private void OnUpdateProgramStatistics(NicoNicoPublisher.Program.Statistics statistics)
    {
        messageDisplayer.Display("statistics: watch=" + statistics.WatchCount + ", comment=" + statistics.CommentCount + ", ts=" + statistics.TimeshiftReservationCount);
    }

    private void OnUpdatePublishTimes(float elapsedTime, float remainingTime)
    {
    }

    private void OnReceiveComment(NicoNicoPublisher.Comment comment)
    {
        messageDisplayer.Display("comment: num=" + comment.Number + ", text=" + comment.Text);
    }

    private void OnReceiveCommentWhileDisconnected(NicoNicoPublisher.Comment comment)
    {
        messageDisplayer.Display("commentWhileDisconnected: num=" + comment.Number + ", text=" + comment.Text);
    }

    /// <summary>
    /// Storing the user makes AuthMenu switch to the logged-in view on its next pass.
    /// </summary>
    private void OnFinishedAuthentication(NicoNico.User user)
    {
        messageDisplayer.Display("user: id = "+ user.UserId +", nickname = "+ user.NickName);
        currentUser = user;
    }

    //
    // GUI
    //
    void OnGUI()
    {
        // OnGUI can run several times per frame; each pass redraws the chosen menu, then the
        // message log on top.
        switch(currentMenu)
        {
            case Menu.Main: MainMenu(); break;
            case Menu.Auth: AuthMenu(); break;
            case Menu.Camera: CameraMenu(); break;
            case Menu.Record: RecordMenu(); break;
            case Menu.Publish: PublishMenu(); break;
            case Menu.PublishMore: PublishMoreMenu(); break;
            case Menu.Error: ErrorMenu(); break;
        }
        
        messageDisplayer.DisplayAll();
    }

    /// <summary>
    /// The label starts at slot 1 and is two slots tall, so slot 3 stays free and Back sits at slot
    /// 4 inside a 5-slot box.
    /// </summary>
    private void ErrorMenu()
    {
        BeginMenuBox("Error", 5);
        GUI.Label(new Rect(GUIBaseMargin, GUIBaseHeight + GUIBaseMargin * 2, GUIBaseWidth, (GUIBaseHeight + GUIBaseMargin) * 2), lastErrorMessage);
        if (GUIButton("< Back", 4))
        {
            currentMenu = Menu.Main;
        }
        EndMenuBox();
    }

    private void MainMenu()
    {
        // Bitwise test of the service flags; each is true only when that bit is set in
        // AvaiableServices.
        bool hasNicovideo = (currentFeatures.AvaiableServices & NicoNicoFeatures.Services.Nicovideo) == NicoNicoFeatures.Services.Nicovideo;
        bool hasNicoLive = (currentFeatures.AvaiableServices & NicoNicoFeatures.Services.Nicolive) == NicoNicoFeatures.Services.Nicolive;
        // Slot counts include slot 0 for the box title, so the base 4 is title, Auth, Camera and
        // Display Log; each optional button adds one, giving 7 when both services exist and
        // nothing is running.
        int buttonCount = 4;
        
        if (hasNicoLive)
        {
            buttonCount ++;
        }
        
        if (hasNicovideo)
        {
            buttonCount ++;
        }
        
        // Must stay the same condition as the Show PortalView check below, or the box height and
        // the drawn buttons disagree.
        if (!(isRecording || isPublishing))
        {
            buttonCount ++;
        }
        
        BeginMenuBox("NicoNico Menu (" + Application.unityVersion + ")", buttonCount);
        int i = 1;
        
        if (GUIButton("Auth Menu >", i++))
        {
            currentMenu = Menu.Auth;
        }
        
        if (GUIButton("Camera Menu >", i++))
        {
            currentMenu = Menu.Camera;
        }
        
        if (hasNicovideo)
        {
            if (GUIButton("Record Menu >", i++))
            {
                currentMenu = Menu.Record;
            }
        }
        
        if (hasNicoLive)
        {
            if (GUIButton("Publish Menu >", i++))
            {
                currentMenu = Menu.Publish;
            }
        }
        
        if (!(isRecording || isPublishing))
        {
            if (GUIButton("Show PortalView", i++))
            {
                NicoNico.SharedInstance.ShowPortalView(PickupContents, ProgramTitle, ProgramDescription, ProgramTags);
            }
        }

        // Toggles the displayer's public display field; the label reads it on each pass.
        var displayLogText = "Display Log:" + (messageDisplayer.display ? "on" : "off");
        if (GUIButton(displayLogText, i++))
        {
            messageDisplayer.display = !messageDisplayer.display;
        }

        EndMenuBox();
    }

    private void AuthMenu()
    {
        // Four slots: title, user label, Authenticate or DestroySession, and Back.
        BeginMenuBox("Auth Menu", 4);
        int i = 1;
        
        if (currentUser != null)
        {
            GUILabel("id: "+ currentUser.UserId +", name:"+ currentUser.NickName, i++);

            if (GUIButton("DestroySession", i++))
            {
                NicoNico.SharedInstance.DestroySession();
                // Re-reads the user from the SDK instead of setting null, so the label shows
                // whatever the SDK reports after the session ends.
                currentUser = NicoNico.SharedInstance.CurrentUser;
            }
        }
        else
        {
            GUILabel("no login", i++);

            if (GUIButton("Authenticate", i++))
            {
                // The result arrives later through OnFinishedAuthentication, which sets
                // currentUser.
                NicoNico.SharedInstance.Authenticate();
            }
        }
        
        if (GUIButton("< Back", i++))
        {
            currentMenu = Menu.Main;
        }
        
        EndMenuBox();
    }
    
    private void CameraMenu()
    {
        // Six slots: title, session, gravity, position, size and Back; the box keeps this size
        // when no camera exists and only the session, gravity and Back buttons are drawn.
        BeginMenuBox("Camera Menu", 6);
        int i = 1;
        
        if (isCameraRunning)
        {
            if (GUIButton("Stop Session", i++))
            {
                NicoNico.SharedInstance.Camera.StopSession();
            }
        }
        else
        {
            // The button is drawn even without a camera; the null check only stops the click from
            // acting.
            if (GUIButton("Start Session", i++) && NicoNico.SharedInstance.Camera != null)
            {
                NicoNico.SharedInstance.Camera.StartSession();
            }
        }

        if (GUIButton("Change Gravity", i++) && NicoNico.SharedInstance.Camera != null)
        {
            // Steps the preview gravity through values 0 to 3 and wraps; a current value of 3
            // gives 4, which becomes 0.
            int nextGravity = (int)NicoNico.SharedInstance.Camera.CameraPreviewGravity + 1;
            
            if (nextGravity > 3)
            {
                nextGravity = 0;
            }
            
            NicoNico.SharedInstance.Camera.CameraPreviewGravity = (NicoNicoCamera.PreviewGravity)nextGravity;
        }
        
        // Checked here because Camera may still be null, as the Start Session and Change Gravity
        // buttons above check it.
        if (NicoNico.SharedInstance.Camera != null)
        {
            float previewPositionX = NicoNico.SharedInstance.Camera.PreviewPositionX;
            float previewPositionY = NicoNico.SharedInstance.Camera.PreviewPositionY;
            float previewWidth = NicoNico.SharedInstance.Camera.PreviewWidth;
            
            // Both coordinates equal to float.MinValue is how this menu marks gravity-based
            // placement; the button switches to an absolute position centering the square preview,
            // e.g. (1080 - 216) / 2 = 432 on a 1080-wide screen.
            if (previewPositionX == float.MinValue && previewPositionY == float.MinValue)
            {
                if (GUIButton("Pos : Gravity", i++))
                {
                    NicoNico.SharedInstance.Camera.PreviewPositionX = (Screen.width - previewWidth) / 2.0f;
                    // Width is used for Y as well because this menu always sets width and height
                    // to the same value.
                    NicoNico.SharedInstance.Camera.PreviewPositionY = (Screen.height - previewWidth) / 2.0f;
                }
            }
            else
            {
                if (GUIButton("Pos : Absolute", i++))
                {
                    // Setting both coordinates back to float.MinValue returns the preview to
                    // gravity placement.
                    NicoNico.SharedInstance.Camera.PreviewPositionX = float.MinValue;
                    NicoNico.SharedInstance.Camera.PreviewPositionY = float.MinValue;
                }
            }
            
            if (GUIButton("Change Size", i++))
            {
                // Widths are rounded before comparing so small float differences still match; a
                // width of 216 becomes 972, and any width other than the small size goes back to
                // small.
                float nextSize = Math.Round(previewWidth) == Math.Round(smallCameraSize) ? bigCameraSize : smallCameraSize;
                NicoNico.SharedInstance.Camera.PreviewWidth = nextSize;
                NicoNico.SharedInstance.Camera.PreviewHeight = nextSize;
            }
        }
        
        if (GUIButton("< Back", i++))
        {
            currentMenu = Menu.Main;
        }
        
        EndMenuBox();
    }

    private void RecordMenu()
    {
        // Slot counts include the title: 2 while publishing (only Back), 4 while recording (Stop,
        // Pause or Resume, Back), 4 after a finished recording (Start, upload row, Back),
        // otherwise 3.
        int buttonCount = (isPublishing) ? 2 : ((isRecording) ? 4 : (isRecordingFinished ? 4 : 3));
        BeginMenuBox("Record Menu", buttonCount);
        int i = 1;
        
        if (!isPublishing)
        {
            if (isRecording)
            {
                if (GUIButton("Stop Recording", i++))
                {
                    NicoNico.SharedInstance.StopRecording();
                }
                
                if (isRecordingPaused)
                {
                    if (GUIButton("Resume Recording", i++))
                    {
                        NicoNico.SharedInstance.ResumeRecording();
                        // Set locally right after the call, since no pause or resume recording
                        // event is subscribed.
                        isRecordingPaused = false;
                    }
                }
                else
                {
                    if (GUIButton("Pause Recording", i++))
                    {
                        NicoNico.SharedInstance.PauseRecording();
                        isRecordingPaused = true;
                    }
                }
            }
            else
            {
                if (GUIButton("Start Recording", i++))
                {
                    NicoNico.SharedInstance.StartRecording();
                }
                
                if (isUploading)
                {
                    // "P0" formats a whole percentage, so 0.42 shows as 42 percent.
                    GUILabel("Now Uploading... " + uploadProgress.ToString("P0"), i++);
                }
                else
                {
                    if (isRecordingFinished)
                    {
                        if (GUIButton("Show UploadView", i++))
                        {
                            NicoNico.SharedInstance.ShowUploadView(VideoCategory, VideoTitle, VideoDescription, EditableTags, UneditableTags);
                        }
                    }
                }
            }
        }
        
        if (GUIButton("< Back", i++))
        {
            currentMenu = Menu.Main;
        }
        
        EndMenuBox();
    }
    
    private void PublishMenu()
    {
        // Two slots while recording (title and Back), six while publishing (title, Stop, Pause or
        // Resume, Show PublishMenu, More, Back), otherwise three.
        int buttonCount = (isRecording) ? 2 : ((isPublishing) ? 6 : 3);
        BeginMenuBox("Publish Menu", buttonCount);
        int i = 1;
        
        if (!isRecording)
        {
            if (isPublishing)
            {
                if (GUIButton("Stop Publishing", i++))
                {
                    NicoNico.SharedInstance.Publisher.StopPublishing();
                }
                
                if (isPublishingPaused)
                {
                    if (GUIButton("Resume Publishing", i++))
                    {
                        // Resuming calls StartPublishing again; the flag is cleared here and again
                        // by OnStartedPublishing if that event fires.
                        NicoNico.SharedInstance.Publisher.StartPublishing();
                        isPublishingPaused = false;
                    }
                }
                else
                {
                    if (GUIButton("Pause Publishing", i++))
                    {
                        NicoNico.SharedInstance.Publisher.PausePublishing();
                        // Set at once here; OnPausedPublishing sets the same flag when the SDK
                        // reports the pause.
                        isPublishingPaused = true;
                    }
                }
                
                if (GUIButton("Show PublishMenu", i++))
                {
                    NicoNico.SharedInstance.ShowPublishMenu();
                }

                if (GUIButton("More >", i++))
                {
                    currentMenu = Menu.PublishMore;
                }
            }
            else
            {
                if (readyForPublishing)
                {
                    GUILabel("Prepare publishing ..", i++);
                }
                else
                {
                    if (GUIButton("Show PublishView", i++))
                    {
                        // Publishing itself starts later, from OnReadyForPublishing.
                        NicoNico.SharedInstance.ShowPublishView(ProgramTitle, ProgramDescription, ProgramTags);
                    }
                }
            }
        }
        
        if (GUIButton("< Back", i++))
        {
            currentMenu = Menu.Main;
        }
        
        EndMenuBox();
    }

    private void PublishMoreMenu()
    {
        // Six slots: title, label, text field, layout toggle, volume and Back; Post adds a seventh
        // when there is text.
        int buttonCount = (broadcasterComment.Length > 0) ? 7 : 6;
        BeginMenuBox("Publish Menu", buttonCount);
        int i = 1;

        GUILabel("Broadcaster Comment:", i++);
        broadcasterComment = GUITextField(broadcasterComment, i++);
        // Checked again after the text field because typing during this pass can change the
        // length.
        if (broadcasterComment.Length > 0)
        {
            if (GUIButton("Post", i++))
            {
                NicoNico.SharedInstance.Publisher.PostBroadcasterComment(broadcasterComment);
                broadcasterComment = string.Empty;
            }
        }

        // A non-null layout means background composition is on; each toggle sets or clears it and
        // restarts publishing so the change reaches the stream.
        NicoNicoPublisher.VideoCompositionLayout currentLayout = NicoNico.SharedInstance.Publisher.PublishVideoCompositionLayout;
        if (currentLayout != null)
        {
            if (GUIButton("BG Composit: ON", i++))
            {
                NicoNico.SharedInstance.Publisher.PublishVideoCompositionLayout = null;
                NicoNico.SharedInstance.Publisher.RestartPublishing();
            }
        }
        else
        {
            if (GUIButton("BG Composit: OFF", i++))
            {
                // The new layout uses backgroundTexture, which Update keeps recoloring every
                // second.
                NicoNicoPublisher.VideoCompositionLayout newLayout = new NicoNicoPublisher.VideoCompositionLayout(NicoNicoPublisher.VideoCompositionLayout.Pattern.PortraitCenter, backgroundTexture, true, false);
                NicoNico.SharedInstance.Publisher.PublishVideoCompositionLayout = newLayout;
                NicoNico.SharedInstance.Publisher.RestartPublishing();
            }
        }

        float audioVolume = NicoNico.SharedInstance.Publisher.LiveAudioVolume;
        if (GUIButton("LiveAudioVolme: " + string.Format("{0:f1}", audioVolume), i++))
        {
            // Steps the volume by 0.1 and wraps to 0 once it reaches 1; 0.95 becomes 1.05, clamped
            // to 1.0, and the next press gives 0.
            audioVolume = (audioVolume >= 1.0f) ? 0.0f : audioVolume + 0.1f;
            if (audioVolume > 1.0f)
            {
                audioVolume = 1.0f;
            }
            NicoNico.SharedInstance.Publisher.LiveAudioVolume = audioVolume;
        }

        if (GUIButton("< Back", i++))
        {
            // Returns to the Publish screen, not Main.
            currentMenu = Menu.Publish;
        }
        
        EndMenuBox();
    }

    /// <summary>
    /// Opens a GUI group at the rect for count slots, so every control position after it is
    /// relative to the box; each call must be matched by EndMenuBox in the same pass.
    /// </summary>
    private void BeginMenuBox(string title, int count)
    {
        Rect rect = GroupRect(count);
        GUI.BeginGroup(rect);

        if (boxStyle == null) {
            boxStyle = new GUIStyle(GUI.skin.box);
            boxStyle.fontSize = (int)(GUIBaseHeight * 0.4);
            // The margin is truncated before doubling, so a margin of 27.5 gives 54.
            boxStyle.padding.top = (int)GUIBaseMargin * 2;
        }
        
        GUI.Box(new Rect(0, 0, rect.width, rect.height), title, boxStyle);
    }
    
    private void EndMenuBox()
    {
        GUI.EndGroup();
    }

    private bool GUIButton(string text, int index)
    {
        if (buttonStyle == null) 
        {
            buttonStyle = GUI.skin.button;
            buttonStyle.fontSize = (int)(GUIBaseHeight * 0.4);
        }
        return GUI.Button(ButtonRectAt(index), text, buttonStyle);
    }

    private void GUILabel(string text, int index)
    {
        if (labelStyle == null)
        {
            labelStyle = GUI.skin.label;
            labelStyle.fontSize = (int)(GUIBaseHeight * 0.3);
            labelStyle.alignment = TextAnchor.LowerCenter;
        }
        GUI.Label(ButtonRectAt(index), text, labelStyle);
    }

    private string GUITextField(string text, int index)
    {
        if (textFieldStyle == null)
        {
            textFieldStyle = GUI.skin.textField;
            textFieldStyle.fontSize = (int)(GUIBaseHeight * 0.4);
        }
        return GUI.TextField(ButtonRectAt(index), text, textFieldStyle);
    }
    
    /// <summary>
    /// Slot index times the slot pitch plus one margin; with height 108 and margin 27, slot 1
    /// starts at y 162, and slot 0 is left to the box title.
    /// </summary>
    private Rect ButtonRectAt(int index)
    {
        return new Rect(GUIBaseMargin, (GUIBaseHeight + GUIBaseMargin) * index + GUIBaseMargin, GUIBaseWidth, GUIBaseHeight);
    }
    
    /// <summary>
    /// Width is the control width plus a margin on each side; height fits count slots plus one
    /// closing margin, e.g. 486 by 567 for 4 slots with width 432, height 108 and margin 27.
    /// </summary>
    private Rect GroupRect(int buttonCount)
    {
        float w = GUIBaseWidth + GUIBaseMargin * 2;
        float h = (GUIBaseHeight + GUIBaseMargin) * buttonCount + GUIBaseMargin;
        
        // Places the box one margin in from the corner named by menuGravity.
        switch (menuGravity)
        {
            case Gravity.TopLeft: return new Rect(GUIBaseMargin, GUIBaseMargin, w, h);
            case Gravity.TopRight: return new Rect(Screen.width - GUIBaseMargin - w, GUIBaseMargin, w, h);
            case Gravity.BottomLeft: return new Rect(GUIBaseMargin, Screen.height- GUIBaseMargin - h, w, h);
            case Gravity.BottomRight: return new Rect(Screen.width - GUIBaseMargin - w, Screen.height - GUIBaseMargin - h, w, h);
        }
        
        // Reached only for values outside the four defined ones, which fall back to top left.
        return new Rect(GUIBaseMargin, GUIBaseMargin, w, h);
    }
}
