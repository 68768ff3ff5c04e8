// Stand-in for the game engine (UnityEngine, UnityEngine.UI, UnityEngine.Events): UI parts, events, sound, animation, assets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// Persistent calls (target, method name, optional argument) as the editor would store them;
    /// Instantiate copies them with their targets remapped.
    /// </summary>
    public class UnityEvent
    {
        private readonly List<Tuple<Object, string, object>> calls = new List<Tuple<Object, string, object>>();

        /// <summary>For the host: a call of target's method by name, with no argument or the one given.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
            => calls.Add(Tuple.Create(target, methodName, argument));

        public void Invoke()
        {
            foreach (Tuple<Object, string, object> call in calls.ToList())
            {
                if (call.Item1 == null)
                {
                    continue;
                }
                int count = call.Item3 == null ? 0 : 1;
                MethodInfo m = call.Item1.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == call.Item2 && x.GetParameters().Length == count);
                if (m == null)
                {
                    Console.WriteLine("UnityEvent: no method " + call.Item2 + " on " + call.Item1);
                    continue;
                }
                Engine.Call(m, call.Item1, count == 0 ? null : new object[] { call.Item3 });
            }
        }

        internal UnityEvent Copy(Func<Object, Object> remap)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (Tuple<Object, string, object> call in calls)
            {
                copy.calls.Add(Tuple.Create(remap(call.Item1), call.Item2, call.Item3));
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    /// <summary>The host runs onClick for a click.</summary>
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine
{
    // Assets: names only (the host makes blank ones).
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    /// <summary>The sound device's stand-in: prints each sound played.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Console.WriteLine("PlayOneShot was called with a null AudioClip.");
                return;
            }
            Console.WriteLine("sound " + clip.name + " " + volumeScale.ToString("0.##", CultureInfo.InvariantCulture));
        }
    }

    /// <summary>Keeps the parameters set; plays nothing.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly HashSet<string> triggers = new HashSet<string>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }
}
