// Stand-in for the Unity engine's assets and renderers (Unity can't be had here): blank textures, sprites,
// materials and clips; audio sources that keep their volume and what they played; line and trail renderers.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        /// <summary>Stand-in record of the last clip this source played.</summary>
        public AudioClip lastPlayed { get; private set; }
        public void PlayOneShot(AudioClip oneShot) => lastPlayed = oneShot;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Renderer : Component { }

    public class LineRenderer : Renderer
    {
        List<Vector3> points = new List<Vector3>();
        public int positionCount
        {
            get => points.Count;
            set
            {
                while (points.Count < value) points.Add(Vector3.zero);
                if (points.Count > value) points.RemoveRange(value, points.Count - value);
            }
        }
        public int numPositions { get => positionCount; set => positionCount = value; }
        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < points.Count; i++) points[i] = positions[i];
        }
        public Vector3 GetPosition(int index) => points[index];
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>Stand-in record: how many times the trail was cleared.</summary>
        public int clearCount { get; private set; }
        public void Clear() => clearCount++;
    }
}
