// A plain stand-in for Unity's engine: animations, renderers, text and sound that draw and play nothing.
using System.Collections.Generic;

namespace UnityEngine {
  public enum WrapMode {
    Loop,
    ClampForever
  }

  public class AnimationState {
    public WrapMode wrapMode;
  }

  public class Animation : Component {
    public WrapMode wrapMode;

    private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
    private string playing;

    public AnimationState this[string aName] {
      get {
        if (!states.ContainsKey(aName)) states[aName] = new AnimationState();
        return states[aName];
      }
    }

    /// <summary>
    /// Switches at once, ignoring aFadeLength, and never stops; Unity blends over aFadeLength.
    /// </summary>
    public void CrossFade(string aName, float aFadeLength) {
      playing = aName;
    }

    public bool IsPlaying(string aName) {
      return playing == aName;
    }
  }

  public class Material {
    public Color color;
  }

  public class Renderer : Component {
    public bool enabled = true;
    public Material material { get; } = new Material();
  }

  public class TextMesh : Component {
    public string text;
  }

  public class AudioSource : Component {
    public void Play() {
    }
  }
}
