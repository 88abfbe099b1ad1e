using Firebase;
using Firebase.Analytics;
using System;
using UnityEngine;

/// <summary>
/// IMGUI test screen whose buttons log sample Analytics events; controls appear only once
/// dependencies resolve.
/// </summary>
public class FirebaseAnalyticsDemo : MonoBehaviour {

  // GUI variables.
  public GUISkin fb_GUISkin;
  private Vector2 controlsScrollViewVector = Vector2.zero;
  private Vector2 scrollViewVector = Vector2.zero;
  private bool UIEnabled = true;
  private string logText = "";
  protected bool firebaseInitialized = false;

  public virtual void Start() {
    // When the app starts, check to make sure that we have
    // the required dependencies to use Firebase, and if not,
    // add them if possible.
    Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
      // Runs when the check finishes, possibly off the main thread; until then dependencyStatus
      // stays UnavailableOther and OnGUI shows only the error labels.
      dependencyStatus = task.Result;
      if (dependencyStatus == Firebase.DependencyStatus.Available) {
        InitializeFirebase();
      } else {
        Debug.LogError(
          "Could not resolve all Firebase dependencies: " + dependencyStatus);
      }
    });
  }

  // Exit if escape (or back, on mobile) is pressed.
  public virtual void Update() {
    // On Android the back button arrives as KeyCode.Escape, so it also quits.
    if (Input.GetKeyDown(KeyCode.Escape)) {
      Application.Quit();
    }
  }

  // Initialize Firebase Analytics.
  private void InitializeFirebase() {
    DebugLog("Enabling data collection.");
    Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    // Set the user's sign up method.
    DebugLog("Set user properties.");
    Firebase.Analytics.FirebaseAnalytics.SetUserProperty(
        Firebase.Analytics.FirebaseAnalytics.UserPropertySignUpMethod,
        "Google");
    // Set the user ID.
    Firebase.Analytics.FirebaseAnalytics.SetUserId("uber_user_510");
    // Set default session duration values.
    Firebase.Analytics.FirebaseAnalytics.SetMinimumSessionDuration(
        new TimeSpan(0, 0, 10));
    Firebase.Analytics.FirebaseAnalytics.SetSessionTimeoutDuration(
        new TimeSpan(0, 30, 0));
    // Set only after the dependency check succeeded and all settings above were applied.
    firebaseInitialized = true;
  }

  // Exit the sample.
  private void OnDestroy() {
    // Nothing to do here.
    //
    // NOTE: Typically it's preferred to destroy Firebase services when
    // they are no longer required (e.g.  obj.OnDestroy() but due to
    // Firebase's stateless API this would add considerable complexity to the
    // sample.
  }

  public void AnalyticsLogin() {
    DebugLog("Logging a login event.");
    // Log an event with no extra parameters.
    Firebase.Analytics.FirebaseAnalytics.LogEvent(
      Firebase.Analytics.FirebaseAnalytics.EventLogin);
  }

  public void AnalyticsProgress() {
    DebugLog("Logging a progress event.");
    // Log an event with a float.
    Firebase.Analytics.FirebaseAnalytics.LogEvent("progress",
        "percent", 0.4f);
  }

  public void AnalyticsScore() {
    DebugLog("Logging a post-score event.");
    // Log an event with an int parameter.
    Firebase.Analytics.FirebaseAnalytics.LogEvent(
        Firebase.Analytics.FirebaseAnalytics.EventPostScore,
        Firebase.Analytics.FirebaseAnalytics.ParameterScore,
        42);
  }

  public void AnalyticsGroupJoin() {
    DebugLog("Logging a group join event.");
    // Log an event with a string parameter.
    Firebase.Analytics.FirebaseAnalytics.LogEvent(
        Firebase.Analytics.FirebaseAnalytics.EventJoinGroup,
        Firebase.Analytics.FirebaseAnalytics.ParameterGroupId,
        "spoon_welders");
  }

  public void AnalyticsLevelUp() {
    DebugLog("Logging a level up event.");
    // Log an event with multiple parameters.
    Firebase.Analytics.FirebaseAnalytics.LogEvent(
        Firebase.Analytics.FirebaseAnalytics.EventLevelUp,
        new Parameter(
            Firebase.Analytics.FirebaseAnalytics.ParameterLevel, 5L),
        new Parameter(
            Firebase.Analytics.FirebaseAnalytics.ParameterCharacter,
            "mrspoon"),
        new Parameter("hit_accuracy", 3.14f));
  }

  // Output text to the debug log text field, as well as the console.
  public void DebugLog(string s) {
    print(s);
    logText += s + "\n";

    // Drop the oldest whole lines until the text fits kMaxLogSize characters. Because the text
    // always ends in a newline, a single message longer than the cap empties the log.
    while (logText.Length > kMaxLogSize) {
      int index = logText.IndexOf("\n");
      logText = logText.Substring(index + 1);
    }

    // An oversized scroll value clamps to the bottom, keeping the newest line in view.
    scrollViewVector.y = int.MaxValue;
  }

  // Disable the GUI.
  private void DisableUI() {
    UIEnabled = false;
  }

  // Enable the GUI.
  private void EnableUI() {
    UIEnabled = true;
  }

  // Render the log output in a scroll view.
  void GUIDisplayLog() {
    scrollViewVector = GUILayout.BeginScrollView(scrollViewVector);
    GUILayout.Label(logText);
    GUILayout.EndScrollView();
  }

  // Render the buttons and other controls.
  void GUIDisplayControls() {
    // When disabled, only the buttons disappear; the log keeps rendering.
    if (UIEnabled) {
      controlsScrollViewVector = GUILayout.BeginScrollView(
        controlsScrollViewVector);
      GUILayout.BeginVertical();
      if (GUILayout.Button("Log Login")) {
        AnalyticsLogin();
      }

      if (GUILayout.Button("Log Progress")) {
        AnalyticsProgress();
      }

      if (GUILayout.Button("Log Score")) {
        AnalyticsScore();
      }

      if (GUILayout.Button("Log Group Join")) {
        AnalyticsGroupJoin();
      }

      if (GUILayout.Button("Log Level Up")) {
        AnalyticsLevelUp();
      }
      GUILayout.EndVertical();
      GUILayout.EndScrollView();
    }
  }

  void OnGUI() {
    GUI.skin = fb_GUISkin;
    // Everything else stays hidden until the dependency check reports Available.
    if (dependencyStatus != Firebase.DependencyStatus.Available) {
      GUILayout.Label("One or more Firebase dependencies are not present.");
      GUILayout.Label("Current dependency status: " + dependencyStatus.ToString());
      return;
    }
    Rect logArea;
    Rect controlArea;
    // Portrait stacks controls over the log, landscape puts them side by side. At 1080x1920,
    // controls get 1080x960 at the top and the log gets the bottom half.
    if (Screen.width < Screen.height) {
      // Portrait mode
      controlArea = new Rect(0.0f, 0.0f, Screen.width, Screen.height * 0.5f);
      logArea = new Rect(0.0f, Screen.height * 0.5f, Screen.width,
                         Screen.height * 0.5f);
    } else {
      // Landscape mode
      controlArea = new Rect(0.0f, 0.0f, Screen.width * 0.5f, Screen.height);
      logArea = new Rect(Screen.width * 0.5f, 0.0f,
                         Screen.width * 0.5f, Screen.height);
    }
    GUILayout.BeginArea(logArea);
    GUIDisplayLog();
    GUILayout.EndArea();

    GUILayout.BeginArea(controlArea);
    GUIDisplayControls();
    GUILayout.EndArea();
  }

  // Maximum size of the log output
  private const int kMaxLogSize = 16382;
  /// <summary>
  /// Starts as unavailable so the error labels show until the async check completes.
  /// </summary>
  DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
}
