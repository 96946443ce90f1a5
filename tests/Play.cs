using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test starts from the start's menu, freshly loaded, and plays by the start's commands.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Host.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.RunFrame();
    }

    protected static void Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Null(Program.Execute(line));
        }
    }

    protected static GameObject Shown(string tag)
    {
        return GameObject.FindGameObjectWithTag(tag);
    }

    protected static T Get<T>(string tag)
    {
        return Shown(tag).GetComponent<T>();
    }

    protected static T First<T>()
    {
        return Host.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    protected static PlayerController Player => Get<PlayerController>("Player");

    protected static bool Playing(string clip)
    {
        return Host.Objects.SelectMany(o => o.GetComponents<AudioSource>()).Any(s => s.isPlaying && s.clip?.name == clip);
    }

    /// <summary>
    /// Points the mouse at a place through the camera above the player.
    /// </summary>
    protected static void Aim(Vector3 place)
    {
        Vector3 eye = Camera.main.transform.position;
        Type(FormattableString.Invariant($"mouse {400 + (place.x - eye.x) * 20} {300 + (place.z - eye.z) * 20}"));
    }

    /// <summary>
    /// Holds the axes toward a place until the player is there, then lets go.
    /// </summary>
    protected static void Walk(float x, float z)
    {
        var place = new Vector3(x, 0, z);
        for (int i = 0; i < 500 && Vector3.Distance(Player.transform.position, place) > 0.5f; i++)
        {
            Vector3 way = (place - Player.transform.position).normalized;
            Type(FormattableString.Invariant($"axis Horizontal {way.x}"), FormattableString.Invariant($"axis Vertical {way.z}"));
        }
        Type("axis Horizontal 0", "axis Vertical 0", "wait 0.5");
    }
}
