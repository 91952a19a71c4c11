// A plain stand-in for Unity's engine: the frame loop, levels, time, input, the camera and the HUD's text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public static class Application {
    public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
    public static bool hasQuit;

    private static string levelToLoad;

    public static void Quit() {
      hasQuit = true;
    }

    public static void LoadLevel(string aName) {
      levelToLoad = aName;
    }

    public static void RunFrame() {
      Time.time += Time.deltaTime;
      List<MonoBehaviour> behaviours = Physics.Live<MonoBehaviour>();
      foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.started)) {
        behaviour.started = true;
        behaviour.Call("Start");
      }
      behaviours.ForEach(behaviour => behaviour.Call("Update"));
      behaviours.ForEach(behaviour => behaviour.RunCoroutines());
      // Physics steps here after Update and coroutines, once a frame; Unity steps physics and
      // sends trigger messages before Update, on its own fixed timestep.
      Physics.Step();
      GUILayout.shown.Clear();
      behaviours.ForEach(behaviour => behaviour.Call("OnGUI"));

      foreach (GameObject dead in GameObject.live.Where(live => live.destroyAt <= Time.time || levelToLoad != null).ToList()) {
        if (!dead.destroyed) dead.Remove();
      }
      if (levelToLoad != null) {
        Action build = levels[levelToLoad];
        levelToLoad = null;
        build();
      }
      Input.buttonsDown.Clear();
      Input.keysDown.Clear();
      GUILayout.clicked = null;
    }
  }

  public static class Time {
    public static float time;
    /// <summary>
    /// Fixed at 1/30 s here, while Unity's varies from frame to frame.
    /// </summary>
    public static readonly float deltaTime = 1 / 30f;
  }

  public enum KeyCode {
    Escape
  }

  public static class Input {
    public static Vector3 mousePosition;
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    public static readonly HashSet<string> buttons = new HashSet<string>();
    public static readonly HashSet<string> buttonsDown = new HashSet<string>();
    public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

    /// <summary>
    /// An axis never set reads 0 in this stub, where Unity throws for an axis not defined in its
    /// input settings.
    /// </summary>
    public static float GetAxisRaw(string aName) { return axes.GetValueOrDefault(aName); }
    public static bool GetButton(string aName) { return buttons.Contains(aName); }
    public static bool GetButtonDown(string aName) { return buttonsDown.Contains(aName); }
    public static bool GetKeyDown(KeyCode aKey) { return keysDown.Contains(aKey); }
  }

  public static class Screen {
    public static int width = 800;
    public static int height = 600;
  }

  // Looks straight down; the screen maps onto its orthographic view, centred under it.
  public class Camera : Component {
    public float orthographicSize = 5;

    /// <summary>
    /// Takes the first active camera, unlike Unity, which returns the first enabled camera tagged
    /// MainCamera.
    /// </summary>
    public static Camera main { get { return Physics.Live<Camera>().FirstOrDefault(); } }

    public Ray ScreenPointToRay(Vector3 aPos) {
      float unitsPerPixel = 2 * orthographicSize / Screen.height;
      Vector3 origin = transform.position + new Vector3((aPos.x - Screen.width / 2f) * unitsPerPixel, 0, (aPos.y - Screen.height / 2f) * unitsPerPixel);
      return new Ray(origin, new Vector3(0, -1, 0));
    }
  }

  // Lays nothing out: keeps the texts and button labels that the last OnGUI showed.
  public static class GUILayout {
    public static readonly List<string> shown = new List<string>();
    public static string clicked;

    public static void BeginArea(Rect aArea) { }
    public static void EndArea() { }
    public static void BeginHorizontal() { }
    public static void EndHorizontal() { }
    public static void BeginVertical() { }
    public static void EndVertical() { }
    public static void FlexibleSpace() { }

    public static string TextArea(string aText) {
      shown.Add(aText);
      return aText;
    }

    public static bool Button(string aLabel) {
      shown.Add("[" + aLabel + "]");
      return aLabel == clicked;
    }
  }
}
