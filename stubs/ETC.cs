// Stand-in for Easy Touch Controls, the touch-pad asset (no registry serves it): the on-screen
// buttons and pads the scripts read. Press, Release and SetAxis play the screen's part; a press or
// a release is seen as Down or Up during the next frame only.
using System.Collections.Generic;
using UnityEngine;

public static class ETCInput
{
    static HashSet<string> held = new HashSet<string>();
    static Dictionary<string, int> down = new Dictionary<string, int>(), up = new Dictionary<string, int>();
    static Dictionary<string, float> axes = new Dictionary<string, float>();

    public static void Press(string name)
    {
        held.Add(name);
        down[name] = Time.frameCount + 1;
    }
    public static void Release(string name)
    {
        held.Remove(name);
        up[name] = Time.frameCount + 1;
    }
    public static void SetAxis(string name, float value) => axes[name] = value;
    public static bool GetButton(string name) => Activated(name) && held.Contains(name);
    public static bool GetButtonDown(string name) => Activated(name) && down.TryGetValue(name, out int f) && f == Time.frameCount;
    public static bool GetButtonUp(string name) => Activated(name) && up.TryGetValue(name, out int f) && f == Time.frameCount;
    public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
    // A button whose GameObject holds a deactivated ETCButton reports nothing.
    static bool Activated(string name)
    {
        foreach (GameObject g in Host.objects)
        {
            ETCButton b = g.GetComponent<ETCButton>();
            if (g.name == name && g.activeInHierarchy && b != null && !b.activated) return false;
        }
        return true;
    }
    internal static void Reset()
    {
        held.Clear();
        down.Clear();
        up.Clear();
        axes.Clear();
    }
}

public class ETCButton : MonoBehaviour
{
    public bool activated = true;
}
