using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The start: what Unity's player does for this code. It creates the boot scene's objects, runs
/// frames and reads typed lines as input (click &lt;path&gt;, back, wait &lt;seconds&gt;, quit),
/// printing the shown panels after each. With --build-data it does the editor's part instead:
/// the binary data rebuilt from the JSON data.
/// </summary>
static class Program
{
	static void Main(string[] args)
	{
		if (Array.IndexOf(args, "--build-data") >= 0)
		{
			DataContainer<Data.Root>.SaveBinary(DataContainer<Data.Root>.Load(true), true);
			return;
		}

		// Director first: its Escape check (the quit alert on the title) runs before Scene's (back).
		new GameObject("Director").AddComponent<Director>();
		new GameObject("Scene").AddComponent<Scene>();
		// The first frame opens the title screen, the second starts it.
		Host.RunFrame();
		Host.RunFrame();
		Print();

		string line;
		while (!Host.quitRequested && null != (line = Console.ReadLine()))
		{
			string[] cmd = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (cmd.Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			if (cmd[0] == "quit")
				break;
			else if (cmd[0] == "click" && cmd.Length == 2)
				Click(cmd[1].Trim());
			else if (cmd[0] == "back")
				Host.PressKey(KeyCode.Escape);
			else if (cmd[0] == "wait" && cmd.Length == 2)
				Host.RunSeconds(float.Parse(cmd[1], CultureInfo.InvariantCulture));
			else
				Console.WriteLine("commands: click <path>, back, wait <seconds>, quit");
			Host.RunFrame();
			Print();
		}
		// As Unity's player does on quitting.
		PlayerPrefs.Save();
	}

	// The active scene, its popups and its overlays.
	static List<ScenePanel> Shown()
	{
		var panels = new List<ScenePanel>();
		if (null != Scene.activeScene)
			panels.Add(Scene.activeScene);
		for (ScenePanel p = Scene.activePopup; null != p; p = p.parent)
			panels.Add(p);
		for (ScenePanel p = Scene.activeOverlay; null != p; p = p.parent)
			panels.Add(p);
		return panels;
	}

	// The path's first segment names a shown panel; "name[k]" takes the k-th child of that name.
	static void Click(string path)
	{
		string[] names = path.Split('/');
		foreach (ScenePanel panel in Shown())
		{
			if (panel.name != names[0])
				continue;
			Transform t = panel.transform;
			for (int i = 1; i < names.Length && null != t; i++)
				t = Child(t, names[i]);
			tk2dUIItem item = null == t ? null : t.GetComponent<tk2dUIItem>();
			if (null != item && item.enabled && t.gameObject.activeInHierarchy)
			{
				item.SimulateClick();
				return;
			}
		}
		Console.WriteLine("nothing to click at " + path);
	}

	static Transform Child(Transform parent, string name)
	{
		Match m = Regex.Match(name, @"^(.*)\[(\d+)\]$");
		int k = m.Success ? int.Parse(m.Groups[2].Value) : 0;
		if (m.Success)
			name = m.Groups[1].Value;
		foreach (Transform child in parent)
			if (child.name == name && k-- == 0)
				return child;
		return null;
	}

	static void Print()
	{
		List<ScenePanel> shown = Shown();
		Func<ScenePanel.ePanelType, string> names = type =>
			string.Join(", ", shown.Where(p => p.panelType == type).Select(p => p.name).DefaultIfEmpty("-"));
		Console.WriteLine("scene: {0} | popups: {1} | overlays: {2}", names(ScenePanel.ePanelType.Scene),
			names(ScenePanel.ePanelType.Popup), names(ScenePanel.ePanelType.Overlay));
		foreach (ScenePanel panel in shown)
			PrintTree(panel.transform, panel.name);
	}

	/// <summary>
	/// One line per visible object with a text or an enabled button: its path, "[click]" for a
	/// button, the text, and the text's colour when it is not opaque white.
	/// </summary>
	static void PrintTree(Transform t, string path)
	{
		if (!t.gameObject.activeSelf)
			return;
		tk2dTextMesh text = t.GetComponent<tk2dTextMesh>();
		Renderer renderer = t.GetComponent<Renderer>();
		if (null != text && null != renderer && !renderer.enabled)
			text = null;
		tk2dUIItem item = t.GetComponent<tk2dUIItem>();
		bool click = null != item && item.enabled;
		if (null != text || click)
		{
			string line = "  " + path + (click ? " [click]" : "");
			if (null != text)
			{
				Color32 c = text.color;
				line += " \"" + (text.text ?? "").Replace("\n", "\\n") + "\"";
				if (text.color != Color.white)
					line += string.Format(" #{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
			}
			Console.WriteLine(line);
		}
		var seen = new Dictionary<string, int>();
		foreach (Transform child in t)
		{
			int k;
			seen.TryGetValue(child.name, out k);
			seen[child.name] = k + 1;
			PrintTree(child, path + "/" + child.name + (k > 0 || Child(t, child.name + "[1]") != null ? "[" + k + "]" : ""));
		}
	}
}
