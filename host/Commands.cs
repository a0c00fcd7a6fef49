/*
 * Turns text commands into a player's actions on the built scene, then prints what the scene
 * shows. Run splits the line, acts through Find, Tap or the frame function, reports any exception
 * as a single line, and prints Screen afterwards. Find and Print build names the same way through
 * Segment: they walk active children in transform order and add #n among active siblings that
 * share a name. A path copied from the printed screen therefore leads back to the object it was
 * printed for, as long as no sibling has been shown or hidden since. Only active objects are ever
 * reached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Taps, typing, waiting and the screen: what a player's fingers and eyes do, addressed by the
/// paths the screen prints.
/// </summary>
public class Commands
{
	/// <summary>Tap handlers whose names do not start with "On".</summary>
	static readonly string[] Handlers = { "SeeCardEvent", "OpenGiftPanel", "SetAsCurrentDealer", "SetAsCurrentAvatar", "SendGift", "UpdateChips", "ClosePanel" };

	readonly TextWriter output;
	/// <summary>
	/// Wait calls this until the reported lengths add up to the requested seconds, and tap calls it
	/// once.
	/// </summary>
	readonly Func<float> frame;

	/// <param name="frame">Runs one frame and returns its length in seconds.</param>
	public Commands(TextWriter output, Func<float> frame)
	{
		this.output = output;
		this.frame = frame;
	}

	/// <summary>Runs one command line and prints the screen; false for quit.</summary>
	public bool Run(string line)
	{
		// The limit of 2 keeps everything after the first word, spaces included, so "type
		// Game/Canvas/RegisterPanel/Username two words" passes the whole remainder on as rest.
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		try
		{
			switch (words[0])
			{
				case "": case "show": break;
				case "quit": return false;
				case "wait":
					// Frame lengths are summed until they reach the target, so "wait 1" runs as
					// many frames as fit in a second. Zero or a negative number runs none. Text
					// that does not parse, an empty rest included, throws FormatException, which
					// the catch turns into "Command failed". The invariant culture makes "0.5"
					// parse the same under any locale.
					for (float waited = 0, seconds = float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture); waited < seconds && !Engine.HasQuit;) waited += frame();
					break;
				case "type":
					string[] target = rest.Split(' ', 2);
					// With no text after the path, the field is set to an empty string.
					Find(target[0]).GetComponent<InputField>().text = target.Length > 1 ? target[1] : "";
					break;
				case "tap":
					// A limit of 3 lets the argument keep its spaces. "tap Game/Canvas/X SendGift
					// 2" gives the path, the method and "2".
					string[] parts = rest.Split(' ', 3);
					Tap(Find(parts[0]), parts.Length > 1 ? parts[1] : null, parts.Length > 2 ? parts[2] : null);
					// One frame runs after the tap, so the printed screen already includes that
					// frame's effects.
					frame();
					break;
				default:
					// An unknown word returns without printing the screen.
					output.WriteLine("Unknown command: " + words[0]);
					return true;
			}
		}
		catch (Exception e)
		{
			// Reflection's Invoke wraps whatever the tapped method throws in
			// TargetInvocationException, so the inner message is the one that explains the
			// failure.
			output.WriteLine("Command failed: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
		output.Write(Screen());
		return true;
	}

	/// <summary>A Button's onClick, or a public method of a component on that object.</summary>
	public static void Tap(GameObject target, string method, string argument)
	{
		// Without a method name this acts as a finger on a Button. A button that is not
		// interactable is ignored without an error, like a greyed button.
		if (method == null)
		{
			Button button = target.GetComponent<Button>();
			if (button == null) throw new ArgumentException(target.name + " is no button; name a method");
			if (button.interactable) button.onClick.Invoke();
			return;
		}
		foreach (Component component in target.GetComponents<Component>())
		{
			// GetMethods includes inherited and static public methods. Components are searched in
			// GetComponents order, and the first method with the matching name and parameter count
			// wins, so overloads with the same count are never told apart.
			MethodInfo info = component.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
			if (info == null) continue;
			// The argument text is converted to the parameter's type: "2" becomes int 2 and "1.5"
			// becomes float 1.5. A type Convert.ChangeType cannot produce throws, and Run reports
			// it.
			object[] values = argument == null ? new object[0] : new[] { Convert.ChangeType(argument, info.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
			info.Invoke(component, values);
			return;
		}
		throw new ArgumentException("No method " + method + " on " + target.name);
	}

	/// <summary>The active object at a path the screen prints, e.g. Game/Canvas/GiftStorePanel/Gifts/GiftRow(Clone)#3.</summary>
	public static GameObject Find(string path)
	{
		// Each segment is matched only among the active children of the previous match. Inactive
		// objects and everything beneath them can therefore never be found.
		List<GameObject> level = Engine.Roots.Where(o => o.activeSelf).ToList();
		GameObject found = null;
		foreach (string segment in path.Split('/'))
		{
			// For example, "GiftRow(Clone)#3" picks the third active child named GiftRow(Clone),
			// counted in child order.
			found = level.FirstOrDefault(o => Segment(o, level) == segment);
			if (found == null) throw new ArgumentException("Nothing active at " + path);
			level = Children(found);
		}
		return found;
	}

	static List<GameObject> Children(GameObject o)
	{
		List<GameObject> children = new List<GameObject>();
		for (int i = 0; i < o.transform.childCount; i++)
		{
			// Only activeSelf is checked, but the walk never goes below an inactive object, so the
			// result still matches what is actually active.
			if (o.transform.GetChild(i).gameObject.activeSelf) children.Add(o.transform.GetChild(i).gameObject);
		}
		return children;
	}

	/// <summary>The name, with #n among active siblings of the same name when there are several.</summary>
	static string Segment(GameObject o, List<GameObject> siblings)
	{
		List<GameObject> same = siblings.Where(s => s.name == o.name).ToList();
		// For active siblings A, B, A this gives "A#1", "B" and "A#2". A name that occurs once
		// gets no suffix.
		return same.Count > 1 ? o.name + "#" + (same.IndexOf(o) + 1) : o.name;
	}

	/// <summary>What the screen shows: sounds, vibrations and links since the last screen, then every active object that shows something.</summary>
	public static string Screen()
	{
		StringWriter screen = new StringWriter();
		screen.WriteLine("---- screen ----");
		foreach (string notice in Engine.TakeNotices()) screen.WriteLine("* " + notice);
		List<GameObject> roots = Engine.Roots.Where(o => o.activeSelf).ToList();
		// Roots are numbered against the active roots, exactly as Find numbers them.
		foreach (GameObject root in roots) Print(screen, root, Segment(root, roots));
		return screen.ToString();
	}

	static void Print(StringWriter screen, GameObject o, string path)
	{
		// Returning here skips the whole subtree, children included. The managers still answer to
		// Find and Tap.
		if (o.name == "Managers" || o.GetComponent<Utility>() != null) return;
		List<string> shown = new List<string>();
		foreach (Component c in o.GetComponents<Component>())
		{
			// Because the branches are else-if, each component adds at most one entry. An empty
			// Text adds nothing. An image fill below 1 shows as a percentage, so 0.25 prints
			// "25%".
			if (c is Text text && text.text.Length > 0) shown.Add("\"" + text.text + "\"");
			else if (c is InputField input) shown.Add("[input \"" + input.text + "\"]");
			else if (c is Image image && image.sprite != null) shown.Add("<" + image.sprite.name + (image.fillAmount < 1 ? " " + Math.Round(image.fillAmount * 100) + "%" : "") + ">");
			else if (c is Button button) shown.Add(button.interactable ? "(button)" : "(button, not pressable)");
			else if (c is SampleWebView web && web.PageText != null) shown.Add("page: " + web.PageText);
			else if (c is TMPro.TextMeshPro tmp) shown.Add("TextMeshPro \"" + tmp.text + "\"");
			else if (c is TextMesh mesh) shown.Add("TextMesh \"" + mesh.text + "\"");
			else if (c is MonoBehaviour && c.GetType().Assembly == typeof(UIManager).Assembly && c.GetType().Namespace == null && !(c is SampleWebView))
			{
				// Only the game scripts' own global-namespace MonoBehaviours get listed. Their
				// declared public instance methods with at most one parameter, starting with "On"
				// or named in Handlers, are the names a tap can use. Inherited methods stay
				// unlisted even though Tap can still call them.
				string[] handlers = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.Where(m => m.GetParameters().Length <= 1 && (m.Name.StartsWith("On") || Handlers.Contains(m.Name))).Select(m => m.Name).ToArray();
				shown.Add("{" + c.GetType().Name + (handlers.Length > 0 ? ": " + string.Join(" ", handlers) : "") + "}");
			}
		}
		// An object that shows nothing gets no line, but its children are still printed.
		if (shown.Count > 0) screen.WriteLine(path + "  " + string.Join(" ", shown));
		List<GameObject> children = Children(o);
		foreach (GameObject child in children) Print(screen, child, path + "/" + Segment(child, children));
	}
}
