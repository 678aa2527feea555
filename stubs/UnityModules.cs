// Stand-ins for Unity's modules, TextMeshPro and the Starter Assets.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static Scene active;

        /// <summary>
        /// Only destroys the root objects at once and records the index; Unity also loads the
        /// scene's own objects, finishing in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            GameObject.all.Where(o => o.transform.parent == null).ToList().ForEach(Object.Destroy);
            active.buildIndex = sceneBuildIndex;
        }

        public static Scene GetActiveScene() => active;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T> : List<Action<T>>
    {
        public void AddListener(Action<T> call) => Add(call);
        public void Invoke(T arg) => this.ToList().ForEach(call => call(arg));
    }

    public class UnityEvent : UnityEvent<bool>
    {
        public void AddListener(Action call) => AddListener(_ => call());
        public void Invoke() => Invoke(true);
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new();
    }

    public class Image : MonoBehaviour { }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = [];

        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Animations.Rigging
{
    public class Rig : MonoBehaviour
    {
        public float weight;
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }
}

namespace StarterAssets
{
    public class StarterAssetsInputs : MonoBehaviour
    {
        public bool sprint;
    }

    public class FirstPersonController : MonoBehaviour { }
}
