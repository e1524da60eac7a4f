// Stand-in for Unity's UI, event system and scene loading (Unity can't run here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : MonoBehaviour { }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => FindObjectsOfType<EventSystem>().FirstOrDefault(e => e.enabled);

        public bool IsPointerOverGameObject() => FindObjectsOfType<Image>().Select(i => i.transform).OfType<RectTransform>().Any(rect =>
        {
            Vector3 half = Vector3.Scale(rect.sizeDelta, rect.lossyScale) / 2, offset = Input.mousePosition - rect.position;
            return Math.Abs(offset.x) <= half.x && Math.Abs(offset.y) <= half.y;
        });
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Dictionary<string, Action> builders = new();

        /// Stand-in only: scenes are built in code by the builder registered under their name.
        public static void Register(string scene_name, Action build) => builders[scene_name] = build;

        /// <summary>
        /// mode is ignored, so a Single load unloads nothing, unlike Unity; the registered builder
        /// runs on the next frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string scene_name, LoadSceneMode mode)
        {
            AsyncOperation operation = new();
            Engine.next_frame.Add(() =>
            {
                builders[scene_name]();
                operation.progress = 1;
                operation.isDone = true;
            });
            return operation;
        }
    }
}
