// Stand-in for UnityEngine's art assets: Sprite, Material, AudioClip (placeholders that the scenes
// make blank) and Camera (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Camera : Behaviour { }
}
