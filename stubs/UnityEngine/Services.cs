// Stand-in for Unity (not Unity itself): time, screen, input, storage, logging, the device, the web request, the
// scene manager, the audio mixer, and the ad and analytics services, as far as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>A phone's screen in portrait; the host may set another size.</summary>
    public static class Screen {
        public static int width = 540;
        public static int height = 960;
    }

    /// <summary>Kept in memory for the run: the phone's storage is not rebuilt.</summary>
    public static class PlayerPrefs {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, string.Empty);
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, WindowsPlayer, LinuxPlayer, OSXPlayer }

    public static class Application {
        /// <summary>
        /// Always Android in this stub, whatever machine runs it; Unity gives the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate = -1;
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    /// <summary>The phone the game is made for, on this machine.</summary>
    public static class SystemInfo {
        /// <summary>
        /// A new identifier on each run in this stub; Unity keeps one identifier per device across
        /// runs.
        /// </summary>
        public static readonly string deviceUniqueIdentifier = Guid.NewGuid().ToString("N");
        /// <summary>
        /// Writable here so the host can switch it; Unity's deviceType is read-only.
        /// </summary>
        public static DeviceType deviceType = DeviceType.Handheld;
        public static string deviceModel => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { None, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5 }

    /// <summary>Fed by the host through the stand-in's own fields and SetKey; read by the game.</summary>
    public static class Input {
        /// <summary>The stand-in's own: the mouse button 0 held down, set by the host.</summary>
        public static bool mouseButtonHeld;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;

        static bool mouseWasHeld, mouseDown, mouseUp;
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        /// <summary>The stand-in's own: the host holds or lets go a key.</summary>
        public static void SetKey(KeyCode key, bool held) {
            if (held) {
                keysHeld.Add(key);
            } else {
                keysHeld.Remove(key);
            }
        }

        /// <summary>
        /// Only button 0 can read as pressed in this stub; Unity also reports the other mouse
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseButtonHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void NextFrame() {
            mouseDown = mouseButtonHeld && !mouseWasHeld;
            mouseUp = !mouseButtonHeld && mouseWasHeld;
            mouseWasHeld = mouseButtonHeld;
            keysDown.Clear();
            keysDown.UnionWith(keysHeld);
            keysDown.ExceptWith(keysBefore);
            keysBefore.Clear();
            keysBefore.UnionWith(keysHeld);
        }

        internal static void Reset() {
            mouseButtonHeld = mouseWasHeld = mouseDown = mouseUp = false;
            touches = new Touch[0];
            keysHeld.Clear();
            keysBefore.Clear();
            keysDown.Clear();
        }
    }

    public class WWWForm {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    /// <summary>A real HTTP request in the background: a GET, or a POST of the form's fields url-encoded.</summary>
    public class WWW {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<(string text, string error)> request;

        public WWW(string url) { request = Send(() => client.GetAsync(url)); }
        public WWW(string url, WWWForm form) { request = Send(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields))); }

        static Task<(string, string)> Send(Func<Task<HttpResponseMessage>> send) {
            return Task.Run(async () => {
                try {
                    using (HttpResponseMessage answer = await send()) {
                        string body = await answer.Content.ReadAsStringAsync();
                        return (body, answer.IsSuccessStatusCode ? null : (int)answer.StatusCode + " " + answer.ReasonPhrase);
                    }
                } catch (Exception e) {
                    return (string.Empty, e.Message);
                }
            });
        }

        public bool isDone => request.IsCompleted;
        public string text => isDone ? request.Result.text : string.Empty;
        public string error => isDone ? request.Result.error : null;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene, name = Engine.activeScene < 0 ? string.Empty : Engine.scenes[Engine.activeScene].name };
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.RequestLoad(Engine.SceneIndex(sceneName));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestLoadAsync(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoadAsync(Engine.SceneIndex(sceneName));
    }
}

namespace UnityEngine.Audio {
    public class AudioMixerSnapshot : Object {
        /// <summary>The stand-in's own: the snapshot transitioned to last.</summary>
        public static AudioMixerSnapshot current;

        /// <summary>
        /// Switches at once in this stub, ignoring timeToReach; Unity blends to the snapshot over
        /// that many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { current = this; }
    }
}

namespace UnityEngine.Advertisements {
    /// <summary>Stand-in for the ad service: always ready; a shown ad stays up for a few frames.</summary>
    public static class Advertisement {
        const int framesShown = 5;
        static int shownFrame = int.MinValue / 2;

        /// <summary>The stand-in's own: how many ads were shown.</summary>
        public static int shown;

        /// <summary>
        /// Always true in this stub; Unity Ads reports false until an ad has loaded.
        /// </summary>
        public static bool IsReady() => true;
        /// <summary>
        /// Puts nothing on screen in this stub; it only notes the frame and counts the ad, and
        /// isShowing stays true for the next five frames.
        /// </summary>
        public static void Show() {
            shownFrame = Time.frameCount;
            shown++;
        }
        public static bool isShowing => Time.frameCount - shownFrame < framesShown;
    }
}

namespace UnityEngine.Analytics {
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, InvalidData }

    /// <summary>Stand-in for the analytics service: records and prints each event.</summary>
    public static class Analytics {
        /// <summary>The stand-in's own: the events sent, in order.</summary>
        public static readonly List<(string name, IDictionary<string, object> values)> events = new List<(string, IDictionary<string, object>)>();

        /// <summary>
        /// Always returns Ok in this stub, whatever the data; Unity's can return the other results.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) {
            events.Add((customEventName, eventData));
            List<string> pairs = new List<string>();
            foreach (var pair in eventData) {
                pairs.Add(pair.Key + "=" + pair.Value);
            }
            Debug.Log("Analytics event " + customEventName + ": " + string.Join(", ", pairs));
            return AnalyticsResult.Ok;
        }
    }
}
