// Runs level "Test" from typed commands, one a line: the host's part that Unity's player would do.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Register must come first: the first RunFrame looks up "Test" and builds the level.
Level.Register();
Application.LoadLevel("Test");
Application.RunFrame();

string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null) {
  string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
  string command = words.FirstOrDefault();
  // Parses with the invariant culture so 0.5 reads the same in any locale; a word that is not a
  // number becomes NaN, which the checks below reject.
  float[] numbers = words.Skip(1).Select(word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : float.NaN).ToArray();
  bool twoNumbers = numbers.Length == 2 && !numbers.Any(float.IsNaN);

  // Runs round(seconds / deltaTime) frames, so wait 2 is 60 frames at 1/30 s; wait 0 runs none and
  // reprints the last frame's HUD, and NaN fails the >= 0 test.
  if (command == "wait" && numbers.Length == 1 && numbers[0] >= 0) {
    for (int frame = 0; frame < Math.Round(numbers[0] / Time.deltaTime) && !Application.hasQuit; frame++) {
      Application.RunFrame();
    }
    GUILayout.shown.ForEach(Console.WriteLine);
  } else if (command == "move" && twoNumbers) {
    // Axes stay set until the next move.
    Input.axes["Horizontal"] = Math.Clamp(numbers[0], -1, 1);
    Input.axes["Vertical"] = Math.Clamp(numbers[1], -1, 1);
  } else if (command == "mouse" && twoNumbers) {
    Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
  } else if (line == "fire on") {
    // Held until fire off; jump and esc below are one-frame presses that RunFrame clears, so a
    // frame runs at once to use them.
    Input.buttons.Add("Fire1");
  } else if (line == "fire off") {
    Input.buttons.Remove("Fire1");
  } else if (line == "jump" || line == "esc") {
    if (line == "jump") Input.buttonsDown.Add("Jump");
    if (line == "esc") Input.keysDown.Add(KeyCode.Escape);
    Application.RunFrame();
  } else if (command == "click" && words.Length == 2) {
    // Button returns true for this label during the next frame's OnGUI; RunFrame then clears it.
    GUILayout.clicked = words[1];
    Application.RunFrame();
  } else if (command == "look") {
    // An empty prefix matches every active object; when an object has both, a renderer's colour
    // replaces the text in the output.
    string prefix = string.Join(' ', words.Skip(1));
    foreach (GameObject live in GameObject.live.Where(live => live.activeInHierarchy && live.name.StartsWith(prefix))) {
      Vector3 pos = live.transform.position;
      string shows = "";
      TextMesh text = live.GetComponent<TextMesh>();
      if (text) shows = "  \"" + text.text + "\"";
      Renderer renderer = live.GetComponent<Renderer>();
      if (renderer && renderer.enabled) shows = FormattableString.Invariant($"  colour {renderer.material.color.r:0.00} {renderer.material.color.g:0.00} {renderer.material.color.b:0.00}");
      Console.WriteLine(FormattableString.Invariant($"{live.name} at {pos.x:0.0} {pos.y:0.0} {pos.z:0.0}{shows}"));
    }
  } else {
    Console.WriteLine("unknown or malformed command: " + line);
  }
}
if (Application.hasQuit) Console.WriteLine("quit");
